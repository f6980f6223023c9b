// Stand-in for UnityEngine.PlayerPrefs: a text file in StandIn.Runtime.SaveFolder, read lazily, written on Save and on quit.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, object> s_values;
        static string s_folder;

        static Dictionary<string, object> Values
        {
            get
            {
                // Unlike Unity, which has a single store, the values belong to Runtime.SaveFolder.
                // When that folder changes, the file there is read afresh and unsaved values are
                // dropped.
                if (s_values != null && s_folder == Runtime.SaveFolder) return s_values;
                s_folder = Runtime.SaveFolder;
                s_values = new Dictionary<string, object>();
                string path = Path.Combine(s_folder, FileName);
                if (!File.Exists(path)) return s_values;
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    if (p[0] == "i") s_values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                    else if (p[0] == "f") s_values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                    else s_values[key] = v;
                }
                return s_values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            Directory.CreateDirectory(s_folder);
            File.WriteAllText(Path.Combine(s_folder, FileName), sb.ToString(), Encoding.UTF8);
        }

        internal static void SaveIfLoaded() { if (s_values != null) Save(); }

        // Forgets the values in memory without writing them (Runtime.Reset).
        internal static void Forget() { s_values = null; }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
