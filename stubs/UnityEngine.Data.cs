// Stand-in for Unity's data and I/O helpers: PlayerPrefs (persisted as one JSON file), Debug (console
// logging), JsonUtility (System.Text.Json over public fields), Resources/TextAsset (files under
// <Application.dataPath>/Resources) and WWW (reads of the unpacked package's assets only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };
        static string filePath;
        static Store store;

        // Stand-in: where the store lives (null = memory only). Changing it reloads lazily from the new file.
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; store = null; }
        }

        internal static void DropCache() { store = null; }

        static Store Data
        {
            get
            {
                if (store != null) return store;
                store = new Store();
                if (filePath != null && File.Exists(filePath))
                {
                    try { store = JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath), options) ?? new Store(); }
                    catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + filePath + ": " + e.Message); store = new Store(); }
                }
                return store;
            }
        }

        static void Changed()
        {
            if (filePath == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = filePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(store, options));
            File.Move(tmp, filePath, true);
        }

        static void RemoveEverywhere(Store s, string key) { s.ints.Remove(key); s.strings.Remove(key); }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        /// <summary>
        /// Unlike Unity, which writes PlayerPrefs to disk only on Save or when the application
        /// quits, every SetInt and SetString here rewrites the whole JSON file at once through
        /// Changed.
        /// </summary>
        public static void SetInt(string key, int value) { Store s = Data; RemoveEverywhere(s, key); s.ints[key] = value; Changed(); }
        public static void SetString(string key, string value) { Store s = Data; RemoveEverywhere(s, key); s.strings[key] = value ?? ""; Changed(); }

        public static bool HasKey(string key) { Store s = Data; return s.ints.ContainsKey(key) || s.strings.ContainsKey(key); }
    }

    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogError(object message) { Console.Out.WriteLine("[Error] " + Text(message)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        /// <summary>
        /// Unlike Unity's JsonUtility, which reads fields only, System.Text.Json here also sets
        /// public properties that have setters.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        // Loads the sheet <Application.dataPath>/Resources/<path>.csv as a TextAsset (the only asset kind stood in for here).
        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path) + ".csv";
            return File.Exists(file) ? new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file)) : null;
        }
    }

    // Only reads of the unpacked package: "jar:file://<dir>!/assets/<file>" is the file <dir>/assets/<file>.
    public class WWW : IDisposable
    {
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        /// <summary>
        /// Unity's WWW loads in the background, but this stub reads the file synchronously in the
        /// constructor, so isDone is already true, and bytes or error is already set, when it
        /// returns.
        /// </summary>
        public WWW(string url)
        {
            string path = url.Substring("jar:file://".Length).Replace("!/", "/");
            try
            {
                if (!File.Exists(path)) error = "File not found: " + path;
                else bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) { error = e.Message; }
            isDone = true;
        }

        public void Dispose() { }
    }
}
