/*
 * Drives the same stepped spinner as ListLoadingCircle, but with eight 45-degree steps. It never
 * changes whether the Circle object is active, so showing and hiding it is left to the caller.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingCircle : MonoBehaviour
{
    public Transform Circle;
    private Sequence seq;
    private Vector3 rot_1 = new Vector3(0, 0, 45);
    private Vector3 rot_2 = new Vector3(0, 0, 90);
    private Vector3 rot_3 = new Vector3(0, 0, 135);
    private Vector3 rot_4 = new Vector3(0, 0, 180);
    private Vector3 rot_5 = new Vector3(0, 0, 225);
    private Vector3 rot_6 = new Vector3(0, 0, 270);
    private Vector3 rot_7 = new Vector3(0, 0, 315);
    private Vector3 rot_8 = new Vector3(0, 0, 0);
    private float span = 0.2f;

    public void stratRotation()
    {
        seq = DOTween.Sequence();

        // Resets to zero first, so every start begins from the same visual state.
        Circle.rotation = Quaternion.Euler(0, 0, 0);

        // Order of angles: 45 at once, then every 0.2 s 0, 315, 270, 225, 180, 135, 90, 45. One
        // cycle is 8 × 0.2 = 1.6 s and ends on 45, where the next loop starts.
        seq.Append(Circle.DORotate(rot_1, 0));
        seq.Append(Circle.DORotate(rot_8, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_7, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_6, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_5, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_4, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_3, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_2, 0).SetDelay(span));
        seq.Append(Circle.DORotate(rot_1, 0).SetDelay(span));
        seq.SetLoops(-1);
    }

    public void StopRotation()
    {
        // Only stops the tween and leaves the circle at whatever angle it last reached.
        seq.Kill();
    }

}
