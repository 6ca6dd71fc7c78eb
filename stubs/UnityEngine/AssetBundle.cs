// Stand-in for Unity's AssetBundle: any file opens as a bundle that holds one blank placeholder asset, named
// after the bundle's file, of the type that the code asks for (an ask that names no type is answered as
// Resources.cs decides). A bundle opened from memory is named by its bytes when they name their asset, as the
// server stand-in's blank bundles do ("...: NAME"); else it has no name.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null) return null;
            var text = Encoding.UTF8.GetString(binary).Trim();
            var named = text.StartsWith("blank asset") && text.Contains(": ") ? text.Substring(text.LastIndexOf(": ") + 2) : "";
            return new AssetBundle { name = named };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var bundle = File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
            if (bundle == null) Debug.LogError("Unable to open archive file: " + path);
            return new AssetBundleCreateRequest { assetBundle = bundle };
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var asset = (T)Resources.Blank(typeof(T), name);
            return asset == null ? new T[0] : new[] { asset };
        }

        public Object[] LoadAllAssets()
        {
            var asset = Resources.BlankUntyped(name);
            return asset == null ? new Object[0] : new[] { asset };
        }

        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
