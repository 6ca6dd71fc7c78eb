/*
 * Drives three timed UI effects on one component, a kyoka sequence, a shinka sequence and a
 * present sequence. Each is started by a public Init method that only acts in the Ready state,
 * queues its textures and particle prefabs through V2ResourceManager and, once they have loaded,
 * runs a coroutine. The coroutines share the state field, item_sprites, KyaraSprite, the
 * large_img_ef overlays and the stored Callback, and each ends by starting FinalizeEffect, which
 * moves to Finalizing, clears the images through ResetEffect and then calls EndEffect to return to
 * Ready and fire the callback. Update lets a mouse release cut a running effect short and turns
 * the inspector try flags into test runs, while the coroutines check state after their waits so a
 * finalized effect stops adding new objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using AudioSystem;
using V2Load;
using UnityEngine.Events;
using DG.Tweening;

namespace Effect
{
    public partial class DormitoryEffectManager
    {
        /// <summary>
        /// Polled each frame. A left-button release only matters in the Doing state, so the drag
        /// phase of the present effect, which runs in DoingDrag, is not interrupted when the player
        /// lets go of the item.
        /// </summary>
        private void Update()
        {
            if (state == DormEffState.Doing)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    // A real shinka run is not finalized by a click; it sets skip_shinka, which
                    // StartShinkaEffect reads to stop spawning items and jump to its ending, and
                    // that ending still waits for a further press.
                    if (!is_real_shinka)
                    {
                        // FinalizeEffect returns at once unless state is still Doing, so repeated
                        // releases, or a release after the coroutine has already finalized, do
                        // nothing.
                        StartCoroutine(FinalizeEffect());
                    }
                    else
                    {
                        skip_shinka = true;
                    }
                }
            }

            // Each try flag is cleared before its test runs, so setting a flag in the inspector
            // fires one test once; the Init methods still refuse to start while the state is not
            // Ready.
            if (tryFromStart)
            {
                tryFromStart = false;
                Test();
            }

            if (tryShinka)
            {
                tryShinka = false;
                TestShinka(true);
            }

            if (tryShinka2)
            {
                tryShinka2 = false;
                TestShinka(false);
            }

            if (tryPresent)
            {
                tryPresent = false;
                TestPresent();
            }
        }

        /// <summary>
        /// The clip is played from the callback handed to GetObject and is cast straight to
        /// AudioClip, so the name must refer to an audio asset.
        /// </summary>
        private void PlaySound(string sound_name)
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(sound_name, (Object obj) =>
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
            }, false);
        }

        /// <summary>
        /// Builds testnum copies of ItemTestSprite and runs the kyoka effect with no callback.
        /// </summary>
        private void Test()
        {
            Sprite[] items = new Sprite[testnum];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = ItemTestSprite;
            }
            InitKyoka(KyaraTestSprite, items, null);
        }

        /// <summary>
        /// Starts the kyoka effect only when idle; calls made while another effect is running are
        /// dropped, not queued. state becomes Doing immediately, before any resource has loaded, so
        /// a second call in the same frame is also rejected. A null kyara leaves KyaraSprite's
        /// current sprite in place, and a null items array keeps the item_sprites of the previous
        /// run.
        /// </summary>
        public void InitKyoka(Sprite kyara, Sprite[] items, UnityAction callback, bool is_great_success = false, bool is_skill_up = false)
        {
            if (state == DormEffState.Ready)
            {
                state = DormEffState.Doing;
                Callback = callback;
                if (kyara)
                {
                    KyaraSprite.sprite = kyara;
                }
                if (items != null)
                {
                    item_sprites = items;
                }
                // These names must match the ones read later with GetObjectDirect: PopUpTextEffect
                // builds names from its argument plus _ef_add_01 to _ef_add_03, so each title
                // queued here is queued together with its three overlay textures.
                List<string> asynclist = new List<string>();
                asynclist.Add("dorm_less_effect_kira_par");
                asynclist.Add("dormitory_item_app_par");
                asynclist.Add("lesson_rog_in_flash_add");
                if (is_great_success)
                {
                    asynclist.Add("lesson_greatsuc_rog");
                    asynclist.Add("lesson_greatsuc_rog_ef_add_01");
                    asynclist.Add("lesson_greatsuc_rog_ef_add_02");
                    asynclist.Add("lesson_greatsuc_rog_ef_add_03");
                }
                else
                {
                    asynclist.Add("lesson_suc_rog");
                    asynclist.Add("lesson_suc_rog_ef_add_01");
                    asynclist.Add("lesson_suc_rog_ef_add_02");
                    asynclist.Add("lesson_suc_rog_ef_add_03");
                }
                if (is_skill_up)
                {
                    asynclist.Add("lesson_skillupsuc_rog");
                    asynclist.Add("lesson_skillupsuc_rog_ef_add_01");
                    asynclist.Add("lesson_skillupsuc_rog_ef_add_02");
                    asynclist.Add("lesson_skillupsuc_rog_ef_add_03");
                }

                // The effect coroutine is started from the completion callback of the list load,
                // which is what lets it fetch these assets synchronously with GetObjectDirect.
                SingletonMonoBehaviour<V2ResourceManager>.Instance
                    .LoadAllResourcesbyList
                    (V2ResourceManager.ManageType.CommonResourceManager,
                    asynclist, () =>
                    {
                        StartCoroutine(StartKyokaEffect(is_great_success, is_skill_up));
                    }
                  );
            }
        }

        /// <summary>
        /// Spreads the item sprites on a ring around itemsParent, pulls each into the centre, then
        /// shows the success title and, when requested, the skill-up title, and finally finalizes.
        /// </summary>
        IEnumerator StartKyokaEffect(bool is_great_success, bool is_skill_up)
        {
            float rotfactor = 30;
            // Angle between items: up to ten items share the full circle, more than ten are spaced
            // 36 degrees apart. The division is integer division, so 4 items give 90 degrees (0,
            // 90, 180, 270) and 7 give 51 rather than 51.43; with 12 items the eleventh lands at
            // 360, on top of the first.
            if (item_sprites.Length <= 10)
            {
                rotfactor = 360 / item_sprites.Length;
            }
            else
            {
                rotfactor = 36;
            }

            var newRot = Vector3.zero;
            KyaraSprite.DOFade(1f, 0.5f);
            // The 0.3 s wait lets the character fade-in get under way before the first item
            // appears.
            yield return new WaitForSeconds(0.3f);
            PlaySound("movement");
            for (int i = 0; i < item_sprites.Length; i++)
            {
                // Each item sits inside an empty parent rotated about z; the item is offset by
                // itemPos inside it, so the rotation places it on the ring and moving the item to
                // local zero brings it to the ring's centre.
                GameObject item_base = new GameObject("kyoka_");
                if (item_base)
                {
                    item_base.transform.SetParent(itemsParent);
                    item_base.transform.localScale = Vector3.one;
                    item_base.transform.localPosition = Vector3.zero;
                    newRot.z = rotfactor * i;
                    item_base.transform.eulerAngles = newRot;
                    GameObject item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, item_base.transform);
                    if (item)
                    {
                        item.transform.localPosition = itemPos;
                        item.transform.localScale = itemScale;
                        GameObject app_par = null;
                        // The appearance particle is parented to the item so it follows the item
                        // inward, and it is scaled to zero alongside it.
                        Object app_par_prefab = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("dormitory_item_app_par");
                        if (app_par_prefab)
                        {
                            app_par = (GameObject)Instantiate(app_par_prefab, Vector3.zero, Quaternion.identity, item.transform);
                            app_par.transform.localPosition = Vector3.zero;
                            app_par.transform.localScale = particle_resize;
                            app_par.AddComponent<shaderFixer>();
                        }
                        Image render = item.GetComponent<Image>();
                        if (render)
                        {
                            render.sprite = item_sprites[i];
                            // Tween chain per item: fade in over 0.3 s, a 0.2 s fade to the same
                            // alpha that acts as a hold, then 0.5 s moving to the centre while
                            // scaling and fading to zero, 1.0 s in all.
                            render.DOFade(1f, 0.3f).SetEase(Ease.InOutQuad).OnComplete(() =>
                            {
                                render.DOFade(1f, 0.2f).OnComplete(() =>
                                {
                                    // These callbacks run later, so each object is tested again in
                                    // case it has been destroyed meanwhile.
                                    if (item)
                                    {
                                        item.transform.DOLocalMove(Vector3.zero, 0.5f);
                                        item.transform.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
                                        {
                                            // When an item reaches the centre, a copy of
                                            // KyaraSprite with the additive material and
                                            // little_white colour is laid over the character and
                                            // faded out over 0.4 s, giving one flash per arriving
                                            // item; the copy is destroyed when the fade ends.
                                            if (KyaraSprite && KyaraSprite.sprite)
                                            {
                                                Image kyara_kira_img = Instantiate(KyaraSprite, transform);
                                                if (kyara_kira_img)
                                                {
                                                    const float shinka_kyara_anim = 0.4f;
                                                    kyara_kira_img.transform.localScale = Vector3.one;
                                                    Image img = kyara_kira_img.GetComponent<Image>();
                                                    if (img)
                                                    {
                                                        img.material = additive_mat;
                                                        img.color = little_white;
                                                        img.DOFade(0f, shinka_kyara_anim);
                                                    }
                                                    Destroy(kyara_kira_img.gameObject, shinka_kyara_anim);
                                                }
                                            }

                                            if (item_base)
                                            {
                                                // The ring parent is destroyed 2 s after its item
                                                // arrives, which also removes the item and its
                                                // particle.
                                                Destroy(item_base.gameObject, 2f);
                                            }
                                        });
                                        if (app_par)
                                        {
                                            app_par.transform.DOScale(Vector3.zero, 0.5f);
                                        }
                                    }
                                    if (render)
                                    {
                                        render.DOFade(0f, 0.5f);
                                    }
                                });
                            });
                        }
                    }
                }
                // Items appear 0.05 s apart; the state check stops spawning as soon as the effect
                // has been finalized, for example by a click.
                yield return new WaitForSeconds(0.05f);
                if (state != DormEffState.Doing)
                {
                    yield break;
                }
            }
            // 1.2 s lets the last item's 1.0 s of tweens finish before the title appears.
            yield return new WaitForSeconds(1.2f);
            if (state != DormEffState.Doing)
            {
                yield break;
            }

            // pop_up_cor holds the running text coroutine so this coroutine can wait for it to
            // finish.
            if (!is_great_success)
            {
                pop_up_cor = StartCoroutine(PopUpTextEffect("lesson_suc_rog"));
            }
            else
            {
                pop_up_cor = StartCoroutine(PopUpTextEffect("lesson_greatsuc_rog"));
            }
            yield return pop_up_cor;

            if (state != DormEffState.Doing)
            {
                yield break;
            }
            // The skill-up title only plays when is_skill_up is set, the only case in which
            // InitKyoka queued its textures.
            if (is_skill_up)
            {
                pop_up_cor = StartCoroutine(PopUpTextEffect("lesson_skillupsuc_rog"));
            }
            yield return pop_up_cor;
            if (state != DormEffState.Doing)
            {
                yield break;
            }
            yield return new WaitForSeconds(1f);

            // Reached only while still Doing, after a 1 s pause on the last title.
            StartCoroutine(FinalizeEffect());
        }

        /// <summary>
        /// Shows one title texture and flickers overlays over it. large_img_ef must have at least
        /// four entries: indices 0 to 2 take eff_name's three _ef_add overlays and index 3 the
        /// shared flash texture. The title scales from zero to full size with an OutBack ease over
        /// 0.35 s.
        /// </summary>
        IEnumerator PopUpTextEffect(string eff_name)
        {
            large_img_ef[0].texture = (Texture2D)SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect(eff_name + "_ef_add_01");
            large_img_ef[1].texture = (Texture2D)SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect(eff_name + "_ef_add_02");
            large_img_ef[2].texture = (Texture2D)SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect(eff_name + "_ef_add_03");
            large_img_ef[3].texture = (Texture2D)SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("lesson_rog_in_flash_add");

            // DOKill stops a fade left over from an earlier title, such as the fade-out at the end
            // of the previous call, before colour and scale are reset.
            pop_up_eff_title.DOKill();
            pop_up_eff_title.texture = (Texture2D)SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect(eff_name);
            pop_up_eff_title.SetNativeSize();
            pop_up_eff_title.color = Color.white;
            pop_up_eff_title.transform.localScale = Vector3.zero;
            pop_up_eff_title.gameObject.SetActive(true);

            large_img_ef[0].gameObject.SetActive(false);
            large_img_ef[1].gameObject.SetActive(false);
            large_img_ef[2].gameObject.SetActive(false);
            large_img_ef[3].gameObject.SetActive(false);

            const float scale_tim_tit = 0.35f;

            pop_up_eff_title.transform.DOScale(1, scale_tim_tit).SetEase(Ease.OutBack);
            PlaySound("sucsess");
            // The flicker starts 0.1 s before the scale tween ends.
            yield return new WaitForSeconds(scale_tim_tit - 0.1f);

            large_img_ef[3].color = new Color(1f, 1f, 1f, 0.15f);
            large_img_ef[3].gameObject.SetActive(true);
            // The flicker is counted in frames rather than seconds: 21 end-of-frame waits in all,
            // about 0.35 s at 60 fps and longer at lower frame rates. The flash image (index 3)
            // switches on and off at alpha 0.15 or 0.25 while overlays 0, 1 and 2 are shown one at
            // a time.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            large_img_ef[3].gameObject.SetActive(false);
            // A sparkle particle is spawned under this object for each title and destroyed after
            // 2.5 s.
            Object pop_up_ef_par = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("dorm_less_effect_kira_par");
            if (pop_up_ef_par)
            {
                var pop_up_ef = (GameObject)Instantiate(pop_up_ef_par, Vector3.zero, Quaternion.identity, transform);
                Destroy(pop_up_ef, 2.5f);
                pop_up_ef.AddComponent<shaderFixer>();
            }

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            large_img_ef[3].color = new Color(1f, 1f, 1f, 0.25f);
            large_img_ef[3].gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            large_img_ef[0].gameObject.SetActive(true);
            large_img_ef[3].gameObject.SetActive(false);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            large_img_ef[3].gameObject.SetActive(true);
            large_img_ef[0].gameObject.SetActive(false);
            large_img_ef[1].gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            large_img_ef[3].gameObject.SetActive(false);
            large_img_ef[1].gameObject.SetActive(false);
            large_img_ef[2].gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            large_img_ef[3].color = new Color(1f, 1f, 1f, 0.15f);
            large_img_ef[3].gameObject.SetActive(true);

            large_img_ef[2].gameObject.SetActive(false);
            large_img_ef[0].gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            large_img_ef[3].gameObject.SetActive(false);
            large_img_ef[0].gameObject.SetActive(false);
            large_img_ef[1].gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            large_img_ef[1].gameObject.SetActive(false);
            // The title fades over 0.4 s but the method only waits 0.35 s, so a following title
            // can begin while this one is still fading; the DOKill at the top of the next call
            // stops that fade.
            pop_up_eff_title.DOFade(0, 0.4f);
            yield return new WaitForSeconds(scale_tim_tit);
        }

        /// <summary>
        /// Common exit for all three effects. Switching to Finalizing first means a second call,
        /// say from a click and from the coroutine's own ending, returns at once, and every loop
        /// that tests for Doing stops. After 0.1 s the images are cleared and after a further 0.3 s
        /// the effect is ended.
        /// </summary>
        IEnumerator FinalizeEffect()
        {
            if (state != DormEffState.Doing)
            {
                yield break;
            }
            state = DormEffState.Finalizing;
            yield return new WaitForSeconds(0.1f);
            ResetEffect();
            yield return new WaitForSeconds(0.3f);
            EndEffect();
        }

        /// <summary>
        /// Returns the shared UI to its idle look and clears both shinka flags so the next run
        /// starts unskipped. KyaraSprite is faded over 0.6 s and only loses its sprite and becomes
        /// clear_white when that fade completes.
        /// </summary>
        void ResetEffect()
        {
            if (KyaraSprite)
            {
                KyaraSprite.DOFade(0f, 0.6f).OnComplete(() =>
                {
                    KyaraSprite.sprite = null;
                    KyaraSprite.color = clear_white;
                });
            }
            if (old_kyara_image)
            {
                old_kyara_image.gameObject.SetActive(false);
                old_kyara_image.sprite = null;
            }
            if (new_kyara_image)
            {
                new_kyara_image.gameObject.SetActive(false);
                new_kyara_image.sprite = null;
            }
            // All four overlays are hidden, which also hides any flicker frame left visible.
            large_img_ef[0].gameObject.SetActive(false);
            large_img_ef[1].gameObject.SetActive(false);
            large_img_ef[2].gameObject.SetActive(false);
            large_img_ef[3].gameObject.SetActive(false);
            is_real_shinka = false;
            skip_shinka = false;
        }

        /// <summary>
        /// Callback is copied and cleared, and state set to Ready, before the callback runs, so a
        /// callback that immediately starts another effect is accepted and its new Callback is not
        /// wiped afterwards.
        /// </summary>
        void EndEffect()
        {
            UnityAction done_callback = Callback;
            Callback = null;
            state = DormEffState.Ready;
            if (done_callback != null)
            {
                done_callback();
            }
        }

        /// <summary>
        /// Test run of the shinka effect using testnum copies of ItemTestSprite and the inspector
        /// old and new sprites; is_n selects between the two endings.
        /// </summary>
        private void TestShinka(bool is_n)
        {
            ShinkaInfo info = new ShinkaInfo();
            info.items = new Sprite[testnum];
            info.kyara_fullSprite = new Sprite[2];
            for (int i = 0; i < info.items.Length; i++)
            {
                info.items[i] = ItemTestSprite;
            }
            info.kyara_fullSprite[0] = old_kyara_sprite;
            info.kyara_fullSprite[1] = new_kyara_sprite;
            InitShinka(info, null, is_n);
        }

        /// <summary>
        /// Starts the shinka effect only when Ready. info.items replaces item_sprites
        /// unconditionally, so it has to be set before the coroutine divides by its length. The old
        /// and new character images change only when kyara_fullSprite has at least two entries;
        /// otherwise the sprites already on the images are kept. Both images start hidden and are
        /// shown by StartShinkaEffect.
        /// </summary>
        public void InitShinka(ShinkaInfo info, UnityAction callback, bool is_shinka)
        {
            if (state == DormEffState.Ready)
            {
                state = DormEffState.Doing;

                Callback = callback;
                item_sprites = info.items;

                if (info.kyara_fullSprite != null && info.kyara_fullSprite.Length > 1)
                {
                    old_kyara_image.sprite = info.kyara_fullSprite[0];
                    new_kyara_image.sprite = info.kyara_fullSprite[1];
                }
                new_kyara_image.gameObject.SetActive(false);
                old_kyara_image.gameObject.SetActive(false);
                List<string> asynclist = new List<string>();
                //common
                asynclist.Add("dormitory_cv_less_app_par");
                // is_real_shinka decides how Update treats a click (skip rather than end), and the
                // extra assets queued here are only used by the shinka ending of
                // StartShinkaEffect.
                if (is_shinka)
                {
                    is_real_shinka = true;
                    asynclist.Add("cvlesson_classup_lensef_add");
                    asynclist.Add("cvlesson_classpp_reflectef_add");
                    asynclist.Add("dorm_cv_less_up_kira_par");
                    asynclist.Add("dormitory_cv_less_up_exp");
                    asynclist.Add("lesson_rog_in_flash_add");
                }
                else//normal
                {
                    is_real_shinka = false;
                    asynclist.Add("dormitory_cv_less_n_exp");
                }
                SingletonMonoBehaviour<V2ResourceManager>.Instance
                    .LoadAllResourcesbyList
                    (V2ResourceManager.ManageType.CommonResourceManager,
                    asynclist, () =>
                    {
                        StartCoroutine(StartShinkaEffect(is_shinka));
                    }
                  );
            }
        }

        /// <summary>
        /// Receives InitShinka's is_shinka flag as is_n. Shows the old character and puts items on
        /// a ring as the kyoka effect does, but each item sits in a shinka_anim container; it ends
        /// either with the new character plus a repeating flash that waits for a press, or with a
        /// single particle burst.
        /// </summary>
        IEnumerator StartShinkaEffect(bool is_n)
        {
            old_kyara_image.gameObject.SetActive(true);
            old_kyara_image.DOFade(1f, 0.1f);
            float rotfactor = 30;
            // Same ring spacing as StartKyokaEffect: integer 360 divided by the count for up to
            // ten items, 36 degrees beyond.
            if (item_sprites.Length <= 10)
            {
                rotfactor = 360 / item_sprites.Length;
            }
            else
            {
                rotfactor = 36;
            }
            var newRot = Vector3.zero;
            yield return new WaitForSeconds(0.5f);//initial wait
            for (int i = 0; i < item_sprites.Length; i++)
            {
                GameObject item_base = new GameObject("shinka_");
                if (item_base)
                {
                    // Destruction of each ring parent is scheduled 2 s after creation, independent
                    // of its tweens; the container, item and particle go with it.
                    Destroy(item_base, 2f);
                    item_base.transform.SetParent(itemsParent);
                    item_base.transform.localScale = Vector3.one;
                    item_base.transform.localPosition = Vector3.zero;
                    newRot.z = rotfactor * i;
                    item_base.transform.eulerAngles = newRot;
                    GameObject item_container = Instantiate(shinka_anim, Vector3.zero, Quaternion.identity, item_base.transform);
                    if (item_container)
                    {
                        item_container.transform.localPosition = itemPos;
                        // Only the first item plays the appearance sound, and only its move plays
                        // the move sound, so the sounds do not stack for every item.
                        if (i == 0)
                        {
                            PlaySound("cv_item");
                        }
                        GameObject item = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity, item_container.transform);
                        if (item)
                        {
                            item.transform.localPosition = Vector3.zero;
                            item.transform.localScale = itemScale;
                            GameObject app_par = null;
                            Object app_par_prefab = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("dormitory_cv_less_app_par");
                            if (app_par_prefab)
                            {
                                app_par = (GameObject)Instantiate(app_par_prefab, Vector3.zero, Quaternion.identity, item.transform);
                                app_par.transform.localPosition = Vector3.zero;
                                app_par.transform.localScale = particle_resize;
                                app_par.AddComponent<shaderFixer>();
                            }
                            Image render = item.GetComponent<Image>();
                            // i is copied to move_id so the tween closure sees this item's index;
                            // the for loop's own variable is shared across iterations and would
                            // hold its final value by the time the callback runs.
                            int move_id = i;
                            if (render)
                            {
                                render.sprite = item_sprites[i];
                                // Tween chain: 0.5 s fade in, 0.4 s hold, then shinka_move_time
                                // (0.7 s) inward while shrinking and fading.
                                render.DOFade(1f, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                                {
                                    render.DOFade(1f, 0.4f).OnComplete(() =>
                                    {
                                        if (move_id == 0)
                                        {
                                            PlaySound("move_item");
                                        }
                                        if (item)
                                        {
                                            // If the shinka_anim prefab carries an Animation
                                            // component, that animation moves the container;
                                            // otherwise the container is tweened to the centre.
                                            Animation item_anim = item_container.GetComponent<Animation>();
                                            if (item_anim)
                                            {
                                                item_anim.Play();
                                            }
                                            else if (item_container)
                                            {
                                                item_container.transform.DOLocalMove(Vector3.zero, shinka_move_time);
                                            }
                                            else
                                            {
                                                item.transform.DOLocalMove(Vector3.zero, shinka_move_time);
                                            }
                                            item.transform.DOScale(Vector3.zero, shinka_move_time).OnComplete(() =>
                                            {
                                                //replace shinka
                                                if (old_kyara_image && old_kyara_image.sprite)
                                                {
                                                    // Each arriving item flashes an additive copy of the
                                                    // old character image, faded out and destroyed after
                                                    // 0.4 s.
                                                    Image old_kyara_kira_img = Instantiate(old_kyara_image, transform);
                                                    if (old_kyara_kira_img)
                                                    {
                                                        const float shinka_kyara_anim = 0.4f;
                                                        old_kyara_kira_img.transform.localScale = Vector3.one;
                                                        Image img = old_kyara_kira_img.GetComponent<Image>();
                                                        if (img)
                                                        {
                                                            img.material = additive_mat;
                                                            img.color = little_white;
                                                            img.DOFade(0f, shinka_kyara_anim);
                                                        }
                                                        Destroy(old_kyara_kira_img.gameObject, shinka_kyara_anim);
                                                    }
                                                }

                                                if (item_base)
                                                {
                                                    Destroy(item_base.gameObject, 1f);
                                                }
                                            });
                                            if (app_par)
                                            {
                                                app_par.transform.DOScale(Vector3.zero, shinka_move_time);
                                            }
                                        }
                                        if (render)
                                        {
                                            render.DOFade(0f, shinka_move_time);
                                        }
                                    });
                                });
                            }
                        }
                    }
                }
                // A click during a real shinka run stops spawning right after the current item;
                // the remaining items are never created.
                if (skip_shinka)
                {
                    break;
                }
                // Items appear 0.2 s apart.
                yield return new WaitForSeconds(0.2f);
                if (state != DormEffState.Doing)
                {
                    yield break;
                }
            }

            if (state != DormEffState.Doing)
            {
                yield break;
            }

            // 1.3 s lets most of the last item's 1.6 s of tweens play out before the ending; after
            // a skip the ending starts straight away.
            if (!skip_shinka)
            {
                yield return new WaitForSeconds(1.3f);//wait for items
            }
            if (state != DormEffState.Doing)
            {
                yield break;
            }

            //replace shinka
            if (old_kyara_image && old_kyara_image.sprite)
            {
                // Larger final flash of the old character: scaled up to 1.4 and faded from alpha
                // 0.8 over 0.4 s.
                Image old_kyara_kira_img = Instantiate(old_kyara_image, transform);
                if (old_kyara_kira_img)
                {
                    const float shinka_kyara_anim = 0.4f;
                    old_kyara_kira_img.transform.localScale = Vector3.one;
                    old_kyara_kira_img.transform.DOScale(1.4f, shinka_kyara_anim);
                    Image img = old_kyara_kira_img.GetComponent<Image>();
                    if (img)
                    {
                        img.material = additive_mat;
                        img.color = new Color(1f, 1f, 1f, 0.8f);
                        img.DOFade(0f, shinka_kyara_anim);
                    }
                    Destroy(old_kyara_kira_img.gameObject, shinka_kyara_anim);
                }
            }

            GameObject effect_par = null;
            // Shinka ending. After a skip the particles and the full-screen flash are left out,
            // but the new character still appears and the effect still waits for a press.
            if (is_n)
            {
                PlaySound("change_card");
                if (!skip_shinka)
                {
                    Object app_par_prefab = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("dormitory_cv_less_up_exp");
                    if (app_par_prefab)
                    {
                        effect_par = (GameObject)Instantiate(app_par_prefab, Vector3.zero, Quaternion.identity, transform);
                        effect_par.transform.localPosition = Vector3.zero;
                        effect_par.transform.localScale = Vector3.one;
                        effect_par.AddComponent<shaderFixer>();
                        Destroy(effect_par, 2f);
                    }

                    // large_img_ef[3] fades to full white over 0.5 s then out over 0.1 s;
                    // large_img_ef[0] is set to no texture with the additive material and faded in
                    // after 0.2 s, then faded out again once the new character appears.
                    large_img_ef[3].texture = (Texture2D)SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("lesson_rog_in_flash_add");
                    large_img_ef[3].color = clear_white;
                    large_img_ef[3].gameObject.SetActive(true);
                    large_img_ef[3].DOFade(1f, 0.5f).OnComplete(() => { large_img_ef[3].DOFade(0f, 0.1f); });
                    large_img_ef[0].texture = null;
                    large_img_ef[0].color = clear_white;
                    large_img_ef[0].material = additive_mat;
                    large_img_ef[0].gameObject.SetActive(true);
                    large_img_ef[0].DOFade(1f, 0.3f).SetDelay(0.2f);

                    yield return new WaitForSeconds(0.3f);
                    app_par_prefab = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("dorm_cv_less_up_kira_par");
                    if (app_par_prefab)
                    {
                        effect_par = (GameObject)Instantiate(app_par_prefab, Vector3.zero, Quaternion.identity, transform);
                        effect_par.transform.localPosition = Vector3.zero;
                        effect_par.transform.localScale = Vector3.one;
                        effect_par.AddComponent<shaderFixer>();
                        Destroy(effect_par, 2f);
                    }
                    yield return new WaitForSeconds(0.3f);
                }

                // The new character fades in almost at once, over 0.04 s.
                new_kyara_image.gameObject.SetActive(true);
                new_kyara_image.DOFade(1f, 0.04f);
                large_img_ef[0].DOFade(0f, 0.3f);
                yield return new WaitForSeconds(0.3f);
                if (state != DormEffState.Doing)
                {
                    yield break;
                }
                //loop card
                old_kyara_image.gameObject.SetActive(true);
                // The flash loop runs on its own and ends by itself once FinalizeEffect leaves the
                // Doing state.
                StartCoroutine(MoveShinkaFlashLoop());
                yield return new WaitForSeconds(0.5f);

                // Waits for a fresh left-button press, checked once per frame, and only then
                // finalizes; the release of that click also reaches Update, where it only sets
                // skip_shinka.
                while (!Input.GetMouseButtonDown(0))
                {
                    yield return null;
                }
            }
            else
            {
                // Plain ending: one particle burst stretched 1.67 times horizontally, then 1.1 s
                // before finalizing.
                PlaySound("sucsess");
                Object app_par_prefab = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("dormitory_cv_less_n_exp");
                if (app_par_prefab)
                {
                    effect_par = (GameObject)Instantiate(app_par_prefab, Vector3.zero, Quaternion.identity, transform);
                    effect_par.transform.localPosition = Vector3.zero;
                    effect_par.transform.localScale = new Vector3(1.67f, 1, 1);
                    effect_par.AddComponent<shaderFixer>();
                }
                yield return new WaitForSeconds(1.1f);
            }
            StartCoroutine(FinalizeEffect());
        }

        /// <summary>
        /// Every 2.5 s while the effect is Doing (0.3 s plus 2.2 s per pass), the flash transform
        /// is put back at flash_start_pos and slid to x = 2840 over 0.7 s, flash_group fades up and
        /// the flash image pulses to half alpha and back. The first pass begins after 0.4 s, and
        /// the loop ends once state leaves Doing or the transform is gone.
        /// </summary>
        IEnumerator MoveShinkaFlashLoop()
        {
            yield return new WaitForSeconds(0.4f);
            while (shinka_flash_loop_tr && state == DormEffState.Doing)
            {
                if (shinka_flash_loop_tr)
                {
                    PlaySound("card_shine");
                    shinka_flash_loop_tr.localPosition = flash_start_pos;
                    shinka_flash_loop_tr.DOLocalMoveX(flash_x_end, 0.7f).SetEase(Ease.InOutSine);
                    if (flash_group)
                    {
                        flash_group.DOFade(1f, 0.6f).SetEase(Ease.InOutSine);
                    }
                    if (flash)
                    {
                        flash.DOFade(0.5f, 0.4f);
                    }
                    yield return new WaitForSeconds(0.3f);
                    if (flash)
                    {
                        flash.DOFade(0f, 0.3f);
                    }
                }
                yield return new WaitForSeconds(2.2f);
            }
        }

        /// <summary>
        /// Test run of the present effect with the inspector test sprites.
        /// </summary>
        void TestPresent()
        {
            InitPresent(KyaraTestSprite, ItemTestSprite, null);
        }

        /// <summary>
        /// Starts the present effect only when Ready. It enters DoingDrag rather than Doing, so
        /// Update ignores mouse releases while the player drags the item; StartPresentEffect
        /// switches to Doing once the item is dropped.
        /// </summary>
        public void InitPresent(Sprite kyara, Sprite item, UnityAction callback)
        {
            if (state == DormEffState.Ready)
            {
                state = DormEffState.DoingDrag;

                Callback = callback;
                //prepare
                if (kyara)
                {
                    KyaraSprite.sprite = kyara;
                }

                List<string> asynclist = new List<string>();
                asynclist.Add("dorm_gift_trail_par");
                asynclist.Add("dorm_gift_expl_par");
                asynclist.Add("lesson_rog_in_flash_add");

                SingletonMonoBehaviour<V2ResourceManager>.Instance
                    .LoadAllResourcesbyList
                (V2ResourceManager.ManageType.CommonResourceManager,
                asynclist, () =>
                {
                    StartCoroutine(StartPresentEffect(item));
                }
                );
            }
        }

        /// <summary>
        /// Slides the item up into view, bobs it until the player presses, lets it be dragged while
        /// held, then on release sends it to the centre at a fixed speed, flashes the character and
        /// finalizes.
        /// </summary>
        IEnumerator StartPresentEffect(Sprite item_sprite)
        {
            KyaraSprite.DOFade(1f, 0.3f);
            yield return new WaitForSeconds(0.3f);
            //get item object
            GameObject item = Instantiate(itemPrefab, itemsParent);
            if (item)
            {
                item.transform.localPosition = present_item_start_pos;
                item.transform.localScale = itemScale;
                Image render = item.GetComponent<Image>();
                if (render)
                {
                    render.sprite = item_sprite;
                    render.color = Color.white;
                }
                // Rises from present_item_start_pos to present_item_end_pos over 1 s, then bobs
                // without end between there and present_item_end__loop_pos, 20 units higher, in
                // 0.6 s halves.
                item.transform.DOLocalMove(present_item_end_pos, 1f);
                PlaySound("present_item");
                yield return new WaitForSeconds(1f);
                item.transform.DOLocalMove(present_item_end__loop_pos, 0.6f).SetLoops(-1, LoopType.Yoyo);
                while (!Input.GetMouseButtonDown(0))
                {
                    yield return null;
                }
                // DOKill stops the endless bob so it does not fight the drag.
                item.transform.DOKill();
                // Dragging adds the change in the pointer's world position each frame to the
                // item's world position, so the item keeps its offset from the pointer instead of
                // snapping to it.
                Vector3 old_mouse_pos = GetScreenToWorldPos();

                while (!Input.GetMouseButtonUp(0))
                {
                    var dummy_pos = GetScreenToWorldPos();
                    if (dummy_pos != old_mouse_pos)
                    {
                        var item_pos = item.transform.position;
                        var dif_pos = item_pos + (dummy_pos - old_mouse_pos);
                        item.transform.position = dif_pos;
                        old_mouse_pos = dummy_pos;
                    }
                    yield return null;
                }
                // From here on it is an ordinary Doing effect, so a later release seen by Update
                // would finalize it early.
                state = DormEffState.Doing;
                GameObject app_par = null;
                Object app_par_prefab = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("dorm_gift_trail_par");
                if (app_par_prefab)
                {
                    app_par = (GameObject)Instantiate(app_par_prefab, Vector3.zero, Quaternion.identity, item.transform);
                    app_par.transform.localPosition = Vector3.zero;
                    app_par.transform.localScale = Vector3.one;
                    app_par.AddComponent<shaderFixer>();
                    Destroy(app_par, 2f);
                }
                // Return time scales with distance at 650 local units per second: an item dropped
                // 325 units from the centre takes 0.5 s, one already at the centre takes none.
                float distance = Mathf.Abs(Vector3.Distance(item.transform.localPosition, Vector3.zero));
                float timeOverdist = distance / 650f;
                item.transform.DOLocalMove(Vector3.zero, timeOverdist);
                yield return new WaitForSeconds(timeOverdist);
                PlaySound("sucsess");
                if (KyaraSprite && KyaraSprite.sprite)
                {
                    Image kyara_kira_img = Instantiate(KyaraSprite, transform);
                    if (kyara_kira_img)
                    {
                        const float const_kira_img_anim = 0.4f;
                        kyara_kira_img.transform.localScale = Vector3.one;
                        Image img = kyara_kira_img.GetComponent<Image>();
                        if (img)
                        {
                            img.material = additive_mat;
                            img.color = Color.white;
                            img.DOFade(0f, const_kira_img_anim);
                        }
                        Destroy(kyara_kira_img.gameObject, const_kira_img_anim);
                    }
                }
                app_par_prefab = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("dorm_gift_expl_par");
                if (app_par_prefab)
                {
                    // The burst is parented to KyaraSprite so it appears on the character.
                    app_par = (GameObject)Instantiate(app_par_prefab, Vector3.zero, Quaternion.identity, KyaraSprite.transform);
                    app_par.transform.localPosition = Vector3.zero;
                    app_par.transform.localScale = particle_resize;
                    app_par.AddComponent<shaderFixer>();
                    Destroy(app_par, 2f);
                }

                item.transform.DOScale(Vector3.zero, 0.3f);
                yield return new WaitForSeconds(0.1f);//wait quater to sink
                // The flash overlay fades in and back out over 0.2 s each.
                large_img_ef[3].texture = (Texture2D)SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObjectDirect("lesson_rog_in_flash_add");
                large_img_ef[3].color = clear_white;
                large_img_ef[3].gameObject.SetActive(true);
                large_img_ef[3].DOFade(1f, 0.2f).OnComplete(() => { large_img_ef[3].DOFade(0f, 0.2f); });
            }
            // This 1 s wait also runs when the item could not be created, in which case the effect
            // simply finalizes after it.
            yield return new WaitForSeconds(1f);
            StartCoroutine(FinalizeEffect());
        }

        /// <summary>
        /// Converts the pointer to world space through the main camera; with no main camera it
        /// returns raw screen pixels, which the drag then treats as world units.
        /// </summary>
        Vector3 GetScreenToWorldPos()
        {
            Vector3 pos = Input.mousePosition;
            if (Camera.main != null)
            {
                pos = Camera.main.ScreenToWorldPoint(pos);
            }
            return pos;
        }
    }
}
