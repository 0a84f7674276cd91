// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour): only the members that src calls. A destroyed object equals null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { DontSave = 52 }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !Dead(o); }

        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object o) { Destroy(o, 0); }

        public static void Destroy(Object o, float t)
        {
            if (!Dead(o)) Engine.Destroy(o, t);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            GameObject copy = Engine.Clone(source, position, rotation);
            if (original is Component)
                return (T)(Object)copy.GetComponent(original.GetType());
            return (T)(Object)copy;
        }

    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool activeSelfValue = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, value);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            // The name is copied once, so renaming the object later leaves its components' names
            // behind, unlike Unity, where a component's name is always its object's name.
            c.name = name;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public Component GetComponent(Type t) { return components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }

        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Split('/');
                GameObject top = Engine.Live().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
                Transform found = top == null ? null : top.transform.Find(string.Join("/", parts.Skip(1)));
                return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
            }
            return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object uses gives an empty array in this stub, unlike Unity, which
            // throws for a tag not defined in the project.
            return Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        // A copy made by Instantiate gets its own lists and state here.
        internal virtual void OnCloned() { }

        // The timed parts (audio, video, particles) advance here once a frame.
        internal virtual void Tick() { }

        // Called when the component starts or stops being active and enabled.
        internal virtual void Activated(bool on) { }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                if (gameObject != null && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int frame;
        internal bool done;
        internal MonoBehaviour owner;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void OnCloned()
        {
            awoken = false;
            started = false;
            coroutines = new List<Coroutine>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This stub starts the coroutine even on an inactive object, unlike Unity, which logs
            // an error and starts nothing.
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            coroutines.Remove(co);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList()) StopCoroutine(co);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
