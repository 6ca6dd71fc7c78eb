/*
 * Members take implicit values from 0 in declaration order, and most come as an entering and
 * leaving pair, such as PopUpCenter and PopUpCenter_OFF.
 */
namespace S3Extensions
{
    /// <summary>
    /// The transitions that Animations.UiAnim plays (EffectArgs.type).
    /// </summary>
    public enum AnimType
    {
        Activate,
        Deactivate,
        PopUpCenter,
        PopUpCenter_OFF,
        PopUpFromObj,
        PopUpFromObj_OFF,
        MoveFromTop,
        MoveToTop,
        MoveFromUnder,
        MoveToUnder,
        MoveFromLeft,
        MoveToLeft,
        MoveFromRight,
        MoveToRight,
        Extend_Vertical,
        Shrink_Vertical,
        Extend_Horizontal,
        Shrink_Horizontal,
        FadeIn,
        FadeOut,
        /// <summary>
        /// ScaleDown alone has no reverse.
        /// </summary>
        ScaleDown,
        MoveFrom_obj,
        MoveTo_obj,
    }
}
