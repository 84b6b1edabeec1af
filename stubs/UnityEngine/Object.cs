// Stand-in for the engine's UnityEngine.Object, GameObject, Component, Behaviour and Resources:
// objects live in the host's world (EngineHost), a destroyed object compares equal to null as in the
// engine, and the messages Awake, OnEnable, OnDisable and OnDestroy are sent when the engine would
// send them. A prefab is a host-side builder: Instantiate runs it for a new copy. Also the
// RequireComponent attribute, whose components AddComponent adds first, and DisallowMultipleComponent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys at the end of the frame, or t seconds later.</summary>
        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                EngineHost.QueueDestroy(obj, t);
            }
        }

        /// <summary>Keeps the object's GameObject when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go)
            {
                go.keptOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>The first live object of the type on an active GameObject, or null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects.ToList())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Component found = go.components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        /// <summary>A prefab's copy, built by its host-side builder and woken at once.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject prefab = original as GameObject;
            if (prefab == null || prefab.prefabBuilder == null)
            {
                throw new NotSupportedException("Only prefabs made by EngineHost.Prefab can be instantiated: " + original);
            }
            GameObject copy = null;
            EngineHost.Build(() => copy = prefab.prefabBuilder());
            return copy as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as GameObject).transform.SetPositionAndRotation(position, rotation);
            return copy;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal Func<GameObject> prefabBuilder;
        bool active = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        /// <summary>A prefab: not in the world; Instantiate runs its builder.</summary>
        internal GameObject(string name, Func<GameObject> builder)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            prefabBuilder = builder;
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && prefabBuilder == null && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return EngineHost.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>Wakes (or puts to sleep) the components of this object and those below it.</summary>
        internal void Refresh(bool activating)
        {
            foreach (Component c in components.ToList())
            {
                if (activating)
                {
                    EngineHost.Activate(c);
                }
                else
                {
                    EngineHost.Deactivate(c, true);
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Refresh(activating);
                }
            }
        }

        /// <summary>Activating wakes the components (Awake the first time, then OnEnable); deactivating
        /// sends OnDisable and stops their coroutines.</summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            active = value;
            if (parentActive)
            {
                Refresh(value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component, and first the ones its [RequireComponent] names that are
        /// missing; a RectTransform takes the place of the plain Transform.</summary>
        internal Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type type in new[] { required.m_Type0, required.m_Type1 }.Where(t => t != null))
                {
                    if (!components.Any(existing => !existing.destroyed && type.IsInstanceOfType(existing)))
                    {
                        AddComponent(type);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            if (c is RectTransform)
            {
                RectTransform rect = (RectTransform)c;
                rect.localPosition = transform.localPosition;
                rect.localRotation = transform.localRotation;
                rect.localScale = transform.localScale;
                rect.parentTransform = transform.parentTransform;
                transform.children.ForEach(child => child.parentTransform = rect);
                rect.children.AddRange(transform.children);
                if (rect.parentTransform != null)
                {
                    rect.parentTransform.children[rect.parentTransform.children.IndexOf(transform)] = rect;
                }
                components[components.IndexOf(transform)] = rect;
                transform = rect;
                return rect;
            }
            components.Add(c);
            EngineHost.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        /// <summary>Its own component first, then those of its active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    T found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method on every script of this object, as the engine sends a message.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour m in components.ToList().OfType<MonoBehaviour>().Where(c => !c.destroyed))
            {
                EngineHost.Send(m, methodName, value);
            }
        }
    }

    public partial class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public partial class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool live;
        internal bool started;

        /// <summary>Enabling a behaviour of an active object sends OnEnable, disabling sends OnDisable.</summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (value)
                {
                    EngineHost.Activate(this);
                }
                else
                {
                    EngineHost.Deactivate(this, false);
                }
            }
        }
    }

    public static class Resources
    {
        /// <summary>The prefab the host side put at that path, or null.</summary>
        public static Object Load(string path)
        {
            GameObject prefab;
            return EngineHost.resources.TryGetValue(path, out prefab) ? prefab : null;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type m_Type0;
        internal Type m_Type1;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }

    /// <summary>A marker the editor reads; nothing here acts on it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute
    {
    }
}
