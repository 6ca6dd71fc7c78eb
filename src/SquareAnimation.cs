/*
 * Plays both assigned particle systems through a one-callback DOTween sequence when StartAnimation
 * is called.
 */
using UnityEngine;
using DG.Tweening;

public class SquareAnimation : MonoBehaviour
{
    public GameObject particleGenerator_1;
    public GameObject particleGenerator_2;

    Sequence seq; // すべてのアニメーション

    public void StartAnimation()
    {
        seq = DOTween.Sequence();

        seq.AppendCallback( delegate() { PlayPSystems(); } );
    }

    void PlayPSystems()
    {
        // Each generator object must carry a ParticleSystem component.
        particleGenerator_1.GetComponent<ParticleSystem>().Play();
        particleGenerator_2.GetComponent<ParticleSystem>().Play();
    }
}
