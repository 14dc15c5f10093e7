// Stand-in for Unity's bridge to the phone's Java side (AndroidJavaObject, AndroidJavaClass): a plain stand-in that logs every call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        string className;
        // What was given to setX(value), by X.
        Dictionary<string, object> properties = new Dictionary<string, object>();
        // The objects returned so far, by call.
        Dictionary<string, AndroidJavaObject> returnedObjects = new Dictionary<string, AndroidJavaObject>();

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, args);
        }

        /// <summary>
        /// Logs Class.method(args). setX(value) keeps the value, getX() gives it back; a call
        /// answering an AndroidJavaObject gives a new one, and the same one again for the same
        /// call; anything else answers default(T).
        /// </summary>
        T Invoke<T>(string methodName, object[] args)
        {
            if (args == null)
            {
                args = new object[0];
            }

            string call = methodName + "(" + FormatArgs(args) + ")";
            Debug.Log(className + "." + call);

            if (methodName.Length > 3 && methodName.StartsWith("set") && args.Length == 1)
            {
                properties[methodName.Substring(3)] = args[0];
                return default(T);
            }

            object value;
            if (methodName.Length > 3 && methodName.StartsWith("get") && args.Length == 0
                && properties.TryGetValue(methodName.Substring(3), out value) && value is T)
            {
                return (T)value;
            }

            if (typeof(T) == typeof(AndroidJavaObject))
            {
                AndroidJavaObject result;
                if (!returnedObjects.TryGetValue(call, out result))
                {
                    result = new AndroidJavaObject(className + "." + methodName);
                    returnedObjects[call] = result;
                }

                return (T)(object)result;
            }

            return default(T);
        }

        static string FormatArgs(object[] args)
        {
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                object arg = args[i];
                if (arg == null)
                {
                    parts[i] = "null";
                }
                else if (arg is string)
                {
                    // Escaped so that the call stays on one line.
                    parts[i] = "\"" + ((string)arg).Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
                }
                else if (arg is AndroidJavaObject)
                {
                    parts[i] = ((AndroidJavaObject)arg).className;
                }
                else
                {
                    parts[i] = arg.ToString();
                }
            }

            return string.Join(", ", parts);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
