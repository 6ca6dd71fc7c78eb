/*
 * Runs the download screen: plays background music, preloads the 28 slide sprites, shows one of
 * seven slides while downloads run, then moves on to another scene. Start issues the loads, and
 * EndLoadSprites, the sprite-load callback, shows the first slide, fades the curtain out and
 * launches StartDownloadProcess. That coroutine reads the pending list and the target version from
 * V2ResourceManager. It calls TsuikaDoujiDownload a number of times that depends on platform and
 * memory, then hands off to WaituntilFinish, which polls the list until it is empty. EndDownload
 * saves the version and picks the next scene, and OnTapRight and OnTapLeft cycle the slides in
 * between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AudioSystem;
using fentaNor;
using Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using V2Load;
using Random = UnityEngine.Random;

public class DownloadSceneManager : SingletonMonoBehaviour<DownloadSceneManager>
{
    [SerializeField]
    private Image background;
    [SerializeField]
    private Image kyara_img;
    [SerializeField]
    private Image message_box;
    [SerializeField]
    private Image group_logo;
    
    private AudioSource LastPlayedVoice;

    /// <summary>
    /// This is the dictionary object held in V2ResourceManager's download_parse_list. This class
    /// only reads its Count, so the wait finishes only when entries leave that dictionary or
    /// reading it throws.
    /// </summary>
    private Dictionary<string, string[]> download_list;
    /// <summary>
    /// Read when the download starts and saved to player data only in EndDownload.
    /// </summary>
    private int newVer;

    /// <summary>
    /// After each slide change the message box drops 40 units from its start position to its end
    /// position.
    /// </summary>
    private readonly Vector3 message_box_start_pos = new Vector3(-385,59,0);
    private readonly Vector3 message_box_end_pos = new Vector3(-385,19,0);
    
    /// <summary>
    /// The logo moves 19 units left and 39 units down over the same kind of slide-in.
    /// </summary>
    private readonly Vector3 group_logo_start_pos = new Vector3(-365,314,0);
    private readonly Vector3 group_logo_end_pos = new Vector3(-384,275,0);
    
    /// <summary>
    /// The current slide, which ChangeKyara keeps within 1 to 7. It supplies the suffix for the bg,
    /// chara, waku and logo sprite names.
    /// </summary>
    private int visualIndex = 1;

    private void Start()
    {
        // The music request does not block, so music and sprite loading proceed independently.
        V2ResourceManager.Instance.GetObject("heion2_bgm", delegate(UnityEngine.Object obj)
        {
            AudioManager.Instance.PlayBgm((AudioClip) obj);
        }, true);
        LoadAllNecessarySprites();
    }
    
    private void LoadAllNecessarySprites()
    {
        var allSpriteNames = new System.Collections.Generic.List<string>();
        
        allSpriteNames.Add("download_unit_bg_1");
        allSpriteNames.Add("download_unit_bg_2");
        allSpriteNames.Add("download_unit_bg_3");
        allSpriteNames.Add("download_unit_bg_4");
        allSpriteNames.Add("download_unit_bg_5");
        allSpriteNames.Add("download_unit_bg_6");
        allSpriteNames.Add("download_unit_bg_7");
        allSpriteNames.Add("download_unit_logo_1");
        allSpriteNames.Add("download_unit_logo_2");
        allSpriteNames.Add("download_unit_logo_3");
        allSpriteNames.Add("download_unit_logo_4");
        allSpriteNames.Add("download_unit_logo_5");
        allSpriteNames.Add("download_unit_logo_6");
        allSpriteNames.Add("download_unit_logo_7");
        allSpriteNames.Add("download_unit_waku_1");
        allSpriteNames.Add("download_unit_waku_2");
        allSpriteNames.Add("download_unit_waku_3");
        allSpriteNames.Add("download_unit_waku_4");
        allSpriteNames.Add("download_unit_waku_5");
        allSpriteNames.Add("download_unit_waku_6");
        allSpriteNames.Add("download_unit_waku_7");
        allSpriteNames.Add("download_unit_chara_1");
        allSpriteNames.Add("download_unit_chara_2");
        allSpriteNames.Add("download_unit_chara_3");
        allSpriteNames.Add("download_unit_chara_4");
        allSpriteNames.Add("download_unit_chara_5");
        allSpriteNames.Add("download_unit_chara_6");
        allSpriteNames.Add("download_unit_chara_7");

        RectTransform bg = background.GetComponent<RectTransform>();
        if (bg)
        {
            bg.sizeDelta = new Vector2(1280, 720);
            //背景を広げる
            float now_ratio = ((float) Screen.width) / Screen.height;
            float target_ratio = 1.7778f;

            // The 1280x720 base is enlarged only on screens wider than that ratio, so the height
            // stays covered. On a 2340x1080 screen now_ratio is about 2.167 and expand_ratio about
            // 1.219, giving roughly 1560x878. Narrower screens keep 1280x720.
            float expand_ratio = 1f;
            if (now_ratio > target_ratio)
            {
                expand_ratio = now_ratio / target_ratio;
            }
            bg.sizeDelta *= expand_ratio;
        }
        
        // EndLoadSprites is the completion callback, so no slide is shown before these sprites are
        // available to GetSprite.
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, allSpriteNames, EndLoadSprites, true);
    }

    private void EndLoadSprites()
    {
        ChangeKyara();
        
        LoadSceneDataManager.Instance.FadeCurtainOut();
        StartCoroutine(StartDownloadProcess());
    }
    
    private IEnumerator StartDownloadProcess()
    {
        // The flag is read before it is cleared. If it was already set, BigDownloadCor is skipped
        // below.
        var wasKosoKoso = V2ResourceManager.Instance.iskosokoso;
        V2ResourceManager.Instance.iskosokoso = false;
        
        download_list = V2ResourceManager.Instance.download_parse_list;
        newVer = V2ResourceManager.Instance.download_new_version;
        Debug.LogWarning("download system ready, need to download " + download_list?.Count + " files" + download_list?.Count);

        V2ResourceManager.Instance.ActiveLoadWin(true);

        // With nothing to download, the screen still waits one second and exits through
        // EndDownload, which also saves newVer.
        if (download_list == null || download_list.Count == 0)
        {
            Debug.LogWarning("ダウンロードリスト空、ダウンロードシーンにいるべきではない");
            yield return new WaitForSeconds(1f);
            EndDownload();
            yield break;
        }

        // -1 is Unity's NeverSleep, which keeps the device awake while downloading. EndDownload
        // restores the system setting.
        Screen.sleepTimeout = -1;

        if (!wasKosoKoso)
        {
            yield return StartCoroutine(V2ResourceManager.Instance.BigDownloadCor());
        }
        
        // TsuikaDoujiDownload is called a different number of times per device. Non-iOS devices
        // with 5000 MB or less get 2 calls, and those above 5000 get 4. iOS devices get 4 calls up
        // to 1800 MB, 7 from 1801 to 2100, and 8 above 2100.
        V2ResourceManager.Instance.TsuikaDoujiDownload();
        V2ResourceManager.Instance.TsuikaDoujiDownload();
        
        if (Util.isiOS || SystemInfo.systemMemorySize > 5000)
        {
            V2ResourceManager.Instance.TsuikaDoujiDownload();
            V2ResourceManager.Instance.TsuikaDoujiDownload();
        }
        
        if (Util.isiOS && SystemInfo.systemMemorySize > 1800)
        {
            // On iOS above 1800 MB, the extra calls start only after a 0.3 second pause.
            yield return new WaitForSeconds(0.3f);
            V2ResourceManager.Instance.TsuikaDoujiDownload();
            V2ResourceManager.Instance.TsuikaDoujiDownload();
            V2ResourceManager.Instance.TsuikaDoujiDownload();

            if (SystemInfo.systemMemorySize > 2100)
            {
                V2ResourceManager.Instance.TsuikaDoujiDownload();
            }
        }

        // This coroutine is started rather than yielded, so this one ends here and only
        // WaituntilFinish calls EndDownload.
        StartCoroutine(WaituntilFinish());
    }

    private IEnumerator WaituntilFinish()
    {
        while (true)
        {
            var check = false;
            try
            {
                // A null list throws here. The catch logs it and marks the wait finished, so the
                // loop still exits.
                if (download_list.Count == 0)
                {
                    check = true;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                check = true;
            }

            // One more frame passes even after the check succeeds, and then 1.5 seconds more
            // before EndDownload.
            yield return null;

            if (check)
            {
                yield return new WaitForSeconds(1.5f);
                break;
            }
        }

        EndDownload();
    }

    private void EndDownload()
    {
        V2ResourceManager.Instance.ActiveLoadWin(false, true);
        // The version is saved and notend_download.txt is removed only here, which happens on both
        // the empty-list path and the normal path.
        TotalDataManager.Instance.playerdatamanager.SetDownload_Version(newVer);
        V2ResourceManager.Instance.DeleteFile("notend_download.txt");
        Screen.sleepTimeout = (int) SleepTimeout.SystemSetting;
        
        
        // A value of 2 is advanced to 3 and saved before loading Scout. Any other value, including
        // 0 for a missing key, loads Home.
        int isTurorial = PlayerPrefs.GetInt("tutorial");
        if (isTurorial == 2)
        {
            PlayerPrefs.SetInt("tutorial", 3);
            PlayerPrefs.Save();
            LoadSceneDataManager.Instance.LoadScene("Scout");
        }
        else
        {
            LoadSceneDataManager.Instance.LoadScene("Home");
        }
    }

    /// <summary>
    /// Going right from 7 wraps to 1 inside ChangeKyara, and going left from 1 wraps to 7.
    /// </summary>
    public void OnTapRight()
    {
        visualIndex++;
        ChangeKyara();
        V2ResourceManager.Instance.GetObject("slide_se", delegate(UnityEngine.Object obj)
        {
            AudioManager.Instance.PlaySe((AudioClip) obj);
        }, false);
    }
    
    public void OnTapLeft()
    {
        visualIndex--;
        ChangeKyara();
        V2ResourceManager.Instance.GetObject("slide_se", delegate(UnityEngine.Object obj)
        {
            AudioManager.Instance.PlaySe((AudioClip) obj);
        }, false);
    }
    
    private void ChangeKyara()
    {
        if (visualIndex < 1)
        {
            visualIndex = 7;
        }
        
        if (visualIndex > 7)
        {
            visualIndex = 1;
        }

        // sub_ind fixes this call's slide number for the voice chosen after the logo fade. The
        // sprite callbacks read visualIndex at the moment they run.
        int sub_ind = visualIndex;

        // Killing the running fades and moves first cancels any change still in progress. Their
        // OnComplete callbacks do not run, so sprites, positions and voices are not set twice.
        background.DOKill();
        kyara_img.DOKill();
        message_box.DOKill();
        group_logo.DOKill();
        
        group_logo.transform.DOKill();
        message_box.transform.DOKill();
        
        // Each part fades out in 0.2 s, swaps its sprite, then fades back in with staggered
        // delays. The background starts at once, the character after 0.3 s, the message box after
        // 0.5 s and the logo after 0.7 s.
        background.DOFade(0, .2f).OnComplete(() =>
        {
            background.sprite = V2ResourceManager.Instance.GetSprite("download_unit_bg_" + visualIndex);
            background.DOFade(1, .5f);
        });
        
        kyara_img.DOFade(0, .2f).OnComplete(() =>
        {
            kyara_img.sprite = V2ResourceManager.Instance.GetSprite("download_unit_chara_" + visualIndex);
            checkImage(kyara_img);
            kyara_img.DOFade(1, 1).SetDelay(.3f);
        });
        
        message_box.DOFade(0, .2f).OnComplete(() =>
        {
            message_box.sprite = V2ResourceManager.Instance.GetSprite("download_unit_waku_" + visualIndex);
            checkImage(message_box);
            // The position is reset before each move so every slide-in starts from the same point.
            message_box.transform.localPosition = message_box_start_pos;
            message_box.DOFade(1, .7f).SetDelay(0.5f);
            message_box.transform.DOLocalMove(message_box_end_pos, .7f).SetDelay(0.6f);
        });
        
        group_logo.DOFade(0, .2f).OnComplete(() =>
        {
            group_logo.sprite = V2ResourceManager.Instance.GetSprite("download_unit_logo_" + visualIndex);
            checkImage(group_logo);
            group_logo.transform.localPosition = group_logo_start_pos;
            group_logo.DOFade(1, .7f).SetDelay(0.7f);
            group_logo.transform.DOLocalMove(group_logo_end_pos, .7f).SetDelay(0.8f);

            // Random.Range with ints excludes the upper bound. Slide 6 picks voice 1 to 4, slide 7
            // always 1, and the others 1 to 5, so slide 3 may load dl_chara_3_5.
            var an_ind = 1;
            
            if (sub_ind == 6)
            {
                an_ind = Random.Range(1, 5);
            }
            else if (sub_ind == 7)
            {
                an_ind = 1;
            }
            else
            {
                an_ind = UnityEngine.Random.Range(1, 6);
            }

            V2ResourceManager.Instance.GetObject("dl_chara_" + sub_ind + "_" + an_ind, delegate(UnityEngine.Object obj)
            {
                // The previous voice is stopped only if it still has a clip, so a new slide's
                // voice does not overlap the last one.
                if (LastPlayedVoice != null)
                {
                    if (LastPlayedVoice.clip)
                    {
                        LastPlayedVoice.Stop();
                    }
                }
                LastPlayedVoice = AudioManager.Instance.PlayVoice((AudioClip) obj);
            }, false);
        });
    }

    /// <summary>
    /// A missing sprite collapses the image to zero size instead of leaving it at the previous
    /// slide's size.
    /// </summary>
    private void checkImage(Image img)
    {
        if (img.sprite)
        {
            img.SetNativeSize();
        }
        else
        {
            img.rectTransform.sizeDelta = Vector2.zero;
        }
    }
}
