/*
 * Plays walking-scene audio by asset name: each method asks the V2ResourceManager singleton for an
 * asset and, in its callback, casts it to AudioClip and gives it to AudioManager as background
 * music, a sound effect or a voice. Nothing is cached here, so each call requests the asset again,
 * and sound starts when the callback runs, not when the method returns. PlayStart is the only
 * coroutine; it ends once the voice reports it has finished. The class is itself a singleton,
 * reached through its Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AudioSystem;
using V2Load;
using DG.Tweening;
using fentaNor;

public class StrollAudioController : SingletonMonoBehaviour<StrollAudioController>
{
    public void PlayWalkBGM()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "sansaku_bgm",
            (obj) => {
                Debug.Log("AudioClip したはず： sansaku_bgm");
                // A loaded object that is not an AudioClip throws InvalidCastException inside the
                // callback.
                SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm((AudioClip)obj);
            },
            true
        );
    }

    /// <summary>
    /// This and the methods down to PlayOpen differ only in asset name, and all go through PlaySe.
    /// </summary>
    public void PlayCharatap()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "walk_chara_tap",
            (obj) => {
                Debug.Log("AudioClip したはず： walk_chara_tap");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    public void PlaySpeedStop()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "walk_speed_stop",
            (obj) => {
                Debug.Log("AudioClip したはず： walk_speed_stop");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    public void PlaySpeedUp()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "walk_speed_up",
            (obj) => {
                Debug.Log("AudioClip したはず： walk_speed_up");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    public void PlayGetItem()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "walk_treasure_get",
            (obj) => {
                Debug.Log("AudioClip したはず： walk_treasure_get");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    public void PlayCancle()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "cancel_se",
            (obj) => {
                Debug.Log("AudioClip したはず： cancel_se");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    public void PlayTapBig()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "tap_big_se",
            (obj) => {
                Debug.Log("AudioClip したはず： tap_big_se");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    public void PlayTapSmall()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "tap_small_se",
            (obj) => {
                Debug.Log("AudioClip したはず： tap_small_se");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    public void PlaySlide()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "slide_se",
            (obj) => {
                Debug.Log("AudioClip したはず： slide_se");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    public void PlayOpen()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "menu_open_se",
            (obj) => {
                Debug.Log("AudioClip したはず： menu_open_se");
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            },
            true
        );
    }

    /// <summary>
    /// A caller can yield on this to wait for the voice to end; isFinish is shared by both lambdas.
    /// If the asset never arrives or the finish callback never runs, WaitUntil never ends.
    /// </summary>
    public IEnumerator PlayStart(string FileName)
    {
        bool isFinish = false;
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            FileName,
            (obj) => {
                Debug.Log("AudioClip したはず： FileName" + FileName);
                SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj, () =>
                {
                    isFinish = true;
                });
            },
            true
        );

        // Checked once per frame until the voice's finish callback sets it.
        yield return new WaitUntil(() => {return isFinish;});
    }

    /// <summary>
    /// Asset name is "walk_finish_chara_&lt;CharaID&gt;_1", e.g. CharaID 3 gives
    /// "walk_finish_chara_3_1".
    /// </summary>
    public void PlayFinish(int CharaID)
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "walk_finish_chara_" + CharaID + "_" + 1,
            (obj) => {
                // CharaID and 1 are joined with no separator, so CharaID 3 logs
                // "WalkFinishVoice31".
                Debug.Log("AudioClip したはず： WalkFinishVoice" + CharaID + 1);
                SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj);
            },
            true
        );
    }

    /// <summary>
    /// CharaID 2 and Index 5 request "walk_tap_chara_2_5".
    /// </summary>
    public void PlayTapChara(int CharaID, int Index)
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            "walk_tap_chara_" + CharaID + "_" + Index,
            (obj) => {
                Debug.Log("AudioClip したはず： WalkTapVoice" + CharaID + Index);
                SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj);
            },
            true
        );
    }

    /// <summary>
    /// Same as PlayStart but with nothing to wait on.
    /// </summary>
    public void PlayAltVoice(string FileName)
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
            FileName,
            (obj) => {
                Debug.Log("AudioClip したはず： FileName" + FileName);
                SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj);
            },
            true
        );
    }
}
