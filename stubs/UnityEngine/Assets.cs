// Stand-in for Unity's Resources, TextAsset and PlayerPrefs (host side: PlayerPrefs.SetFilePath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }

    // Reads Resources/ beside the program: .csv/.txt/.json -> TextAsset, .prefab -> a blank inactive GameObject.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".csv", ".txt", ".json" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object o;
            if (loaded.TryGetValue(key, out o) && o) return o;
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            o = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in textExt)
                    if (File.Exists(basePath + ext)) { o = new TextAsset(File.ReadAllText(basePath + ext)) { name = Path.GetFileName(path) }; break; }
            if (o == null && systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(basePath + ".prefab"))
                o = new GameObject(Path.GetFileName(path), false) { isAsset = true };
            if (o != null) loaded[key] = o;
            return o;
        }
    }

    // In memory; Save writes `type<TAB>key<TAB>value` lines to the file the host set.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string filePath;

        public static void SetFilePath(string path)
        {
            filePath = path;
            prefs.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string k = Unescape(p[1]), v = Unescape(p[2]);
                if (p[0] == "i") prefs[k] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (p[0] == "f") prefs[k] = float.Parse(v, CultureInfo.InvariantCulture);
                else prefs[k] = v;
            }
        }

        public static void Save()
        {
            // With no path set, nothing is written. Unity also saves PlayerPrefs to disk when the
            // application quits, but this stub writes them only through this call.
            if (filePath == null) return;
            var sb = new StringBuilder();
            foreach (var kv in prefs)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
    }
}
