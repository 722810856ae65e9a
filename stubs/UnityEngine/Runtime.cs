// Stand-in for the Unity engine's Time, Input, Screen, Application, Debug, Gizmos, PlayerPrefs and
// JsonUtility. The host sets the input, the screen size and the data folder (members marked
// "Host:"); the scripts read them as they would on a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Holds the clock, input, screen, application, log, prefs and JSON state as static members
    /// that a host steps frame by frame. Time.Advance moves the clocks by a given step, and
    /// Input.BeginFrame turns the fingers and key presses queued since the last frame into this
    /// frame's phases and mouse state. Input.EndFrame then zeroes the finger deltas. PlayerPrefs
    /// loads a JSON file under Application.persistentDataPath at first use and rewrites it on each
    /// change; setting that path makes it reload.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// fixedTime is simply time here; in Unity it is the time of the last fixed step.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int captureFramerate { get; set; }
        static float s_LevelLoadTime;

        internal static void Advance(float dt)
        {
            if (captureFramerate > 0) dt = 1f / captureFramerate;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // realtimeSinceStartup advances by the simulated dt, including the captureFramerate
            // step, not by the wall clock as in Unity.
            realtimeSinceStartup += dt;
            deltaTime = Mathf.Min(dt, maximumDeltaTime) * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void LevelLoaded() { s_LevelLoadTime = time; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    /// <summary>Touches, mouse and keys of the current frame. The host feeds a finger's state with
    /// SetTouch/ReleaseTouch and key presses with PressKey; the phases move on frame by frame
    /// (Began, then Stationary or Moved, Ended, then gone). The mouse follows the first touch, as a
    /// device's simulated mouse does.</summary>
    public static class Input
    {
        class Finger
        {
            public int m_Id;
            public Vector2 m_Position;
            public Vector2 m_Delta;
            public TouchPhase m_Phase;
            public bool m_Released;
            public bool m_Fresh;
        }

        static readonly List<Finger> s_Fingers = new List<Finger>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysPressed = new HashSet<KeyCode>();
        static Vector3 s_MousePosition;
        static Vector2 s_MouseDelta;
        static bool s_MouseHeld, s_MouseWasHeld;

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported { get { return true; } }

        /// <summary>Host: puts finger id down at a screen position, or moves it there if it is down.</summary>
        public static void SetTouch(int fingerId, Vector2 screenPosition)
        {
            Finger f = s_Fingers.Find(x => x.m_Id == fingerId && !x.m_Released);
            if (f == null)
            {
                s_Fingers.Add(new Finger { m_Id = fingerId, m_Position = screenPosition, m_Phase = TouchPhase.Began, m_Fresh = true });
                return;
            }
            f.m_Delta += screenPosition - f.m_Position;
            f.m_Position = screenPosition;
        }

        /// <summary>Host: lifts finger id (its phase is Ended in the next frame).</summary>
        public static void ReleaseTouch(int fingerId)
        {
            Finger f = s_Fingers.Find(x => x.m_Id == fingerId && !x.m_Released);
            if (f != null) f.m_Released = true;
        }

        /// <summary>Host: a key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key) { s_KeysPressed.Add(key); }

        internal static void BeginFrame()
        {
            s_Fingers.RemoveAll(f => f.m_Phase == TouchPhase.Ended || f.m_Phase == TouchPhase.Canceled);
            foreach (Finger f in s_Fingers)
            {
                if (f.m_Fresh) { f.m_Fresh = false; f.m_Phase = TouchPhase.Began; }
                else if (f.m_Released) f.m_Phase = TouchPhase.Ended;
                else f.m_Phase = f.m_Delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
            }
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_KeysPressed);
            s_KeysPressed.Clear();
            s_MouseWasHeld = s_MouseHeld;
            Vector3 before = s_MousePosition;
            if (s_Fingers.Count > 0)
            {
                s_MousePosition = s_Fingers[0].m_Position;
                s_MouseHeld = s_Fingers[0].m_Phase != TouchPhase.Ended && s_Fingers[0].m_Phase != TouchPhase.Canceled;
            }
            else s_MouseHeld = false;
            s_MouseDelta = s_MousePosition - before;
        }

        internal static void EndFrame()
        {
            foreach (Finger f in s_Fingers) f.m_Delta = Vector2.zero;
        }

        public static int touchCount { get { return s_Fingers.Count; } }

        public static Touch GetTouch(int index)
        {
            Finger f = s_Fingers[index];
            // tapCount is always 1 and type is always Direct; Unity counts quick repeated taps.
            return new Touch
            {
                fingerId = f.m_Id, position = f.m_Position, rawPosition = f.m_Position, deltaPosition = f.m_Delta,
                deltaTime = Time.deltaTime, tapCount = 1, phase = f.m_Phase
            };
        }

        public static Touch[] touches
        {
            get
            {
                Touch[] all = new Touch[s_Fingers.Count];
                for (int i = 0; i < all.Length; i++) all[i] = GetTouch(i);
                return all;
            }
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseHeld && !s_MouseWasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_MouseHeld && s_MouseWasHeld; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        /// <summary>
        /// A key counts as held only in the frame after PressKey, and GetKeyUp is always false; in
        /// Unity, GetKey stays true while the key is held and GetKeyUp reports its release.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool anyKeyDown { get { return s_KeysDown.Count > 0 || GetMouseButtonDown(0); } }

        /// <summary>"Mouse X"/"Mouse Y": the pointer's movement this frame; other axes rest at 0.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return s_MouseDelta.x * 0.1f;
            if (axisName == "Mouse Y") return s_MouseDelta.y * 0.1f;
            // Axes such as "Horizontal" and "Vertical", which Unity drives from keys, always give
            // 0 here.
            return 0f;
        }

        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// dpi is a fixed value; Unity reports the device's.
        /// </summary>
        public static float dpi { get { return 326f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;

        /// <summary>Sets the screen size in pixels (the host's device size).</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored and fullScreen keeps its value; Unity applies it.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
        ChineseTraditional = 41, Unknown = 42
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        static string s_DataPath;

        /// <summary>Host: the folder that stands for the device's persistent data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    s_DataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-data");
                    Directory.CreateDirectory(s_DataPath);
                }
                return s_DataPath;
            }
            set
            {
                s_DataPath = value;
                Directory.CreateDirectory(value);
                PlayerPrefs.Reload();
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.hospital.game"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>The device's language: the one the operating system gives the process (LANG here), English where it
        /// names none of SystemLanguage's values. Host and tests may set it.</summary>
        public static SystemLanguage systemLanguage { get; set; } = DeviceLanguage();

        static SystemLanguage DeviceLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
                culture = culture.Parent;
            SystemLanguage language;
            return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.English;
        }

        /// <summary>These machines have no internet.</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

        /// <summary>True once the game asked to quit; the host ends then.</summary>
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// Nothing is opened; the link is only written to the console.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitRequested = true;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        // Editor drawing: nothing is drawn here.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
    }

    /// <summary>Editor drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
    }

    /// <summary>Key-value store kept in a file in the persistent data folder, so it survives a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return s_Values;
            }
        }

        internal static void Reload() { s_Values = null; }

        static void Set(string key, object value)
        {
            // Each set rewrites the whole file at once; Unity keeps changes in memory until Save
            // is called or the application quits.
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    /// <summary>JSON of an object's public fields, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions s_Pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        /// <summary>
        /// System.Text.Json also writes public properties and skips private [SerializeField]
        /// fields, while Unity's JsonUtility serializes fields only.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        /// <summary>As the engine: an empty text gives null, a text that cannot be parsed throws ArgumentException.</summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try { return JsonSerializer.Deserialize(json, type, s_Options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }
}
