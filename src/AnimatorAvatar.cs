/*
 * Plays Event1, Event2 and Event3 on three assigned Animators, searching all layers for each
 * state.
 */
using UnityEngine;

public class AnimatorAvatar : MonoBehaviour
{
    public Animator[] Animators = new Animator[3];

    public void PlayAnimator()
    {
        Animators[0].Play("Event1", -1);
        Animators[1].Play("Event2", -1);
        Animators[2].Play("Event3", -1);
    }
}
