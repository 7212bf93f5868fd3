// Stand-in for the Unity player loop, driven by a host program: scene builders, messages by
// reflection, activation, coroutines and Invoke in scaled time, Instantiate and Destroy, and the
// host's input and contacts. Not Unity API: the host's side of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> keyFrames = new Dictionary<KeyCode, int>();
        static int building;
        static AsyncOperation pendingLoad;

        /// <summary>Every line that the engine and the game print: Debug.Log, OpenURL, errors.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Exceptions thrown by the game's messages; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Live scene objects in creation order (prefab assets left out).</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.isAsset).ToArray();
        }

        /// <summary>Turns a built object into a prefab asset: it gets no messages and Find skips it.</summary>
        public static void MakeAsset(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree(true)) t.gameObject.isAsset = true;
        }

        /// <summary>
        /// An object by its path of names from a scene root, or by the end of a path that only it
        /// has (a unique name); of several siblings with one name, the n-th (from 1) is NAME[n].
        /// </summary>
        public static GameObject Find(string path)
        {
            GameObject[] all = SceneObjects().ToArray();
            string[] paths = all.Select(PathOf).ToArray();
            int exact = Array.IndexOf(paths, path);
            if (exact >= 0) return all[exact];
            int[] ends = Enumerable.Range(0, all.Length).Where(i => paths[i].EndsWith("/" + path)).ToArray();
            return ends.Length == 1 ? all[ends[0]] : null;
        }

        public static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? NameOf(go) : PathOf(p.gameObject) + "/" + NameOf(go);
        }

        static string NameOf(GameObject go)
        {
            Transform p = go.transform.parent;
            if (p == null) return go.name;
            Transform[] twins = p.children.Where(c => c.name == go.name).ToArray();
            return twins.Length < 2 ? go.name : go.name + "[" + (Array.IndexOf(twins, go.transform) + 1) + "]";
        }

        public static void Print(string line) { Output(line); }

        // ---- scenes and the frame loop ----

        /// <summary>Destroys everything, DontDestroyOnLoad objects too, and clears time and input.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            keysHeld.Clear();
            keysDown.Clear();
            keyFrames.Clear();
            Errors.Clear();
            pendingLoad = null;
            SceneManager.ClearHandlers();
            Time.Reset();
            PlayerPrefs.Reload();
        }

        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) Kill(go);
            objects.RemoveAll(g => g.destroyed);
            building++;
            try
            {
                scenes[name]();
            }
            finally
            {
                building--;
            }
            foreach (Behaviour b in SceneObjects().SelectMany(g => g.components).OfType<Behaviour>().ToArray())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy && !b.awoken) Wake(b);
            }
            SceneManager.RaiseLoaded(new Scene(name));
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            pendingLoad = new AsyncOperation { sceneName = name };
            return pendingLoad;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>One frame of 1/60 s: Start, a fixed step, Update, coroutines, Invoke, end of frame.</summary>
        public static void Frame()
        {
            Time.Advance();
            StartPass();
            // This stub runs exactly one fixed step per frame while timeScale is above 0. Unity
            // instead runs FixedUpdate zero or more times per frame to keep a fixed timestep.
            if (Time.timeScale > 0)
            {
                ForLive(b => Send(b, "FixedUpdate"));
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            // No LateUpdate is ever sent in this stub, whereas Unity calls LateUpdate after Update
            // on every frame.
            ForLive(b => Send(b, "Update"));
            Resume(c => c.wait == null || c.wait is WaitForSeconds w && Time.time >= c.until
                || c.wait is AsyncOperation op && op.isDone || c.wait is Coroutine inner && inner.finished);
            foreach (var inv in invokes.Where(i => Time.time >= i.Item3).ToArray())
            {
                invokes.Remove(inv);
                if (inv.Item1) Send(inv.Item1, inv.Item2);
            }
            StepLoad();
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (Object o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
            foreach (KeyCode key in keyFrames.Keys.ToArray())
            {
                if (--keyFrames[key] <= 0)
                {
                    keyFrames.Remove(key);
                    keysHeld.Remove(key);
                }
            }
            keysDown.Clear();
        }

        static void StepLoad()
        {
            AsyncOperation op = pendingLoad;
            if (op == null) return;
            if (op.progress < 0.9f)
            {
                // Progress rises by 0.3 per frame, capped at 0.9, so the scene loads on the fourth
                // frame after the request. In Unity the load time depends on the scene being
                // loaded.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                return;
            }
            pendingLoad = null;
            LoadScene(op.sceneName);
            op.progress = 1;
            op.isDone = true;
        }

        static void StartPass()
        {
            Behaviour[] waiting;
            while ((waiting = Live().Where(b => !b.started).ToArray()).Length > 0)
            {
                foreach (Behaviour b in waiting)
                {
                    if (b.started || !b.live) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static IEnumerable<Behaviour> Live()
        {
            return SceneObjects().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live);
        }

        static void ForLive(Action<Behaviour> action)
        {
            foreach (Behaviour b in Live().ToArray())
            {
                if (b.live && !b.destroyed) action(b);
            }
        }

        // ---- input ----

        /// <summary>A key pressed this frame and held for the given number of frames.</summary>
        public static void PressKey(KeyCode key, int frames = 1)
        {
            keysDown.Add(key);
            keysHeld.Add(key);
            keyFrames[key] = frames;
        }

        // ---- messages ----

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the named message on a behaviour if it has one; exceptions are logged.</summary>
        public static void Send(Behaviour b, string message, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Output("Exception: " + e.InnerException);
            }
        }

        /// <summary>Sends a message to every live behaviour of an object.</summary>
        public static void SendToObject(GameObject go, string message, object arg = null)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (b.live) Send(b, message, arg);
            }
        }

        public static void Trigger(string message, GameObject a, GameObject b)
        {
            SendToObject(a, message, b.GetComponent<Collider>());
            SendToObject(b, message, a.GetComponent<Collider>());
        }

        public static void Collide(GameObject a, GameObject b, float speed)
        {
            SendToObject(a, "OnCollisionEnter", new Collision(b, speed));
            SendToObject(b, "OnCollisionEnter", new Collision(a, speed));
        }

        /// <summary>Application quit: OnApplicationQuit to every live behaviour.</summary>
        public static void Quit() { ForLive(b => Send(b, "OnApplicationQuit")); }

        // ---- activation ----

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        static void Sleep(Behaviour b, bool stopRoutines)
        {
            if (stopRoutines) StopCoroutines(b);
            if (!b.live) return;
            b.live = false;
            Send(b, "OnDisable");
        }

        static bool Quiet(GameObject go) { return building > 0 || go.isAsset || go.destroyed; }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (Quiet(go)) return;
            foreach (Behaviour b in Branch(go.transform).SelectMany(t => t.gameObject.components).OfType<Behaviour>().ToArray())
            {
                if (nowActive) Wake(b);
                else Sleep(b, true);
            }
        }

        /// <summary>An object and the descendants that are active under it.</summary>
        static IEnumerable<Transform> Branch(Transform root)
        {
            yield return root;
            foreach (Transform child in root.children.Where(c => c.gameObject.active).ToArray())
            {
                foreach (Transform t in Branch(child)) yield return t;
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (Quiet(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Sleep(b, false);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b && !Quiet(c.gameObject) && c.gameObject.activeInHierarchy) Wake(b);
        }

        // ---- destruction ----

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !doomed.Contains(obj)) doomed.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, true);
                Kill(go);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Sleep(b, true);
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void Kill(GameObject root)
        {
            foreach (Transform t in root.transform.Subtree(true).ToArray())
            {
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>())
                {
                    if (!t.gameObject.isAsset)
                    {
                        Sleep(b, true);
                        if (b.awoken) Send(b, "OnDestroy");
                    }
                }
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                t.gameObject.destroyed = true;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner).ToArray()) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.finished = true;
            coroutines.Remove(c);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.finished && ready(c)) Step(c);
            }
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                Finish(c);
                return;
            }
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Errors.Add(e);
                    Output("Exception: " + e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = top.Current;
                if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
            Finish(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(Tuple.Create(owner, method, Time.time + delay));
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                }
            }
            finally
            {
                building--;
            }
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy)
            {
                foreach (Behaviour b in copy.GetComponentsInChildren<Behaviour>()) Wake(b);
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            copy.components.Clear();
            foreach (Component c in source.components)
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.owner = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
            // The clone gets a new, empty event in this stub. Unity's Instantiate copies the
            // persistent listeners set in the inspector.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            // Any other reference, including a field holding a serializable plain class, is shared
            // between the original and the clone. Unity gives the clone its own copy of such
            // fields.
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal bool finished;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>
        /// Never read in this stub, so the scene loads anyway. Unity holds a load at progress 0.9
        /// while this is false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}
