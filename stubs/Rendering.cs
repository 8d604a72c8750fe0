// Stand-in for the engine's rendering, screen, cursor, animation, particle and audio types: plain holders of what is set, with real orthographic camera math.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // The first enabled camera tagged MainCamera, else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsByType<Camera>(FindObjectsSortMode.None))
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                // Falling back to an untagged camera differs from Unity, where Camera.main is null
                // when no enabled camera is tagged MainCamera.
                return first;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * k, c.y + (p.y - pixelHeight / 2f) * k, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(pixelWidth / 2f + (p.x - c.x) / k, pixelHeight / 2f + (p.y - c.y) / k, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            // Always starts at the screen point and runs along +z, ignoring the orthographic flag
            // and the camera's rotation, unlike Unity, which casts perspective rays from the eye.
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), new Vector3(0f, 0f, 1f));
        }
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Renderer : Component
    {
        Material shared;
        [System.NonSerialized] Material instance;
        public bool enabled = true;
        public int sortingOrder;
        // Each renderer (and each clone) gets its own copy of the material on first access.
        public Material material
        {
            get => instance ??= new Material { color = shared != null ? shared.color : Color.white };
            set { shared = value; instance = null; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi = 96f;
        public static bool fullScreen = true;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        /// <summary>
        /// A fixed single entry, not the display's real list of modes as in Unity.
        /// </summary>
        public static Resolution[] resolutions => new[] { new Resolution { width = 1920, height = 1080 } };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
        // The texture last set, which the start program shows.
        public static Texture2D current;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { current = texture; }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
        public bool IsName(string name) => fullPathHash != 0 && Animator.Hash(name) == fullPathHash;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        int state;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly HashSet<string> triggers = new HashSet<string>();

        // Stable name hash (FNV-1a), so a state played by hash answers IsName for its name.
        internal static int Hash(string s)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char ch in s) h = (h ^ ch) * 16777619;
                return (int)h;
            }
        }

        /// <summary>
        /// Only stores the hash; layer and normalizedTime are ignored and no transitions run, so
        /// bools, integers and triggers never change the state here as they do in Unity.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateNameHash; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = state };
    }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing;
        float simulationSpeed = 1f;
        bool useUnscaledTime;

        // In the engine `main` is a struct whose setters write through to the system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
            public bool useUnscaledTime { get => ps.useUnscaledTime; set => ps.useUnscaledTime = value; }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing;

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = true; }
        public void Stop(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = false; }
        public void Clear(bool withChildren = true) { }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren)) if (p.playing) return true;
            return false;
        }
    }

    // A blank clip: no samples, only its length.
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startTime;
        // A clip that doesn't loop stops at its end.
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && Time.unscaledTime - startTime >= clip.length) playing = false;
                return playing;
            }
        }

        // Playback position: real seconds since Play while playing.
        public float time
        {
            get => isPlaying ? Time.unscaledTime - startTime : 0f;
            set => startTime = Time.unscaledTime - value;
        }

        public void Play() { playing = true; startTime = Time.unscaledTime; }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.Device
{
    public static class Screen
    {
        public static Rect safeArea => new Rect { x = 0f, y = 0f, width = UnityEngine.Screen.width, height = UnityEngine.Screen.height };
    }
}
