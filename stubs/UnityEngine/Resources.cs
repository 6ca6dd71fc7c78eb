// Stand-in for Unity's Resources, TextAsset and ScriptableObject. A prefab comes from the start's prefab list (or
// is blank); a text file comes from the Resources/ folder shipped beside the game; any other asset is blank.
// An ask that names no type (Resources.Load(path), AssetBundle.LoadAllAssets()) is answered here, in one place
// (BlankUntyped): a text file is a TextAsset, a prefab of the start's list a GameObject; else the asset's name
// decides by the Kinds table below, read off how the code uses what it loads (its casts); any other name is a
// sound (a blank AudioClip), as nearly all the code's untyped loads are (voices, SEs, BGMs cast to AudioClip).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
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
        // Asset names (without folder) -> the type that the code takes them as. The first match wins.
        public static readonly (Regex name, string type)[] Kinds =
        {
            (new Regex("_mat$"), "UnityEngine.Material"),
            (new Regex("(_par|_par_low_?end|_effect_start|_effect_end|^dormitory_cv_less_(n|up)_exp)$"), "UnityEngine.GameObject"),
            (new Regex("(_non|_non_one|^impro_adlib_fail_manpu(_down)?)$"), "UnityEngine.Video.VideoClip"),
            (new Regex("(_mask|_mask_\\d+|_loop_bg|_flash|_ef_add_\\d+|_flash_add|_rog)$"), "UnityEngine.Texture2D"),
            (new Regex("^gacha_((r|sr|ssr)(_up|_ball|_fade_ball|_fog|_star|_stroke1|_shine|_halo)?|stage_(r|sr|ssr)|kyara_silouette)$|_pr$"), "UnityEngine.GameObject"),
            (new Regex("^(element_|gacha_name_waku_)"), "UnityEngine.Texture2D"),
            (new Regex("^(white_curtain|adlib_chance_anim|adlib_star_after_pass_group)$"), "UnityEngine.GameObject"),
        };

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
            return BlankUntyped(path);
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Host.Prefab(path);
            if (type == typeof(TextAsset))
            {
                var file = FileFor(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return Blank(type, path);
        }

        // Unloading frees memory that the stand-in does not hold.
        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static Object BlankUntyped(string path)
        {
            if (Host.Prefabs.ContainsKey(path)) return Host.Prefab(path);
            // The light mode's asset (the scout effect's "NAME_lowend") is of the type of NAME.
            var name = Regex.Replace(Path.GetFileName(path ?? ""), "_lowend$", "");
            foreach (var kind in Kinds)
            {
                if (!kind.name.IsMatch(name)) continue;
                var type = Host.FindType(kind.type);
                if (type != null) return Blank(type, path);
            }
            return Blank(typeof(AudioClip), path);
        }

        internal static Object Blank(Type type, string path)
        {
            if (type == typeof(GameObject)) return Host.Prefab(path);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            var asset = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? (Object)Activator.CreateInstance(type, true)
                : (Object)RuntimeHelpers.GetUninitializedObject(type);
            asset.name = Path.GetFileName(path ?? "");
            return asset;
        }
    }
}
