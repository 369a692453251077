// Part of the UnityEngine stand-in: the player loop that Unity runs (Awake, Start, coroutines,
// LateUpdate, end-of-frame destruction) on a simulated clock that the host advances, the copy that
// Instantiate makes, and the filling of inspector fields that the scene and prefabs wired.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        internal static int frame;
        private static int fillDepth;

        /// <summary>Print warnings too.</summary>
        public static bool verbose;

        /// <summary>The host's part: the scene component an inspector field of this type points
        /// to, or null for a blank placeholder.</summary>
        public static Func<Type, Component> resolveField;

        public const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>Anything still to run: a Start, a coroutine, a tween, a move or a destruction.</summary>
        public static bool Pending
        {
            get
            {
                return coroutines.Count > 0 || toDestroy.Count > 0 || iTween.running.Count > 0
                    || UITweener.playing.Count > 0 || toStart.Any(CanStart);
            }
        }

        /// <summary>Each live component of the scene on an active object, in creation order.</summary>
        public static IEnumerable<Component> ActiveComponents(Type type)
        {
            return objects.ToArray().Where(o => !o.destroyed && o.inScene && o.activeInHierarchy)
                .SelectMany(o => o.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
        }

        /// <summary>Drops the whole scene and the clock, as a new start of the program would.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            toStart.Clear();
            iTween.running.Clear();
            UITweener.playing.Clear();
            Resources.templates.Clear();
            Time.time = 0f;
            frame = 0;
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour mb in toStart.ToArray())
            {
                if (CanStart(mb))
                {
                    toStart.Remove(mb);
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            iTween.Tick();
            UITweener.Tick();
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && frame >= co.resumeFrame && Time.time >= co.resumeAt - 1e-4f && coroutines.Contains(co))
                {
                    co.Step();
                }
            }
            // This stub never sends Update, before LateUpdate or anywhere else in the frame. Unity
            // calls Update on every enabled, started behaviour each frame, ahead of LateUpdate.
            foreach (Component c in ActiveComponents(typeof(MonoBehaviour)).ToArray())
            {
                if (((MonoBehaviour)c).started && ((MonoBehaviour)c).enabled)
                {
                    Call(c, "LateUpdate");
                }
            }
            FlushDestroy();
        }

        /// <summary>Runs frames until nothing is pending or the cap of game time is reached.</summary>
        public static void RunUntilIdle(float cap = 30f, float deltaTime = 1f / 30f)
        {
            float end = Time.time + cap;
            do
            {
                Frame(deltaTime);
            } while (Pending && Time.time < end);
        }

        private static bool CanStart(MonoBehaviour mb)
        {
            return !mb.destroyed && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void Awake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || c.destroyed)
            {
                return;
            }
            mb.awoken = true;
            Fill(mb);
            toStart.Add(mb);
            Call(mb, "Awake");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.inScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Awake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        /// <summary>Deactivating an object stops the coroutines of its behaviours, as in Unity.</summary>
        internal static void Deactivate(GameObject go)
        {
            coroutines.RemoveAll(co => co.owner.gameObject == go || IsUnder(co.owner.transform, go.transform));
        }

        private static bool IsUnder(Transform t, Transform root)
        {
            for (Transform p = t; p != null; p = p.parent)
            {
                if (ReferenceEquals(p, root))
                {
                    return true;
                }
            }
            return false;
        }

        private static void FlushDestroy()
        {
            Object[] batch = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object o in batch)
            {
                if (o.destroyed)
                {
                    continue;
                }
                if (o is GameObject go)
                {
                    go.transform.SetParent(null);
                    DestroyTree(go);
                }
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.owner.components.Remove(c);
                    coroutines.RemoveAll(co => co.owner == c);
                }
            }
        }

        private static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The message's method by name, looked up once a type (LateUpdate is asked for
        /// every frame).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            MethodInfo found;
            if (!methods.TryGetValue((type, name, argumentCount), out found))
            {
                found = LookUp(type, name, argumentCount);
                methods[(type, name, argumentCount)] = found;
            }
            return found;
        }

        private static MethodInfo LookUp(Type type, string name, int argumentCount)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(All | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToArray();
                MethodInfo best = found.FirstOrDefault(m => m.GetParameters().Length == argumentCount)
                    ?? found.FirstOrDefault(m => m.GetParameters().Length <= argumentCount);
                if (best != null)
                {
                    return best;
                }
            }
            return null;
        }

        private static void Call(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m == null || m.GetParameters().Length != 0)
            {
                return;
            }
            try
            {
                object result = m.Invoke(c, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(c.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        /// <summary>Inspector fields: public or [SerializeField], not static, not [NonSerialized],
        /// declared below the base type stop.</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type, Type stop)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>What the scene and prefabs wired: each empty inspector field of a game script
        /// that holds a GameObject or a component gets a blank child object named after the field
        /// (or the scene's own component, where the host names one); empty lists start empty.</summary>
        private static void Fill(MonoBehaviour mb)
        {
            if (mb.GetType().Assembly == typeof(Engine).Assembly || fillDepth > 6)
            {
                return;
            }
            fillDepth++;
            try
            {
                foreach (FieldInfo f in SerializedFields(mb.GetType(), typeof(MonoBehaviour)))
                {
                    Type ft = f.FieldType;
                    object value = f.GetValue(mb);
                    if (value is Object o ? o != null : value != null)
                    {
                        continue;
                    }
                    if (ft.IsArray)
                    {
                        f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(mb, Activator.CreateInstance(ft));
                    }
                    else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        Component resolved = ft == typeof(GameObject) || resolveField == null ? null : resolveField(ft);
                        if (resolved == null)
                        {
                            // Unity leaves an unwired reference field null. This stub instead
                            // fills it with a new blank child object named after the field, or
                            // with the host's scene component when resolveField names one.
                            GameObject child = new GameObject(f.Name);
                            child.transform.SetParent(mb.transform);
                            Activate(child);
                            resolved = ft == typeof(GameObject) ? child.transform : child.GetComponent(ft);
                        }
                        f.SetValue(mb, ft == typeof(GameObject) ? (object)resolved.gameObject : resolved);
                    }
                }
            }
            finally
            {
                fillDepth--;
            }
        }
    }

    /// <summary>Instantiate's copy: the whole object tree with its components and their
    /// serialized field values; references inside the copied tree point into the copy.</summary>
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject source)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> copied = new List<Component>();
            GameObject root = CopyTree(source, null, map, copied);
            foreach (Component original in copied)
            {
                foreach (FieldInfo f in Engine.SerializedFields(original.GetType(), typeof(Component)))
                {
                    object value;
                    if (TryConvert(f.GetValue(original), f.FieldType, map, out value))
                    {
                        f.SetValue(map[original], value);
                    }
                }
            }
            Engine.Activate(root);
            return root;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> copied)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
                copied.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                if (!child.gameObject.destroyed)
                {
                    CopyTree(child.gameObject, copy.transform, map, copied);
                }
            }
            return copy;
        }

        /// <summary>Copies what Unity serializes: plain values, object references (remapped),
        /// lists and arrays of them, and [Serializable] classes; anything else keeps the copy's own
        /// initial value.</summary>
        private static bool TryConvert(object value, Type type, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null)
            {
                return !type.IsValueType;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
            {
                return true;
            }
            if (value is Object)
            {
                object mapped;
                if (map.TryGetValue(value, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object element;
                    if (!TryConvert(source.GetValue(i), type.GetElementType(), map, out element))
                    {
                        return false;
                    }
                    copy.SetValue(element, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element;
                    if (!TryConvert(item, elementType, map, out element))
                    {
                        return false;
                    }
                    copy.Add(element);
                }
                result = copy;
                return true;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Engine.All | BindingFlags.DeclaredOnly))
                    {
                        object element;
                        // Every declared field of the [Serializable] object is copied here,
                        // including private fields without [SerializeField]. Unity copies only the
                        // serialized fields of such a class.
                        TryConvert(f.GetValue(value), f.FieldType, map, out element);
                        f.SetValue(copy, element);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
