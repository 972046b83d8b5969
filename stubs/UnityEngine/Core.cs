// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject), written for this project so the game's scripts run without Unity. Plain stand-in, not
// Unity's code. Lifecycle calls (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) are found by name whatever
// their access; the player loop that drives them is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        internal bool destroyed;          // really gone: compares equal to null
        internal bool pendingDestroy;     // Destroy was called; gone at the end of the frame

        public virtual string name { get => objName; set => objName = value ?? ""; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        /// <summary>Marks the object; it is removed at the end of the frame (OnDisable/OnDestroy as Unity calls them).</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.pendingDestroy) return;
            obj.pendingDestroy = true;
            Engine.destroyQueue.Add(obj);
        }

        /// <summary>Keeps the root GameObject of <paramref name="target"/> through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool keepOnLoad;
        bool selfActive = true;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag that is not
        /// defined in the project's tag list is set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            tr = rect ? new RectTransform() : new Transform();
            Attach(tr);
            Engine.allObjects.Add(this);
            if (components != null)
                foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        /// <summary>Made by Instantiate: a bare object whose Transform type the clone chooses.</summary>
        internal GameObject(string name, bool rect, bool active)
        {
            this.name = name;
            selfActive = active;
            tr = rect ? new RectTransform() : new Transform();
            Attach(tr);
            Engine.allObjects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.allComponents.Add(c);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (destroyed || value == selfActive) return;
            bool was = activeInHierarchy;
            selfActive = value;
            bool now = activeInHierarchy;
            if (!was && now) Lifecycle.Activate(this);
            else if (was && !now) Lifecycle.Deactivate(this);
        }

        // ---- components ----
        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component (and those it requires). On an active object Awake and OnEnable run at once.</summary>
        public Component AddComponent(Type type)
        {
            if (destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) return tr.ReplaceWithRect();
                return type.IsInstanceOfType(tr) ? tr : null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && !rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b && activeInHierarchy) Lifecycle.Wake(b);
            return c;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    /// <summary>A component that can be enabled. Its lifecycle state (awoken, started, enabled-called) lives here.</summary>
    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, isOn;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (destroyed || !awoken || Engine.deferring || !go.activeInHierarchy) return;
                if (value && !isOn) { isOn = true; Lifecycle.Send(this, "OnEnable"); }
                else if (!value && isOn) { isOn = false; Lifecycle.Send(this, "OnDisable"); }
            }
        }
        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, routine);
        public void StopAllCoroutines() => Scheduler.StopAll(this);

        // ---- Invoke (scaled time; kept through deactivation, dropped on destroy) ----
        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
    }

    // ---- inspector attributes (no effect here but RequireComponent, which AddComponent honours) ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        static RuntimePlatform current = RuntimePlatform.WindowsPlayer;
        public static RuntimePlatform platform => current;
        /// <summary>Stand-in only (not Unity's API): the host chooses the platform (desktop by default).</summary>
        public static void SetPlatform(RuntimePlatform p) => current = p;
        /// <summary>Nothing reads it back, so it is not kept.</summary>
        public static int targetFrameRate { set { } }
        /// <summary>
        /// This stub returns one fixed value, while Unity returns the bundle identifier set in the
        /// project's player settings.
        /// </summary>
        public static string identifier { get; } = "com.example.shooter";
        /// <summary>
        /// This stub only prints the URL to the console, while Unity hands it to the platform to
        /// open, for example in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
        /// <summary>
        /// This stub writes errors to standard error with an "Error: " prefix, while Unity records
        /// them in its own log as error entries.
        /// </summary>
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
    }
}
