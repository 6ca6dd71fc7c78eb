/*
 * A pooled story unit for one background image. Refresh clears the background ID, resets the
 * image, makes it visible and recenters the rect pivot.
 */
using UnityEngine;

namespace Story
{
    public class V3StoryBackgroundUnit : V3StoryBaseUIUnit
    {
        public V3StoryBackgroundUnit()
        {

        }

        public GameObject Object_Total;
        public RectTransform Rect_Total;

        public ImageController Background_Image;

        public override void Refresh()
        {
            base.Refresh();
            this.BackgroundID = null;
            this.Background_Image.ResetImage();
            this.Background_Image.SetInvisible(false);
            // The pivot (0.5, 0.5) centers the background, unlike the offset anchors used by the
            // character units.
            this.Rect_Total.pivot = new Vector2(0.5f, 0.5f);
        }

        public string BackgroundID;
    }
}
