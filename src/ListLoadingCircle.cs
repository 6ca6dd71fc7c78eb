/*
 * Shows a spinner by snapping the Circle transform through six fixed angles in an endless DOTween
 * sequence, and hides it again. StartRotation activates the circle and builds the sequence.
 * StopRotation deactivates the circle and kills that same sequence, so it relies on StartRotation
 * having run first.
 */
using UnityEngine;
using DG.Tweening;

public class ListLoadingCircle : MonoBehaviour 
{
    public Transform Circle;
    private Sequence seq;
    /// <summary>
    /// The six angles are 60-degree steps (60, 120, 180, 240, 300, 0). Each angle is applied by a
    /// zero-length tween, so the circle jumps between them instead of turning smoothly.
    /// </summary>
    private Vector3 rot_1 = new Vector3(0, 0, 30 * 2f);
    private Vector3 rot_2 = new Vector3(0, 0, 60 * 2f);
    private Vector3 rot_3 = new Vector3(0, 0, 90 * 2f);
    private Vector3 rot_4 = new Vector3(0, 0, 120 * 2f);
    private Vector3 rot_5 = new Vector3(0, 0, 150 * 2f);
    private Vector3 rot_6 = new Vector3(0, 0, 0 * 2f);
    private float span = 0.2f;

    public void StartRotation()
    {
        Circle.gameObject.SetActive(true);

        seq = DOTween.Sequence();

        Circle.rotation = Quaternion.Euler(0, 0, 0);

        // Order of angles: 60 right away, then every 0.2 s 0, 300, 240, 180, 120, 60, which steps
        // the angle down 60 degrees per tick. One loop lasts 6 × 0.2 = 1.2 s and ends back on 60,
        // so the repeat has no visible jump.
        seq.Append(Circle.DORotate(rot_1, 0));
        seq.Append(Circle.DORotate(rot_6, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_5, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_4, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_3, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_2, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_1, 0).SetDelay(span));
        // A loop count of -1 repeats the sequence without end, until StopRotation kills it.
        seq.SetLoops(-1);
    }

    public void StopRotation()
    {
        Circle.gameObject.SetActive(false);
        seq.Kill();
    }

}
