// Stand-in for the Unity editor/player host: the members a host needs and Unity does not have (advance
// time, inject input, click, register resources and scenes, read the log, reset between runs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        public static readonly List<string> log = new List<string>();
        public static readonly List<Exception> errors = new List<Exception>();
        public static readonly List<string> androidCalls = new List<string>();
        public static event Action<string> OnLog;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        // Application.persistentDataPath; the setting ZALLANOR_DATA chooses it.
        public static string DataPath = Environment.GetEnvironmentVariable("ZALLANOR_DATA") ?? Path.Combine(Path.GetTempPath(), "ZallaNor");
        // URL prefix mapping for WWW, "from=to;from=to", from the setting UNITY_WWW_MAP.
        public static string UrlMap = Environment.GetEnvironmentVariable("UNITY_WWW_MAP") ?? "";
        internal static Action pendingScene;
        // The length of one rendered frame; physics steps at Time.fixedDeltaTime between frames.
        public static float FrameTime = 1f / 60f;

        internal static void Write(string line) { log.Add(line); OnLog?.Invoke(line); }

        internal static string MapUrl(string url)
        {
            foreach (string pair in UrlMap.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = pair.Split(new[] { '=' }, 2);
                if (p.Length == 2 && url.StartsWith(p[0])) return p[1] + url.Substring(p[0].Length);
            }
            return url;
        }

        public static void Frame()
        {
            World.Frame(FrameTime);
            if (pendingScene != null) { Action load = pendingScene; pendingScene = null; load(); }
        }
        public static void Step(float seconds)
        {
            float end = Time.time + seconds - FrameTime * 0.5f;
            while (Time.time < end) Frame();
        }

        public static void KeyDown(string key) { KeyCode k = Input.Parse(key); Input.held.Add(k); Input.down.Add(k); }
        public static void KeyUp(string key) { KeyCode k = Input.Parse(key); Input.held.Remove(k); Input.up.Add(k); }
        public static void Axis(string name, float value) { Input.axes[name] = value; }
        public static void Button(string name) { Input.buttonsDown.Add(name); }

        // Press, release and click on that object, as the event system delivers them: to active objects
        // and enabled handlers only. A release on the object pressed also clicks it.
        static GameObject pressed;
        public static void Press(GameObject target) { pressed = target; Pointer<IPointerDownHandler>(target, (h, d) => h.OnPointerDown(d)); }
        public static void Release(GameObject target)
        {
            bool click = target == pressed;
            pressed = null;
            Pointer<IPointerUpHandler>(target, (h, d) => h.OnPointerUp(d));
            if (click) Pointer<IPointerClickHandler>(target, (h, d) => h.OnPointerClick(d));
        }
        public static void Click(GameObject target) { Press(target); Release(target); }

        static void Pointer<T>(GameObject target, Action<T, PointerEventData> deliver)
        {
            if (target == null || !target.activeInHierarchy) return;
            PointerEventData data = new PointerEventData { pointerPress = target };
            foreach (T h in target.GetComponents<T>())
                if (!(h is Behaviour b) || b.enabled) deliver(h, data);
        }

        public static void Resource(string name, Func<Object> make) { Resources.registered[name] = make; Resources.loaded.Remove(name); }
        public static void Scene(string name, Action build) { SceneManager.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void LoadScene(string name) { SceneManager.LoadScene(name); Action load = pendingScene; pendingScene = null; load(); }

        // A prefab: an object outside the scene, seen by no Find and given no calls until it is instantiated.
        public static GameObject Prefab(string name) { GameObject g = new GameObject(name); g.asset = true; return g; }

        public static void Quit()
        {
            foreach (MonoBehaviour b in World.Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray()) World.Call(b, "OnApplicationQuit");
        }

        public static void Reset()
        {
            World.Clear(true);
            World.objects.Clear();
            World.frame = 0;
            World.fixedTime = 0f;
            Time.time = Time.deltaTime = 0f;
            Input.held.Clear(); Input.axes.Clear(); Input.EndFrame();
            log.Clear(); errors.Clear(); androidCalls.Clear();
            Resources.registered.Clear();
            Resources.loaded.Clear();
            SceneManager.scenes.Clear();
            SceneManager.active = new SceneManagement.Scene { name = "", buildIndex = -1 };
            pendingScene = null;
            pressed = null;
            Physics.Reset();
            Shader.keywords.Clear();
            GUI.drawn.Clear();
            platform = RuntimePlatform.LinuxPlayer;
            Random.InitState(1);
        }
    }
}
