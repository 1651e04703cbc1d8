// Stand-in for the Unity engine: input, preferences, camera, audio (no sound device), animation, sprites
// and WWW (no request is made). The host sets the input and the network state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity input, preferences, camera, audio, animation, sprites and WWW: the host feeds
    /// keys and touches through Input, and the other classes hold plain values in place of engine
    /// work.
    /// </summary>
    public enum KeyCode { None, Space, Escape, Return, Mouse0 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Host: presses or releases a key (or the mouse button) from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        /// <summary>Host: the fingers on the screen.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            touches.Clear();
            foreach (Vector2 p in positions) touches.Add(new Touch { position = p });
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset()
        {
            held.Clear(); EndFrame(); touches.Clear();
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the run, whereas Unity's PlayerPrefs are saved
        /// to disk and outlive the process.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 12f;
        public int pixelWidth = 2160, pixelHeight = 1080;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = orthographicSize * 2, width = height * pixelWidth / pixelHeight;
            Vector3 c = transform.position;
            // Camera rotation is ignored and z is returned as given, whereas Unity treats the
            // input z as a distance from the camera.
            return new Vector3(c.x + (position.x / pixelWidth - 0.5f) * width, c.y + (position.y / pixelHeight - 0.5f) * height, position.z);
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>No sound device: each clip played at a point is kept here, with its volume.</summary>
        public static readonly List<(string clip, float volume)> played = new List<(string, float)>();
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, unlike Unity, where it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => played.Add((clip.name, volume));
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, bool> bools;
        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
        public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out bool v) && v;
    }

    public class Animation : Behaviour
    {
        public string clip;
        bool playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public bool IsPlaying(string name) => playing && name == clip;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class WWW
    {
        public WWW(string url) { }
        public string error => Engine.online ? null : "Cannot resolve destination host";
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
