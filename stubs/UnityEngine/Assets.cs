// Stand-ins for Unity's asset types (Sprite, Texture, Material, Shader, Font, AudioClip): blank holders of what
// the scripts set and read; nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        // A blank sprite (missing art) holds a blank texture of 100 x 100 pixels.
        internal Sprite()
        {
            texture = new Texture2D(100, 100);
            rect = new Rect(0f, 0f, 100f, 100f);
            pivot = new Vector2(50f, 50f);
        }

        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;

        // The sprite's rectangle in its own units, around its pivot.
        public Bounds bounds
        {
            get
            {
                var size = rect.size / pixelsPerUnit;
                var centre = (rect.size / 2f - pivot) / pixelsPerUnit;
                return new Bounds(new Vector3(centre.x, centre.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is asked relative to the rectangle and kept in pixels, as Unity does.
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var s = Create(texture, rect, pivot);
            s.pixelsPerUnit = pixelsPerUnit;
            return s;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// This stub returns a new shader carrying the asked name for every name, where Unity's
        /// Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }
        /// <summary>
        /// The colour is held apart from the named properties, so SetColor on the shader's main
        /// colour property leaves it unchanged here, whereas in Unity color reads and writes that
        /// property.
        /// </summary>
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }

        // The shader's named properties, held as set.
        Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public void SetInt(string name, int value) { properties[name] = value; }

        public float GetFloat(string name)
        {
            object v;
            return properties.TryGetValue(name, out v) && v is float f ? f : v is int i ? i : 0f;
        }

        public int GetInt(string name)
        {
            object v;
            return properties.TryGetValue(name, out v) && v is int i ? i : v is float f ? (int)f : 0;
        }
    }

    public class Font : Object { }

    public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }

    public sealed class AudioClip : Object
    {
        public AudioClipLoadType loadType { get; internal set; }
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int frequency { get; internal set; }
        public int channels { get; internal set; }
    }
}
