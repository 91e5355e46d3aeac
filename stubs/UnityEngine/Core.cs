// Stand-in for UnityEngine's Time, Debug, Application, PlayerPrefs, Resources, QualitySettings,
// Caching and TextAsset: time with a fixed step, logs to standard output, settings from environment
// variables, PlayerPrefs in a file and Resources as a registry that the player fills.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Unity's deltaTime is read-only and measures the last frame; here it is a fixed 1/30 s
        /// step unless set, and time grows by it once a frame.
        /// </summary>
        public static float deltaTime { get; set; } = 1f / 30f;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time += deltaTime; }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Every line the scripts log goes here (the player prints it).</summary>
        public static Action<LogType, string> Sink = (t, m) => Console.WriteLine((t == LogType.Log ? "" : "[" + t + "] ") + m);
        public static void Log(object m) => Sink(LogType.Log, m?.ToString() ?? "Null");
        public static void LogError(object m) => Sink(LogType.Error, m?.ToString() ?? "Null");
        public static void LogException(Exception e) => Sink(LogType.Exception, e?.ToString());
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7,
        LinuxPlayer = 13, WebGLPlayer = 17
    }

    public static class Application
    {
        /// <summary>LinuxPlayer unless the environment variable UNITY_PLATFORM names another.</summary>
        public static RuntimePlatform platform =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;
        /// <summary>From the environment variable UNITY_URL.</summary>
        public static string absoluteURL => Environment.GetEnvironmentVariable("UNITY_URL") ?? "";
        public static string dataPath => Environment.GetEnvironmentVariable("UNITY_DATAPATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "Data");
        public static void Quit() { Debug.Log("Application.Quit"); Engine.Quit(); }
        /// <summary>
        /// Only logs the address; Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        /// <summary>The file: the environment variable UNITY_PLAYERPREFS, else PlayerPrefs.json in the working directory.</summary>
        public static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.json");
        static Dictionary<string, JsonElement> data;
        static string loadedFrom;
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    data = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, JsonElement>();
                }
                return data;
            }
        }
        /// <summary>
        /// Every Set rewrites the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Put(string key, object v) { Data[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void Save() { if (data != null) File.WriteAllText(loadedFrom, JsonSerializer.Serialize(data)); }
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void SetString(string key, string v) => Put(key, v ?? "");
        public static void SetInt(string key, int v) => Put(key, v);
        public static void SetFloat(string key, float v) => Put(key, (double)v);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int def) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : def;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float def) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : def;
    }

    public static class Resources
    {
        static readonly List<(string path, Object asset)> registry = new List<(string, Object)>();
        /// <summary>Stand-in: the player registers each resource under its path (without extension).</summary>
        public static void Register(string path, Object asset) => registry.Add((path, asset));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type) => registry.FirstOrDefault(r => r.path == path && type.IsInstanceOfType(r.asset)).asset;
        public static Object[] LoadAll(string folder, Type type)
        {
            string prefix = folder.TrimEnd('/') + "/";
            return registry.Where(r => (folder == "" || r.path == folder || r.path.StartsWith(prefix)) && type.IsInstanceOfType(r.asset)).Select(r => r.asset).ToArray();
        }
        /// <summary>
        /// Completes at once and unloads nothing, unlike Unity, where the operation frees assets
        /// over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// A fixed list starting at level 3, not the project's quality levels as in Unity.
        /// </summary>
        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 3;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Math.Max(0, Math.Min(names.Length - 1, index)); }
    }

    public static class Caching
    {
        /// <summary>
        /// Only logs and reports success; no cache is cleared.
        /// </summary>
        public static bool ClearCache() { Debug.Log("Caching.ClearCache"); return true; }
    }
}
