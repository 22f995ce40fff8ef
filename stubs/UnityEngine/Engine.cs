// Stand-in for the Unity engine (UnityEngine): the host's part that runs a scene. Engine wakes the
// scene, runs frames (Start, Update, box-collider triggers, coroutines, Invoke, Destroy) and takes
// the player's input; Time, Input, Screen, Application, Debug, Physics and Camera are what the
// game reads of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static List<GameObject> assets = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loaded;
        public static int frame;
        public const float FrameTime = 1f / 60f;

        /// <summary>Starts a new, empty scene.</summary>
        public static void NewScene()
        {
            roots = new List<GameObject>();
            assets = new List<GameObject>();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            loaded = false;
            Time.Reset();
            Camera.main = null;
        }

        /// <summary>Takes the object out of the scene: a prefab, which never wakes or updates.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            roots.Remove(go);
            assets.Add(go);
            go.asset = true;
            return go;
        }

        /// <summary>Wakes every object that starts active in the scene.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in roots.ToList()) if (go.activeSelf) ActivateTree(go);
            EndOfFrame();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            frame++;
            Time.Advance(FrameTime);
            List<Behaviour> running = Live().ToList();
            foreach (Behaviour b in running.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in running) if (Running(b)) Send(b, "Update");
            // Triggers are checked after Update here; Unity sends trigger messages in its physics
            // step, which runs before Update.
            Triggers();
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && frame >= c.readyFrame && Time.timeAsDouble >= c.resumeTime) c.Resume();
            foreach (var i in invokes.Where(i => Time.timeAsDouble >= i.time).ToList())
            {
                invokes.Remove(i);
                Send(i.owner, i.method);
            }
            Input.EndFrame();
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime) Step();
        }

        /// <summary>Sends OnApplicationFocus to the scene, as when the app loses or regains focus.</summary>
        public static void Focus(bool focus)
        {
            foreach (Behaviour b in Live().ToList()) Send(b, "OnApplicationFocus", focus);
        }

        /// <summary>The scene's objects, or only those active in the hierarchy.</summary>
        public static IEnumerable<GameObject> All(bool activeOnly)
        {
            Stack<GameObject> stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go.destroyed || (activeOnly && !go.activeSelf)) continue;
                yield return go;
                for (int i = go.transform.childCount - 1; i >= 0; i--) stack.Push(go.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>The first object of that name in the scene, else among the prefabs.</summary>
        public static GameObject Find(string name) { return All(false).Concat(assets).FirstOrDefault(g => g.name == name); }

        static IEnumerable<Behaviour> Live() { return All(true).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled); }
        static bool Running(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
        }

        /// <summary>Calls a message method (public or not) if the behaviour has it.</summary>
        public static object Send(Object target, string method, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), method, args.Length);
            try { return m == null ? null : m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        static MethodInfo Method(Type type, string method, int argCount)
        {
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == argCount);
                methods[(type, method)] = m;
            }
            return m;
        }

        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Activate(c);
            foreach (Transform t in go.transform.children.ToList()) if (t.gameObject.activeSelf) ActivateTree(t.gameObject);
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>())
            {
                coroutines.RemoveAll(c => c.owner == b);
                if (b.live) { b.live = false; Send(b, "OnDisable"); }
            }
            foreach (Transform t in go.transform.children) if (t.gameObject.activeSelf) DeactivateTree(t.gameObject);
        }

        internal static void Join(GameObject clone)
        {
            if (loaded && clone.activeSelf) ActivateTree(clone);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.timeAsDouble + Math.Max(delay, FrameTime / 2)));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject go && !go.destroyed)
                {
                    if (go.activeInHierarchy) DeactivateTree(go);
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
                    foreach (GameObject g in Tree(go)) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
                }
            }
        }

        /// <summary>The object and all below it.</summary>
        public static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children) foreach (GameObject g in Tree(t.gameObject)) yield return g;
        }

        // OnTriggerEnter(other) goes to an object's behaviours when its box collider starts to overlap another.
        static void Triggers()
        {
            List<Collider> colliders = All(true).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Any two overlapping boxes count here, with no trigger flag or Rigidbody, and only
            // OnTriggerEnter is sent. Unity needs a trigger collider and a Rigidbody, and also
            // sends OnTriggerStay and OnTriggerExit.
            foreach (Collider h in colliders.Where(c => c.gameObject.components.Any(Handles)))
                foreach (Collider o in colliders)
                    if (o != h && h.Overlaps(o))
                    {
                        now.Add((h, o));
                        if (!touching.Contains((h, o)))
                            foreach (Behaviour b in h.gameObject.components.OfType<Behaviour>().ToList())
                                if (Running(b)) Send(b, "OnTriggerEnter", o);
                    }
            touching = now;
        }

        static bool Handles(Component c)
        {
            return c is Behaviour && Method(c.GetType(), "OnTriggerEnter", 1) != null;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int readyFrame;
        internal double resumeTime;

        internal void Resume()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                readyFrame = Engine.frame + 1;
                resumeTime = 0;
                // Any other yielded value, WaitForFixedUpdate included, waits one frame here; in
                // Unity, WaitForFixedUpdate resumes after the next physics step.
                if (top.Current is WaitForSeconds w) resumeTime = Time.timeAsDouble + w.seconds;
                else if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                return;
            }
            Engine.coroutines.Remove(this);
        }
    }

    public class YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        static double time;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get { return Engine.frame; } }
        public static float timeSinceLevelLoad { get { return (float)time; } }
        public static double timeAsDouble { get { return time; } }
        internal static void Reset() { time = 0; timeScale = 1f; deltaTime = 0; }
        /// <summary>
        /// Every frame lasts exactly FrameTime here before timeScale; Unity measures the real time
        /// between frames.
        /// </summary>
        internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
    }

    public enum KeyCode { None, LeftArrow, RightArrow }

    // Fed by the host: a press, a move and a release of the mouse, and key presses.
    public static class Input
    {
        static bool down, up;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// The button number is ignored here, unlike Unity, which tells mouse buttons apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return down; }
        public static bool GetMouseButtonUp(int button) { return up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        public static void Press(Vector3 position) { mousePosition = position; down = true; }
        public static void Move(Vector3 position) { mousePosition = position; }
        public static void Release() { up = true; }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        internal static void EndFrame() { down = up = false; keys.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and writable here; Unity's screen size comes from the display and
        /// is read-only.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-data");
        public static int targetFrameRate;
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(path); return path; }
            // Writable here, unlike Unity's read-only persistentDataPath.
            set { path = value; }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Overlaps(Collider other) { return false; }
    }

    // An axis-aligned box in world space: the object's position plus center, of the given size.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        /// <summary>
        /// Rotation and scale are ignored, unlike Unity, whose box collider turns and scales with
        /// its transform.
        /// </summary>
        internal Vector3 Min { get { return transform.position + center - size * 0.5f; } }
        internal Vector3 Max { get { return transform.position + center + size * 0.5f; } }

        internal override bool Overlaps(Collider other)
        {
            return other is BoxCollider o && Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y && Min.z < o.Max.z && o.Min.z < Max.z;
        }
    }

    public static class Physics
    {
        // Casts along +z (the camera's straight view) against the active box colliders, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            // The ray's direction is ignored and hits come sorted by distance; Unity follows the
            // direction and returns RaycastAll hits in no set order.
            return Engine.All(true).SelectMany(g => g.components.OfType<BoxCollider>())
                .Where(b => b.enabled && b.Min.x <= ray.origin.x && ray.origin.x <= b.Max.x && b.Min.y <= ray.origin.y && ray.origin.y <= b.Max.y && b.Max.z >= ray.origin.z)
                .Select(b => new RaycastHit { collider = b, distance = b.Min.z - ray.origin.z }).OrderBy(h => h.distance).ToArray();
        }
    }

    // A camera looking straight along +z; orthographicSize is half the height it sees, in world units.
    public class Camera : Behaviour
    {
        public static Camera main { get; set; }
        public float orthographicSize = 5f;
        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 c = transform.position;
            // Always orthographic and blind to the camera's rotation, unlike Unity, where a camera
            // is perspective unless set otherwise and its rotation turns the ray.
            return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z), Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, 0); }
    }
}
