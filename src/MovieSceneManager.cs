/*
 * Plays the opening movie behind a white curtain that fades out. It then sends the player on to
 * the Title scene, or to the Download scene during the tutorial. Three coroutines share the video
 * player: a 101-second timer that ends the movie, a stall watcher that calls Play again when
 * frames stop, and, in tutorial only, a detector that leaves early when the video stops advancing.
 * The isTutorial flag, set in Start before the coroutines begin, picks the path each one takes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;
using fentaNor;
using Data;

public class MovieSceneManager : MonoBehaviour
{
    private bool isTutorial = false;

    [SerializeField]
    private Image movieCurtain;

    [SerializeField]
    VideoPlayer vp;

    [SerializeField]
    AudioSource audioSource;



    
    private void Start()
    {
        SetBgmVolumeFromPrefs(audioSource);
        // ビデオシーンではすぐにオープンカーテンを指示
        if (SingletonMonoBehaviour<LoadSceneDataManager>.Instance){
            SingletonMonoBehaviour<LoadSceneDataManager>.Instance.FadeCurtainOut();
        }
        // The local curtain starts fully white and fades to clear over 1.1 s after a 0.4 s delay.
        movieCurtain.color = Color.white;
        movieCurtain.DOFade(0, 1.1f).SetDelay(0.4f);

        int tutorial = PlayerPrefs.GetInt("tutorial");
        // The tutorial path is taken only when the saved tutorial value is exactly 2.
        if (tutorial == 2)
        {
            isTutorial = true;
        }

        vp.Play();
        StartCoroutine(WaitAndSkipMovieForTutorial());
        StartCoroutine(TestMovie());
    }

    private System.Collections.IEnumerator WaitAndSkipMovieForTutorial()
    {
        if (isTutorial)
        {
            StartCoroutine(TestMovieBlocSkip());
        }
        // After 101 s the movie is ended no matter how far playback has got.
        yield return new WaitForSeconds(101);
        if (isTutorial)
        {
            movieCurtain.DOFade(1, 1f).OnComplete(() =>
            {
                SceneManager.LoadScene("Download");
            });

            
        }
        else
        {
            OnMovieEndBtnTap();
        }
    }

    // JPタイトル分対策
    private System.Collections.IEnumerator TestMovieBlocSkip()
    {
        yield return new WaitForSeconds(3);
        var preFrame = vp.frame;
        var time = Time.time;
        while (true)
        {
            yield return null;

            // Every 3 s, the current frame is compared with the last one. A frame unchanged for
            // that long ends the loop, and in tutorial the scene then fades to Download.
            if (Time.time - time > 3)
            {
                var nowFrame = vp.frame;
                if (preFrame == nowFrame)
                {
                    break;
                }
                time = Time.time;
                preFrame = nowFrame;
            }
        }
        if (isTutorial)
        {
            movieCurtain.DOFade(1, 1f).OnComplete(() =>
            {
                SceneManager.LoadScene("Download");
            });
        }
    }


    private System.Collections.IEnumerator TestMovie()
    {
        yield return new WaitForSeconds(1);
        var preFrame = vp.frame;
        var time = Time.time;
        while (true)
        {
            yield return null;

            // Checked about every 0.3 s, or at once when the player reports it is not playing. An
            // unchanged frame number triggers Play again. The loop has no exit, so it runs as long
            // as this object lives.
            if (Time.time - time > 0.3 || !vp.isPlaying)
            {
                var nowFrame = vp.frame;
                if (preFrame == nowFrame)
                {
                    vp.Play();
                }
                time = Time.time;
                preFrame = nowFrame;
            }
        }
    }

    public void OnMovieEndBtnTap()
    {
        // In tutorial the end button does nothing; only the timer or the stall detector can leave
        // the movie.
        if (isTutorial)
        {
            return;
        }
        Debug.Log("ムービー終了します");
        movieCurtain.DOFade(1, 1f).OnComplete(() =>
        {
            SceneManager.LoadScene("Title");
        });
    }
   

    private void SetBgmVolumeFromPrefs(AudioSource audioSource)
    {
        // The volume falls back to 1 when no volume_BGM value has been saved.
        audioSource.volume = PlayerPrefs.GetFloat("volume_BGM", 1f);
    }
    
}
