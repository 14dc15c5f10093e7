// Stand-in for the Unity engine: the host's handle that launches a scene, runs frames and feeds the touch screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// The phone's storage file; null keeps PlayerPrefs in memory.
        /// </summary>
        public static string prefsFile;

        /// <summary>
        /// A fresh launch: static fields back to their start values, PlayerPrefs read again, then
        /// the built scene activated.
        /// </summary>
        public static void Load(Func<GameObject> buildScene, int seed)
        {
            ResetStatics();
            PlayerPrefs.Read();
            if (seed != 0)
            {
                Random.InitState(seed);
            }
            buildScene().SetActive(true);
        }

        private static void ResetStatics()
        {
            Type[] types = typeof(EngineHost).Assembly.GetTypes();
            foreach (Type type in types)
            {
                if (type == typeof(EngineHost) || type.ContainsGenericParameters)
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
            }
            foreach (Type type in types)
            {
                if (type != typeof(EngineHost) && !type.ContainsGenericParameters && type.TypeInitializer != null)
                {
                    // The runtime runs a type initializer once; calling it from IL runs it again.
                    DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
        }

        public static void Frame()
        {
            World.Frame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames; i++)
            {
                World.Frame();
            }
        }

        public static void SetPointer(bool down, bool overUI)
        {
            Input.heldNext = down;
            Input.overUINext = overUI;
        }

        public static void PressKey(string name)
        {
            Input.keysNext.Add(name);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (Component component in World.components.ToArray())
            {
                if (component is Behaviour && !component.destroyed && component.gameObject.activeInHierarchy)
                {
                    World.Call(component, "OnApplicationPause", paused);
                }
            }
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        public static bool IsTappable(Button button)
        {
            if (button == null || !button.isLive || !button.interactable)
            {
                return false;
            }
            for (Transform t = button.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!group.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static bool Tap(Button button)
        {
            if (!IsTappable(button))
            {
                return false;
            }
            SetPointer(true, true);
            World.Frame();
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                World.LogException(e);
            }
            SetPointer(false, true);
            World.Frame();
            SetPointer(false, false);
            return true;
        }

        /// <summary>
        /// Invokes the named method on every component of target that has one with as many parameters
        /// as there are arguments, as the phone's Java side or the editor would.
        /// </summary>
        public static void Send(GameObject target, string method, params string[] args)
        {
            bool received = false;
            foreach (Component component in target.GetComponents<Component>())
            {
                bool found = false;
                for (Type t = component.GetType(); t != null && !found; t = t.BaseType)
                {
                    foreach (MethodInfo info in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        ParameterInfo[] parameters = info.GetParameters();
                        if (info.Name != method || parameters.Length != args.Length)
                        {
                            continue;
                        }
                        object[] values = new object[args.Length];
                        for (int i = 0; i < args.Length; i++)
                        {
                            values[i] = Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
                        }
                        World.Invoke(info, component, values);
                        found = true;
                        received = true;
                        break;
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("No component of " + target.name + " takes the message " + method);
            }
        }

        public static List<GameObject> Roots()
        {
            return World.objects.FindAll(item => item.transform.parent == null);
        }
    }
}
