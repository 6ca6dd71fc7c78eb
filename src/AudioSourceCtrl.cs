/*
 * Lets other code stop the character voice on the assigned AudioSource.
 */
using UnityEngine;

public class AudioSourceCtrl : MonoBehaviour
{
    public AudioSource CharaVoice;

    public void StopVoice()
    {
        this.CharaVoice.Stop();
    }
}
