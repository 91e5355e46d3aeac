// Stand-in for the SunCubeStudio Localization asset: UILocalization sets the Text on its GameObject to
// the text for its key. The table is Localization.txt (lines "key=text", '#' comments, "\n" for a line
// break), read from the TextAsset "Localization" in Resources (the player ships it), else empty; a key
// missing from the table shows as itself.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace SunCubeStudio.Localization
{
    public static class LocalizationTable
    {
        static Dictionary<string, string> table;

        public static string Get(string key)
        {
            if (string.IsNullOrEmpty(key)) return key;
            return Table.TryGetValue(key, out string text) ? text : key;
        }

        public static IReadOnlyDictionary<string, string> Table => table ??= Load();

        static Dictionary<string, string> Load()
        {
            var asset = Resources.Load<TextAsset>("Localization");
            return asset != null ? Parse(asset.text) : new Dictionary<string, string>();
        }

        public static Dictionary<string, string> Parse(string data)
        {
            var t = new Dictionary<string, string>();
            foreach (string raw in data.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.TrimStart().StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                string key = line.Substring(0, eq).Trim();
                if (key.Length > 0) t[key] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            return t;
        }
    }

    public class UILocalization : MonoBehaviour
    {
        [SerializeField] string key;

        /// <summary>Setting the key shows its text at once (while enabled; else when enabled again).</summary>
        public string Key
        {
            get => key;
            set { key = value; if (enabled) Apply(); }
        }

        void OnEnable() => Apply();
        void Start() => Apply();

        void Apply()
        {
            if (string.IsNullOrEmpty(key)) return;
            var text = GetComponent<Text>();
            if (text != null) text.text = LocalizationTable.Get(key);
        }
    }
}
