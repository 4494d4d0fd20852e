// Stand-in for the Unity engine (UnityEngine): Resources loads from the Resources folder beside the
// program. A PNG gives a Texture sized from its header, a .txt a TextAsset, a .wav an AudioClip.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object found;
            if (loaded.TryGetValue(path, out found))
                return found;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length > 0)
                found = Read(files[0]);
            if (found != null)
                found.name = Path.GetFileName(path);
            return loaded[path] = found;
        }

        static Object Read(string file)
        {
            switch (Path.GetExtension(file))
            {
                case ".png":
                    // The IHDR chunk's width and height, big-endian, at bytes 16 and 20.
                    byte[] header = new byte[24];
                    using (FileStream stream = File.OpenRead(file))
                        stream.ReadExactly(header, 0, 24);
                    return new Texture { width = BigEndian(header, 16), height = BigEndian(header, 20) };
                case ".txt":
                    return new TextAsset { text = File.ReadAllText(file) };
                case ".wav":
                    return new AudioClip();
            }
            return null;
        }

        static int BigEndian(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}
