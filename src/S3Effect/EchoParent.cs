/*
 * Replays a staggered ripple over every child: child i waits interval times i seconds, then scales
 * from 1 to endScale over duration and, when it has a Graphic, fades from full alpha to none at
 * the same time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace S3Effect
{
    /// <summary>
    /// The echo behind the show's opening: each child ring grows and fades out, one after another.
    /// </summary>
    public class EchoParent : MonoBehaviour
    {
        [SerializeField] private float interval = 0.15f;   // 次のリングまでの間
        [SerializeField] private float duration = 0.6f;    // リング一つの長さ
        [SerializeField] private float endScale = 2f;

        public void PlaySequence()
        {
            gameObject.SetActive(true);
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform ring = transform.GetChild(i);
                ring.localScale = Vector3.one;
                // With the defaults, child 2 starts at 0.3 s and finishes at 0.9 s.
                ring.DOScale(endScale, duration).SetDelay(interval * i);
                Graphic graphic = ring.GetComponent<Graphic>();
                if (graphic != null)
                {
                    graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, 1f);
                    graphic.DOFade(0f, duration).SetDelay(interval * i);
                }
            }
        }
    }
}
