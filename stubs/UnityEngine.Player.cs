// Stand-in for Unity's player loop and runtime environment: UnityEngine.Player (the frame loop the host
// drives), Time, Input, Screen, Application and UnityEngine.SceneManagement (SceneManager, AsyncOperation).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Not part of Unity: the host and the tests drive frames through this class.
    public static class Player
    {
        public static int FramesPerSecond = 60;
        public static List<Exception> Errors = new List<Exception>();

        // Runs exactly one frame.
        public static void Step()
        {
            // Unlike Unity's loop, no FixedUpdate or OnGUI pass runs and deltaTime is never
            // measured: each frame lasts exactly 1/FramesPerSecond seconds, scaled by timeScale.
            float unscaled = 1f / FramesPerSecond;
            Time.deltaTime = unscaled * Time.timeScale;
            Time.t += Time.deltaTime;
            Time.frameCount++;

            SceneManager.PerformPendingLoad();

            foreach (Behaviour b in Engine.SnapshotBehaviours())
                if (b is MonoBehaviour mb && mb.isOn && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Engine.SendLifecycle(mb, "Start");
                }
            RunMessage("Update");
            Engine.RunCoroutines();
            Engine.RunInvokes();
            DG.Tweening.DOTween.Step(Time.deltaTime, unscaled);
            foreach (Behaviour b in Engine.SnapshotBehaviours())
            {
                if (!b.isOn || b.destroyed) continue;
                if (b is Animator a) a.Tick(Time.deltaTime);
                else if (b is AudioSource s) s.Tick(unscaled);
            }
            RunMessage("LateUpdate");
            Engine.ProcessDestroys();
            Input.EndFrame();
        }

        // A behaviour enabled during the pass gets the message from the next frame on, as Unity adds
        // it to its update lists then.
        static void RunMessage(string message)
        {
            foreach (Behaviour b in Engine.SnapshotBehaviours().FindAll(b => b.isOn))
                if (b is MonoBehaviour mb && mb.isOn && mb.started && !mb.destroyed)
                    Engine.SendLifecycle(mb, message);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            if (frames < 1 && seconds > 0f) frames = 1;
            for (int i = 0; i < frames; i++) Step();
        }

        // A fresh "launch": forgets all objects, scenes, invokes, coroutines, tweens, loads and input; no callbacks.
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.ResetState();
            DG.Tweening.DOTween.ResetState();
            Input.ResetState();
            Time.ResetState();
            PlayerPrefs.DropCache();
            Application.QuitRequested = false;
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (Behaviour b in Engine.SnapshotBehaviours())
            {
                if (!(b is MonoBehaviour mb) || !mb.isOn || mb.destroyed) continue;
                var m = Engine.FindMethod(mb.GetType(), "OnApplicationPause", new[] { typeof(bool) });
                if (m != null) Engine.Call(mb, m, new object[] { paused });
            }
        }

        // Script exceptions are printed and collected; the loop goes on.
        public static void Report(Exception e)
        {
            Console.Out.WriteLine("Exception: " + e);
            Errors.Add(e);
        }
    }

    public static class Time
    {
        internal static double t;  // kept in double so long runs stay exact enough

        public static float time { get { return (float)t; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void ResetState()
        {
            t = 0; deltaTime = 0f; timeScale = 1f; frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool pressed, pressedDown;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 is simulated, so buttons 1 and 2 always read false here, whereas Unity
        /// reports them.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key) || (key == KeyCode.Mouse0 && pressedDown); }

        // Host API: moves the pointer; a press raises Down for the next frame.
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mouse = position;
            if (pressed && !Input.pressed) pressedDown = true;
            Input.pressed = pressed;
        }

        // Host API: GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame() { pressedDown = false; keysDown.Clear(); }
        internal static void ResetState() { EndFrame(); pressed = false; mouse = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a 1080×1920 portrait screen, whereas Unity reports the actual display or window
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum SystemLanguage
    {
        English, French, German, Italian, Japanese, Korean, Portuguese, Spanish, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static readonly string baseDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        /// <summary>
        /// This is settable here but read-only in Unity; it defaults to the program's base
        /// directory, under which Resources.Load looks.
        /// </summary>
        public static string dataPath { get; set; } = baseDir;
        /// <summary>
        /// Stored only: Player.Step times frames by FramesPerSecond and never reads this value.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always reports a local-network connection, unlike Unity, so code for a missing
        /// connection never runs under this stub.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool QuitRequested;  // stand-in: set by Quit()

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.Name == "") return SystemLanguage.English;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "es": return SystemLanguage.Spanish;
                    case "pt": return SystemLanguage.Portuguese;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "it": return SystemLanguage.Italian;
                    case "zh":
                        string n = c.Name;
                        bool simplified = n.StartsWith("zh-Hans", StringComparison.OrdinalIgnoreCase)
                            || n.Equals("zh-CN", StringComparison.OrdinalIgnoreCase)
                            || n.Equals("zh-SG", StringComparison.OrdinalIgnoreCase);
                        return simplified ? SystemLanguage.ChineseSimplified : SystemLanguage.ChineseTraditional;
                    // Languages outside this list give Unknown, where Unity names many more.
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// OpenURL and Quit only print a line, so no browser opens and the process does not exit;
        /// Quit just sets QuitRequested for the host.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("[Application.OpenURL] " + url); }
        public static void Quit() { Console.Out.WriteLine("[Application.Quit]"); QuitRequested = true; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static int pending = -1;

        // Stand-in: registers a scene; its build index is the registration order. The callback creates its objects.
        public static void Register(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.Key == name);
            if (i >= 0) scenes[i] = new KeyValuePair<string, Action>(name, build);
            else scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void LoadScene(string sceneName) { Request(IndexOf(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { Request(sceneBuildIndex); }

        /// <summary>
        /// The scene is built at the start of the next Player.Step, as with LoadScene, and the
        /// operation completes then instead of loading in the background as in Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return RequestAsync(IndexOf(sceneName)); }

        static int IndexOf(string name)
        {
            int i = scenes.FindIndex(s => s.Key == name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
            return i;
        }

        static bool Request(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                if (index >= scenes.Count) Debug.LogError("Cannot load scene: invalid build index " + index);
                return false;
            }
            pending = index;
            return true;
        }

        static AsyncOperation RequestAsync(int index)
        {
            var op = new AsyncOperation();
            if (Request(index)) pendingOps.Add(op);
            return op;
        }

        // Called at the start of Player.Step: unloads the old scene, builds the new one, then runs Awake/OnEnable.
        internal static void PerformPendingLoad()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.transform.parentTransform, null) && !go.dontDestroy)
                    Engine.DestroyNow(go);
            Engine.building = true;
            try { scenes[index].Value(); }
            catch (Exception e) { Player.Report(e); }
            finally { Engine.building = false; }
            Engine.RefreshAll();
            foreach (AsyncOperation op in pendingOps) { op.isDone = true; }
            pendingOps.Clear();
        }

        internal static void ResetState()
        {
            scenes.Clear();
            pendingOps.Clear();
            pending = -1;
        }
    }
}
