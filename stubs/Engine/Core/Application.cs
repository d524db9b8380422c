// Engine stand-in for Unity's Application, Debug, Screen, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Application, Debug, Screen, PlayerPrefs and Resources without the engine.
    /// Log calls write to Debug.output and then reach logMessageReceived, PlayerPrefs are read once
    /// from a JSON file under persistentDataPath until a PlayerLoop reset, and Resources.Load turns
    /// files under Resources/ into text, views, ScriptableObjects or placeholders.
    /// </summary>
    public enum RuntimePlatform { WindowsPlayer = 2, OSXPlayer = 1, LinuxPlayer = 13, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17, WindowsEditor = 7 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        // The data folder: APP_DATA_DIR when set (tests use a temporary one), else a folder in the user's data.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("APP_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "lernapp");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        // Where Resources/, Assets/ and Localization/ lie: beside the program.
        public static string dataPath => AppContext.BaseDirectory;
        /// <summary>
        /// This stub always reports WindowsPlayer, while Unity reports the platform the program
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        /// <summary>
        /// This stub always reports a local-network connection, while Unity reports the device's
        /// current reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version => "1.1.5";
        public static string unityVersion => "6000.0";
        public static string productName => "Lernapp";
        public static bool isEditor => false;
        // Nothing is opened on this machine; the log tells which URL the app asked for.
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        static Application() { PlayerLoop.resets.Add(() => { logMessageReceived = null; }); }
    }

    public static class Debug
    {
        // Where log lines go: standard error by default; the start may point it elsewhere.
        public static TextWriter output = Console.Error;
        static void Write(LogType type, string text, string stack)
        {
            output?.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.RaiseLog(text, stack ?? "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", Environment.StackTrace);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", Environment.StackTrace);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", Environment.StackTrace);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); output?.WriteLine(exception.StackTrace); }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// This stub draws nothing, while Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height can be set in this stub, unlike Unity's read-only Screen.width and
        /// Screen.height; currentResolution follows them, with a fixed refresh rate of 60.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }

    // PlayerPrefs kept in a JSON file in the data folder, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        // Read once; PlayerLoop.Reset (a new start, e.g. in another data folder) drops them.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    string file = FilePath;
                    values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        static PlayerPrefs() { PlayerLoop.resets.Add(() => values = null); }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text => content;
        public override string ToString() => content;
    }

    // Resources.Load reads the files under Resources/ beside the program; art found there is a blank placeholder, art not there is null.
    public static class Resources
    {
        static string FindFile(string path)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null && !file.EndsWith(".uxml")))
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (type == typeof(UIElements.VisualTreeAsset))
                return file == null ? null : UIElements.VisualTreeAsset.FromFile(file);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return Assets.Load(type, file);
            return file == null ? null : Assets.Placeholder(type, Path.GetFileName(path));
        }
    }
}
