/*
 * Splash scene: registers a single instance, then Start fades out a loading curtain if one exists.
 * It plays a random character voice at the saved voice volume, fades the logo in and out, and
 * after waitTime loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SplashScreenManager : MonoBehaviour
{
  public static SplashScreenManager Instance;
  /// <summary>
  /// The instance is registered from Awake; a second one removes only this component, not
  /// its GameObject.
  /// </summary>
  SplashScreenManager()
  {
  }

  void Awake()
  {
    if (Instance == null)
    {
      Instance = this;
    }
    else
    {
      Destroy(this);
    }
  }

  [SerializeField] AudioSource audioSource;
  [SerializeField] float waitTime;

  [SerializeField] SpriteRenderer spLogo;
  [SerializeField] float waitTime_logo;
  [SerializeField] float duration_logo;

  IEnumerator Start()
  {
    if (fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance)
    {
      fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.FadeCurtainOut();
    }
    yield return new WaitForSeconds(0.5f);
    // The integer range gives 1 to 30 inclusive.
    int charaId = Random.Range(1, 31);
    audioSource.clip = Resources.Load("voice/torretro_chara_" + charaId + "_1") as AudioClip;
    VoicePlayFromVolumePrefs(audioSource);
    // Fades in over waitTime_logo, then out over duration_logo; this runs during the waitTime wait
    // below.
    spLogo.DOFade(1.0f, waitTime_logo).OnComplete(() =>
    {
      spLogo.DOFade(0, duration_logo);
    });

    yield return new WaitForSeconds(waitTime);
    // Gives "low_end" a default of 0 on the first launch.
    if (!PlayerPrefs.HasKey("low_end"))
    {
      PlayerPrefs.SetInt("low_end", 0);
      PlayerPrefs.Save();
    }

    // A stored "DID" together with a tutorial step above 3 goes to Movie; every other case goes to
    // Title.
    var haveDid = PlayerPrefs.GetString("DID", "NotHaveDid") != "NotHaveDid" ? true : false;
    if (haveDid)
    {
      var tutorial = PlayerPrefs.GetInt("tutorial");
      if (tutorial > 3)
      {
        SceneManager.LoadScene("Movie");
      }
      else
      {
        SceneManager.LoadScene("Title");
      }
    }
    else
    {
      SceneManager.LoadScene("Title");
    }
  }

  private void VoicePlayFromVolumePrefs(AudioSource audioSource)
  {
    audioSource.volume = PlayerPrefs.GetFloat("volume_Voice", 1);
    audioSource.Play();
  }

}
