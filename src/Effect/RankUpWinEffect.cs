/*
 * Plays the rank-up result screen. Init looks up the new rank's scenario and reward entries in the
 * table data, fills in the reward item, plays a sound, and starts the background fade and the
 * FadeWindowAndRank coroutine. That coroutine reveals the cubes, rank badge, particles and main
 * window on a fixed timeline, then opens the present window or the story window. Closing the
 * present window chains to the story window when both apply. CloseWindow animates everything out
 * once, and when the main window has shrunk, End runs the caller's callback and destroys this
 * object.
 */
namespace Effect
{
    using fentaNor;
    using Data;
    using DG.Tweening;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using V2Load;

    public class RankUpWinEffect : MonoBehaviour
    {

        [SerializeField]
        private Image win_bg;
        [SerializeField]
        private Image win_bg_front;

        [SerializeField]
        private GameObject[] bg_cubes;
        [SerializeField]
        private GameObject win;

        [SerializeField]
        private GameObject rank_base;
        [SerializeField]
        private Image rank_circle;

        [SerializeField]
        private ParticleSystem light_front_par;
        [SerializeField]
        private ParticleSystem light_back_par;
        [SerializeField]
        private ParticleSystem rank_up_kira_par;

        /// <summary>
        /// Extra layer that is scaled and faded alongside rank_base, both when the screen opens and
        /// when it closes.
        /// </summary>
        [SerializeField]
        private CanvasGroup test;

        [SerializeField]
        private Text ip_old_text;
        [SerializeField]
        private Text ip_new_text;
        [SerializeField]
        private Text friend_old_text;
        [SerializeField]
        private Text friend_new_text;
        [SerializeField]
        private Text num_text;

        [SerializeField]
        private GameObject present_win;
        [SerializeField]
        private GameObject story_win;

        [SerializeField]
        private Image item_frame;
        [SerializeField]
        private Image item_img;
        [SerializeField]
        private Text item_name;
        [SerializeField]
        private Text item_count;

        /// <summary>
        /// Stored by Init and invoked only from End, just before this object is destroyed.
        /// </summary>
        UnityAction CallBack;
        RankUpWinEffect.RankUpInfo rank_info;

        /// <summary>
        /// Both flags are reset and then set by Init from the PlayerRank table for the new rank.
        /// They decide which follow-up window opens after the timeline and whether closing the
        /// present window leads on to the story window.
        /// </summary>
        bool is_present;
        bool is_story;

        /// <summary>
        /// Latches on the first CloseWindow call, so End, and with it the callback, is scheduled
        /// only once from there.
        /// </summary>
        private bool tap;


