// Stand-in for DOTween's sprite module: the fade of a SpriteRenderer's colour.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Tweener.Of(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, s => endValue, duration, (a, b, t) => a + (b - a) * t);
        }
    }
}
