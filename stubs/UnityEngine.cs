// The UnityEngine stand-in: a plain headless replacement for the members the game's scripts call.
// Unity is an engine and is not rebuilt here: this is a scene graph of GameObjects and components,
// their lifecycle (Awake, Start, LateUpdate, coroutines) on a simulated clock that the host
// advances frame by frame, Resources read from the Resources/ folder, PlayerPrefs kept in a file,
// and one seeded Random. Nothing is drawn, played or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }

    public class RequireComponent : System.Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class ExecuteInEditMode : System.Attribute { }

    public class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Gives the short type name, as in "Cube (GameObject)"; Unity puts the full name, as
            // in "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            // Only GameObjects and components can be copied: any other Object, such as a Material,
            // fails the cast and throws, where Unity clones it.
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            GameObject copy = Cloner.Clone(source);
            if (original is Component comp)
            {
                return copy.GetComponent(comp.GetType());
            }
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is Component c ? c.transform : ((GameObject)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        /// <summary>Done at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                Engine.toDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Does nothing here; Unity marks the object so that loading another scene keeps it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool template;
        private Transform ownTransform;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            template = !inScene;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.objects.Add(this);
        }

        /// <summary>False for a prefab template and what hangs under it.</summary>
        internal bool inScene
        {
            get { return transform.parent == null ? !template : transform.parent.gameObject.inScene; }
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (was && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// RequireComponent on the type is not read, so nothing else is added alongside, where
        /// Unity adds the required components too.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (inScene && activeInHierarchy)
            {
                Engine.Awake(c);
            }
            return c;
        }

        /// <summary>The component, or the first one of its kind that the object lacks is added,
        /// as the prefab would have carried it.</summary>
        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindComponent(type);
            // Types that can't be created, abstract ones and interfaces, still give null when
            // missing, as Unity gives for any missing type.
            if (found == null && !type.IsAbstract && !type.IsInterface)
            {
                found = AddComponent(type);
            }
            return found;
        }

        /// <summary>The component of that type if it has one, without adding it.</summary>
        public Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component[] GetComponents()
        {
            return components.Where(c => !c.destroyed).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here; Unity throws for a tag missing from its
            // tag list.
            return Engine.objects.FirstOrDefault(o => !o.destroyed && o.tag == tag && o.inScene && o.activeInHierarchy);
        }

        /// <summary>Calls the method by name on every component, non-public ones included.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName, 1);
                // A component without the method is skipped silently; Unity's default SendMessage
                // logs an error when no component receives it.
                if (m != null)
                {
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                Engine.coroutines.Remove(this);
                return;
            }
            // Only WaitForSeconds is understood: a yielded Coroutine, nested IEnumerator or other
            // instruction counts as a plain one-frame yield, where Unity waits for it to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            // A wait of 0 or a plain yield resumes in the next frame.
            resumeAt = Time.time + (wait == null ? 0f : wait.seconds);
            resumeFrame = Engine.frame + 1;
        }

        internal int resumeFrame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        /// <summary>Keeps the world position, as Unity does by default.</summary>
        public void SetParent(Transform value, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
            }
            // Only the position is kept; Unity keeps world rotation and scale as well.
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>World position: the parent's plus the local offset (no rotation or scale).</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            // Same as the local angles, so any parent's rotation is ignored; Unity gives the world
            // rotation here and in rotation.
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
            set { localEulerAngles = value.eulerAngles; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider { }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material mat;

        public Material material
        {
            get { return mat ?? (mat = new Material()); }
            set { mat = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 1f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>Screen and world points pass through unchanged: nothing is projected.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>No audio device: a source only remembers what it was asked to do.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Pause() { isPlaying = false; }

        public void UnPause() { isPlaying = true; }

        /// <summary>
        /// The clip and volume are ignored and isPlaying is left as it was, where Unity plays the
        /// clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
    }

    public class AnimationState
    {
        public string name;
        /// <summary>
        /// Every state gets this fixed length unless set; Unity uses the clip's own length.
        /// </summary>
        public float length = 0.5f;
        public float speed = 1f;
        public WrapMode wrapMode;
    }

    /// <summary>Any clip name gives a state with a length; nothing is drawn.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private string playing;

        public AnimationState this[string clip]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(clip, out state))
                {
                    state = new AnimationState { name = clip };
                    states[clip] = state;
                }
                return state;
            }
        }

        /// <summary>
        /// Stays true after CrossFade until Stop is called; in Unity a clip that does not loop
        /// stops playing by itself at its end.
        /// </summary>
        public bool isPlaying { get { return playing != null; } }

        public void CrossFade(string clip, float fadeLength = 0.3f)
        {
            playing = clip;
        }

        public void Stop()
        {
            playing = null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class ResourceRequest
    {
        public Object asset;
    }

    public static class Resources
    {
        /// <summary>The folder that Unity's Assets/Resources was: found upward from the working
        /// folder or the program's, or set by the host.</summary>
        public static string root = FindRoot();

        internal static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

        private static string FindRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string candidate = System.IO.Path.Combine(d.FullName, "Resources");
                    if (Directory.Exists(System.IO.Path.Combine(candidate, "Config")))
                    {
                        return candidate;
                    }
                }
            }
            return "Resources";
        }

        /// <summary>The host's part: what a prefab at this path was.</summary>
        public static void Register(string path, GameObject template)
        {
            templates[path] = template;
        }

        /// <summary>A template object outside the scene, as a prefab is.</summary>
        public static GameObject NewTemplate(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>
        /// Always looks for a text file, so a prefab path gives null here; Unity returns whatever
        /// asset sits at the path.
        /// </summary>
        public static Object Load(string path)
        {
            return LoadText(path);
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                GameObject template;
                if (!templates.TryGetValue(path, out template))
                {
                    template = NewTemplate(path.Substring(path.LastIndexOf('/') + 1));
                    templates[path] = template;
                }
                return template;
            }
            return LoadText(path);
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // Loads at once, during the call; Unity loads in the background and completes the
            // request later.
            return new ResourceRequest { asset = Load(path, typeof(T)) };
        }

        private static TextAsset LoadText(string path)
        {
            string dir = System.IO.Path.Combine(root, System.IO.Path.GetDirectoryName(path) ?? "");
            string file = System.IO.Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string found = Directory.GetFiles(dir, file + ".*").FirstOrDefault();
            if (found == null)
            {
                return null;
            }
            byte[] bytes = File.ReadAllBytes(found);
            return new TextAsset { name = file, text = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') };
        }
    }

    public static class Application
    {
        /// <summary>Saves and prefs go here; the host sets it so plays and tests don't share.</summary>
        public static string persistentDataPath = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "SaveData");
    }

    /// <summary>Kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> ints;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (ints == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    ints = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0)
                            {
                                ints[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                            }
                        }
                    }
                }
                return ints;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each SetInt writes the whole file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    /// <summary>One seeded generator, so a save's seed replays its rolls.</summary>
    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so runs repeat the same rolls until InitState; Unity starts from a
        /// varying seed.
        /// </summary>
        private static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>The upper bound is exclusive.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // Never returns max, since NextDouble is below 1; Unity's float Range may return max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Printed only when Engine.verbose is set; Unity always logs warnings.
        /// </summary>
        public static void LogWarning(object message)
        {
            if (Engine.verbose)
            {
                Console.WriteLine("warning: " + message);
            }
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }
    }

    public static class Mathf
    {
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>Equal within a small tolerance, as Unity compares vectors.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 v && this == v; }

        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            return a + (b - a) * t;
        }

        /// <summary>Plain interpolation: the directions' arc is not needed headless.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            return Lerp(a, b, t);
        }

        public override string ToString()
        {
            // Trailing zeros are dropped, as in "(1, 0.5, 0)"; Unity prints fixed decimals.
            return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
        }
    }

    /// <summary>Holds Euler angles: rotations are only stored and read back.</summary>
    public struct Quaternion
    {
        private Vector3 euler;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { euler = new Vector3(x, y, z) };
        }

        public Vector3 eulerAngles { get { return euler; } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color gray { get { return grey; } }

        public override string ToString()
        {
            // Trailing zeros are dropped, as in "RGBA(1, 0.5, 0, 1)"; Unity prints three fixed
            // decimals.
            return "RGBA(" + r.ToString("0.###") + ", " + g.ToString("0.###") + ", " + b.ToString("0.###") + ", " + a.ToString("0.###") + ")";
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }

        public static bool operator !=(Rect a, Rect b) { return !(a == b); }

        public override bool Equals(object other) { return other is Rect r && this == r; }

        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
    }
}
