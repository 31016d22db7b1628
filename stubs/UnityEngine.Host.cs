// Stand-in for the Unity engine's player loop, time, input, screen, application and scenes.
// Host is the side the engine would play: the example program and tests drive frames through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        private static List<GameObject> sObjects = new List<GameObject>();
        private static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();

        // Errors the engine logged since the last Reset, e.g. exceptions thrown in a behaviour.
        public static List<string> errors = new List<string>();

        // Raised once per frame after every Update and LateUpdate.
        public static event Action frameUpdated;

        internal static void Register(GameObject go) { sObjects.Add(go); }

        // A snapshot of the live scene objects, in creation order.
        internal static List<GameObject> SceneObjects()
        {
            sObjects.RemoveAll(go => go.mDestroyed);
            return sObjects.ToList();
        }

        private static List<Behaviour> LiveBehaviours()
        {
            return SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.mComponents.OfType<Behaviour>()).ToList();
        }

        // Destroys everything and puts time, input, preferences and services back to the start.
        public static void Reset()
        {
            // A behaviour's exception on the way is logged by its message, then cleared below.
            foreach (GameObject go in SceneObjects().Where(go => go.transform.parent == null)) {
                Object.Destroy(go);
            }
            sObjects.Clear();
            sScenes.Clear();
            errors.Clear();
            Time.Set(0f, 0f, 0);
            Input.Clear();
            Screen.Set(1080, 1920);
            PlayerPrefs.Forget();
            Resources.Clear();
            Application.Clear();
            AudioListener.pause = false;
            Seed(0);
            Advertisements.Advertisement.Clear();
            Analytics.Analytics.Clear();
            Social.Clear();
            Purchasing.Store.Clear();
        }

        // An error line in the game's log, as the game's own errors are written.
        internal static void LogError(string message)
        {
            errors.Add(message);
            Console.WriteLine("ERROR " + message);
        }

        public static void Seed(int seed) { Random.sRandom = new System.Random(seed); }

        public static void SetScreen(int w, int h) { Screen.Set(w, h); }

        public static void RegisterScene(string name, Action build) { sScenes[name] = build; }

        internal static void LoadScene(string name)
        {
            if (!sScenes.TryGetValue(name, out Action build)) {
                throw new ArgumentException("Scene '" + name + "' is not registered");
            }
            foreach (GameObject go in SceneObjects().Where(go => go.transform.parent == null && !go.mKeepOnLoad)) {
                Object.Destroy(go);
            }
            build();
        }

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++) {
                Time.Set(deltaTime, Time.time + deltaTime, Time.frameCount + 1);
                Input.BeginFrame();
                List<Behaviour> behaviours = LiveBehaviours();
                foreach (Behaviour b in behaviours) {
                    if (!b.mStarted && b.enabled && Messages.Live(b)) {
                        b.mStarted = true;
                        Messages.Send(b, "Start");
                    }
                }
                SendToStarted(behaviours, "Update");
                SendToStarted(behaviours, "LateUpdate");
                frameUpdated?.Invoke();
                Input.EndFrame();
            }
        }

        private static void SendToStarted(List<Behaviour> behaviours, string message)
        {
            foreach (Behaviour b in behaviours) {
                if (b.mStarted && b.enabled && Messages.Live(b)) {
                    Messages.Send(b, message);
                }
            }
        }

        public static void QueueMouseDown(int button, Vector3? position = null) { Input.Queue(button, position); }

        public static void QueueKeyDown(KeyCode key) { Input.Queue(key); }

        public static void SendAppPause(bool paused)
        {
            LiveBehaviours().Where(Messages.Live).ToList().ForEach(b => Messages.Send(b, "OnApplicationPause", paused));
        }

        // OnApplicationQuit to every behaviour; preferences are written as the engine does on quit.
        public static void Quit()
        {
            LiveBehaviours().Where(Messages.Live).ToList().ForEach(b => Messages.Send(b, "OnApplicationQuit"));
            PlayerPrefs.Save();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get; private set; }

        internal static void Set(float dt, float t, int frames)
        {
            deltaTime = dt;
            time = t;
            frameCount = frames;
        }
    }

    public static class Input
    {
        private static HashSet<int> sQueuedButtons = new HashSet<int>();
        private static HashSet<KeyCode> sQueuedKeys = new HashSet<KeyCode>();
        private static Vector3? sQueuedPosition;
        private static HashSet<int> sButtons = new HashSet<int>();
        private static HashSet<KeyCode> sKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static Gyroscope gyro { get; } = new Gyroscope();

        public static bool GetMouseButtonDown(int button) { return sButtons.Contains(button); }
        public static bool GetMouseButton(int button) { return sButtons.Contains(button); }
        public static bool GetKeyDown(KeyCode key) { return sKeys.Contains(key); }

        internal static void Queue(int button, Vector3? position)
        {
            sQueuedButtons.Add(button);
            sQueuedPosition = position ?? sQueuedPosition;
        }

        internal static void Queue(KeyCode key) { sQueuedKeys.Add(key); }

        // Queued input counts for exactly one frame.
        internal static void BeginFrame()
        {
            (sButtons, sQueuedButtons) = (sQueuedButtons, sButtons);
            (sKeys, sQueuedKeys) = (sQueuedKeys, sKeys);
            if (sQueuedPosition.HasValue) {
                mousePosition = sQueuedPosition.Value;
                sQueuedPosition = null;
            }
        }

        internal static void EndFrame()
        {
            sButtons.Clear();
            sKeys.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            sQueuedButtons.Clear();
            sQueuedKeys.Clear();
            sQueuedPosition = null;
            mousePosition = Vector3.zero;
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static ScreenOrientation orientation { get { return ScreenOrientation.Portrait; } }

        internal static void Set(int w, int h)
        {
            width = w;
            height = h;
        }
    }

    public static class Application
    {
        private static string sDataPath = Path.Combine(Path.GetTempPath(), "unity_stub_data");

        // Created on first use; changing it makes PlayerPrefs read the file in the new folder.
        public static string persistentDataPath
        {
            get {
                Directory.CreateDirectory(sDataPath);
                return sDataPath;
            }
            set {
                sDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor { get { return false; } }

        // No browser here: the addresses are only recorded.
        public static string lastOpenedUrl { get; private set; }
        public static List<string> openedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            lastOpenedUrl = url;
            openedUrls.Add(url);
        }

        internal static void Clear()
        {
            lastOpenedUrl = null;
            openedUrls.Clear();
            targetFrameRate = -1;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys the root objects not kept by DontDestroyOnLoad, then builds the registered scene.
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
    }
}

namespace UnityEngine.Events
{
    // The scene scripts import this namespace but use nothing from it; a namespace with no type
    // does not exist for another assembly, so it holds the engine's plain callback type.
    public delegate void UnityAction();
}
