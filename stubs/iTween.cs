// The iTween stand-in: MoveTo (to a position or along a path, by time or speed) and RotateTo, ended
// after their time on the simulated clock; onstart and oncomplete are sent by name, as Unity's
// SendMessage does. It also stands in for the physics trigger: a mover whose own or a child's
// enabled Collider (at its center) reaches an object with a Collider gives that object OnTriggerEnter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInCubic,
    }

    public enum LoopType
    {
        none,
    }

    internal static readonly List<Move> running = new List<Move>();

    internal class Move
    {
        public GameObject target;
        public Vector3[] points;
        public bool local;
        public bool rotate;
        public float time;
        public float elapsed;
        public bool started;
        public Hashtable args;
        public HashSet<GameObject> touching = new HashSet<GameObject>();
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
        List<Vector3> points = new List<Vector3> { local ? target.transform.localPosition : target.transform.position };
        if (args.ContainsKey("path"))
        {
            object path = args["path"];
            points.AddRange(path is Transform[] ts ? ts.Select(t => local ? t.localPosition : t.position) : (Vector3[])path);
        }
        else
        {
            points.Add((Vector3)args["position"]);
        }
        Start(new Move { target = target, points = points.ToArray(), local = local, args = args });
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        // Always writes the local Euler angles and never reads islocal, whereas iTween rotates in
        // world space unless islocal is true.
        Start(new Move { target = target, points = new[] { target.transform.localEulerAngles, (Vector3)args["rotation"] }, rotate = true, args = args });
    }

    private static void Start(Move move)
    {
        float length = 0f;
        for (int i = 1; i < move.points.Length; i++)
        {
            length += (move.points[i] - move.points[i - 1]).magnitude;
        }
        // The delay and looptype arguments are not read, so a move begins on the next Tick and
        // runs once, unlike iTween, which honours both.
        move.time = move.args.ContainsKey("speed") ? length / Convert.ToSingle(move.args["speed"])
            : move.args.ContainsKey("time") ? Convert.ToSingle(move.args["time"]) : 1f;
        running.Add(move);
    }

    internal static void Tick()
    {
        foreach (Move m in running.ToArray())
        {
            if (m.target == null)
            {
                running.Remove(m);
                continue;
            }
            if (!m.started)
            {
                m.started = true;
                Send(m, "onstart");
            }
            m.elapsed += Time.deltaTime;
            // Progress is linear in elapsed time because any easetype argument is ignored, whereas
            // iTween eases along its curve, with easeOutExpo as its default.
            Vector3 at = PointAt(m, m.time <= 0f ? 1f : Math.Min(1f, m.elapsed / m.time));
            if (m.rotate)
            {
                m.target.transform.localEulerAngles = at;
            }
            else
            {
                if (m.local)
                {
                    m.target.transform.localPosition = at;
                }
                else
                {
                    m.target.transform.position = at;
                }
                Trigger(m);
            }
            if (m.elapsed >= m.time)
            {
                running.Remove(m);
                Send(m, "oncomplete");
            }
        }
    }

    /// <summary>Along the path at a share of its segments.</summary>
    private static Vector3 PointAt(Move m, float share)
    {
        int segments = m.points.Length - 1;
        float along = share * segments;
        int i = Math.Min((int)along, segments - 1);
        return Vector3.Lerp(m.points[i], m.points[i + 1], along - i);
    }

    private static void Trigger(Move m)
    {
        Collider own = EnabledCollider(m.target.transform);
        if (own == null)
        {
            return;
        }
        Vector3 here = own.transform.position + (own is CapsuleCollider capsule ? capsule.center : new Vector3());
        foreach (Component c in Engine.ActiveComponents(typeof(Collider)).ToArray())
        {
            GameObject other = c.gameObject;
            if (other == m.target || !((Collider)c).enabled)
            {
                continue;
            }
            Vector3 d = other.transform.position - here;
            bool inside = Math.Abs(d.x) < 0.35f && Math.Abs(d.z) < 0.35f && Math.Abs(d.y) < 1f;
            if (inside && m.touching.Add(other))
            {
                other.SendMessage("OnTriggerEnter", own);
            }
            else if (!inside)
            {
                m.touching.Remove(other);
            }
        }
    }

    /// <summary>The enabled Collider on the object or, failing that, on one of its active children.</summary>
    private static Collider EnabledCollider(Transform t)
    {
        Collider own = (Collider)t.gameObject.FindComponent(typeof(Collider));
        if (own != null && own.enabled)
        {
            return own;
        }
        return t.children.Where(c => c.gameObject.activeInHierarchy).Select(EnabledCollider).FirstOrDefault(c => c != null);
    }

    private static void Send(Move m, string name)
    {
        if (!m.args.ContainsKey(name))
        {
            return;
        }
        GameObject to = m.args.ContainsKey(name + "target") ? (GameObject)m.args[name + "target"] : m.target;
        to.SendMessage((string)m.args[name], m.args.ContainsKey(name + "params") ? m.args[name + "params"] : null);
    }
}
