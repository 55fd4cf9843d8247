// Stand-in for Unity's engine services and state-only parts (Debug, Time, Input, Application, PlayerPrefs,
// Resources, WWW, textures, audio, animation, particles, cameras, renderers, GUI, the Android bridge):
// no renderer and no sound card here, so these hold their state and do the plain work the scripts need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { StandIn.Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { StandIn.Write("Warning: " + message); }
        public static void LogError(object message) { StandIn.Write("Error: " + message); }
        public static void LogException(Exception exception) { StandIn.errors.Add(exception); StandIn.Write("Exception: " + exception); }
    }

    public static class Time
    {
        public static float time, deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get { return World.frame; } }
    }

    /// <summary>
    /// Only a subset of keys is declared, numbered in declaration order from zero; Unity's KeyCode
    /// values differ (Space is 32 and Backspace is 8 there), so casts between ints and keys do not
    /// match Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> buttonsDown = new HashSet<string>();
        internal static void EndFrame() { down.Clear(); up.Clear(); buttonsDown.Clear(); }
        /// <summary>
        /// Key names are read as KeyCode member names, ignoring case, so "space" and "a" work.
        /// Unity names such as "up" or "1" are not members, so Enum.Parse throws ArgumentException
        /// here.
        /// </summary>
        internal static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(string name) { return down.Contains(Parse(name)); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKeyUp(string name) { return up.Contains(Parse(name)); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKey(string name) { return held.Contains(Parse(name)); }
        /// <summary>
        /// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
        /// axis that is not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return StandIn.platform; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(StandIn.DataPath); return StandIn.DataPath; } }
        public static void Quit() { StandIn.Quit(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        /// <summary>
        /// Each Set rewrites the whole file at once, so values persist without Save; Unity keeps
        /// changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
        static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }
        public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v != null && v[0] == 'i' ? int.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key); return v != null && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { string v = Get(key); return v != null && v[0] == 's' ? v.Substring(1) : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Set("", ""); Values.Remove(""); Save(); }
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value))); }
    }

    public static class Resources
    {
        internal static Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        // Each asset is made once by its registered factory and handed out again on later loads.
        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out Object asset) || asset == null)
                loaded[path] = asset = registered.TryGetValue(path, out Func<Object> make) ? make() : null;
            return asset;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public class CustomYieldInstruction { public virtual bool keepWaiting { get { return false; } } }

    // A real HTTP GET, done when constructed; StandIn.MapUrl applies the host's URL prefix mapping.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url, text = "", error;
        public byte[] bytes = new byte[0];
        public bool isDone = true;
        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage res = client.GetAsync(StandIn.MapUrl(url)).GetAwaiter().GetResult();
                    bytes = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    text = System.Text.Encoding.UTF8.GetString(bytes);
                    if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }
        public void Dispose() { }
    }

    public class AudioClip : Object { public float length = 1f; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, playOnAwake = true, mute;
        /// <summary>
        /// isPlaying stays true after Play until Stop or Pause, because nothing actually plays; in
        /// Unity it turns false when a non-looping clip ends.
        /// </summary>
        public bool isPlaying;
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { playCount++; }
    }

    public class AudioListener : Behaviour { }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public Dictionary<int, object> parameters = new Dictionary<int, object>();
        /// <summary>
        /// The id comes from string.GetHashCode, which differs from Unity's fixed hash and on .NET
        /// Core can change from one run to the next, so ids should not be stored or compared with
        /// Unity values.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void Play(string stateName) { parameters[StringToHash(stateName)] = true; }
    }
    public class AnimationClip : Object { public float length = 1f; }
    public class AnimationState { public float length = 1f, speed = 1f, time; public string name; }
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public string playing;
        public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] { get { if (!states.ContainsKey(name)) states[name] = new AnimationState { name = name }; return states[name]; } }
        /// <summary>
        /// Playing stays set after Play or CrossFade until Stop, whatever the clip length; in Unity
        /// isPlaying turns false when a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string name) { return playing == name; }
        public bool Play() { playing = clip != null ? clip.name : ""; return true; }
        public bool Play(string animation) { playing = animation; return true; }
        public void CrossFade(string animation) { playing = animation; }
        public void CrossFade(string animation, float fadeLength) { playing = animation; }
        public void Stop() { playing = null; }
        public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem owner;
            public float duration { get { return owner.duration; } set { owner.duration = value; } }
            public bool loop { get { return owner.loop; } set { owner.loop = value; } }
            public Color startColor { get { return owner.startColor; } set { owner.startColor = value; } }
            public float startSizeMultiplier { get { return owner.startSize; } set { owner.startSize = value; } }
        }
        public float duration = 5f, startSize = 1f;
        public bool loop = true, isPlaying, playOnAwake = true;
        public Color startColor = Color.white;
        public MainModule main { get { return new MainModule { owner = this }; } }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Emit has an empty body, so no particles are made or counted, while Unity emits count
        /// particles at once.
        /// </summary>
        public void Emit(int count) { }
    }

    public class Light : Behaviour { public float range = 10f, intensity = 1f; public Color color = Color.white; }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g != null ? g.GetComponent<Camera>() : null; } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z, w = h * Aspect;
            return transform.TransformPoint(new Vector3((p.x * 2f - 1f) * w, (p.y * 2f - 1f) * h, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z, w = h * Aspect;
            if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(0, 0, local.z);
            return new Vector3((local.x / w + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        // No camera renders here: a renderer counts as seen while it is on and active.
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time = 5f; }
    public class Material : Object { public Color color = Color.white; }
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
    }

    public static class Shader
    {
        internal static HashSet<string> keywords = new HashSet<string>();
        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }

    /// <summary>
    /// The screen size is a settable fixed value here, 1280 by 720 by default; Unity reports the
    /// real window size and makes these read-only.
    /// </summary>
    public static class Screen { public static int width = 1280, height = 720; }
    public static class Cursor { public static bool visible = true; }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class GUI
    {
        public static Color color = Color.white;
        internal static List<(Rect, Texture)> drawn = new List<(Rect, Texture)>();
        public static void DrawTexture(Rect position, Texture image) { drawn.Add((position, image)); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { drawn.Add((position, image)); }
    }
    public static class Gizmos
    {
        public static Color color = Color.white;
        /// <summary>
        /// DrawLine has an empty body, so nothing is drawn or recorded here.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            // No frame is rendered here, so the file holds a fresh Screen-sized texture in its
            // default flat grey, not what a camera would show as in Unity.
            File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Texture : Object { public virtual int width { get; set; } public virtual int height { get; set; } }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
            pixels = Enumerable.Repeat(new Color(0.804f, 0.804f, 0.804f, 1f), width * height).ToArray();
        }
        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(a, b, fy);
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void Apply() { }
        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    data[i] = ToByte(c.r); data[i + 1] = ToByte(c.g); data[i + 2] = ToByte(c.b); data[i + 3] = ToByte(c.a);
                }
            using (MemoryStream ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = img.Width; height = img.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[(height - 1 - y) * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                }
            return true;
        }
        static byte ToByte(float v) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f); }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
    }

    // The Android bridge: the stand-in of the Android activity logs each call and does nothing else.
    // As in Unity, there is no Java side off Android, so creating one there throws.
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            if (Application.platform != RuntimePlatform.Android) throw new Exception("AndroidJavaObject is only available on Android");
            this.className = className;
        }
        public void Call(string methodName, params object[] args)
        {
            StandIn.androidCalls.Add(methodName);
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(className + "." + fieldName); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    // Stand-in for the Standard Assets cross-platform input: reads the stand-in's injected input.
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return UnityEngine.Input.GetAxis(name); }
        public static bool GetButtonDown(string name) { return UnityEngine.Input.GetButtonDown(name); }
    }
}

namespace UnityStandardAssets.Water
{
    // Stand-in for the Standard Assets water component, only named in RequireComponent.
    public class WaterBase : UnityEngine.MonoBehaviour { }
}
