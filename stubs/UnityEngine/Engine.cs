// Stand-in for the part of the Unity engine that plays the scripts: the frame driver that the host
// (the example or a test) calls one frame at a time. It sends Awake, OnEnable, Start, FixedUpdate,
// the 2D physics messages, Update, coroutines, LateUpdate and the deferred Destroy, and it swaps
// the registered scenes. No rendering.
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
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static bool inFrame;
        static int building;
        static float fixedTime;

        // Exceptions that scripts threw; Unity logs them and plays on, and so does this.
        public static readonly List<Exception> Errors = new List<Exception>();
        public static Scene ActiveScene;
        public static bool HasQuit;

        // Clears the world, time and input, for a new run or a new test.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) g.destroyed = true;
            objects.Clear();
            pending.Clear();
            doomed.Clear();
            scenes.Clear();
            loads.Clear();
            Errors.Clear();
            Physics2D.Reset();
            Time.Reset();
            Input.Reset();
            Random.InitState(1);
            ActiveScene = new Scene { name = "", buildIndex = -1 };
            HasQuit = false;
            fixedTime = 0;
        }

        public static void AddScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        internal static int SceneCount { get { return scenes.Count; } }

        static int Registered(int index)
        {
            if (!scenes.ContainsKey(index)) throw new ArgumentException("Scene " + index + " is not in the build settings");
            return index;
        }

        internal static int SceneIndex(string name)
        {
            foreach (var s in scenes) if (s.Value.Key == name) return s.Key;
            throw new ArgumentException("Scene '" + name + "' is not in the build settings");
        }

        // Replaces the scene's objects.
        public static void LoadScene(int buildIndex)
        {
            Registered(buildIndex);
            foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(g);
            ActiveScene = new Scene { name = scenes[buildIndex].Key, buildIndex = buildIndex };
            Build(scenes[buildIndex].Value);
        }

        // Builds objects as a scene would: Awake and OnEnable come once all of them exist.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (inFrame) Flush();
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1E-06f && !HasQuit; t += dt) Frame(dt);
        }

        public static void Frame(float dt)
        {
            if (HasQuit) return;
            inFrame = true;
            Time.Advance(dt);
            Input.NextFrame();
            Flush();
            Starts();
            fixedTime += Time.deltaTime;
            // Fixed steps catch up without a cap: a 1 s frame runs 50 FixedUpdates at 0.02 s each,
            // whereas Unity stops at Time.maximumDeltaTime.
            while (fixedTime >= Time.fixedDeltaTime - 1E-06f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixed = false;
                Starts();
            }
            Broadcast("Update");
            foreach (Component c in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).ToList())
                if (!c.destroyed) c.Tick();
            foreach (MonoBehaviour mb in Behaviours().ToList())
                foreach (Coroutine co in mb.coroutines.ToList())
                    if (!mb.destroyed && mb.gameObject.activeInHierarchy && Ready(co)) Step(co);
            Broadcast("LateUpdate");
            foreach (var d in doomed.ToList())
                if (d.Value <= Time.time + 1E-06f)
                {
                    doomed.Remove(d);
                    if (d.Key) DestroyNow(d.Key);
                }
            foreach (AsyncOperation op in loads.ToList())
            {
                // A load climbs through 0.3, 0.6 and 0.9 over three frames, then swaps the scene
                // in that same frame once allowSceneActivation is set; in Unity the pace depends
                // on the load.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneIndex);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            inFrame = false;
        }

        internal static AsyncOperation LoadAsync(int index)
        {
            var op = new AsyncOperation { sceneIndex = Registered(index) };
            loads.Add(op);
            return op;
        }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed); }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => !m.destroyed);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, message);
        }

        static void Starts()
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
        }

        // Sends a message to every behaviour on the object, as Unity's messages do.
        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.awoken && go.activeInHierarchy) Call(mb, message, arg);
        }

        // Finds a message method by name, also private and in base classes, and calls it.
        internal static object Call(MonoBehaviour mb, string message, params object[] args)
        {
            string key = mb.GetType().FullName + "." + message;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = mb.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= args.Length);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, args.Take(m.GetParameters().Length).ToArray()); }
            catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
        }

        static void Fail(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        static bool Immediate { get { return inFrame && building == 0; } }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (Immediate && c.gameObject.activeInHierarchy) Wake(mb);
                else pending.Add(mb);
            }
            if (c.gameObject.activeInHierarchy) c.Activated(true);
        }

        static void Flush()
        {
            while (pending.Count > 0)
            {
                MonoBehaviour mb = pending[0];
                pending.RemoveAt(0);
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool on)
        {
            foreach (Transform t in go.transform.Tree().ToList())
            {
                if (t != go.transform && !t.gameObject.activeSelf) continue;
                foreach (Component c in t.gameObject.components.ToList())
                {
                    c.Activated(on);
                    if (!(c is MonoBehaviour mb)) continue;
                    if (on)
                    {
                        if (Immediate) Wake(mb);
                        else pending.Add(mb);
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool on)
        {
            b.Activated(on);
            if (b is MonoBehaviour mb && mb.awoken) Call(mb, on ? "OnEnable" : "OnDisable");
        }

        static bool Ready(Coroutine co)
        {
            if (co.done || co.frame == Time.frameCount) return false;
            switch (co.waiting)
            {
                case float at: return Time.time >= at - 1E-06f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // Runs a coroutine to its next yield.
        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Fail(ex); more = false; co.stack.Clear(); co.stack.Push(e); }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    co.owner.coroutines.Remove(co);
                    return;
                }
                if (e.Current is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                co.waiting = e.Current is WaitForSeconds w ? (object)(Time.time + w.seconds) : e.Current;
                co.frame = Time.frameCount;
                return;
            }
        }

        internal static void Destroy(Object o, float t)
        {
            doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform t in go.transform.Tree().Reverse().ToList()) Remove(t.gameObject);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Transform tr) DestroyNow(tr.gameObject);
            else if (o is Component c)
            {
                Quit(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Remove(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Quit(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Quit(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.Activated(false);
            c.destroyed = true;
        }

        internal static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in Behaviours().ToList()) if (mb.awoken) Call(mb, "OnApplicationQuit");
            HasQuit = true;
        }

        // Instantiate: copies the object and its children with their components, and points the
        // copies' references within the original at their copies.
        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            }
            finally { building--; }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (inFrame) Flush();
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                // MemberwiseClone shares each array, list or other class object that a field holds
                // with the original, and it copies private unserialized fields too; Unity's
                // Instantiate gives the copy its own serialized values and leaves unserialized
                // fields at their initial values.
                var copy = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                copy.OnCloned();
                go.Attach(copy);
                map[c] = copy;
                Added(copy);
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out Object to))
                        f.SetValue(c, to);
        }
    }

    public static class Time
    {
        static float frameDelta;
        internal static bool inFixed;

        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// When read in FixedUpdate this is still the frame's time here, whereas Unity returns
        /// Time.fixedTime there.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            frameDelta = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            inFixed = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine(e); }
        /// <summary>
        /// Draws nothing here, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>
    /// Only Locked is declared here; Unity's CursorLockMode also has None (0) and Confined (2).
    /// </summary>
    public enum CursorLockMode { Locked = 1 }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        // Sends OnApplicationQuit and ends the run.
        public static void Quit() { Engine.ApplicationQuit(); }
    }

    public static class Resources
    {
        // Every live object, inactive ones too.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only GameObjects are searched, so asking for a component type gives an empty array
            // here; Unity also returns components, assets and objects that are not in a scene.
            return Engine.Live().OfType<T>().ToArray();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, whereas Unity's Screen.width and Screen.height
        /// are read-only and give the real window size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }
}
