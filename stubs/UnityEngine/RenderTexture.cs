// Stand-in for Unity's RenderTexture (a camera's or a video player's target): a texture of a size that nothing
// draws into.
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public bool Create() { return true; }
    }
}