        /// <summary>
        /// Call once after the object is created. Unlike the background images, item_count,
        /// item_name, num_text and the follow-up windows are used without null checks.
        /// </summary>
        public void Init(RankUpWinEffect.RankUpInfo info, UnityAction callback)
        {
            if (win_bg && win_bg_front)
            {
                SetIphoneXBGSize(win_bg.transform);
                SetIphoneXBGSize(win_bg_front.transform);
            }
            this.rank_info = info;
            is_present = false;
            is_story = false;
            Data.TotalDataTake take = TotalDataManager.Instance.TakeData;
            // A ReleaseScenarioID above zero for the new rank means a story window follows. Zero
            // or less leaves is_story false.
            int story = take.TakeInt(PLAYERRANK, RELEASESCENARIOID, info.new_user_rank.ToString());
            if (story > 0)
            {
                is_story = true;
            }
            int present_group_id = take.TakeInt(PLAYERRANK, RANKUPREWARDID, info.new_user_rank.ToString());
            if (present_group_id > 0)
            {
                is_present = true;
                // Only entry number 1 of the reward group is read, for its target id, drop type
                // code and count.
                int item_id = take.TakeInt(PRESENTTABLEDATAB, TARGETID, present_group_id.ToString(), 1.ToString());
                int item_type_code = take.TakeInt(PRESENTTABLEDATAB, DROPTYPECODE, present_group_id.ToString(), 1.ToString());
                this.item_count.text = take.Take(PRESENTTABLEDATAB, TARGETCOUNT, present_group_id.ToString(), 1.ToString(), null, null);
                string path = string.Empty;
                string framePath = string.Empty;
                // Drop type 1, 2 and 3 map to fixed names, icons and frames. Type 6 looks the item
                // up in ItemTableData. Any other code falls back to the same display as type 1.
                if (item_type_code == 1)
                {
                    this.item_name.text = IFCode.Money1;
                    path = "piece";
                    framePath = "item_icon_frame_n";
                }
                else if (item_type_code == 2)
                {
                    this.item_name.text = IFCode.Money2;
                    path = "rare_piece";
                    framePath = "item_icon_frame_sr";
                }
                else if (item_type_code == 3)
                {
                    this.item_name.text = IFCode.Money3;
                    path = "crown_star";
                    framePath = "item_icon_frame_sr";
                }
                else if (item_type_code == 6)
                {
                    this.item_name.text = take.Take(ITEMTABLEDATA, ITEMNAME, item_id.ToString(), null, null, null);
                    path = "item_icon_illust_" + item_id;
                    int rarity = take.TakeInt(ITEMTABLEDATA, RARITY, item_id.ToString(), null, null, null);
                    // Rarity 1, 2 and 3 select the n, r and sr frames respectively.
                    if (rarity == 1)
                    {
                        framePath = "item_icon_frame_n";
                    }
                    if (rarity == 2)
                    {
                        framePath = "item_icon_frame_r";
                    }
                    if (rarity == 3)
                    {
                        framePath = "item_icon_frame_sr";
                    }
                }
                else
                {
                    this.item_name.text = IFCode.Money1;
                    path = "piece";
                    framePath = "item_icon_frame_n";
                }
                // The sprites are assigned from the loader callbacks, not on this line.
                V2ResourceManager.Instance.GetSprite(path, delegate (Sprite spr)
                {
                    item_img.sprite = spr;
                }, false);
                V2ResourceManager.Instance.GetSprite(framePath, delegate (Sprite spr)
                {
                    item_frame.sprite = spr;
                }, false);
            }
            this.CallBack = callback;
            V2ResourceManager.Instance.GetObject("rank_up_slide_se", delegate (UnityEngine.Object obj)
            {
                AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj, null);
            }, false);
            // The background fade and the reveal timeline start together; the timeline's first
            // step waits 0.6 s.
            FadeBg(true);
            base.StartCoroutine(FadeWindowAndRank());


        }

        /// <summary>
        /// Showing resets _AlphaValue to 0 with _FadeRange 0.03 and animates it to 1, over 0.8 s on
        /// the back image (whose _MaxAlpha is 0.8) and 0.5 s on the front. Hiding sets _FadeRange
        /// to 4 and animates _AlphaValue from 1 to 0 over 0.5 s on both.
        /// </summary>
        private void FadeBg(bool on)
        {
            if (win_bg && win_bg_front)
            {
                if (on)
                {
                    win_bg.gameObject.SetActive(true);
                    win_bg.material.SetFloat("_FadeRange", 0.03f);
                    win_bg.material.SetFloat("_AlphaValue", 0);
                    win_bg.material.SetFloat("_MaxAlpha", 0.8f);
                    win_bg_front.gameObject.SetActive(true);
                    win_bg_front.material.SetFloat("_FadeRange", 0.03f);
                    win_bg_front.material.SetFloat("_AlphaValue", 0);
                    win_bg_front.material.SetFloat("_MaxAlpha", 1);
                    StartCoroutine(FadeImageFloat(win_bg, "_AlphaValue", 0, 1, 0.8f, 0));
                    StartCoroutine(FadeImageFloat(win_bg_front, "_AlphaValue", 0, 1, 0.5f, 0));
                }
                else
                {
                    win_bg.material.SetFloat("_FadeRange", 4);
                    win_bg_front.material.SetFloat("_FadeRange", 4);
                    StartCoroutine(FadeImageFloat(win_bg, "_AlphaValue", 1, 0, 0.5f, 0));
                    StartCoroutine(FadeImageFloat(win_bg_front, "_AlphaValue", 1, 0, 0.5f, 0));
                }
            }
        }

