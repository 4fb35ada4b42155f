// Stand-in for the Unity 4 player loop: component lifecycle, SendMessage, coroutines, Invoke, Destroy,
// Instantiate and level loading, all on virtual time (one frame = 1/30 s x Time.timeScale).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string method;
        internal bool done;
        internal object wait;
        internal double resumeAt;
        internal int frame;
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>Level files (prefab text), by index, as Application.LoadLevel loads them.</summary>
        public static readonly List<string> levels = new List<string>();
        public static bool quitRequested;
        public static int frameCount;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Behaviour> startQueue = new List<Behaviour>();
        internal static readonly List<WWW> pending = new List<WWW>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static int levelToLoad = -1;

        class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

        public static IList<GameObject> Roots { get { return roots.AsReadOnly(); } }

        #region Loop
        /// <summary>Runs one frame: Start, Invoke, Update, coroutines, LateUpdate, Destroy, then waits for the network.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.realtime += FrameTime;
            Time.delta = FrameTime * Time.timeScale;
            Time.now += Time.delta;

            RunStarts();
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!invocations.Contains(inv)) continue;
                if (inv.owner == null) { invocations.Remove(inv); continue; }
                if (Time.now + 1e-4f < inv.at) continue;
                if (inv.rate > 0) inv.at += inv.rate; else invocations.Remove(inv);
                Call(inv.owner, inv.method, false, null);
            }
            RunStarts();
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Ready(co)) Step(co);
                if (co.done) coroutines.Remove(co);
            }
            Broadcast("LateUpdate");
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
                if (d.Value <= Time.now + 1e-4f) { destroys.Remove(d); DestroyNow(d.Key); }
            WaitForNetwork();
            if (levelToLoad >= 0) { int level = levelToLoad; levelToLoad = -1; LoadLevelNow(level); }
        }

        public static void WaitForNetwork()
        {
            // Every pending request is completed within the frame in which it was queued, so a
            // coroutine yielding a WWW resumes on the next frame. In Unity a WWW finishes only
            // after its real download time, over as many frames as that takes.
            foreach (WWW www in pending.ToArray()) www.Complete();
            pending.Clear();
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                List<Behaviour> batch = new List<Behaviour>(startQueue);
                startQueue.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.destroyed || b.started) continue;
                    if (!b.isOn) { continue; }
                    b.started = true;
                    Call(b, "Start", false, null);
                }
            }
        }

        static void Broadcast(string method)
        {
            List<Behaviour> all = new List<Behaviour>();
            foreach (GameObject root in roots.ToArray()) Collect(root, all);
            foreach (Behaviour b in all)
                if (b.isOn && b.started && !b.destroyed) Call(b, method, false, null);
        }

        static void Collect(GameObject go, List<Behaviour> into)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is Behaviour) into.Add((Behaviour)c);
            foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, into);
        }
        #endregion

        #region Lifecycle
        /// <summary>Brings the components of a subtree in line with its active state: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.isAsset) return;
            List<GameObject> subtree = new List<GameObject>();
            Subtree(go, subtree);
            foreach (GameObject g in subtree)
            {
                bool active = g.activeInHierarchy;
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null || b.destroyed) continue;
                    if (active && !b.awoken) { b.awoken = true; Call(b, "Awake", false, null); }
                    bool on = active && b.enabled && !b.destroyed && g.activeInHierarchy;
                    if (on && !b.isOn)
                    {
                        b.isOn = true;
                        Call(b, "OnEnable", false, null);
                        if (!b.started) startQueue.Add(b);
                    }
                    else if (!on && b.isOn)
                    {
                        b.isOn = false;
                        Call(b, "OnDisable", false, null);
                    }
                    if (!g.activeInHierarchy && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, null);
                }
            }
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.children.ToArray()) Subtree(t.gameObject, into);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if ((object)obj == null) return;
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> subtree = new List<GameObject>();
                Subtree(go, subtree);
                foreach (GameObject g in subtree)
                    foreach (Component c in g.components.ToArray()) Retire(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                foreach (GameObject g in subtree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null && !(comp is Transform))
            {
                Retire(comp);
                comp.destroyed = true;
                comp.owner.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Retire(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed) return;
            if (b.isOn) { b.isOn = false; Call(b, "OnDisable", false, null); }
            if (b.awoken) Call(b, "OnDestroy", false, null);
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null) { StopCoroutines(mb, null); CancelInvoke(mb, null); }
        }
        #endregion

        #region Messages
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a method by name; an IEnumerator result is started as a coroutine. Exceptions are logged.</summary>
        internal static bool Call(Component target, string name, bool hasArg, object arg)
        {
            MethodInfo m = hasArg ? FindMethod(target.GetType(), name, 1) : null;
            if (m == null) m = FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                if (result is IEnumerator && target is MonoBehaviour)
                    StartCoroutine((MonoBehaviour)target, (IEnumerator)result, name);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static void Send(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Call(c, name, hasArg, arg)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
        }
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, string method)
        {
            MethodInfo m = FindMethod(owner.GetType(), method, 0);
            if (m == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(owner, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            return StartCoroutine(owner, routine, method);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Coroutine co = new Coroutine { routine = routine, owner = owner, method = method };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { Debug.LogException(e); co.done = true; return; }
            co.wait = co.routine.Current;
            co.frame = frameCount;
            WaitForSeconds ws = co.wait as WaitForSeconds;
            if (ws != null) co.resumeAt = Time.now + ws.seconds;
        }

        static bool Ready(Coroutine co)
        {
            if (frameCount <= co.frame) return false;
            if (co.wait is WaitForSeconds) return Time.now + 1e-4f >= co.resumeAt;
            if (co.wait is WWW) return ((WWW)co.wait).isDone;
            if (co.wait is Coroutine) return ((Coroutine)co.wait).done;
            // Any other yielded value, null or a YieldInstruction such as WaitForEndOfFrame,
            // resumes on the next frame after Update. Unity resumes WaitForEndOfFrame at the end
            // of the same frame and WaitForFixedUpdate after the next physics step.
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (ReferenceEquals(co.owner, owner) && (method == null || co.method == method)) { co.done = true; coroutines.Remove(co); }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.now + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }
        #endregion

        #region Instantiate
        internal static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            // Anything that is neither a GameObject nor a Component comes back as the same
            // instance, unlike Unity, which returns a new copy of any Object.
            if (go == null && comp == null) return original;
            GameObject source = go ?? comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            Refresh(copy);
            return go != null ? (Object)copy : map[comp];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, parent != null);
            copy.isAsset = false;
            copy.activeFlag = source.activeFlag;
            if (parent != null) { copy.transform.parent = parent; }
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                if (c is Behaviour) ((Behaviour)cc).isEnabled = ((Behaviour)c).isEnabled;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Copies the serialized state: every field of a stand-in component, the public fields of a game script.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool standIn = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A game script's private fields are skipped even when marked
                    // [SerializeField], whereas Unity copies those into the clone. Here they keep
                    // whatever their constructor and initializers set.
                    if (!standIn && !f.IsPublic) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if ((object)o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (value is Array)
            {
                Array a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            // Any other reference, such as an instance of a plain class, is returned as is, so the
            // clone shares that object with the original. Unity copies serializable objects by
            // value and leaves fields it doesn't serialize at their initial values.
            return value;
        }
        #endregion

        #region Levels
        /// <summary>Destroys every object and forgets every pending coroutine, Invoke and request.</summary>
        public static void Clear()
        {
            // Every object in roots is destroyed here. Unity's level load spares objects passed to
            // DontDestroyOnLoad.
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            destroys.Clear();
            coroutines.Clear();
            invocations.Clear();
            startQueue.Clear();
            pending.Clear();
            levelToLoad = -1;
            quitRequested = false;
        }

        /// <summary>Loads a level at the end of the current frame, as Application.LoadLevel does.</summary>
        internal static void RequestLevel(int index) { levelToLoad = index; }

        /// <summary>Destroys every object and builds the level from its prefab text.</summary>
        public static void LoadLevelNow(int index)
        {
            Clear();
            List<GameObject> built = Prefab.Build(System.IO.File.ReadAllText(levels[index]), false);
            foreach (GameObject root in built) Refresh(root);
        }
        #endregion
    }
}
