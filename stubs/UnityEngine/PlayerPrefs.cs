// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept as "key=value" lines in the file
// PlayerPrefs.txt in the working folder. Save writes the file.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int split = line.LastIndexOf('=');
                        if (split > 0)
                            values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                    }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Values()[key] = value; }

        public static void DeleteAll() { Values().Clear(); }

        /// <summary>
        /// Only this call writes the file, whereas Unity also writes PlayerPrefs to disk when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values())
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }
}
