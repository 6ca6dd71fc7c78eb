// Stand-in for Unity's Resources, TextAsset and ScriptableObject. A prefab comes from the start's prefab list (or
// is blank); a text file comes from the Resources/ folder shipped beside the game; any other asset is blank.
using System;
using System.IO;
using System.Text;
using EngineStandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }

        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }

        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        // The folder of text assets: a setting (UNITY_RESOURCES) or Resources/ beside the program.
        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        static string FileFor(string path)
        {
            var dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                return f;
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path)
        {
            var file = FileFor(path);
            if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            if (Host.Prefabs.ContainsKey(path)) return Host.Prefab(path);
            return null;
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Host.Prefab(path);
            if (type == typeof(TextAsset))
            {
                var file = FileFor(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if (type.IsAbstract) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }
}
