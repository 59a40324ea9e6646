// Stand-in for the Unity engine (not Unity itself): the player loop that a host drives. It builds
// scenes from the host's list, runs frames and physics steps, coroutines and messages, takes the
// collisions, triggers, joint breaks and keys that the host sends in, and prints one line for each
// thing a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        public const float step = 0.02f;
        /// <summary>The scenes in build order: a name and what builds its objects.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static string prefsFile = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static bool loading;
        private static bool inFrame;
        private static int frame, pendingScene = -1;
        internal static double time;

        public static void Log(string line) { if (!loading) Console.WriteLine(line); }

        /// <summary>Starts the game as a build does: reads the saved prefs and loads scene 0.</summary>
        public static void Start()
        {
            PlayerPrefs.Load();
            Time.timeScale = 1f;
            SceneManager.LoadScene(0);
        }

        /// <summary>Quits: saves the prefs as Unity does on quit and ends every object, routine and handler.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            foreach (GameObject go in objects.ToArray()) go.DestroyTree();
            routines.Clear();
            pendingAwake.Clear();
            SceneManager.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame();
        }

        /// <summary>
        /// Each frame lasts step times the time scale and runs at most one FixedUpdate and physics
        /// step of that same length, whereas Unity varies frame length and may run several fixed
        /// steps or none in a frame.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            frame++;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            Input.down = new HashSet<KeyCode>(pressed);
            pressed.Clear();
            Broadcast("Start");
            if (Time.timeScale > 0f)
            {
                Broadcast("FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                    if (go.activeInHierarchy && go.GetComponent<Rigidbody2D>() is Rigidbody2D body) body.Step(Time.deltaTime);
            }
            Broadcast("Update");
            Resume(false);
            Resume(true);
            Input.down.Clear();
            inFrame = false;
            if (pendingScene >= 0) LoadNow();
        }

        public static void Press(KeyCode key) { pressed.Add(key); }

        /// <summary>PART collides with OTHER: the part's body stops, both record the contact and get OnCollisionEnter2D.</summary>
        public static void Collide(GameObject part, GameObject other)
        {
            Collider2D a = part.GetComponent<Collider2D>(), b = other.GetComponent<Collider2D>();
            if (a) a.contacts.Add(other);
            if (b) b.contacts.Add(part);
            Rigidbody2D body = part.GetComponent<Rigidbody2D>();
            if (body) body.Stop();
            Send(part, "OnCollisionEnter2D", new Collision2D { gameObject = other, collider = b });
            Send(other, "OnCollisionEnter2D", new Collision2D { gameObject = part, collider = a });
        }

        public static void Trigger(GameObject part, GameObject other)
        {
            Send(part, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
            Send(other, "OnTriggerEnter2D", part.GetComponent<Collider2D>());
        }

        /// <summary>The last joint added to the object breaks: it is destroyed and OnJointBreak2D is sent.</summary>
        public static void BreakJoint(GameObject part)
        {
            Joint2D joint = part.components.OfType<Joint2D>().LastOrDefault();
            if (!joint) { Log("no joint on " + part.name); return; }
            Object.Destroy(joint);
            Log("joint breaks on " + part.name);
            Send(part, "OnJointBreak2D", joint);
        }

        public static void Select(GameObject go) { Send(go, "OnDrawGizmosSelected", null); }

        public static void PrintPrefs()
        {
            foreach (var pref in PlayerPrefs.values) Console.WriteLine("pref " + pref.Key + " = " + pref.Value);
        }

        /// <summary>Makes the object and its children an asset: out of the scene, a source for Instantiate.</summary>
        public static T Prefab<T>(T component) where T : Component
        {
            foreach (GameObject go in Tree(component.gameObject))
            {
                go.prefab = true;
                objects.Remove(go);
            }
            return component;
        }

        internal static void Register(GameObject root)
        {
            List<GameObject> all = Tree(root);
            objects.AddRange(all);
            foreach (GameObject go in all)
                foreach (Component c in go.components.ToArray()) Awake(c);
        }

        private static List<GameObject> Tree(GameObject root)
        {
            var all = new List<GameObject> { root };
            foreach (Transform child in root.transform.children) all.AddRange(Tree(child.gameObject));
            return all;
        }

        internal static void Awake(Component c)
        {
            if (!(c is MonoBehaviour b) || c.gameObject.prefab) return;
            if (loading) pendingAwake.Add(b);
            else Call(b, "Awake");
        }

        private static void Send(GameObject go, string method, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Call(b, method, arg);
        }

        private static void Broadcast(string method)
        {
            // Start runs once, before the first of the others.
            bool start = method == "Start";
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (b.destroyed || !b.enabled || !go.activeInHierarchy || b.started == start) continue;
                    b.started = true;
                    Call(b, method);
                }
        }

        internal static bool Call(MonoBehaviour b, string method, object value = null)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type type = ps[0].ParameterType;
                args = new[] { value == null ? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) : type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture) };
            }
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Log("Exception: " + e.InnerException); }
            return true;
        }

        internal static Coroutine StartRoutine(Behaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
            return r;
        }

        private static void Step(Coroutine r)
        {
            bool more;
            try { more = r.routine.MoveNext(); }
            catch (Exception e) { Log("Exception: " + e); more = false; }
            if (!more || r.done) { r.done = true; return; }
            r.wait = r.routine.Current;
            r.frame = frame;
            // Only WaitForSeconds and WaitForEndOfFrame are understood; any other yielded object,
            // such as a started Coroutine, just waits one frame, where Unity waits for a nested
            // coroutine to finish.
            r.wakeAt = r.wait is WaitForSeconds w ? time + w.seconds - 1e-4 : 0;
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.done) continue;
                if (!(r.owner is null) && (!r.owner || !r.owner.gameObject.activeInHierarchy)) { r.done = true; continue; }
                bool ready = endOfFrame ? r.wait is WaitForEndOfFrame
                    : !(r.wait is WaitForEndOfFrame) && r.frame < frame && time >= r.wakeAt;
                if (ready) Step(r);
            }
            routines.RemoveAll(r => r.done);
        }

        /// <summary>
        /// Inside a frame the load happens as that frame ends, and otherwise at once; Unity's
        /// LoadScene completes in the following frame.
        /// </summary>
        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Log("Scene " + index + " couldn't be loaded: it is not in the build settings"); return; }
            pendingScene = index;
            if (!inFrame) LoadNow();
        }

        private static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.parent && !go.kept && !go.destroyed) go.DestroyTree();
            loading = true;
            scenes[index].build();
            loading = false;
            SceneManager.active = new Scene { buildIndex = index, name = scenes[index].name };
            Log("scene " + scenes[index].name + " loaded");
            foreach (MonoBehaviour b in pendingAwake.ToArray())
                if (b && !b.gameObject.prefab) Call(b, "Awake");
            pendingAwake.Clear();
            SceneManager.Loaded();
        }
    }

    public sealed class Coroutine
    {
        internal Behaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double wakeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is always the fixed step scaled by timeScale, never measured time, and Time
        /// has no time or fixedDeltaTime here.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// Only W exists, with Unity's value.
    /// </summary>
    public enum KeyCode { W = 119 }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>
        /// This is true only during the frame after a Press, and there is no GetKey for a held key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings { get { return Player.scenes.Count; } }
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int sceneBuildIndex) { Player.LoadScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Player.LoadScene(Player.scenes.FindIndex(s => s.name == sceneName)); }

        internal static void Loaded() { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
        internal static void Clear() { sceneLoaded = null; }
    }
}
