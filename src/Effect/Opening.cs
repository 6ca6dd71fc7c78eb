/*
 * Plays one of two timed UI animations on a set of Images assigned in the inspector, then runs a
 * callback and destroys its own GameObject. InitEffect is the single entry point. It blocks repeat
 * starts, stores the callback, scales the background's parent to the screen's aspect and starts
 * either KaishiEffect or ShuuryouEffect. Each of these coroutines first snaps the elements to a
 * starting pose with its SetValuefor method, then fires DOTween tweens that run on their own while
 * WaitForSeconds steps space them out. Both hand their shader-driven fades to FadeImageFloat and
 * finish through EndEffect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;
namespace Effect
{
    //OpeningSceneからここをよんでいる
    //動かす方法としては
    //InitEffectを呼出し
    /*InitEffectの引数
     * callbackはエフェクトが終了したあとに呼び出す処理
     * 
     * */
    public class OpeningStartEffect : MonoBehaviour
    {
        #region member
        #region メインのBG
        /// <summary>
        /// Main background. Its parent Transform is the one rescaled for wide screens. The opening
        /// fades it in and grows it from scale 1 to 1.25, and the ending runs that in reverse.
        /// </summary>
        [SerializeField]
        Image MainBG;//メインBG
        [SerializeField]
        Image sub_bg;//サブBG
        /// <summary>
        /// Alpha endpoints written to the mask shader's _AlphaValue. The opening drives the copy
        /// from 1 to 0; the ending drives it from 0 to 1 and later back from 1 to 0.
        /// </summary>
        readonly float main_bg_close_alpha = 1.0f;//メインBGの数値
        readonly float main_bg_open_alpha = 0.0f;//メインBGの数値
        /// <summary>
        /// Written into the mask shader's _FadeRange. InitEffect sets it to 0.3 before each run, so
        /// 0.3 is the value the shaders receive.
        /// </summary>
        float main_bg_fade_range = 0.003f;
        /// <summary>
        /// Quads animated one after another with intra_quad_time between them: in array order in
        /// the opening, and in reverse order with half the gap in the ending. A null slot still
        /// takes its wait.
        /// </summary>
        [SerializeField]
        Image[] sub_quad;//QUAD
        #endregion
        #region スケールアニメーション

        readonly float Main_BG_scale_time = 2.5f;//メインBGの四角変化
        readonly float Main_BG_fade_time = 0.75f;//メインBGの四角変化
        /// <summary>
        /// Not readonly, because ShuuryouEffect multiplies it by 0.75, making the ending's shader
        /// fades last 0.75 s and its half steps 0.375 s. A component can run only one effect, so
        /// the shrink is applied at most once.
        /// </summary>
        float Main_BG_shade_fade_time = 1.0f;//メインBGの四角変化

        readonly float sub_bg_scale_time = 0.25f;//サブBGの四角変化

        /// <summary>
        /// Each quad tweens over 0.25 s, and a new quad starts every 0.1 s, so the tweens overlap.
        /// </summary>
        readonly float quad_fade_time = 0.25f;
        readonly float intra_quad_time = 0.1f;

        //大きく変化する前の値
        readonly Vector3 Main_BG_open_scale = Vector3.one;
        //大きく変化したあとの値
        readonly Vector3 Main_BG_close_scale = new Vector3(1.25f, 1.25f, 1f);

        /// <summary>
        /// The sub background pops from nothing to full size in the opening and shrinks back to
        /// nothing in the ending.
        /// </summary>
        readonly Vector3 sub_bg_open_scale = Vector3.zero;
        readonly Vector3 sub_bg_close_scale = Vector3.one;
        #endregion
        #region mask
        [SerializeField]
        Material MainBG_close_fade_material;
        [SerializeField]
        Texture MainBG_close_fade_mask;//メインBGの閉じるときのマスク
        [SerializeField]
        Transform Main_BG_Mask;//メインBGの閉じるときのマスク
        /// <summary>
        /// Duplicate of the main background that carries the mask material. Both setup methods hide
        /// it; it is shown only while a shader fade runs.
        /// </summary>
        [SerializeField]
        Image Main_BG_copy;//閉じるときのメインBG


        /// <summary>
        /// The mask transform grows from 0.001 to 30 in the opening and shrinks back in the ending.
        /// InOutBack easing briefly overshoots past both ends.
        /// </summary>
        readonly Vector3 main_bg_open_mask_scale = new Vector3(0.001f, 0.001f, 1f);
        readonly Vector3 main_bg_close_mask_scale = new Vector3(30f, 30f, 1f);
        #endregion
        #region 移動
        readonly float line_move_time = 1.0f;//ライン移動のエフェクトスピード

        readonly float intra_line_wait_time = 0.2f;//上下のラインの時間差
        [SerializeField]
        Image entry_line_up;//右上に移動する物
        [SerializeField]
        Image entry_line_down;//左下に移動する物

        /// <summary>
        /// The two lines cross the centre on diagonals: the down line runs from (-812,-812) to
        /// (812,812) and the up line from (-812,812) to (812,-812). The ending moves both back from
        /// their end points to their start points.
        /// </summary>
        readonly Vector3 line_up_start_vect = new Vector3(-812.0f, 812.0f, 0.0f);//ライン
        readonly Vector3 line_up_end_vect = new Vector3(812.0f, -812.0f, 0.0f);//ライン
        readonly Vector3 line_down_start_vect = new Vector3(-812.0f, -812.0f, 0.0f);//ライン
        readonly Vector3 line_down_end_vect = new Vector3(812.0f, 812.0f, 0.0f);//ライン

        [SerializeField]
        Image entry_line_remaing;
        /// <summary>
        /// The remaining line starts fully transparent in both setups and is faded to full alpha in
        /// 0.65 s.
        /// </summary>
        readonly float entry_line_remaing_start_alpha = 0.0f;//エフェクトライン２

        readonly float entry_line_remaing_close_alpha = 1.0f;//エフェクトライン２

        readonly float entry_line_remaing_fade_time = 0.65f;//エフェクトライン２

        #endregion
        #region TITLE
        [SerializeField]
        Image title;//ガチャタイトル
        [SerializeField]
        Image title_bg;//ガチャ背景
        readonly float title_scale_time = 0.167f;//ガチャタイトル背景の変化、タイトルのフェード
        /// <summary>
        /// The title enters from 0.3 of its size to full size, and the ending returns it to 0.3.
        /// </summary>
        readonly Vector3 title_open_scale = new Vector3(0.3f, 0.3f, 1f);//タイトルの背景の開く前
        readonly Vector3 title_close_scale = new Vector3(1.0f, 1.0f, 1f);//タイトル閉じる

        readonly float title_bg_scale_time = 0.25f;//ガチャタイトル背景の変化
        readonly Vector3 title_bg_open_scale = Vector3.zero;//タイトルの背景の開く前
        readonly Vector3 title_bg_close_scale = Vector3.one;//タイトルの背景の開く後

        [SerializeField]
        Image title_bg_light_up;//タイトル演出用の輪
        /// <summary>
        /// The ring is first brought to this 30% white before it fades to clear.
        /// </summary>
        readonly Color title_bg_light_alpha = new Color(1f, 1f, 1f, 0.3f);//タイトルの輪が大きくなるまでのアルファ値
        [SerializeField]
        Texture title_bg_close_fade_mask;//閉じるときのタイトル背景のマスク

        /// <summary>
        /// Gap between the three fading title copies.
        /// </summary>
        readonly float sub_title_intra_time = 0.1f;//タイトルのウッスラ時間差
        #endregion
        #region カラー
        /// <summary>
        /// White with zero alpha, so a later DOFade or DOColor toward white changes only
        /// transparency, never the tint.
        /// </summary>
        readonly Color clear_white = new Color(1.0f, 1.0f, 1.0f, 0.0f);//ガチャ背景の色,clear_white
        /// <summary>
        /// Full alpha target used when fading the main background in.
        /// </summary>
        const float COLOR_MAX = 1.0f;//ガチャ背景の色,禁止事項

        #endregion
        /// <summary>
        /// Set by InitEffect and invoked by EndEffect just before the object is destroyed. It may
        /// be null, in which case nothing is called.
        /// </summary>
        UnityAction Callback = null;//終了したときに送るコールバック
        /// <summary>
        /// Set on the first InitEffect and never cleared, because EndEffect destroys the object.
        /// Any later call returns at once without replacing the callback.
        /// </summary>
        bool doing = false;//OpeningStartEffectの終了管理用。それ以外の箇所ではつかわない
        #endregion
        #region publicField
        #endregion
        /*InitEffectの引数
         * callbackはエフェクトが終了したあとに呼び出す処理
         * trueならイントロねー
         * 
         * */
        public void InitEffect(bool isKaishi, UnityAction callback, float _value = 0.003f)
        {
            // A call while an effect is already under way is ignored outright, including its
            // callback and mode.
            if (doing)
            {
                return;
            }
            else
            {
                main_bg_fade_range = 0.3f;
                doing = true;
                gameObject.AddComponent<shaderFixer>();
                Callback = callback;
                // Activated before any coroutine is started, because StartCoroutine cannot run on
                // an inactive GameObject.
                gameObject.SetActive(true);
                if (MainBG)
                {
                    // Only the parent is rescaled, so MainBG and its siblings keep their own
                    // scales while the whole group is enlarged.
                    SetIphoneXBGSize(MainBG.transform.parent);
                }
                // true plays KaishiEffect; false plays ShuuryouEffect.
                if (isKaishi)
                {
                    StartCoroutine(KaishiEffect());
                }
                else
                {
                    StartCoroutine(ShuuryouEffect());
                }
            }
        }
        /// <summary>
        /// Resets the scale to 1, then enlarges it uniformly when the screen is wider than
        /// 1.7778:1. Example: 2436×1125 gives 2.1653, so the scale becomes 2.1653/1.7778 ≈ 1.218. A
        /// 1920×1080 screen (1.77777…) or anything narrower stays at 1.
        /// </summary>
        void SetIphoneXBGSize(Transform trans)//ハードごとに画面の大きさを変えます
        {
            if (trans)
            {
                trans.localScale = Vector3.one;
                float iphoneXratio = 1.7778f;
                float nowRatio = 1.0f * (float)Screen.width / (float)Screen.height;
                if (nowRatio > iphoneXratio) {
                   trans.localScale *= nowRatio / iphoneXratio;
                }
            }

        }
        #region 管理されているぶぶ
        /// <summary>
        /// Opening timeline, about 4.27 s when both lines are assigned. Lines move at 0–0.2 s, the
        /// background and mask at 0.75 s, the sub elements at 1.0 s and the title background at
        /// about 1.08 s. The title and ring follow at about 1.25 s, the echo copies from about 1.42
        /// s and the shader fade-out at about 3.27 s. EndEffect runs one second and a frame later.
        /// </summary>
        IEnumerator KaishiEffect()//ガチャのイントロ
        {

            // Snaps everything to the hidden start pose, so the tweens always begin from the same
            // values.
            SetValueforOpening();
            gameObject.SetActive(true);
            if (entry_line_down && entry_line_up)
            {
                entry_line_down.transform.DOLocalMove(line_down_end_vect, line_move_time);
                // The up line starts 0.2 s after the down one. Without both lines this wait is
                // skipped, which shortens the whole sequence by 0.2 s.
                yield return new WaitForSeconds(intra_line_wait_time);
                entry_line_up.transform.DOLocalMove(line_up_end_vect, line_move_time);
            }
            if (entry_line_remaing)
            {
                entry_line_remaing.DOFade(entry_line_remaing_close_alpha, entry_line_remaing_fade_time);
            }
            // Fixed pause before the background appears. It is not tied to line_move_time, so the
            // lines are still moving at that point.
            yield return new WaitForSeconds(0.55f);
            if (MainBG)
            {
                // Fades MainBG to full alpha in 0.1875 s (0.75 / 4) while the mask grows over the
                // full 0.75 s.
                MainBG.DOFade(COLOR_MAX, Main_BG_fade_time / 4);
            }
            if (Main_BG_Mask)
            {
                Main_BG_Mask.DOScale(main_bg_close_mask_scale, Main_BG_fade_time).SetEase(Ease.InOutBack);
            }
            yield return new WaitForSeconds(0.25f);
            if (sub_bg)
            {
                sub_bg.transform.DOScale(sub_bg_close_scale, sub_bg_scale_time).SetEase(Ease.InOutBack);
            }
            if (MainBG)
            {
                MainBG.transform.DOScale(Main_BG_close_scale, Main_BG_scale_time).SetEase(Ease.Linear);
            }
            if (Main_BG_copy)
            {
                Main_BG_copy.transform.DOScale(Main_BG_close_scale, Main_BG_scale_time).SetEase(Ease.Linear);
            }
            // Runs as its own coroutine, so the quads pop in one by one while this timeline
            // carries on without waiting for them.
            StartCoroutine(ScaleSubQUad());

            //title　
            yield return new WaitForSeconds(0.0835f);
            if (title_bg)
            {
                title_bg.transform.DOScale(title_bg_close_scale, title_bg_scale_time).SetEase(Ease.InOutBack);
            }
            yield return new WaitForSeconds(0.167f);
            if (title)
            {
                // The colour goes from clear to opaque white in 0.167 s, then the chained fade
                // drops alpha to 0.7. The check inside the callback guards against the image being
                // gone by the time the tween completes.
                title.DOColor(Color.white, title_scale_time).OnComplete(() =>
                {
                    if (title)
                    {
                        title.DOFade(0.7f, title_scale_time);
                    }
                });
                title.transform.DOScale(title_close_scale, title_scale_time).SetEase(Ease.OutElastic);
            }
            if (title_bg_light_up)
            {
                // The ring is activated, brought to 0.3 alpha, faded to clear in 0.0835 s and
                // deactivated again. Each step is chained on the completion of the previous tween.
                title_bg_light_up.gameObject.SetActive(true);
                title_bg_light_up.DOColor(title_bg_light_alpha, title_scale_time).OnComplete(() =>
                {
                    if (title_bg_light_up)
                    {
                        title_bg_light_up.DOColor(Color.clear, 0.0835f).OnComplete(() =>
                        {
                            if (title_bg_light_up)
                            {
                                title_bg_light_up.gameObject.SetActive(false);
                            }
                        });
                    }
                });
            }

            yield return new WaitForSeconds(title_scale_time);
            // Three echoes of the title, 0.1 s apart. Each is cloned under this object and grows
            // from scale 1 to 1.3 while fading out over 0.3 s.
            for (int i = 0; i < 3; ++i)
            {
                if (title)
                {
                    Image ui = Instantiate(title, transform);
                    if (ui)
                    {
                        float ft = 0.3f;
                        ui.transform.localScale = Vector3.one;
                        ui.transform.DOScale(1.3f, ft);
                        Image uii = ui.GetComponent<Image>();
                        if (uii)
                        {
                            uii.DOFade(0.0f, ft);
                        }
                        Destroy(ui, ft);
                    }
                }
                yield return new WaitForSeconds(sub_title_intra_time);
            }


            // Hold time with the title shown before the closing fade.
            yield return new WaitForSeconds(1.55f);
            //フェード表示
            if (MainBG_close_fade_material)
            {
                // MainBG is hidden and the masked copy takes its place. The copy gets its own
                // Material instance, so the shader values set here leave the assigned material
                // asset untouched.
                if (Main_BG_copy && MainBG)
                {
                    MainBG.color = Color.clear;
                    Main_BG_copy.gameObject.SetActive(true);
                    Main_BG_copy.material = new Material(MainBG_close_fade_material);
                    Main_BG_copy.material.SetTexture("_MaskTex", MainBG_close_fade_mask);
                    Main_BG_copy.material.SetFloat("_FadeRange", main_bg_fade_range);
                    Main_BG_copy.material.SetFloat("_AlphaValue", main_bg_close_alpha);
                    // Drives _AlphaValue from 1 to 0 over Main_BG_shade_fade_time (1 s) in a
                    // separate coroutine.
                    StartCoroutine(FadeImageFloat(Main_BG_copy, "_AlphaValue", main_bg_close_alpha, main_bg_open_alpha, Main_BG_shade_fade_time));
                }
                if (title_bg && title_bg_close_fade_mask)
                {
                    title_bg.material = new Material(MainBG_close_fade_material);
                    title_bg.material.SetTexture("_MaskTex", title_bg_close_fade_mask);
                    title_bg.material.SetFloat("_FadeRange", main_bg_fade_range);
                    title_bg.material.SetFloat("_AlphaValue", main_bg_close_alpha);
                    // The title background uses the same shader with its own mask and finishes in
                    // half the time, 0.5 s.
                    StartCoroutine(FadeImageFloat(title_bg, "_AlphaValue", main_bg_close_alpha, main_bg_open_alpha, Main_BG_shade_fade_time * 0.5f));
                }
                if (sub_bg)
                {
                    sub_bg.DOFade(0.0f, Main_BG_shade_fade_time * 0.5f);
                }
            }
            if (title)
            {
                title.DOFade(0.0f, Main_BG_shade_fade_time);
            }
            if (entry_line_remaing)
            {
                entry_line_remaing.DOFade(0.0f, Main_BG_shade_fade_time);
            }
            // Quads fade out in array order, 0.1 s apart. With many quads this can outlast the 1 s
            // wait below, and destroying the object in EndEffect stops this coroutine.
            StartCoroutine(FadeOutSubQUad());
            // Only the 1 s fades are awaited. The 0.5 s fades of the title background and sub
            // background have finished by then.
            yield return new WaitForSeconds(Main_BG_shade_fade_time);
            yield return new WaitForEndOfFrame();
            EndEffect();
        }
        /// <summary>
        /// Scales each quad from its zero start to 1 over 0.25 s, starting one every 0.1 s. With 5
        /// quads the last starts 0.4 s after the first.
        /// </summary>
        IEnumerator ScaleSubQUad()//QUADの拡大縮小
        {
            if (sub_quad != null)
            {
                for (int i = 0; i < sub_quad.Length; ++i)
                {
                    if (sub_quad[i])
                    {
                        sub_quad[i].transform.DOScale(Vector3.one, quad_fade_time).SetEase(Ease.InOutBack);
                    }
                    yield return new WaitForSeconds(intra_quad_time);
                }
            }
        }
        /// <summary>
        /// Same order and spacing as ScaleSubQUad, but fades each quad's alpha to 0.
        /// </summary>
        IEnumerator FadeOutSubQUad()//QUADの非表示
        {
            if (sub_quad != null)
            {
                for (int i = 0; i < sub_quad.Length; ++i)
                {
                    if (sub_quad[i])
                    {
                        Image tmpSubQuad = sub_quad[i].GetComponent<Image>();
                        if (tmpSubQuad)
                        {
                            tmpSubQuad.DOFade(0.0f, quad_fade_time);
                        }
                    }
                    yield return new WaitForSeconds(intra_quad_time);
                }
            }
        }
        //--------->>>Opening
        void SetValueforOpening()
        {
            // Sets the opening start pose: lines at their start corners, mask at 0.001, sub
            // background and quads at scale 0, and MainBG transparent white at scale 1. The title
            // is clear at 0.3 of its size and the ring is hidden. These are the values the opening
            // tweens move away from.
            if (entry_line_down && entry_line_up)
            {
                entry_line_down.transform.localPosition = line_down_start_vect;
                entry_line_up.transform.localPosition = line_up_start_vect;
            }
            if (entry_line_remaing)
            {
                entry_line_remaing.color = new Color(1.0f, 1.0f, 1.0f, entry_line_remaing_start_alpha);
            }
            if (Main_BG_Mask)
            {
                Main_BG_Mask.localScale = main_bg_open_mask_scale;
            }
            if (sub_bg)
            {
                sub_bg.transform.localScale = sub_bg_open_scale;
            }
            if (MainBG)
            {
                MainBG.color = clear_white;
                MainBG.transform.localScale = Main_BG_open_scale;
            }
            if (title_bg)
            {
                title.color = Color.white;
                title_bg.transform.localScale = title_bg_open_scale;
            }
            if (title)
            {
                title.color = Color.clear;
                title.transform.localScale = title_open_scale;
            }
            if (title_bg_light_up)
            {
                title_bg_light_up.gameObject.SetActive(false);
                title_bg_light_up.color = Color.clear;
            }
            if (sub_quad != null)
            {
                foreach (Image t in sub_quad)
                {
                    if (t)
                    {
                        t.transform.localScale = Vector3.zero;
                    }
                }
            }
            // The copy is shown only when the shader fade begins.
            if (Main_BG_copy)
            {
                Main_BG_copy.gameObject.SetActive(false);
            }
        }
        #endregion
        #region 終了演出
        /// <summary>
        /// Ending timeline, roughly the opening in reverse. It starts from the end-of-opening pose,
        /// shows the masked copy and fades MainBG back in, holds, then shrinks and fades everything
        /// out. With both lines assigned it takes about 4.27 s.
        /// </summary>
        IEnumerator ShuuryouEffect()
        {
            // Starts from SetValueforEnding's fully grown but transparent pose.
            SetValueforEnding();
            gameObject.SetActive(true);
            if (entry_line_down && entry_line_up)
            {
                // The lines travel back from their end points to their start points.
                entry_line_down.transform.DOLocalMove(line_down_start_vect, line_move_time);
                yield return new WaitForSeconds(intra_line_wait_time);
                entry_line_up.transform.DOLocalMove(line_up_start_vect, line_move_time);
            }
            if (entry_line_remaing)
            {
                entry_line_remaing.DOFade(entry_line_remaing_close_alpha, entry_line_remaing_fade_time);
            }
            yield return new WaitForSeconds(0.55f);
            // Quads appear in reverse array order, 0.05 s apart. They were set to scale 1 in clear
            // white, so only their alpha changes.
            StartCoroutine(FadeInSubQUad());
            // From here on, every duration based on the shade time is 0.75 of its initial value:
            // 0.75 s fades and 0.375 s half steps.
            Main_BG_shade_fade_time *= 0.75f;
            if (MainBG_close_fade_material && Main_BG_copy && MainBG)
            {
                Main_BG_copy.gameObject.SetActive(true);
                Main_BG_copy.material = new Material(MainBG_close_fade_material);
                Main_BG_copy.material.SetTexture("_MaskTex", MainBG_close_fade_mask);
                Main_BG_copy.material.SetFloat("_FadeRange", main_bg_fade_range);
                Main_BG_copy.material.SetFloat("_AlphaValue", main_bg_open_alpha);
                // The copy's _AlphaValue rises from 0 to 1 over 0.75 s, the reverse of the
                // opening's shader fade.
                StartCoroutine(FadeImageFloat(Main_BG_copy, "_AlphaValue", main_bg_open_alpha, main_bg_close_alpha, Main_BG_shade_fade_time));
            }
            if (MainBG)
            {
                MainBG.transform.DOScale(Main_BG_open_scale, Main_BG_scale_time + 0.5f).SetEase(Ease.Linear);
            }
            if (Main_BG_copy)
            {
                Main_BG_copy.transform.DOScale(Main_BG_open_scale, Main_BG_scale_time + 0.5f).SetEase(Ease.Linear);
            }
            if (title_bg)
            {
                // The title background eases to 0.85 of full size over 2.5 s.
                title_bg.transform.DOScale(title_bg_close_scale * 0.85f, Main_BG_scale_time);
            }
            // 0.375 s with the shortened shade time. The two waits below together span the copy's
            // 0.75 s fade-in.
            float bg_fade_half_time = Main_BG_shade_fade_time * 0.5f;
            yield return new WaitForSeconds(bg_fade_half_time);
            if (sub_bg)
            {
                sub_bg.DOFade(1.0f, Main_BG_shade_fade_time);
            }
            if (MainBG_close_fade_material && title_bg && title_bg_close_fade_mask)
            {
                title_bg.material = new Material(MainBG_close_fade_material);
                title_bg.material.SetTexture("_MaskTex", title_bg_close_fade_mask);
                title_bg.material.SetFloat("_FadeRange", main_bg_fade_range);
                title_bg.material.SetFloat("_AlphaValue", main_bg_open_alpha);
                // The title background's shader alpha rises from 0 to 1 in 0.375 s.
                StartCoroutine(FadeImageFloat(title_bg, "_AlphaValue", main_bg_open_alpha, main_bg_close_alpha, bg_fade_half_time));
            }
            yield return new WaitForSeconds(bg_fade_half_time);
            if (title)
            {
                title.DOFade(0.7f, Main_BG_shade_fade_time);
            }
            if (MainBG && Main_BG_copy)
            {
                MainBG.DOFade(COLOR_MAX, Main_BG_shade_fade_time);
                // Uses a wider range than the 0.3 used so far. The copy's shader alpha is then
                // taken from 1 back to 0 while its Image alpha also fades. Afterward the copy is
                // deactivated, and MainBG, faded to full alpha, becomes the visible background.
                Main_BG_copy.material.SetFloat("_FadeRange", 4.0f);
                StartCoroutine(FadeImageFloat(Main_BG_copy, "_AlphaValue", main_bg_close_alpha, main_bg_open_alpha, Main_BG_shade_fade_time));
                Main_BG_copy.DOFade(0.0f, Main_BG_shade_fade_time).OnComplete(() =>
                {
                    Main_BG_copy.gameObject.SetActive(false);
                });
            }
            // Hold before the title and backgrounds shrink away.
            yield return new WaitForSeconds(1.55f);
            if (title)
            {
                // The title returns to transparent white at scale 0.3, the reverse of its opening
                // entry.
                title.DOColor(clear_white, title_scale_time);
                title.transform.DOScale(title_open_scale, title_scale_time).SetEase(Ease.OutElastic);
            }
            yield return new WaitForSeconds(0.167f);
            if (title_bg)
            {
                title_bg.transform.DOScale(title_bg_open_scale, title_bg_scale_time * 0.8f).SetEase(Ease.InOutBack);
            }
            yield return new WaitForSeconds(0.0668f);
            // Quads shrink to zero in reverse order, 0.05 s apart, each over 0.2 s.
            StartCoroutine(ScaleOutSubQUad());
            if (sub_bg)
            {
                sub_bg.transform.DOScale(sub_bg_open_scale, sub_bg_scale_time * 0.8f).SetEase(Ease.InOutBack);
            }
            if (MainBG)
            {
                MainBG.transform.DOScale(Main_BG_open_scale, Main_BG_scale_time * 0.8f).SetEase(Ease.Linear);
            }
            if (Main_BG_copy)
            {
                Main_BG_copy.transform.DOScale(Main_BG_open_scale, Main_BG_scale_time * 0.8f).SetEase(Ease.Linear);
            }
            yield return new WaitForSeconds(0.2f);
            if (Main_BG_Mask)
            {
                // The mask shrinks back to 0.001 over 0.6 s while the remaining line fades out
                // over the same time.
                Main_BG_Mask.DOScale(main_bg_open_mask_scale, Main_BG_fade_time * 0.8f).SetEase(Ease.InOutBack);
            }
            if (entry_line_remaing)
            {
                entry_line_remaing.DOFade(0.0f, Main_BG_fade_time * 0.8f);
            }
 
            yield return new WaitForSeconds(Main_BG_fade_time * 0.8f);
            if (MainBG)
            {
                // Final fade of MainBG over 0.1875 s. The wait below matches it, so EndEffect runs
                // once the background is transparent.
                MainBG.DOFade(0.0f, Main_BG_fade_time / 4);
            }
            yield return new WaitForSeconds(Main_BG_fade_time / 4);
            EndEffect();
        }
        /// <summary>
        /// Sets the pose the opening ends in, but with MainBG, the sub background, the title
        /// background, the title and the quads at zero alpha, so the ending can fade them in. The
        /// lines sit at their end corners, the mask at 30, MainBG at 1.25 and the title elements at
        /// full size.
        /// </summary>
        void SetValueforEnding()
        {
            if (entry_line_down && entry_line_up)
            {
                entry_line_down.transform.localPosition = line_down_end_vect;
                entry_line_up.transform.localPosition = line_up_end_vect;
            }
            if (entry_line_remaing)
            {
                // Here too the remaining line starts transparent, so the ending can fade it in.
                entry_line_remaing.color = new Color(1.0f, 1.0f, 1.0f, entry_line_remaing_start_alpha);
            }
            if (Main_BG_Mask)
            {
                Main_BG_Mask.localScale = main_bg_close_mask_scale;
            }
            if (sub_bg)
            {
                sub_bg.color = clear_white;
                sub_bg.transform.localScale = sub_bg_close_scale;
            }
            if (MainBG)
            {
                MainBG.color = clear_white;
                MainBG.transform.localScale = Main_BG_close_scale;
            }
            if (title_bg)
            {
                title_bg.color = clear_white;
                title_bg.transform.localScale = title_bg_close_scale;
            }
            if (title)
            {
                title.color = clear_white;
                title.transform.localScale = title_close_scale;
            }
            if (title_bg_light_up)
            {
                title_bg_light_up.gameObject.SetActive(false);
                title_bg_light_up.color = Color.clear;
            }
            if (sub_quad != null)
            {
                foreach (Image t in sub_quad)
                {
                    if (t)
                    {
                        t.transform.localScale = Vector3.one;
                        Image ti = t.GetComponent<Image>();
                        if (ti)
                        {
                            ti.color = clear_white;
                        }
                    }
                }
            }
            if (Main_BG_copy)
            {
                Main_BG_copy.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Walks the array from last to first, so the quad that appeared last in the opening leaves
        /// first.
        /// </summary>
        IEnumerator ScaleOutSubQUad()//QUADの拡大縮小
        {
            if (sub_quad != null)
            {
                for (int i = sub_quad.Length - 1; i >= 0; --i)
                {
                    if (sub_quad[i])
                    {
                        sub_quad[i].transform.DOScale(Vector3.zero, quad_fade_time * 0.8f).SetEase(Ease.InOutBack);
                    }
                    yield return new WaitForSeconds(intra_quad_time * 0.5f);

                }
            }
        }
        /// <summary>
        /// Also walks the array in reverse; each quad's alpha rises to 1 over 0.25 s.
        /// </summary>
        IEnumerator FadeInSubQUad()//QUADの表示
        {
            if (sub_quad != null)
            {
                for (int i = sub_quad.Length - 1; i >= 0; --i)
                {
                    if (sub_quad[i])
                    {
                        Image tmpSubQuad = sub_quad[i].GetComponent<Image>();
                        if (tmpSubQuad)
                        {
                            tmpSubQuad.DOFade(1.0f, quad_fade_time);
                        }
                    }
                    yield return new WaitForSeconds(intra_quad_time * 0.5f);
                }
            }
        }
        #endregion
        //フェードさせたいときはこれを呼び出せ
        public IEnumerator FadeImageFloat(Image img, string value_name, float start, float end, float time, float waitStartTime = 0.0f)
        {
            // Linearly interpolates one float shader property on img's material, measured with
            // Time.time, so a slow frame jumps ahead instead of stretching the fade. Example: with
            // start 1, end 0 and time 1, a frame at 0.4 s writes 0.6, and the frame that reaches
            // or passes 1 s writes exactly 0 and ends the loop. With a time of 0 or less, the loop
            // never runs and only the start value is set.
            yield return new WaitForSeconds(waitStartTime);
            if (img)
            {
                img.material.SetFloat(value_name,start);
                float startTime = Time.time;
                float deltaValue = end - start;
                float time_difference = 0.0f;
                while (time_difference < time)
                {
                    yield return new WaitForEndOfFrame();
                    time_difference = Time.time - startTime;
                    // Skips frames in which no time has passed, so the start value is not
                    // rewritten.
                    if (time_difference > 0.0f)
                    {
                        float t_alpha = time_difference / time;
                        float deltanalpha = start + deltaValue * t_alpha;
                        if (time_difference >= time)
                        {
                            deltanalpha = end;
                        }
                        img.material.SetFloat(value_name, deltanalpha);
                    }
                }
            }
        }


        #region その他
        /// <summary>
        /// Invokes the callback first, then destroys this GameObject. Unity performs the
        /// destruction after the current update, which also stops any coroutine still running on
        /// it.
        /// </summary>
        void EndEffect()
        {
            if (Callback != null)
            {
                Callback();
            }
            Destroy(gameObject);
        }
        #endregion
    }
}

/// <summary>
/// Declares no members. InitEffect adds one to the effect object at each start.
/// </summary>
public class shaderFixer : MonoBehaviour
{

}
