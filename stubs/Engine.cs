// Stand-in for the Unity engine (not Unity itself): the frame loop that the host drives, coroutines, time and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: it resets the world, runs frames and feeds input, as the real
    /// engine and player would.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each simulated frame covers exactly this much unscaled time, unlike Unity, where a frame
        /// lasts as long as it really takes.
        /// </summary>
        public static float frameTime = 0.02f;
        // Scene paths by build index, as the build settings list them.
        public static List<string> buildScenes = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static int frame;
        static float fixedTime;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Destroys everything and starts again with one open scene of that name.
        /// </summary>
        public static void Reset(string sceneName)
        {
            foreach (GameObject go in objects.ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            Physics2D.contacts.Clear();
            SceneManager.Reset(sceneName);
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.deltaTime = frameTime;
            fixedTime = 0f;
            Input.Clear();
            Input.touches.Clear();
            AudioListener.volume = 1f;
            Advertisements.Advertisement.ready = true;
            Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
        }

        /// <summary>
        /// A prefab: an object outside the running scene, for Instantiate to copy.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        public static void Click(Vector3 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Input.mouseDown = true;
        }

        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        /// <summary>
        /// Fingers held on the screen from now on; none lifts them.
        /// </summary>
        public static void Touch(params Vector2[] positions)
        {
            Input.touches.Clear();
            foreach (Vector2 position in positions)
            {
                Input.touches.Add(new Touch { position = position });
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            frame++;
            Time.realtimeSinceStartup += frameTime;
            float delta = frameTime * Time.timeScale;
            Time.time += delta;
            RunStarts();
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Simulate();
            }
            Time.deltaTime = delta;
            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            SceneManager.Progress();
            ResumeCoroutines(true);
            foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time + 1e-5f)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
            Input.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            var found = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.Receives()) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) found.Add(b);
                }
            }
            return found;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.enabled && b.owner.Receives() && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabled && b.owner.Receives() && !b.destroyed) Send(b, message);
            }
        }

        /// <summary>
        /// Calls a message by name, private ones too, as the engine does; a script without it is skipped.
        /// </summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour)) return;
            string key = target.GetType().FullName + "." + message + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == args.Length) method = m;
                    }
                }
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception leaves Run and stops the frame, unlike Unity, which logs
                // an exception thrown in a message and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Awake, then OnEnable if enabled, once the component is in a live, active object.
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.isEnabled && !b.destroyed && b.owner.Receives()) Send(b, "OnEnable");
        }

        // Sends Awake/OnEnable or OnDisable through a hierarchy whose live, active state changed.
        internal static void Changed(GameObject go, bool before)
        {
            bool after = go.Receives();
            if (before == after) return;
            if (after) Activate(go);
            else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (go.Receives()) Wake(c);
            }
            foreach (Transform child in go.transform)
            {
                Activate(child.gameObject);
            }
        }

        // The object itself may already be inactive (SetActive(false)); its inactive children got no messages.
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken && b.isEnabled && !b.destroyed) Send(b, "OnDisable");
            }
            coroutines.RemoveAll(co => co.owner.owner == go);
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.active) Deactivate(child.gameObject);
            }
        }

        /// <summary>
        /// Puts a copy made by Instantiate into the running scene under parent and wakes it.
        /// </summary>
        internal static void Enter(GameObject copy, Transform parent)
        {
            copy.transform.SetParentRaw(parent);
            copy.isAsset = false;
            copy.sceneHandle = SceneManager.activeHandle;
            if (copy.Receives()) Activate(copy);
        }

        internal static void DestroyNow(Object obj)
        {
            // No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on each
            // awoken script of a destroyed object or component.
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.Receives()) Deactivate(go);
                go.transform.SetParentRaw(null);
                Discard(go);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.isEnabled && c.owner.Receives()) Send(b, "OnDisable");
                c.destroyed = true;
                coroutines.RemoveAll(co => co.owner == c);
                c.owner.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // Marks a hierarchy destroyed; its scripts have had their OnDisable once already.
        static void Discard(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                Discard(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutine.stepFrame = frame;
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.waiting = coroutine.routine.Current;
            if (coroutine.waiting is WaitForSeconds wait) coroutine.resumeAt = Time.time + wait.seconds;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutines.Contains(coroutine)) continue;
                object waiting = coroutine.waiting;
                bool ready;
                if (endOfFrame) ready = waiting is WaitForEndOfFrame;
                else if (waiting is WaitForEndOfFrame || coroutine.stepFrame == frame) ready = false;
                else if (waiting is WaitForSeconds) ready = Time.time + 1e-5f >= coroutine.resumeAt;
                else if (waiting is WaitWhile w) ready = !w.predicate();
                else ready = true;
                if (ready) Step(coroutine);
            }
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object waiting;
        internal float resumeAt;
        internal int stepFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        // Advances with every frame, unscaled; frames are simulated, not waited for.
        public static float realtimeSinceStartup { get; internal set; }
        internal static float time;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape is defined, unlike Unity's KeyCode, which has a value for every key and
        /// mouse button.
        /// </summary>
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) can report a press here, while Unity also reports the right
            // (1) and middle (2) buttons.
            return button == 0 && mouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void Clear()
        {
            mouseDown = false;
            keysDown.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        // Lines are drawn by the renderer, which the stand-in does not have.
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// This is a settable field with a fixed default folder, unlike Unity's read-only property,
        /// whose folder comes from the platform and the project's company and product names.
        /// </summary>
        public static string persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tower-defence");
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Serializes through System.Text.Json with public fields included, so public properties
        /// are written too and private fields never are. Unity's JsonUtility writes fields only,
        /// including private ones marked SerializeField.
        /// </summary>
        static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return System.Text.Json.JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
