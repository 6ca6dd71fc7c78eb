/*
 * Shakes the GameObject horizontally in fixed steps, waiting the inherited time_clip between
 * steps. Step sizes start at 50 and shrink by a factor of 0.85 each time, giving 50, 42.5, 36.125
 * and so on for six steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fentaNor;
using DG.Tweening;


public class CameraController : BaseObjectController
{

    public IEnumerator LocalShakeCamera(int ShakeTime)
    {
        Debug.Log("Now we shake Camera");
        int Num_Clips_SingleDir_HalfWay = 6;
        float ShakeRangePerClip = 50f;
        float DecayTowardEndSide = 0.85f;
        Transform trans = GetComponent<Transform>();
        // Each iteration takes 24 steps; for time_clip 1 and ShakeTime 50, 50 / 24 truncates to 2
        // iterations, and any result below one is raised to 1 further down.
        int iteration = (int)(ShakeTime / (time_clip * Num_Clips_SingleDir_HalfWay * 4));
        float[] RangePerStep = new float[Num_Clips_SingleDir_HalfWay];
        float CurrentStepRange = ShakeRangePerClip;
        for (int i = 0; i < Num_Clips_SingleDir_HalfWay; i++)
        {
            RangePerStep[i] = CurrentStepRange;
            CurrentStepRange *= DecayTowardEndSide;
        }
        iteration = (iteration < 1) ? 1 : iteration;
        for (int i = 0; i < iteration; i++)
        {
            // k of -1 then 1 moves left then right; each half goes out by shrinking steps and
            // comes back by the same steps in reverse, so the position ends where it began.
            for (int k = -1; k <= 1; k += 2)
            {
                for (int j = 0; j < Num_Clips_SingleDir_HalfWay; j++)
                {
                    trans.position = new Vector3(trans.position.x + k * RangePerStep[j], trans.position.y, trans.position.z);
                    yield return new WaitForSeconds(time_clip);
                }
                for (int j = 0; j < Num_Clips_SingleDir_HalfWay; j++)
                {
                    trans.position = new Vector3(trans.position.x - k * RangePerStep[Num_Clips_SingleDir_HalfWay - j - 1], trans.position.y, trans.position.z);
                    yield return new WaitForSeconds(time_clip);

                }
            }
        }
    }
}
