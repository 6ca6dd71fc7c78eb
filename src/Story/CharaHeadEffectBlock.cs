/*
 * Wraps one head-effect image as a reusable story unit and turns a character's local measures into
 * placement values for it. Install must run before Refresh, because Refresh uses the image and
 * rect that Install stores. The Comput methods only scale their inputs by fixed factors.
 */
using UnityEngine;

namespace Story
{
    public class CharaHeadEffectBlock : V3StoryBaseUIUnit
    {

        public CharaHeadEffectBlock()
        {

        }
        public GameObject Object_Total;
        public RectTransform Rect_Total;

        public ImageController Effect_Image;

        public void Install(ImageController TargetBlock)
        {
            this.Effect_Image = TargetBlock;
            this.Object_Total = TargetBlock.gameObject;
            this.Rect_Total = this.Object_Total.GetComponent<RectTransform>();
        }

        public override void Refresh()
        {
            base.Refresh();
            this.CharaID = null;
            this.Effect_Image.ResetImage();
            this.Effect_Image.SetInvisible(false);
            // Refresh clears the character ID and puts the pivot back at (0.1, 0), so a reused
            // block starts unbound and at a fixed anchor.
            this.Rect_Total.pivot = new Vector2(0.100f, 0.000f);

        }


        public float ComputGlobalOffset_X_By_UnitPivot_X(float X)
        {
            return ((X * 1.00f));
        }

        public float ComputGlobalOffset_Y_By_UnitHeight_Y(float Y)
        {
            // Scales by 0.825, so a unit height of 1.0 gives an offset of 0.825.
            return ((Y * 0.825f));
        }

        public float ComputGlobalSize_By_LocalSize(float S)
        {
            // The factor is 0.4125, half of 0.825, so a local size of 2.0 gives 0.825.
            return ((S * (0.8250f * 0.5f)));
        }

        public float ComputGlobalPivot_X_By_LocalPivot_X(V3StoryCharacterUnit CharaUnit, float pX)
        {
            float GlobalPivot_X = 0.0f;
            // The result is the character's current pivot x: a character at pivot x 0.3 yields 0.3
            // whatever pX is.
            GlobalPivot_X += CharaUnit.Rect_Total.pivot.x;
            return (GlobalPivot_X);
        }

        public float ComputGlobalPivot_Y_By_LocalPivot_Y(float pY)
        {
            float GlobalPivot_Y = 0.0f;
            GlobalPivot_Y = GlobalPivot_Y;
            // A local pivot of 0.5 gives 0.4125.
            GlobalPivot_Y += (0.8250f * pY);
            return (GlobalPivot_Y);
        }

        public void SetUp(V3StoryCharacterUnit CharaUnit)
        {
            return;
        }

        public string CharaID = string.Empty;

    }

}
