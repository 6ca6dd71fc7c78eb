/*
 * Shows a loading curtain with one of six randomly chosen backgrounds and titles, optionally with
 * five small character images that flip at random. Initialize sizes and fills the curtain, then
 * InitCor fades the curtain material's alpha in and calls the caller's callback. End fades the
 * character group out and, through EndCor, fades the curtain away and stops the flipping. It then
 * hides the characters, unloads the curtain sprites and calls the callback. FadeImageFloat
 * interpolates the material value in both directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using V2Load;
using Random = UnityEngine.Random;

public class KyaraLoadVisualizer : MonoBehaviour
{
    [SerializeField]
    private Image sceneCurtain;
    [SerializeField]
    private CanvasGroup group;
    [SerializeField]
    private Image LoadImage;
    [SerializeField]
    private Image[] mini_kyara;
    
    private Coroutine moveKyaraCor;
    
    /// <summary>
    /// The number of curtain variations. Initialize picks 1 to 6 from it, and UnloadSprite walks
    /// the same range.
    /// </summary>
    private int kyara_group = 6;
    public void Initialize(UnityAction callback, bool show_kyara)
    {
        LoadImage.gameObject.SetActive(false);
        int rand_group = Random.Range(1,kyara_group+1);

        RectTransform bg = sceneCurtain.GetComponent<RectTransform>();
        // As on the download screen, the curtain grows only on screens wider than the 1280x720
        // ratio.
        bg.sizeDelta = new Vector2(1280, 720);
        //背景を広げる
        float now_ratio = ((float) Screen.width) / Screen.height;
        float target_ratio = 1.7778f;

        float expand_ratio = 1f;
        if (now_ratio > target_ratio)
        {
            expand_ratio = now_ratio / target_ratio;
        }
        bg.sizeDelta *= expand_ratio;
        
        // The title is requested only after the background arrives, and LoadImage stays hidden
        // until then.
        V2ResourceManager.Instance.GetSprite("nowloading_base_haikei_"+rand_group, delegate(Sprite obj)
        {
            sceneCurtain.sprite = obj;
            V2ResourceManager.Instance.GetSprite("nowloading_title_nowloading_"+rand_group, delegate(Sprite obj2)
            {
                LoadImage.gameObject.SetActive(true);
                LoadImage.sprite = obj2;
            }, true);
        }, true);

        if (show_kyara)
        {
            // MoveKyara and the loop below index mini_kyara up to 4, so at least five images are
            // required.
            moveKyaraCor = StartCoroutine(MoveKyara());
            group.DOKill();
            group.DOFade(1, .4f).SetDelay(.15f);
            string[] get_kyara_ids = GetCharaIDbyGroup(rand_group);
            
            for (int m = 0;m < mini_kyara.Length;m++)
            {
                mini_kyara[m].gameObject.SetActive(false);
                mini_kyara[m].transform.localScale = Vector3.one * 0.9f;
            }
            
            // kyara is declared inside the loop, so each callback sets its own image even when it
            // runs later. A null sprite leaves that image hidden.
            for (int i = 0;i < get_kyara_ids.Length;i++)
            {
                Image kyara = mini_kyara[i];
                V2ResourceManager.Instance.GetSprite("chara_sd_" + get_kyara_ids[i] + "_normal", delegate(Sprite obj)
                {
                    if (obj == null)
                    {
                        return;
                    }
                    
                    kyara.gameObject.SetActive(true);
                    kyara.sprite = obj;
                    kyara.SetNativeSize();
                }, true);
            }
        }
        
        // This runs whether or not characters are shown. The callback fires only after the 0.3 s
        // fade-in ends.
        StartCoroutine(InitCor(callback));
    }

    private IEnumerator InitCor(UnityAction callback)
    {
        sceneCurtain.gameObject.SetActive(true);
        sceneCurtain.material.SetFloat("_FadeRange", 0.79f);
        sceneCurtain.material.SetFloat("INVERT_MASK", 1);
        yield return StartCoroutine(FadeImageFloat(sceneCurtain, "_AlphaValue", 0f, 1f, 0.3f));
        callback();
    }

    public void End(UnityAction callback)
    {
        group.DOKill();
        group.DOFade(0, .15f);
        // StartCoroutine needs an active object. When either object is inactive, only the group
        // fade happens and callback is never invoked.
        if (this.gameObject.activeSelf && sceneCurtain.gameObject.activeSelf)
        {
            StartCoroutine(EndCor(callback));
        }
    }
    
    private IEnumerator EndCor(UnityAction callback)
    {
        sceneCurtain.material.SetFloat("_FadeRange", 0.79f);
        sceneCurtain.material.SetFloat("INVERT_MASK", 0);
        yield return StartCoroutine(FadeImageFloat(sceneCurtain, "_AlphaValue", 1f, 0f, 0.3f));

        if (moveKyaraCor != null)
        {
            // The active check is repeated because the object may have been deactivated during the
            // fade.
            if (this.gameObject.activeSelf && sceneCurtain.gameObject.activeSelf)
            {
                StopCoroutine(moveKyaraCor);
            }
        }

        for (int i = 0; i < mini_kyara.Length; i++)
        {
            mini_kyara[i].transform.DOKill();
            mini_kyara[i].gameObject.SetActive(false);
        }
        
        // All six variations are unloaded, because the chosen one is not stored.
        UnloadSprite(); 
        callback();
    }

    private IEnumerator MoveKyara()
    {
        while (true)
        {
            // The integer range gives 0 to 4, one of the first five images, on each pass.
            int rand_group = Random.Range(0, 5);

            Image kyara = mini_kyara[rand_group];
            kyara.transform.DOKill();
            // This flips the sign of the x scale: positive becomes -0.9 and anything else becomes
            // 0.9, applied after a random 0.1 to 0.7 s delay. The DOKill above drops any flip
            // still pending on that image.
            float notValue = (kyara.transform.localScale.x > 0) ? -0.9f:0.9f;
            float delay = Random.Range(0.1f, 0.7f);
            kyara.transform.DOScaleX(notValue, 0.1f).SetDelay(delay);
            delay = Random.Range(0.05f, 0.5f);
            
            yield return new WaitForSeconds(delay);
        }
    }
    
    private void UnloadSprite()
    {
        for (int i = 1; i < kyara_group+1; i++)
        {
            V2ResourceManager.Instance.UnloadSprite("nowloading_base_haikei_"+i);
            V2ResourceManager.Instance.UnloadSprite("nowloading_title_nowloading_"+i);
        }
    }
    
    public void CloseCurtain()
    {
        sceneCurtain.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps a curtain variation to five character ids used in chara_sd_&lt;id&gt;_normal.
    /// Initialize passes only 1 to 6, so the default list is reached only by other callers.
    /// </summary>
    private string[] GetCharaIDbyGroup(int group_id){
        switch (group_id)
        {
            case 1:
                return new string[]{"6", "7", "8", "9", "10"};
            case 2:
                return new string[]{"16", "17", "18", "19", "20"};
            case 3:
                return new string[]{"21", "22", "23", "24", "25"};
            case 4:
                return new string[]{"1", "2", "3", "4", "5"};
            case 5:
                return new string[]{"11", "12", "13", "14", "15"};
            case 6:
                return new string[]{"29", "26", "27", "28", "30"};
            default :
                return new string[]{"6", "17", "23", "4", "14"};
        }
    }

    /// <summary>
    /// After waitStartTime, the float moves linearly from start to end at each end of frame and is
    /// set exactly to end on the last step. With start 0, end 1 and time 0.3, the value is 0.5 at
    /// 0.15 s, and at 0.32 s it is set to 1 and the loop stops. A null img writes nothing, and a
    /// time of 0 or less writes only start.
    /// </summary>
    public IEnumerator FadeImageFloat(Image img, string value_name, float start, float end, float time, float waitStartTime = 0.0f)
    {
        yield return new WaitForSeconds(waitStartTime);

        if (img)
        {
            img.material.SetFloat(value_name, start);

            float startTime = Time.time;
            float deltaValue = end - start;
            float time_difference = 0;
            while (time_difference < time)
            {
                yield return new WaitForEndOfFrame();

                time_difference = Time.time - startTime;
                // A zero difference, when Time.time has not advanced since the start, writes
                // nothing for that frame.
                if (time_difference > 0)
                {
                    float t = time_difference / time;
                    float Value = start + deltaValue * t;
                    // 最後にEndへ移動
                    if (time_difference >= time)
                    {
                        Value = end;
                    }

                    img.material.SetFloat(value_name, Value);
                }
            }
        }
    }
}
