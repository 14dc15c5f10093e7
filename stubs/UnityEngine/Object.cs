// Stand-in for the Unity engine: objects, game objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal int instanceId;
        internal bool destroyed;
        private string objectName = string.Empty;

        public Object()
        {
            instanceId = ++World.nextId;
        }

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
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
            return !(o == null);
        }

        public override bool Equals(object other)
        {
            // This is plain reference identity, unlike Unity, where Equals uses the same
            // destroyed-counts-as-null test as ==. So a destroyed object equals null in Unity but
            // not in this stub.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (obj != null && !World.pendingDestroy.Contains(obj))
            {
                World.pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// The body is empty, unlike Unity, which keeps the target alive through scene loads. Here
        /// the target is left as it was.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component component in World.components)
            {
                if (!component.destroyed && component is T && component.gameObject.activeInHierarchy)
                {
                    return component as T;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        private Transform objectTransform;

        public string tag = "Untagged";

        public GameObject() : this("GameObject")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            World.objects.Add(this);
            objectTransform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(objectTransform);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return objectTransform; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                {
                    return false;
                }
                Transform parent = objectTransform.parentTransform;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                World.ChangeHierarchy(this, () => active = value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Cloner.FillDefaults(component, 0);
            Attach(component);
            World.Wake(new List<Component> { component });
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            World.components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                if (World.FindMessage(component.GetType(), methodName) != null)
                {
                    received = true;
                    World.Call(component, methodName);
                }
            }
            if (!received)
            {
                Debug.LogError("No component of " + name + " takes the message " + methodName);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        internal bool enabledValue = true;
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (owner == null || !owner.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    World.Wake(new List<Component> { this });
                }
                else if (enableCalled)
                {
                    enableCalled = false;
                    World.Call(this, "OnDisable");
                }
            }
        }

        internal bool isLive
        {
            get { return !destroyed && enabledValue && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                // Unity logs an error when a coroutine is started on an inactive object; this stub
                // only logs a warning.
                Debug.LogWarning("StartCoroutine on " + name + ", which is inactive: nothing started");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            World.coroutines.Add(coroutine);
            World.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in World.coroutines)
            {
                if (coroutine.routine == routine && coroutine.owner == this)
                {
                    coroutine.done = true;
                }
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int lastFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped, and nothing adds a menu entry the way Unity's editor does.
        /// </summary>
        public ContextMenu(string itemName)
        {
        }
    }
}
