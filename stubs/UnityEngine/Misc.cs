// Stand-in for the Unity engine (not Unity itself): sound, animation, camera, gizmos, saved prefs,
// resources and the inspector attributes. What a player would see or hear is printed, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;

        public void Play() { Sound(clip); }
        public void PlayOneShot(AudioClip clip) { Sound(clip); }

        /// <summary>
        /// Play with no clip prints the same null-clip line as PlayOneShot.
        /// </summary>
        private void Sound(AudioClip clip)
        {
            Player.Log(clip ? string.Format("sound {0} (volume {1:F2}, pitch {2:F2})", clip.name, volume, pitch)
                            : "PlayOneShot was called with a null AudioClip on " + name);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, List<(float time, string method)>> events = new Dictionary<string, List<(float, string)>>();
        private Coroutine playing;
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
            Player.Log("anim " + name + ": " + stateName);
            if (playing != null) playing.done = true;
            if (events.TryGetValue(stateName, out var clipEvents))
                playing = Player.StartRoutine(this, SendEvents(clipEvents));
        }

        /// <summary>For the host: the clip of this state calls method on this object at time, like Unity's animation events.</summary>
        public void AddEvent(string stateName, float time, string method)
        {
            if (!events.ContainsKey(stateName)) events[stateName] = new List<(float, string)>();
            events[stateName].Add((time, method));
        }

        private IEnumerator SendEvents(List<(float time, string method)> clipEvents)
        {
            float elapsed = 0f;
            foreach (var e in clipEvents.OrderBy(e => e.time))
            {
                yield return new WaitForSeconds(e.time - elapsed);
                elapsed = e.time;
                gameObject.SendMessage(e.method);
            }
        }
    }

    /// <summary>An orthographic camera of half-height 5 showing 1920 x 1080 pixels.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The size and resolution are fixed and the camera's rotation is ignored, whereas Unity
        /// reads them from orthographicSize, the screen and the transform.
        /// </summary>
        private const float halfHeight = 5f, width = 1920f, height = 1080f, halfWidth = halfHeight * width / height;

        public static Camera main
        {
            get { return Player.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2f * halfWidth) + 0.5f, d.y / (2f * halfHeight) + 0.5f, d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * width, v.y * height, v.z);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { Player.Log("gizmo " + color + " sphere " + center + " radius " + radius); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { Player.Log("gizmo " + color + " cube " + center + " size " + size); }
        public static void DrawLine(Vector3 from, Vector3 to) { Player.Log("gizmo " + color + " line " + from + " to " + to); }
    }

    public class Font : Object
    {
    }

    /// <summary>Prefs live in memory; Save writes them to Player.prefsFile, which the next start reads.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static void Save()
        {
            // Save writes a text file of "type key=value" lines, where Unity uses its platform
            // store; only ints and strings are kept, and there are no floats, HasKey or DeleteKey.
            File.WriteAllLines(Player.prefsFile, values.Select(p => (p.Value is int ? "int " : "string ") + p.Key + "=" + p.Value));
        }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(Player.prefsFile)) return;
            foreach (string line in File.ReadAllLines(Player.prefsFile))
            {
                string[] typeAndRest = line.Split(' ', 2), keyAndValue = typeAndRest[1].Split('=', 2);
                values[keyAndValue[0]] = typeAndRest[0] == "int" ? int.Parse(keyAndValue[1]) : (object)keyAndValue[1];
            }
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.wav beside the program; the clip's length comes from its header.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (typeof(T) != typeof(AudioClip) || !File.Exists(file)) return null;
            byte[] wav = File.ReadAllBytes(file);
            int byteRate = 0, dataSize = 0;
            for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
                if (id == "data") dataSize = BitConverter.ToInt32(wav, at + 4);
            }
            return (T)(Object)new AudioClip { name = Path.GetFileName(path), length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private string value = "";

        public string text
        {
            get { return value; }
            set { this.value = value; Player.Log("text " + name + ": " + value); }
        }
    }

    public class Button : Behaviour
    {
        private bool isInteractable = true;

        public bool interactable
        {
            get { return isInteractable; }
            set { isInteractable = value; Player.Log("button " + name + (value ? " interactable" : " not interactable")); }
        }
    }
}
