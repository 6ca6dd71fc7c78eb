using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// One fever type's movie: a one-shot opening and a loop that plays until stopped.
/// </summary>
public class AuditionSpecialMoviePlayer : MonoBehaviour
{
    [SerializeField] private VideoPlayer oneShot;
    [SerializeField] private VideoPlayer loop;

    public void Prepare()
    {
        oneShot.Prepare();
        loop.Prepare();
    }

    public void PlayOneShot()
    {
        oneShot.isLooping = false;
        oneShot.Play();
    }

    public void PlayLoop()
    {
        loop.isLooping = true;
        loop.Play();
    }

    public void StopLoop()
    {
        loop.Stop();
    }
}
