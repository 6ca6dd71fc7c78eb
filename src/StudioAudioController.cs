/*
 * Each public method plays one sound effect. It asks V2ResourceManager for the object under a
 * fixed key, and in the callback it logs the key, casts the object to AudioClip and passes it to
 * AudioManager.PlaySe. The cast throws if the returned object is not an AudioClip.
 */
using UnityEngine;
using AudioSystem;
using fentaNor;
using V2Load;

public class StudioAudioController : SingletonMonoBehaviour<StudioAudioController>
{
    public void PlayCancle()
    {
        // The key string must match a resource name known to V2ResourceManager. The sound plays
        // only when the callback runs.
        V2ResourceManager.Instance.GetObject("cancel_se", (obj) =>
        {
            Debug.Log("AudioClip したはず： cancel_se");
            AudioManager.Instance.PlaySe((AudioClip)obj, null);
        }, true);
    }

    public void PlayTapBig()
    {
        V2ResourceManager.Instance.GetObject("tap_big_se", (obj) =>
        {
            Debug.Log("AudioClip したはず： tap_big_se");
            AudioManager.Instance.PlaySe((AudioClip)obj, null);
        }, true);
    }

    public void PlayTapSmall()
    {
        V2ResourceManager.Instance.GetObject("tap_small_se", (obj) =>
        {
            Debug.Log("AudioClip したはず： tap_small_se");
            AudioManager.Instance.PlaySe((AudioClip)obj, null);
        }, true);
    }

    public void PlaySlide()
    {
        V2ResourceManager.Instance.GetObject("slide_se", (obj) =>
        {
            Debug.Log("AudioClip したはず： slide_se");
            AudioManager.Instance.PlaySe((AudioClip)obj, null);
        }, true);
    }

    public void PlayOpen()
    {
        V2ResourceManager.Instance.GetObject("menu_open_se", (obj) =>
        {
            Debug.Log("AudioClip したはず： menu_open_se");
            AudioManager.Instance.PlaySe((AudioClip)obj, null);
        }, true);
    }
}
