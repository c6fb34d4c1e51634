// Stand-in for the Unity engine (UnityEngine): time, the application, saved preferences, input,
// logging and the Android plug-in bridge, as the game's scripts call them. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;

        /// <summary>Seconds of this frame, times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }

        /// <summary>Scaled seconds since the start: it stands still while timeScale is 0.</summary>
        public static float time => (float)now;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; }
        public static NetworkReachability internetReachability { get; internal set; }
        public static int loadedLevel { get; internal set; }

        /// <summary>The scene is replaced at the end of this frame.</summary>
        public static void LoadLevel(string name) => Host.pendingLevel = Host.SceneIndex(name);

        public static void LoadLevel(int index) => Host.pendingLevel = index;

        /// <summary>
        /// Only prints the address, while Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>Saved values; Save writes them to the host's file, which the next run reads.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var value) && value is int number ? number : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetString(string key, string value) => values[key] = value;

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
            }
        }

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                var parts = line.Split('\t', 3);
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[2];
            }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>What the host set for this frame.</summary>
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool down;
        internal static bool held;
        internal static bool up;
        internal static KeyCode? keyUp;
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 ever reads as pressed here, while Unity also reports the right and middle
        /// buttons as 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Draws nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }

    /// <summary>A Java object of an Android plug-in: its calls are printed.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className) => this.className = className;

        public void Call(string methodName, params object[] args) =>
            Console.WriteLine("android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject
        {
            Call(methodName, args);
            // Returns a new object named after this class rather than whatever the Java method
            // returned.
            return (T)new AndroidJavaObject(className);
        }
    }
}