        /// <summary>
        /// Staged reveal. Rank texts are set immediately; cubes start at 0.6 s, the rank badge at
        /// 1.1 s, the circle and sparkle at 1.5 s, and the lights and main window at 1.8 s. The
        /// follow-up window opens at about 2.2 s, give or take frame timing.
        /// </summary>
        private IEnumerator FadeWindowAndRank()
        {
            SetNewRankNum();
            yield return new WaitForSeconds(0.6f);
            FadeCubes();


            yield return new WaitForSeconds(0.5f);
            if (rank_base)
            {
                // The new-rank sound plays only when the 0.8 s scale to 0.9 completes, not when it
                // starts.
                rank_base.transform.DOScale(0.9f, 0.8f)
                    .OnComplete(() =>
                    {
                        V2ResourceManager.Instance.GetObject("rank_up_newrank_se", delegate (UnityEngine.Object obj)
                        {
                            AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj, null);
                        }, false);
                    });
                CanvasGroup rank_group = rank_base.GetComponent<CanvasGroup>();
                if (rank_group)
                {
                    rank_group.DOFade(1, 0.8f);
                }
            }
            if (test)
            {
                test.transform.DOScale(0.9f, 1f);
                test.DOFade(0.6f, 1f);
            }

            yield return new WaitForSeconds(0.4f);
            if (rank_circle)
            {
                rank_circle.DOFade(0.6f, 1f);
                // Spins one full turn every 8 s, looping without end. The linear ease keeps the
                // speed constant across loop boundaries.
                rank_circle.transform.DOLocalRotate(new Vector3(0, 0, 360), 8f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            }
            if (rank_up_kira_par)
            {
                rank_up_kira_par.Play();
            }

            yield return new WaitForSeconds(0.3f);
            if (light_front_par)
            {
                light_front_par.Play();
            }
            if (light_back_par)
            {
                light_back_par.Play();
            }


            if (win)
            {
                win.transform.DOScale(1, 0.4f);
                CanvasGroup win_group = win.GetComponent<CanvasGroup>();
                if (win_group)
                {
                    win_group.DOFade(1, 0.4f);
                }

            }

            // The present window takes precedence. When both flags are set, the story window waits
            // for ClosePresentWin.
            yield return new WaitForSeconds(0.4f);
            if (is_present)
            {
                OpenPresentWin();
            }
            else if (is_story)
            {
                OpenStoryWin();
            }

        }

        /// <summary>
        /// Each cube first grows to 1.5 over a random 0 to 0.3 s, then fades its Image in and
        /// settles back to scale 1 over 0.45 s. For example, a delay of 0.2 s leaves that cube
        /// fully shown at 0.65 s after the call.
        /// </summary>
        private void FadeCubes()
        {
            for (int i = 0; i < bg_cubes.Length; i++)
            {
                // Declared inside the loop, so each completion lambda captures its own cube rather
                // than the last one.
                GameObject cube = bg_cubes[i];
                if (cube)
                {
                    float time = UnityEngine.Random.Range(0, 0.3f);
                    cube.transform.DOScale(1.5f, time)
                        .OnComplete(() =>
                        {
                            // Assumes every cube carries an Image component.
                            cube.GetComponent<Image>().DOFade(1f, 0.45f);
                            cube.transform.DOScale(1f, 0.45f).SetEase(Ease.InOutQuad);
                        });
                }
            }
        }

        /// <summary>
        /// Fills in the old and new friend and ip limits, skipping any missing text, then shows the
        /// new rank number.
        /// </summary>
        private void SetNewRankNum()
        {
            Debug.Log("ランクアップ演出_rank_info.new_friend_limit:" + rank_info.new_friend_limit);
            Debug.Log("ランクアップ演出_rank_info.old_friend_limit:" + rank_info.old_friend_limit);
            Debug.Log("ランクアップ演出_rank_info.new_ip_limit:" + rank_info.new_ip_limit);
            Debug.Log("ランクアップ演出_rank_info.old_ip_limit:" + rank_info.old_ip_limit);
            if (friend_new_text)
            {
                friend_new_text.text = rank_info.new_friend_limit.ToString();
            }
            if (friend_old_text)
            {
                friend_old_text.text = rank_info.old_friend_limit.ToString();
            }
            if (ip_new_text)
            {
                ip_new_text.text = rank_info.new_ip_limit.ToString();
            }
            if (ip_old_text)
            {
                ip_old_text.text = rank_info.old_ip_limit.ToString();
            }

            this.ChangeRankNum(rank_info.new_user_rank);
        }

        private void ChangeRankNum(int num)
        {
            this.num_text.text = num.ToString();
        }

        /// <summary>
        /// Scale is zeroed before activation so the window grows from nothing over 0.3 s instead of
        /// flashing at full size.
        /// </summary>
        private void OpenPresentWin()
        {
            V2ResourceManager.Instance.GetObject("menu_open_se", delegate (UnityEngine.Object obj)
            {
                AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj, null);
            }, false);

