// Stand-in for Unity's RenderTexture (minimal, for VideoPlayer.targetTexture): a texture that nothing draws into.
namespace UnityEngine
{
    public class RenderTexture : Texture { }
}
