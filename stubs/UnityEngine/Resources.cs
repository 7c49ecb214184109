// Stand-in for UnityEngine (not Unity): Resources, loading from Assets/Resources/ in the current directory.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private const string Root = "Assets/Resources";

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        // Only audio (.wav) assets exist here; anything else (prefabs, configs) loads as null.
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder) || !typeof(T).IsAssignableFrom(typeof(AudioClip)))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == name && Path.GetExtension(file).Equals(".wav", StringComparison.OrdinalIgnoreCase))
                {
                    // Each call makes a new AudioClip, whereas Unity hands back the same asset
                    // object when one path is loaded again.
                    return (T)(Object)new AudioClip(name, WavLength(file));
                }
            }
            return null;
        }

        // Seconds of sound: data size / (sample rate * channels * bytes per sample).
        private static float WavLength(string file)
        {
            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                reader.ReadBytes(12); // "RIFF", size, "WAVE"
                int channels = 0, sampleRate = 0, bits = 0;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    long next = reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        reader.ReadInt16();
                        channels = reader.ReadInt16();
                        sampleRate = reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt16();
                        bits = reader.ReadInt16();
                    }
                    else if (id == "data")
                    {
                        int bytesPerSecond = sampleRate * channels * bits / 8;
                        return bytesPerSecond > 0 ? (float)size / bytesPerSecond : 0f;
                    }
                    reader.BaseStream.Position = next;
                }
                return 0f;
            }
        }
    }
}
