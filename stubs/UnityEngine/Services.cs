// Stand-in for the Unity engine: logging, application, time, input and the phone's PlayerPrefs storage.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void Break()
        {
            // This only prints a line, where Unity would pause the editor.
            Console.WriteLine("Debug.Break()");
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// This is fixed at false, and platform below is fixed at Android, whatever the host
        /// actually runs on.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static void OpenURL(string url)
        {
            // This only logs the link; nothing is opened.
            Debug.Log("Application.OpenURL(" + url + ")");
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime
        {
            // Every frame is taken to last 1/60 second scaled by timeScale, unlike Unity, which
            // measures real frame time. For example, timeScale 0.5 gives 0.5 / 60 ≈ 0.00833.
            get { return timeScale / 60f; }
        }
    }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        internal static bool held = false;
        internal static bool released = false;
        internal static bool overUI = false;
        internal static bool heldNext = false;
        internal static bool overUINext = false;
        internal static HashSet<string> keys = new HashSet<string>();
        internal static HashSet<string> keysNext = new HashSet<string>();

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && released;
        }

        public static bool GetKeyDown(string name)
        {
            return keys.Contains(name);
        }

        public static int touchCount
        {
            get { return held ? 1 : 0; }
        }

        public static Touch[] touches
        {
            get { return held ? new Touch[] { new Touch() } : new Touch[0]; }
        }

        internal static void BeginFrame()
        {
            released = held && !heldNext;
            held = heldNext;
            overUI = overUINext;
            keys = keysNext;
            keysNext = new HashSet<string>();
        }

        internal static void EndFrame()
        {
            keys.Clear();
            released = false;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save()
        {
            if (EngineHost.prefsFile != null)
            {
                File.WriteAllText(EngineHost.prefsFile, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        internal static void Read()
        {
            values.Clear();
            if (EngineHost.prefsFile == null || !File.Exists(EngineHost.prefsFile))
            {
                return;
            }
            Dictionary<string, object> stored = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(EngineHost.prefsFile));
            foreach (KeyValuePair<string, object> pair in stored)
            {
                values[pair.Key] = pair.Value is long ? (object)(int)(long)pair.Value : pair.Value;
            }
        }
    }
}
