// Stand-in for DOTween's UI module: fades and colours of the UI's graphics (Image, Text, RawImage) and canvas
// groups, and the fill of an Image.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.Of(target, () => target.alpha, a => target.alpha = a, s => endValue, duration, Lerp);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Of(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, s => endValue, duration, Lerp);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweener.Of(target, () => target.color, c => target.color = c, s => endValue, duration,
                (a, b, t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tweener.Of(target, () => target.fillAmount, f => target.fillAmount = f, s => Mathf.Clamp01(endValue), duration, Lerp);
        }
    }
}
