// Stand-in of the Unity engine: the runner that plays the engine's part. Not an engine API:
// the host (example/) and the tests register scenes as code that builds them and step frames.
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
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Coroutine, int> advanced = new Dictionary<Coroutine, int>();
        static bool building;
        static string pendingScene;
        static AsyncOperation pendingLoad;
        static float fixedTime;
        static int frame;

        /// <summary>False once Application.Quit has been called.</summary>
        public static bool Running { get; private set; } = true;
        public static string Scene { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys the current scene, then builds the named one; its objects get Awake and OnEnable once it is whole.</summary>
        public static void LoadScene(string name)
        {
            // Every root object is destroyed here, including any that Unity would keep through
            // DontDestroyOnLoad.
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            advanced.Clear();
            Scene = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                if (g.activeInHierarchy) Activate(g.transform, true);
        }

        /// <summary>Takes a built object tree out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (Transform t in root.transform.Tree())
            {
                t.gameObject.asset = true;
                objects.Remove(t.gameObject);
            }
            return root;
        }

        /// <summary>Steps frames until that much real time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime) && Running; i++) Step();
        }

        /// <summary>One frame: Start, fixed updates and physics as scaled time allows, coroutines, Invokes, Update, animators.</summary>
        public static void Step()
        {
            Time.frameCount = ++frame;
            // Every frame here lasts exactly fixedDeltaTime times timeScale, so at a timeScale of
            // 1 there is one FixedUpdate per frame. At 0, nothing advances. Unity instead measures
            // deltaTime from the real frame time.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
            }
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime * 0.999f)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Live()) Send(b, "FixedUpdate");
                Physics.Simulate();
            }
            // Coroutines resume here, before Invokes and Update. Unity resumes yield null and
            // WaitForSeconds after Update. Any other yielded value never resumes here, for example
            // a number, a Coroutine, an AsyncOperation or WaitUntil. Unity resumes a number on the
            // next frame and waits for the others.
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && (c.wait == null || c.wait is WaitForSeconds && Time.time >= c.resumeAt) && advanced[c] != frame) Advance(c);
            foreach (var inv in invokes.Where(i => Time.time >= i.at).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner) Send(inv.owner, inv.method);
            }
            foreach (MonoBehaviour b in Live()) Send(b, "Update");
            foreach (Animator a in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animator>().ToList())
                if (a && a.enabled) a.Tick(Time.deltaTime);
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.wait is WaitForEndOfFrame) Advance(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroys.Where(d => Time.time >= d.at).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation op = pendingLoad;
                pendingScene = null;
                LoadScene(name);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        /// <summary>
        /// The load happens at the end of the Step that is running, whatever allowSceneActivation
        /// holds, and progress goes straight from 0 to 1. In Unity, a false allowSceneActivation
        /// holds progress at 0.9 and keeps isDone false.
        /// </summary>
        internal static AsyncOperation LoadAsync(string name)
        {
            pendingScene = name;
            return pendingLoad = new AsyncOperation();
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in Live()) Send(b, "OnApplicationQuit");
            Running = false;
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        static List<MonoBehaviour> Live() => SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => !b.destroyed && b.enabled && b.awoken).ToList();

        internal static void Register(GameObject g) => objects.Add(g);

        internal static void Added(Component c)
        {
            if (!building && c is MonoBehaviour b && !c.gameObject.asset && c.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (building || g.asset || was == now) return;
            if (now) Activate(g.transform, true);
            else Deactivate(g.transform, true);
        }

        static void Activate(Transform t, bool root)
        {
            if (!root && !t.gameObject.activeSelf) return;
            foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Wake(b);
            foreach (Transform c in t.children.ToList()) Activate(c, false);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(Transform t, bool root)
        {
            if (!root && !t.gameObject.activeSelf) return;
            foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Disable(b);
            foreach (Transform c in t.children.ToList()) Deactivate(c, false);
        }

        static void Disable(MonoBehaviour b)
        {
            b.StopAllCoroutines();
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Send(b, "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float at) => destroys.Add((obj, at));

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy && !g.asset) Deactivate(g.transform, true);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                foreach (Transform t in g.transform.Tree())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) Kill(c);
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b) Disable(b);
                c.gameObject.components.Remove(c);
                Kill(c);
            }
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name whatever its access; false when the script has no such method.</summary>
        internal static bool Send(MonoBehaviour b, string name, params object[] args)
        {
            if (Method(b.GetType(), name) == null) return false;
            Call(b, name, args);
            return true;
        }

        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(b, m.GetParameters().Length == args.Length ? args : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            owner.routines.RemoveAll(r => r.done);
            owner.routines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            advanced[c] = frame;
            try
            {
                if (!c.routine.MoveNext()) c.done = true;
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
            }
            if (c.done) { advanced.Remove(c); return; }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        /// <summary>Copies an object tree as the engine does: serialized fields copied, references into the tree pointed at the copies.</summary>
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject root;
            try
            {
                root = CopyTree(src.transform, map).gameObject;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map);
            }
            finally { building = wasBuilding; }
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            if (!building && root.activeInHierarchy) Activate(root.transform, true);
            return (T)map[original];
        }

        static Transform CopyTree(Transform s, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(s.name, s is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = s.gameObject.tag;
            g.layer = s.gameObject.layer;
            g.SetActive(s.gameObject.activeSelf);
            map[s.gameObject] = g;
            map[s] = g.transform;
            foreach (Component c in s.gameObject.components.Skip(1)) map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in s.children) CopyTree(child, map).SetParent(g.transform, false);
            return g.transform;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: case ValueType _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(Copy(e, map));
                    return nl;
            }
            Type type = v.GetType();
            object n = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, n, type, map);
            return n;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }
}
