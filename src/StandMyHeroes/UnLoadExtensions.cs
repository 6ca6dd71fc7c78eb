/*
 * Releases UI image textures: each method unloads the sprite's texture through
 * Resources.UnloadAsset and then clears the sprite reference.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StandMyHeroes
{
    public static class UnLoadExtensions
    {
        public static void UnLoadImage(this Image image)
        {
            if (image == null) return;
            if (image.sprite != null && image.sprite.texture != null)
                Resources.UnloadAsset(image.sprite.texture);
            // The sprite is cleared even when there was no texture to unload.
            image.sprite = null;
        }

        public static void UnLoadImage(this Image[] images)
        {
            // Null entries are skipped, as in the single-image version.
            for(int i = 0; i < images.Length; i++)
            {
                if (images[i] == null) continue;
                if (images[i].sprite != null && images[i].sprite.texture != null)
                    Resources.UnloadAsset(images[i].sprite.texture);
                images[i].sprite = null;
            }
        }
    }
}
