// Stand-in for the Unity engine: the player loop (messages, frames, coroutines, triggers, destroys).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static int nextId = 0;
        internal static int frameCount = 0;
        internal static double time = 0;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<long> contacts = new HashSet<long>();
        private static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        private const BindingFlags AnyMethod = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The method of that name on the class or its nearest base class that declares one, at any access level.
        /// </summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!messages.TryGetValue(type, out cache))
            {
                cache = new Dictionary<string, MethodInfo>();
                messages[type] = cache;
            }
            MethodInfo found;
            if (!cache.TryGetValue(name, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(AnyMethod))
                    {
                        if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1)
                        {
                            found = method;
                            break;
                        }
                    }
                }
                cache[name] = found;
            }
            return found;
        }

        internal static void Call(Component target, string name, object argument = null)
        {
            MethodInfo method = FindMessage(target.GetType(), name);
            if (method != null)
            {
                Invoke(method, target, method.GetParameters().Length == 0 ? null : new object[] { argument });
            }
        }

        internal static void Invoke(MethodInfo method, object target, object[] arguments)
        {
            try
            {
                method.Invoke(method.IsStatic ? null : target, arguments);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            string[] stack = (e.StackTrace ?? string.Empty).Split('\n');
            // Only the exception's type, message and first stack line are logged here, as one
            // error; Unity logs an exception thrown from a message with its full stack trace.
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + stack[0].Trim());
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> result = new List<GameObject> { root };
            for (int i = 0; i < result.Count; i++)
            {
                foreach (Transform child in result[i].transform.children)
                {
                    result.Add(child.gameObject);
                }
            }
            return result;
        }

        /// <summary>
        /// Applies a change to the hierarchy, then sends OnDisable to what went inactive and
        /// Awake/OnEnable to what came alive, in creation order.
        /// </summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> subtree = Subtree(root);
            bool[] before = new bool[subtree.Count];
            for (int i = 0; i < subtree.Count; i++)
            {
                before[i] = subtree[i].activeInHierarchy;
            }
            change();
            List<Component> woken = new List<Component>();
            for (int i = 0; i < subtree.Count; i++)
            {
                bool after = subtree[i].activeInHierarchy;
                if (before[i] && !after)
                {
                    Sleep(subtree[i]);
                }
                else if (!before[i] && after)
                {
                    woken.AddRange(subtree[i].components);
                }
            }
            Wake(woken);
        }

        internal static void Wake(List<Component> list)
        {
            list.Sort((a, b) => a.instanceId.CompareTo(b.instanceId));
            foreach (Component component in list)
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour == null || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.isLive && !behaviour.enableCalled)
                {
                    behaviour.enableCalled = true;
                    Call(behaviour, "OnEnable");
                }
            }
        }

        private static void Sleep(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && behaviour.enableCalled)
                {
                    behaviour.enableCalled = false;
                    Call(behaviour, "OnDisable");
                }
            }
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner.gameObject, gameObject))
                {
                    coroutine.done = true;
                }
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutine.lastFrame = frameCount;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeAt = wait == null ? 0 : time + wait.seconds;
        }

        /// <summary>
        /// Each frame here sends only Start and Update, then resumes coroutines and flushes
        /// destroys; Unity also sends FixedUpdate and LateUpdate, which this stub never calls.
        /// </summary>
        internal static void Frame()
        {
            frameCount++;
            time += Time.deltaTime;
            Input.BeginFrame();

            foreach (Component component in components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.started && behaviour.isLive)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }

            // Triggers here come from box overlaps of any two live colliders on different
            // GameObjects, checked once per frame, and only OnTriggerEnter2D is sent. Unity needs
            // one of the colliders to be a trigger and a Rigidbody2D on one side, runs this in the
            // physics step, and also sends the Stay and Exit messages.
            Triggers();

            foreach (Component component in components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && behaviour.started && behaviour.isLive)
                {
                    Call(behaviour, "Update");
                }
            }

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done || coroutine.lastFrame >= frameCount || time + 1e-6 < coroutine.resumeAt)
                {
                    continue;
                }
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                    continue;
                }
                Step(coroutine);
            }
            coroutines.RemoveAll(c => c.done);

            FlushDestroys();
            Input.EndFrame();
        }

        /// <summary>
        /// Sends OnTriggerEnter2D to both GameObjects of each pair of live colliders whose boxes begin to overlap.
        /// </summary>
        private static void Triggers()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (Component component in components)
            {
                Collider2D collider = component as Collider2D;
                if (collider != null && collider.isLive)
                {
                    colliders.Add(collider);
                }
            }
            HashSet<long> now = new HashSet<long>();
            List<Collider2D[]> entered = new List<Collider2D[]>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].gameObject == colliders[j].gameObject || !colliders[i].Overlaps(colliders[j]))
                    {
                        continue;
                    }
                    long key = ((long)colliders[i].instanceId << 32) | (uint)colliders[j].instanceId;
                    now.Add(key);
                    if (!contacts.Contains(key))
                    {
                        entered.Add(new Collider2D[] { colliders[i], colliders[j] });
                    }
                }
            }
            contacts = now;
            foreach (Collider2D[] pair in entered)
            {
                if (pair[0].isLive && pair[1].isLive)
                {
                    SendTrigger(pair[0].gameObject, pair[1]);
                    SendTrigger(pair[1].gameObject, pair[0]);
                }
            }
        }

        private static void SendTrigger(GameObject target, Collider2D other)
        {
            foreach (Component component in target.components.ToArray())
            {
                if (component is Behaviour && !component.destroyed)
                {
                    Call(component, "OnTriggerEnter2D", other);
                }
            }
        }

        /// <summary>
        /// Destroyed behaviours receive OnDisable but never OnDestroy, which Unity sends to each
        /// destroyed behaviour that had been awoken.
        /// </summary>
        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object target = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (target.destroyed)
                {
                    continue;
                }
                GameObject gameObject = target as GameObject;
                if (gameObject != null)
                {
                    DestroyGameObject(gameObject);
                }
                else if (target is Component && !(target is Transform))
                {
                    Component component = (Component)target;
                    Behaviour behaviour = component as Behaviour;
                    if (behaviour != null && behaviour.enableCalled)
                    {
                        behaviour.enableCalled = false;
                        Call(behaviour, "OnDisable");
                    }
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                    components.Remove(component);
                }
                else
                {
                    target.destroyed = true;
                }
            }
        }

        private static void DestroyGameObject(GameObject gameObject)
        {
            List<GameObject> subtree = Subtree(gameObject);
            foreach (GameObject item in subtree)
            {
                if (item.activeInHierarchy)
                {
                    Sleep(item);
                }
            }
            foreach (GameObject item in subtree)
            {
                item.destroyed = true;
                objects.Remove(item);
                foreach (Component component in item.components)
                {
                    component.destroyed = true;
                    components.Remove(component);
                }
            }
            Transform parent = gameObject.transform.parentTransform;
            if (parent != null)
            {
                parent.children.Remove(gameObject.transform);
            }
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner.destroyed)
                {
                    coroutine.done = true;
                }
            }
        }
    }
}
