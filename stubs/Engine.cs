// Plain stand-in for the Unity engine: the frame loop that the host (example/ or a test) steps, with
// scenes, time, input, the application and the log. Not the engine: no rendering, one fixed step a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: scenes, frames and input.</summary>
    public static class Engine
    {
        public const float frameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static Vector3? nextClick;
        static int? pendingScene;

        internal static double time;
        internal static int frameCount;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;
        internal static Vector3 mousePosition;
        internal static Scene activeScene;

        public static bool quitRequested { get; internal set; }

        /// <summary>Every object of the loaded scene, inactive ones and prefabs included.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        /// <summary>Replaces the scene at once, as the player does for its first scene.</summary>
        public static void Load(int buildIndex)
        {
            foreach (var go in objects.ToArray()) DestroyNow(go);
            ClearScene();
            activeScene = new Scene(scenes[buildIndex].name, buildIndex);
            scenes[buildIndex].build();
            SceneManager.OnLoaded(activeScene);
        }

        static void ClearScene()
        {
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            Physics.contacts.Clear();
        }

        internal static void RequestLoad(int buildIndex) => pendingScene = buildIndex;

        internal static int IndexOf(string sceneName) => scenes.First(s => s.Value.name == sceneName).Key;

        /// <summary>Clears every scene, object and setting, for a fresh start.</summary>
        public static void Reset()
        {
            scenes.Clear();
            ClearScene();
            nextKeys.Clear();
            nextClick = null;
            pendingScene = null;
            time = 0;
            frameCount = 0;
            Time.timeScale = 1;
            quitRequested = false;
        }

        /// <summary>The key is down in the next frame.</summary>
        public static void Press(KeyCode key) => nextKeys.Add(key);

        /// <summary>Mouse button 0 is down in the next frame at that screen point.</summary>
        public static void Click(Vector3 screenPoint) => nextClick = screenPoint;

        /// <summary>The first object with that name, an active one before an inactive one.</summary>
        public static GameObject FindAny(string name) =>
            objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0 && !quitRequested; i--) Step();
        }

        /// <summary>One frame: Awake, Start, FixedUpdate and physics, Update, coroutines, OnPostRender, destroys.</summary>
        public static void Step()
        {
            frameCount++;
            // Every frame here lasts exactly frameTime times timeScale, and FixedUpdate runs once
            // per frame while time flows. In Unity the frame time varies and FixedUpdate may run
            // several times or not at all in one frame.
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            keysDown.UnionWith(nextKeys);
            nextKeys.Clear();
            mouseDown = nextClick.HasValue;
            if (nextClick.HasValue) mousePosition = nextClick.Value;
            nextClick = null;

            foreach (var go in Live())
                if (go.activeInHierarchy) AwakeObject(go);
            foreach (var b in Behaviours())
                if (!b.started) { b.started = true; Call(b, "Start"); }
            if (Time.timeScale > 0)
            {
                foreach (var b in Behaviours()) Call(b, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (var b in Behaviours()) Call(b, "Update");
            coroutines.RemoveAll(c => !c.owner || !c.owner.gameObject.activeInHierarchy);
            foreach (var c in coroutines.ToArray())
                if (c.frame != frameCount && time >= c.resumeAt) Advance(c);
            coroutines.RemoveAll(c => c.routine is null);
            foreach (var b in Behaviours())
                if (b.GetComponent<Camera>() != null) Call(b, "OnPostRender");

            foreach (var d in destroys.ToArray())
                if (d.at <= time) { destroys.Remove(d); DestroyNow(d.obj); }
            keysDown.Clear();
            mouseDown = false;
            if (pendingScene is int next) { pendingScene = null; Load(next); }
        }

        internal static List<GameObject> Live() => objects.FindAll(g => g.Alive && g.activeInHierarchy);

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in Live())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.Alive && b.enabled && b.awoken && go.activeInHierarchy) yield return b;
        }

        static void AwakeObject(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
        }

        static void Call(MonoBehaviour b, string message)
        {
            var m = FindMethod(b.GetType(), message, 0);
            if (m != null && b.Alive) Invoke(b, m, null);
        }

        static void Invoke(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        /// <summary>Finds a message method, public or not, from the most derived class down.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>Calls the method on each behaviour of the object, with the value where it takes one.</summary>
        internal static void Send(GameObject go, string name, bool hasValue, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                var m = hasValue ? FindMethod(b.GetType(), name, 1) : null;
                if (m != null)
                {
                    var type = m.GetParameters()[0].ParameterType;
                    var arg = value is IConvertible && type.IsPrimitive && value.GetType() != type ? Convert.ChangeType(value, type) : value;
                    Invoke(b, m, new[] { arg });
                }
                else if ((m = FindMethod(b.GetType(), name, 0)) != null) Invoke(b, m, null);
                received |= m != null;
            }
            if (!received && requireReceiver) Console.WriteLine("SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Advance(c);
            if (c.routine != null) coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.routine = null; return; }
                c.frame = frameCount;
                c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : double.MinValue;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                c.routine = null;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj) destroys.Add((obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                foreach (var c in go.components) c.destroyed = true;
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        /// <summary>Copies the whole hierarchy; references into the original point at the copy's own parts.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(original, null, map);
            root.name = original.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component source && !(source is Transform)) CopyFields(source, (Component)pair.Value, map);
            foreach (var go in root.GetComponentsInChildren<Transform>()) AwakeObject(go.gameObject);
            return root;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                if (c is Transform) continue;
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                component.gameObject = copy;
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (var child in original.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = source.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                {
                    var value = f.GetValue(source);
                    if (value is Array array && !(value is string))
                    {
                        var copied = (Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++) copied.SetValue(Remap(copied.GetValue(i), map), i);
                        value = copied;
                    }
                    f.SetValue(copy, Remap(value, map));
                }
            if (copy is MonoBehaviour b) b.awoken = b.started = false;
        }

        static object Remap(object value, Dictionary<object, object> map) =>
            value != null && map.TryGetValue(value, out var mapped) ? mapped : value;
    }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Only these two keys exist here, while Unity's KeyCode has a value for every key, so
    /// Enum.Parse of any other key name throws.
    /// </summary>
    public enum KeyCode { Escape, JoystickButton7 }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        /// <summary>
        /// Any button other than 0 always reads false here. Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
    }

    public static class Application
    {
        static string dataPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TurretDefence");

        /// <summary>A folder that exists; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { System.IO.Directory.CreateDirectory(dataPath); return dataPath; }
            // This path can be replaced here and defaults to a folder under local application
            // data. Unity's persistentDataPath is read-only and platform-specific.
            set => dataPath = value;
        }

        /// <summary>Tells the host to stop.</summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Empty here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void OnLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);

        /// <summary>Replaces every object of the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        /// <summary>
        /// An unknown name makes First throw here, whereas Unity logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.IndexOf(sceneName));
        public static Scene GetActiveScene() => Engine.activeScene;
    }
}
