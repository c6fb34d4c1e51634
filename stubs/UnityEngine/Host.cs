// Stand-in for the Unity engine (UnityEngine): the host's own calls, which the engine has no names
// for. It keeps the scene, runs the frames and the behaviours' life, and takes the input, platform
// and reachability that player/ and the tests set. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, double at)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        internal static int? pendingLevel;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        /// <summary>The scene's objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        /// <summary>Registers a scene; its index is the order of registration.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Replaces the scene now: builds it, then wakes its active objects.</summary>
        public static void Load(string name) => Load(SceneIndex(name));

        static void Load(int index)
        {
            Clear();
            Application.loadedLevel = index;
            building = true;
            scenes[index].build();
            building = false;
            foreach (var root in objects.Where(o => o.transform.parent == null).ToArray())
            {
                Refresh(root);
            }
        }

        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;

        public static void SetReachability(NetworkReachability reachability) => Application.internetReachability = reachability;

        /// <summary>Reads the saved preferences from the file that PlayerPrefs.Save writes.</summary>
        public static void UsePrefsFile(string path) => PlayerPrefs.Load(path);

        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

        /// <summary>A key released in the next frame.</summary>
        public static void KeyUp(KeyCode key) => Input.keyUp = key;

        /// <summary>The left button, or on Android a finger, goes down at a screen point in the next frame.</summary>
        public static void Press(Vector3 screenPoint) => Pointer(screenPoint, true, TouchPhase.Began);

        /// <summary>The button or finger comes up at a screen point in the next frame.</summary>
        public static void Release(Vector3 screenPoint) => Pointer(screenPoint, false, TouchPhase.Ended);

        static void Pointer(Vector3 screenPoint, bool pressed, TouchPhase phase)
        {
            Input.mouse = screenPoint;
            Input.down = Input.held = pressed;
            Input.up = !pressed;
            Input.touches.Clear();
            if (Application.platform == RuntimePlatform.Android)
            {
                Input.touches.Add(new Touch { position = new Vector2(screenPoint.x, screenPoint.y), phase = phase });
            }
        }

        /// <summary>Runs that many seconds of frames.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>One frame: Start where due, triggers, Update, coroutines, LateUpdate, then the
        /// end of the frame's destroys and scene load.</summary>
        public static void Frame()
        {
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            while (behaviours.FirstOrDefault(b => b.live && !b.started) is MonoBehaviour due)
            {
                due.started = true;
                Call(due, "Start");
            }

            Physics.Step();
            Each("Update");
            foreach (var routine in routines.ToArray())
            {
                if (routines.Contains(routine) && Time.now + 1e-6 >= routine.resumeAt && !Step(routine))
                {
                    routines.Remove(routine);
                }
            }

            Each("LateUpdate");
            foreach (var item in doomed.Where(d => d.at <= Time.now + 1e-6).ToArray())
            {
                doomed.Remove(item);
                Kill(item.target);
            }

            if (pendingLevel is int level)
            {
                pendingLevel = null;
                Load(level);
            }

            Input.down = Input.up = false;
            Input.keyUp = null;
            Input.touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < Input.touches.Count; i++)
            {
                Input.touches[i] = new Touch { position = Input.touches[i].position, phase = TouchPhase.Stationary };
            }
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.live && b.started)
                {
                    Call(b, message);
                }
            }
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
        public static void Quit() => Each("OnApplicationQuit");

        /// <summary>An empty engine for a test: no scenes, preferences, input or owned products.</summary>
        public static void Reset()
        {
            pendingLevel = null;
            Clear();
            scenes.Clear();
            PlayerPrefs.values.Clear();
            PlayerPrefs.file = null;
            Input.axes.Clear();
            Input.touches.Clear();
            Input.held = false;
            Time.now = 0;
            Time.timeScale = 1f;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.internetReachability = NetworkReachability.NotReachable;
            Screen.width = 960;
            Screen.height = 640;
            StoreScript.owned.Clear();
        }

        /// <summary>Wakes the behaviours of an object and its children that have become active
        /// (Awake the first time, then OnEnable), and puts to sleep those that no longer are.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building)
            {
                return;
            }

            bool active = go.activeInHierarchy;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                bool on = active && b.enabled && b;
                if (on && !b.live)
                {
                    b.live = true;
                    if (!b.awake)
                    {
                        b.awake = true;
                        behaviours.Add(b);
                        Call(b, "Awake");
                    }

                    Call(b, "OnEnable");
                }
                else if (!on && b.live)
                {
                    Suspend(b);
                }
            }

            foreach (var child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        static void Clear()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
            }

            foreach (var b in behaviours)
            {
                b.live = false;
            }

            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            doomed.Clear();
            Physics.Clear();
        }

        internal static void Destroy(Object target, float delay) => doomed.Add((target, Time.now + delay));

        /// <summary>Destroys an object with its children, or one component.</summary>
        static void Kill(Object target)
        {
            target.destroyed = true;
            if (target is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }

                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.components.OfType<MonoBehaviour>().ToList().ForEach(Sleep);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                if (component is MonoBehaviour b)
                {
                    Sleep(b);
                }
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            Suspend(b);
            behaviours.Remove(b);
        }

        /// <summary>An inactive behaviour gets no messages, and its coroutines stop.</summary>
        static void Suspend(MonoBehaviour b)
        {
            b.live = false;
            routines.RemoveAll(r => r.owner == b);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Step(routine))
            {
                routines.Add(routine);
            }
        }

        /// <summary>Runs a routine to its next yield; a WaitForSeconds holds it for that much scaled time.</summary>
        static bool Step(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }

            routine.resumeAt = routine.steps.Current is WaitForSeconds wait ? Time.now + wait.seconds : double.MinValue;
            return true;
        }

        /// <summary>Calls a behaviour's method by name, private ones too, with the argument when it
        /// takes one. An exception is printed, and the frame goes on.</summary>
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = b.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }

                methods[key] = method;
            }

            try
            {
                method?.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}
