// Stand-in for the Unity engine (UnityEngine core, input, JSON and scene modules; UnityEngine.Events,
// .SceneManagement, .Serialization, .SocialPlatforms, .Assertions): attributes, Debug, Application,
// Input (keys and mouse as its driver sets them), Cursor, SystemInfo, Resources (no assets), scenes and events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    // ---- attributes
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class, AllowMultiple = true)] public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : PropertyAttribute { public readonly int minLines, maxLines; public TextAreaAttribute() : this(3, 3) { } public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : PropertyAttribute { public readonly int lines; public MultilineAttribute() : this(3) { } public MultilineAttribute(int lines) { this.lines = lines; } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)] public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() : this(8) { } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    // ---- logging
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context) => Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }

        static void Write(LogType type, object message, Object context)
        {
            // Only errors and asserts get a stack trace in this stub; by default Unity also passes
            // a script stack trace for plain logs and warnings.
            string trace = type == LogType.Error || type == LogType.Assert ? new System.Diagnostics.StackTrace(2, true).ToString() : "";
            Emit(type, message is null ? "Null" : message.ToString(), trace);
        }
        static readonly object gate = new object();
        /// <summary>Writes to the console (log to stdout; warnings, errors, asserts and exceptions to stderr) and raises
        /// Application.logMessageReceived: at once on the loop's thread, from other threads at the start of the next frame.</summary>
        static void Emit(LogType type, string text, string trace)
        {
            lock (gate)
            {
                switch (type)
                {
                    case LogType.Log: Console.Out.WriteLine(text); break;
                    case LogType.Warning: Console.Error.WriteLine("Warning: " + text); break;
                    case LogType.Exception: Console.Error.WriteLine(trace); break;
                    default: Console.Error.WriteLine((type == LogType.Assert ? "Assertion: " : "Error: ") + text); break;
                }
            }
            if (PlayerLoop.OnLoopThread) Application.RaiseLog(text, trace, type);
            else PlayerLoop.Post(() => Application.RaiseLog(text, trace, type));
        }
    }

    // ---- application
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18,
        Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
        Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
        Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        static string m_PersistentDataPath;
        /// <summary>Stand-in: settable. By default $UNITY_PERSISTENT_DATA_PATH, else a folder under the temp dir.
        /// The folder is made when it is read.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = m_PersistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin", productName);
                Directory.CreateDirectory(p);
                return p;
            }
            set => m_PersistentDataPath = value;
        }
        /// <summary>The folder of the program (the game has no data folder here).</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string productName { get; set; } = "Game";
        public static string version { get; set; } = "1.0";
        public static string unityVersion => "2019.4.40f1";
        public static bool isPlaying => true;
        /// <summary>Stand-in: settable (a headless run may set it); false by default.</summary>
        public static bool isBatchMode { get; set; }
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>Stand-in: settable; reachable via LAN by default.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>From the UI culture of the machine (English when it has none).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "iv") return SystemLanguage.English;
                if (c.TwoLetterISOLanguageName == "zh") return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string n = new CultureInfo(c.TwoLetterISOLanguageName).EnglishName;
                if (n.StartsWith("Norwegian", StringComparison.Ordinal)) n = "Norwegian";
                return Enum.TryParse(n, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }
        /// <summary>Sets PlayerLoop.QuitRequested; the host loop decides when to stop.</summary>
        public static void Quit() => PlayerLoop.QuitRequested = true;
        /// <summary>
        /// The body is empty, so no URL is opened here; Unity opens the URL with the system's
        /// default handler, such as the browser.
        /// </summary>
        public static void OpenURL(string url) { }
    }

    // ---- input: the keyboard and mouse are set by the stand-in's driver (a test, the host); no touch or axis input.
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
    /// <summary>
    /// The driver presses and releases keys (mouse button n is KeyCode.Mouse0 + n, as in Unity), types text and
    /// moves the mouse; each frame reads what was done before it began. A key is down on the first frame after it
    /// is pressed, held until it is released, up on the first frame after that; typed text lasts one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> frameHeld = new HashSet<KeyCode>(), frameDown = new HashSet<KeyCode>(), frameUp = new HashSet<KeyCode>();
        static string typed = "", frameTyped = "";
        static Vector3 pointer, framePointer;

        public static void PressKey(KeyCode key) { if (held.Add(key)) pressed.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) released.Add(key); }
        public static void TypeText(string text) => typed += text;
        public static void MoveMouse(Vector3 position) => pointer = position;

        /// <summary>Called by PlayerLoop as a frame begins.</summary>
        internal static void BeginFrame()
        {
            frameHeld.Clear(); frameHeld.UnionWith(held);
            frameDown.Clear(); frameDown.UnionWith(pressed); pressed.Clear();
            frameUp.Clear(); frameUp.UnionWith(released); released.Clear();
            frameTyped = typed; typed = "";
            framePointer = pointer;
        }
        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); released.Clear(); typed = ""; pointer = Vector3.zero;
            BeginFrame();
        }

        public static bool anyKeyDown => frameDown.Count > 0;
        public static Vector3 mousePosition => framePointer;
        public static bool mousePresent => true;
        /// <summary>
        /// This stub never reports scrolling; Unity gives the mouse wheel's movement for the
        /// current frame.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static bool GetKey(KeyCode key) => frameHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => frameDown.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => frameUp.Contains(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => 0f;
        public static float GetAxisRaw(string axisName) => 0f;
        public static string inputString => frameTyped;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33, DoubleQuote = 34, Hash = 35,
        Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45,
        Period = 46, Slash = 47, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56,
        Alpha9 = 57, Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64, LeftBracket = 91, Backslash = 92,
        RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96, A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105,
        J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121,
        Z = 122, LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258,
        Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267,
        KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272, UpArrow = 273, DownArrow = 274,
        RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285,
        F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296, Numlock = 300,
        CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315,
        Print = 316, SysReq = 317, Break = 318, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328,
        Mouse6 = 329, JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
        JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339, JoystickButton10 = 340,
        JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344, JoystickButton15 = 345,
        JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        /// <summary>
        /// The body is empty, so this stub keeps no cursor texture or hotspot; Unity swaps the
        /// cursor image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    // ---- system info, from the machine where .NET gives it
    public enum BatteryStatus { Unknown = 0, Charging = 1, Discharging = 2, NotCharging = 3, Full = 4 }
    public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }
    public static class SystemInfo
    {
        /// <summary>No battery is read: -1, as Unity gives where it cannot tell.</summary>
        public static float batteryLevel => -1f;
        public static BatteryStatus batteryStatus => BatteryStatus.Unknown;
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => ReadFirstLine("/sys/devices/virtual/dmi/id/product_name") ?? "PC";
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = ReadFirstLine("/etc/machine-id") ?? Environment.MachineName + Environment.UserName;
                var h = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(id));
                return Convert.ToHexString(h).ToLowerInvariant();
            }
        }
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static OperatingSystemFamily operatingSystemFamily =>
            OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX :
            OperatingSystem.IsLinux() ? OperatingSystemFamily.Linux : OperatingSystemFamily.Other;
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => CpuInfo("model name") ?? RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorFrequency => int.TryParse(CpuInfo("cpu MHz")?.Split('.')[0], out int f) ? f : 0;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        /// <summary>No graphics device: Unity's values when it runs without one.</summary>
        public static string graphicsDeviceName => "Null Device";
        public static int graphicsMemorySize => 0;

        static string ReadFirstLine(string path)
        {
            try { if (File.Exists(path)) { var l = File.ReadAllLines(path); if (l.Length > 0 && l[0].Trim() != "") return l[0].Trim(); } } catch (Exception) { }
            return null;
        }
        static string CpuInfo(string key)
        {
            try
            {
                if (!File.Exists("/proc/cpuinfo")) return null;
                foreach (var line in File.ReadLines("/proc/cpuinfo"))
                    if (line.StartsWith(key, StringComparison.Ordinal) && line.IndexOf(':') is int i && i > 0) return line.Substring(i + 1).Trim();
            }
            catch (Exception) { }
            return null;
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
    }

    /// <summary>No assets are packed with the stand-in: Load finds nothing.</summary>
    public static class Resources
    {
        public static Object Load(string path) => null;
        public static T Load<T>(string path) where T : Object => null;
        /// <summary>
        /// The returned operation is already complete, and no assets exist here to free; in Unity
        /// the unload runs over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    /// <summary>Unity's standard PingTime: round trip in milliseconds, -1 until the reply has come (here through .NET's Ping).</summary>
    public sealed class Ping
    {
        readonly System.Threading.Tasks.Task<System.Net.NetworkInformation.PingReply> task;
        public Ping(string address)
        {
            try { task = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 4000); } catch (Exception) { task = null; }
        }
        public bool isDone => task == null || task.IsCompleted;
        public int time => task != null && task.IsCompletedSuccessfully && task.Result.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)task.Result.RoundtripTime : -1;
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase { }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// This stub holds only listeners added in code; Unity's Invoke also calls the persistent
        /// listeners set up in the Inspector.
        /// </summary>
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// <summary>No scene content: a load completes on the next frame (or once allowSceneActivation is set, when it was
    /// cleared; progress waits at 0.9 until then). A single-mode load restarts timeSinceLevelLoad.</summary>
    public static class SceneManager
    {
        static readonly List<(AsyncOperation op, LoadSceneMode mode, int frame)> loading = new List<(AsyncOperation, LoadSceneMode, int)>();
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// This stub accepts any scene name; Unity logs an error and returns null for a scene that
        /// cannot be found in the build.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            loading.Add((op, mode, Time.frameCount));
            return op;
        }
        internal static void StepOperations()
        {
            for (int i = 0; i < loading.Count; i++)
            {
                var l = loading[i];
                if (l.frame >= Time.frameCount) continue;
                l.op.m_Progress = 0.9f;
                if (!l.op.allowSceneActivation) continue;
                loading.RemoveAt(i--);
                if (l.mode == LoadSceneMode.Single) Time.LevelLoaded();
                l.op.Complete();
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievementDescription { }
    public interface IAchievement { }
    public interface IScore { }
}

namespace UnityEngine.Assertions
{
    /// <summary>The game only names this class (a using alias).</summary>
    public static class Assert { }
}