            this.present_win.transform.localScale = Vector3.zero;
            this.present_win.SetActive(true);
            this.present_win.transform.DOScale(1, 0.3f);
        }

        /// <summary>
        /// The window shrinks over 0.25 s and is deactivated when that ends. If a story window is
        /// also due, it opens at once, in parallel with the shrink.
        /// </summary>
        public void ClosePresentWin()
        {
            V2ResourceManager.Instance.GetObject("tap_small_se", delegate (UnityEngine.Object obj)
            {
                AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj, null);
            }, false);
            this.present_win.transform.DOScale(0, 0.25f)
                .OnComplete(() =>
                {
                    // Re-checked because the window may have been destroyed before the tween
                    // finished.
                    if (this.present_win)
                    {
                        this.present_win.SetActive(false);
                    }
                });

            if (is_story)
            {

                this.OpenStoryWin();
            }
        }

        private void OpenStoryWin()
        {
            V2ResourceManager.Instance.GetObject("menu_open_se", delegate (UnityEngine.Object obj)
            {
                AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj, null);
            }, false);

            this.story_win.transform.localScale = Vector3.zero;
            this.story_win.SetActive(true);
            this.story_win.transform.DOScale(1, 0.3f);
        }

        public void CloseStoryWin()
        {
            V2ResourceManager.Instance.GetObject("tap_small_se", delegate (UnityEngine.Object obj)
            {
                AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj, null);
            }, false);
            this.story_win.transform.DOScale(0, 0.25f)
                .OnComplete(() =>
                {
                    if (this.story_win)
                    {
                        this.story_win.SetActive(false);
                    }
                });
        }

        /// <summary>
        /// Every exit tween lasts 0.5 s. Only the main window's tween drives End, so all exit
        /// animations finish together as the callback fires.
        /// </summary>
        public void CloseWindow()
        {
            if (tap)
            {
                return;
            }
            tap = true;
            V2ResourceManager.Instance.GetObject("tap_small_se", delegate (UnityEngine.Object obj)
            {
                AudioSystem.AudioManager.Instance.PlaySe((AudioClip)obj, null);
            }, false);
            FadeBg(false);
            if (light_front_par)
            {
                Destroy(light_front_par.gameObject);
            }
            if (light_back_par)
            {
                Destroy(light_back_par.gameObject);
            }
            // Clearing the fields means later checks find no particle system, even before Unity
            // finishes the destruction.
            light_front_par = null;
            light_back_par = null;
            this.win.transform.DOScale(0, 0.5f)
                 .OnComplete(End);



            if (rank_base)
            {
                rank_base.transform.DOScale(1.5f, 0.5f);
                CanvasGroup rank_group = rank_base.GetComponent<CanvasGroup>();
                if (rank_group)
                {
                    rank_group.DOFade(0, 0.5f);
                }
            }
            if (test)
            {
                test.transform.DOScale(2f, 0.5f);
                test.DOFade(0f, 0.5f);
            }
            if (rank_up_kira_par)
            {
                rank_up_kira_par.transform.DOScale(0, 0.5f);
            }

            if (bg_cubes != null)
            {
                for (int i = 0; i < bg_cubes.Length; i++)
                {
                    if (bg_cubes[i])
                    {
                        bg_cubes[i].transform.DOScale(0, 0.5f);
                    }
                }
            }

        }



        /// <summary>
        /// The callback runs before Destroy, while this object and its state still exist.
        /// </summary>
        private void End()
        {
            if (CallBack != null)
                CallBack();
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Linearly moves a material float from start to end over time seconds, after an optional
        /// wait, updating at the end of each frame. For example, with start 0, end 1 and time 0.8,
        /// a frame at 0.2 s sets 0.25. The loop exits on the first frame at or past time.
        /// </summary>
        public IEnumerator FadeImageFloat(Image img, string value_name, float start, float end, float time, float waitStartTime = 0f)
        {
            yield return new WaitForSeconds(waitStartTime);
            if (img)
            {
                img.material.SetFloat(value_name, start);
                float startTime = Time.time;
                float deltaValue = end - start;

                float time_difference = 0f;

                while (time_difference < time)
                {
                    yield return new WaitForEndOfFrame();
                    time_difference = Time.time - startTime;

                    if (time_difference > 0f)
                    {
                        float span = time_difference / time;
                        float value = start + (deltaValue * span);
                        // Snaps to end so that frame overshoot never pushes the value past the
                        // target.
                        if (time_difference >= time)
                        {
                            value = end;
                        }
                        img.material.SetFloat(value_name, value);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the scale to one, then enlarges it uniformly when the screen is wider than the
        /// 1.7778 aspect. For example, at 2436×1125 the aspect is about 2.165, so the scale becomes
        /// about 1.218. Narrower screens stay at 1.
        /// </summary>
        private void SetIphoneXBGSize(UnityEngine.Transform trans)
        {
            if (trans)
            {

                trans.localScale = Vector3.one;
                float screenAspect = (float)Screen.width / (float)Screen.height;

                float fitMin = 1.7778f;
                float scalsFactor = 1;
                if (screenAspect > fitMin)
                {
                    scalsFactor = screenAspect / fitMin;
                }

                trans.localScale *= scalsFactor;


            }
        }

        #region 定数

        /// <summary>
        /// Table and column names passed to TotalDataTake lookups.
        /// </summary>
        private const string ITEMTABLEDATA = "ItemTableData";

        private const string PRESENTTABLEDATAB = "PresentTableDataByGroupIDandNo";

        private const string PLAYERRANK = "PlayerRank";

        private const string RELEASESCENARIOID = "ReleaseScenarioID";

        private const string RANKUPREWARDID = "RankUpRewardID";

        /// <summary>
        /// Column read by RankUpInfo for the ip limits of the old and new rank.
        /// </summary>
        private const string G1STAMINAMAX = "G1StaminaMax";


        private const string ITEMNAME = "ItemName";

        private const string RARITY = "Rarity";


        private const string TARGETID = "TargetID";

        private const string DROPTYPECODE = "DropTypeCode";


        private const string TARGETCOUNT = "TargetCount";

        #endregion

        /// <summary>
        /// Values shown by SetNewRankNum. The first constructor takes them as given; the second
        /// derives them from two rank numbers.
        /// </summary>
        public struct RankUpInfo
        {
            public int new_user_rank;
            public int new_ip_limit;
            public int old_ip_limit;
            public int new_friend_limit;
            public int old_friend_limit;

            public RankUpInfo(int newur, int newip, int oldip, int newfr, int oldfr)
            {
                this.new_user_rank = newur;
                this.new_ip_limit = newip;
                this.old_ip_limit = oldip;
                this.new_friend_limit = newfr;
                this.old_friend_limit = oldfr;
            }

            /// <summary>
            /// The ip limits come from the PlayerRank G1StaminaMax column of each rank. The friend
            /// limits come from GetFriendCountMax.
            /// </summary>
            public RankUpInfo(int oldRank, int newRank)
            {
                TotalDataTake take = TotalDataManager.Instance.TakeData;

                this.new_user_rank = newRank;
                this.new_ip_limit = take.TakeInt(PLAYERRANK, G1STAMINAMAX, newRank.ToString());
                this.old_ip_limit = take.TakeInt(PLAYERRANK, G1STAMINAMAX, oldRank.ToString());
                this.new_friend_limit = GetFriendCountMax(newRank);
                this.old_friend_limit = GetFriendCountMax(oldRank);
            }
        }

        /// <summary>
        /// Rank 1 gives 10. From rank 2, each band of five ranks adds one: 2 to 6 give 11, 7 to 11
        /// give 12, and so on up to 42 to 46, which give 19. For example, rank 13 gives 13.
        /// </summary>
        private static int GetFriendCountMax(int userRank)
        {
            if (userRank == 1)
            {
                return 10;
            }

            if (userRank >= 2 && userRank <= 6)
            {
                return 11;
            }

            if (userRank >= 7 && userRank <= 11)
            {
                return 12;
            }

            if (userRank >= 12 && userRank <= 16)
            {
                return 13;
            }

            if (userRank >= 17 && userRank <= 21)
            {
                return 14;
            }

            if (userRank >= 22 && userRank <= 26)
            {
                return 15;
            }

            if (userRank >= 27 && userRank <= 31)
            {
                return 16;
            }

            if (userRank >= 32 && userRank <= 36)
            {
                return 17;
            }

            if (userRank >= 37 && userRank <= 41)
            {
                return 18;
            }

            if (userRank >= 42 && userRank <= 46)
            {
                return 19;
            }

            // Reached by rank 47 and above, and also by any rank of 0 or less.
            return 20;
        }
    }
}
