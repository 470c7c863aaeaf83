// Stand-in for the game engine's player loop (UnityEngine). The host (the start, or a test)
// drives it: Engine.Frame() runs one fixed step of 0.02 s in the engine's order: queued scene
// loads and SDK answers, Start, physics, Update, coroutines, OnGUI, then pending destroys.
// Messages are found by reflection, from the most derived type down, as the engine finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal int waitFrame;
        internal double until;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        public const float Step = 0.02f;
        const double Epsilon = 1e-6;

        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static int building;

        /// <summary>The scene's root objects, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Roots => roots.Select(t => t.go).ToArray();

        /// <summary>Runs the action at the start of the next frame (the SDK's answers come so).</summary>
        public static void NextFrame(Action action) => nextFrame.Add(action);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            // Time always advances by the same 0.02 s step, so deltaTime never varies; Unity
            // measures each frame's real length.
            Time.Advance(Step);

            var actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var action in actions)
            {
                Guard(action);
            }

            foreach (var mb in LiveBehaviours().Where(q => !q.started))
            {
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }

            // Physics runs exactly once per frame here and no FixedUpdate is sent; Unity may run
            // zero or several fixed steps in one frame and sends FixedUpdate before each of them.
            Physics2D.Simulate(Time.deltaTime);

            // Only Update is sent; Unity also sends LateUpdate to live scripts later in the frame,
            // which never happens here.
            foreach (var mb in LiveBehaviours().Where(q => q.started))
            {
                if (mb.live)
                {
                    Send(mb, "Update");
                }
            }

            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && Ready(c))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);

            GUI.BeginFrame();
            // OnGUI is sent once per frame here; Unity sends it once for each GUI event, so at
            // least a layout pass and a repaint pass every frame.
            foreach (var mb in LiveBehaviours())
            {
                if (mb.live)
                {
                    Send(mb, "OnGUI");
                }
            }

            ProcessDestroys();
        }

        /// <summary>Builds objects as a scene file would: no message until the build is done, then
        /// Awake and OnEnable for every new object in hierarchy order.</summary>
        public static void Build(Action builder)
        {
            var before = new HashSet<Transform>(roots);
            building++;
            try
            {
                builder();
            }
            finally
            {
                building--;
            }
            foreach (var root in roots.Where(t => !before.Contains(t)).ToArray())
            {
                Refresh(root.go);
            }
        }

        /// <summary>Writes what the engine writes when the application quits.</summary>
        public static void Quit() => PlayerPrefs.Save();

        /// <summary>Drops every object, coroutine and queued call, and starts time again (tests).</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray())
            {
                foreach (var g in root.go.Subtree(true).ToArray())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
            }
            roots.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            nextFrame.Clear();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>Active objects in hierarchy order.</summary>
        public static GameObject[] ActiveObjects() => roots.ToArray().SelectMany(t => t.go.Subtree(false)).ToArray();

        internal static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(q => q.live).ToArray();

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- messages and lifecycle ----

        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name;
            if (messages.TryGetValue(key, out var found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            }
            return messages[key] = found;
        }

        /// <summary>Calls the message if the script has it; an IEnumerator result runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var method = FindMessage(mb.GetType(), name, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                if (method.Invoke(mb, args) is IEnumerator routine)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Sends the message to every script on the object, enabled or not.</summary>
        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(mb, name, arg);
            }
        }

        /// <summary>Awake once the object is first active; OnEnable/OnDisable as the script goes live or not.</summary>
        internal static void UpdateLife(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed)
            {
                return;
            }
            if (!mb.awoken && mb.go.activeInHierarchy)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool live = mb.enabledFlag && mb.go.activeInHierarchy && !mb.destroyed;
            if (live && !mb.live)
            {
                mb.live = true;
                Send(mb, "OnEnable");
            }
            else if (!live && mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>After an object's active flag or parent changes: messages for it and its children;
        /// an inactive object's coroutines stop.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0)
            {
                return;
            }
            foreach (var g in go.Subtree(true).ToArray())
            {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    UpdateLife(mb);
                    if (!g.activeInHierarchy)
                    {
                        StopCoroutines(mb);
                    }
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            Advance(c);
            if (!c.done)
            {
                coroutines.Add(c);
            }
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null)
            {
                c.done = true;
            }
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(q => q.owner == (object)owner))
            {
                c.done = true;
            }
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            object wait = c.routine.Current;
            c.waitFrame = Time.frameCount;
            if (wait is WaitForSeconds scaled)
            {
                c.until = Time.timeAsDouble + scaled.seconds;
            }
            else if (wait is WaitForSecondsRealtime real)
            {
                c.until = Time.unscaledTimeAsDouble + real.seconds;
            }
            else if (wait is IEnumerator nested)
            {
                wait = StartCoroutine(c.owner, nested);
            }
            c.waitFor = wait;
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.waitFrame)
            {
                return false;
            }
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.timeAsDouble + Epsilon >= c.until;
                case WaitForSecondsRealtime _: return Time.unscaledTimeAsDouble + Epsilon >= c.until;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                pendingDestroys.Add(new KeyValuePair<Object, double>(obj, t > 0 ? Time.timeAsDouble + t : -1));
            }
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = pendingDestroys.Where(q => q.Value < 0 || Time.timeAsDouble + Epsilon >= q.Value).ToArray();
                if (due.Length == 0)
                {
                    return;
                }
                pendingDestroys.RemoveAll(q => due.Contains(q));
                foreach (var item in due)
                {
                    DestroyNow(item.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyObjects(new[] { go });
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    Dispose(new[] { mb });
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                // A Transform ends up here, and only the Transform is flagged destroyed while its
                // GameObject and scripts stay. Unity refuses to destroy a Transform and logs an
                // error instead.
                obj.destroyed = true;
            }
        }

        /// <summary>OnDisable and OnDestroy for every script first, while all are still alive, then
        /// the objects go.</summary>
        internal static void DestroyObjects(IEnumerable<GameObject> doomed)
        {
            var all = doomed.SelectMany(g => g.Subtree(true)).ToArray();
            Dispose(all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray());
            foreach (var go in doomed)
            {
                go.transform.Siblings.Remove(go.transform);
            }
            foreach (var g in all)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        static void Dispose(MonoBehaviour[] scripts)
        {
            foreach (var mb in scripts.Where(q => q.live))
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
            foreach (var mb in scripts.Where(q => q.awoken))
            {
                Send(mb, "OnDestroy");
            }
            foreach (var mb in scripts)
            {
                StopCoroutines(mb);
            }
        }

        /// <summary>Destroys every root not marked DontDestroyOnLoad (a single-mode scene load).</summary>
        internal static void UnloadScene() => DestroyObjects(roots.Where(t => !t.go.keepOnLoad).Select(t => t.go).ToArray());

        // ---- Instantiate ----

        /// <summary>Clones the whole hierarchy; references inside it point to the clones.</summary>
        internal static Object Clone(Object original)
        {
            // Only a GameObject or a Component can be cloned here; any other Object, such as a
            // ScriptableObject, fails the cast with an InvalidCastException, whereas Unity clones
            // it too.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneObject(source, null, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, c.GetType(), map);
                }
            }
            clone.name = source.name + "(Clone)";
            roots.Add(clone.transform);
            Refresh(clone);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name, false) { tag = source.tag, activeFlag = source.activeFlag };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.parentT = parent;
            parent?.children.Add(g.transform);
            g.transform.localPos = source.transform.localPos;
            g.transform.rot = source.transform.rot;
            g.transform.scale = source.transform.scale;
            ((RectTransform)g.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                CloneObject(child.go, g.transform, map);
            }
            return g;
        }

        /// <summary>Serialized fields: the engine's own, and a script's public or [SerializeField]
        /// ones, never [NonSerialized], static or delegate fields.</summary>
        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)
                        || !engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
                    {
                        continue;
                    }
                    f.SetValue(target, MapValue(f.GetValue(source), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            var type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            if (type.IsSerializable)
            {
                var copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }
}
