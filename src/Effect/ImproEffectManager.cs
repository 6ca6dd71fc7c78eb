/*
 * Manages a fixed set of stage effects keyed by EffectState. It adds one ImproEffect component per
 * state to this GameObject the first time that state is asked for, and caches it in effectDict.
 * GenerateEffect stores the caller's callback and hands the effect an Init action that starts a
 * per-state countdown, resets the curtains, shows the front curtain and starts the effect. Each
 * countdown coroutine is kept in effectCountDict; when one expires its loop particle is destroyed,
 * and once none remain the back curtain fades out. EndEffect hides the front curtain for the
 * non-adlib states and fires the stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Effect
{
    /// <summary>
    /// Effect管理
    /// </summary>
    public class ImproEffectManager : MonoBehaviour
    {
        /// <summary>
        /// Effect状態
        /// </summary>
        public enum EffectState
        {
            /// <summary>
            /// Values run from 1 in declaration order, so Fever to Euphoria are 1 to 6 and the four
            /// adlib states are 7 to 10. EndEffect and StartEffectCountDown compare against these
            /// ranges, so a new state's position decides how it is treated.
            /// </summary>
            Fever = 1,
            Happy,
            SuperFever,
            SuperHappy,
            Heaven,
            Euphoria,
            Adlib_fail,
            Adlib_success_short,
            Adlib_success_long,
            Adlib_chance,

        }

        /// <summary>
        /// Assigned in Awake; a second manager destroys its own GameObject and leaves the field
        /// pointing at the existing instance.
        /// </summary>
        public static ImproEffectManager instance; // 唯一のインスタンス
        public Material additive;

        [SerializeField]
        private Image frontcurtain;

        [SerializeField]
        private Image back_curtain;

        [SerializeField]
        private Transform BackCanvas;

        /// <summary>
        /// Holds only the callback from the latest GenerateEffect call; a second call before
        /// EndEffect replaces the first, and EndEffect invokes whatever is held at that moment.
        /// </summary>
        UnityEngine.Events.UnityAction CallBack;

        /// <summary>
        /// One component per state, created on first request by AddEffectScript and replaced if the
        /// cached one has been destroyed.
        /// </summary>
        private Dictionary<EffectState, ImproEffect> effectDict = new Dictionary<EffectState, ImproEffect>();
        /// <summary>
        /// Running countdown per state; only states below Adlib_fail are ever added, and this
        /// dictionary becoming empty is what triggers the curtain reset in EndEffectCountDown.
        /// </summary>
        private Dictionary<EffectState, Coroutine> effectCountDict = new Dictionary<EffectState, Coroutine>();

        /// <summary>
        /// Seconds a generated effect runs before its countdown ends it; CountDown ticks once per
        /// second, so this means 600 one-second waits.
        /// </summary>
        private const float loop_duration = 600;

        /// <summary>
        /// Returns the live countdown dictionary, not effectDict, so callers see and can change the
        /// same instance the manager uses.
        /// </summary>
        public Dictionary<EffectState, Coroutine> GetEffectDict() { return effectCountDict; }
        public Image GetFrontCurtain { get { return frontcurtain; } }
        public Image GetBackCurtain { get { return back_curtain; } }
        public Transform GetBackCanvas { get { return BackCanvas; } }




        public GameObject impro_effect_video_player;



        /// <summary>
        /// Read only by EndEffect here: while true, ending a Fever-to-Euphoria effect leaves the
        /// front curtain shown.
        /// </summary>
        public bool isDoingHeaven;

        #region Effect発生
        /// <summary>
        /// Effect発生
        /// </summary>
        /// <param name="state">Effect状態</param>
        /// <param name="callback">エフェクトのスタート時処理</param>
        /// <param name="beforePlayCallback">Impro進行時のNext処理</param>
        public void GenerateEffect(EffectState state, UnityEngine.Events.UnityAction callback, UnityEngine.Events.UnityAction beforePlayCallback = null)
        {
            Debug.Log("GenerateEffect : " + state);
            // Stored before the effect lookup, so the callback is replaced even when no effect
            // component can be obtained.
            CallBack = callback;

            ImproEffect effect = GetEffect(state);
            if (effect != null)
            {
                // The action passed here does the actual start: it restarts the countdown with the
                // full loop_duration, fades the back curtain's _MaxAlpha to zero, zeroes the front
                // curtain's alpha, shows the front curtain and then calls StartEffect.
                effect.Init(() =>
                {
                    this.StartEffectCountDown(state, loop_duration);
                    this.ResetCurtain();
                    frontcurtain.gameObject.SetActive(true);
                    effect.StartEffect();
                }, beforePlayCallback, state);
            }
        }
        #endregion

        #region Effects復元
        /// <summary>
        /// Effects復元
        /// </summary>
        /// <param name="states">Effect状態</param>
        /// <param name="remainingTime">削除されるまでの秒数</param>
        public void RestoreEffects(List<EffectState> states, float remainingTime)
        {
            // A null or empty list does nothing at all, including no curtain fade-in; otherwise
            // the fade runs once after every state is restored.
            if (!(states == null) && states.Count > 0)
            {
                foreach (EffectState state in states)
                {
                    StartEffectCountDown(state, remainingTime);
                    RestoreEffectLoopParticle(state);
                }
                BackCurtainFadeIn();
            }
        }
        /// <summary>
        /// Effects復元
        /// </summary>
        /// <param name="states">Effect状態</param>
        /// <param name="remainingTime">削除されるまでの秒数</param>
        public void RestoreEffect(EffectState states, float remainingTime)
        {
            StartEffectCountDown(states, remainingTime);
            RestoreEffectLoopParticle(states);
            BackCurtainFadeIn();
        }
        #endregion

        #region Effect準備
        /// <summary>
        /// Effect準備
        /// </summary>
        /// <param name="state">Effect状態</param>
        /// <param name="callback">パーティクル再生後処理</param>
        public void PrepareEffect(EffectState state, UnityEngine.Events.UnityAction callback = null)
        {
            ImproEffect effect = GetEffect(state);
            if (effect != null)
            {
                // Unlike GenerateEffect, this starts no countdown and touches no curtain.
                effect.PrepareEffect(callback);
            }
        }
        #endregion

        #region Effect停止
        public void StopEffect(EffectState state)
        {
            ImproEffect effect = GetEffect(state);
            if (effect != null)
            {
                effect.StopEffect();
                // StopEffectCount also destroys the loop particle and cancels the coroutine. Adlib
                // states never have a countdown entry, so for them only the particle is removed.
                this.StopEffectCount(state);
            }
        }
        #endregion

        #region Video再生関連

        /// <summary>
        /// Acts only on a player with no targetTexture yet; a null player or one already targeted
        /// returns null and changes nothing. The RectTransform gets the passed width and height (1
        /// by 1 by default), while the texture takes the clip's pixel size when a clip is assigned.
        /// For example, a 1920x1080 clip yields a 1920x1080 texture even with the defaults.
        /// </summary>
        public RenderTexture SetVideoRenderTexture(string texture_name, VideoPlayer vp, int width = 1, int height = 1)
        {

            RenderTexture texture = null;

            if (vp != null && vp.targetTexture == null)
            {
                RectTransform rect = vp.GetComponent<RectTransform>();
                if (rect)
                {
                    rect.sizeDelta = new Vector2(width, height);
                }

                if (vp.clip != null)
                {
                    width = (int)vp.clip.width;
                    height = (int)vp.clip.height;
                }

                texture = CreateRenderTexure(texture_name, width, height);
                vp.targetTexture = texture;

                RawImage rimg = vp.GetComponent<RawImage>();
                if (rimg)
                {
                    if (rimg.texture)
                    {
                        // Whatever texture the RawImage held is destroyed, not just released,
                        // before the new render texture replaces it.
                        GameObject.Destroy(rimg.texture);
                    }
                    rimg.texture = null;
                    rimg.texture = texture;
                    // The image starts fully transparent; its alpha has to be raised elsewhere
                    // before the video is visible.
                    rimg.color = new Color(1f, 1f, 1f, 0);
                }
            }
            return texture;
        }

        private RenderTexture CreateRenderTexure(string texture_name, int width, int height)
        {
            RenderTexture texture = null;
            texture = new RenderTexture(width, height, -1, RenderTextureFormat.ARGB32);

            if (texture)
            {
                texture.name = texture_name;
                texture.Create();
            }
            return texture;
        }




        #endregion




        /// <summary>
        /// Effect終了
        /// </summary>
        public void EndEffect(EffectState state)
        {
            // Relies on the enum order: only states 1 to 6 can hide the front curtain, while adlib
            // states go straight to the callback.
            if (state >= EffectState.Fever && state <= EffectState.Euphoria)
            {
                if (!this.isDoingHeaven)
                {
                    this.frontcurtain.gameObject.SetActive(false);
                }

            }
            if (CallBack != null)
            {
                CallBack.Invoke();
            }

        }

        /// <summary>
        /// Effectカウント終了
        /// </summary>
        public void StopEffectCount(EffectState state)
        {
            // DestroyLoopParticle goes through GetEffect, so calling this for a state that was
            // never generated first adds that state's component.
            this.DestroyLoopParticle(state);
            if (effectCountDict.ContainsKey(state))
            {
                Coroutine co = effectCountDict[state];
                effectCountDict.Remove(state);
                if (co != null) { StopCoroutine(co); }
            }
        }

        /// <summary>
        /// 幕のフェードイン
        /// </summary>
        public void BackCurtainFadeIn()
        {
            back_curtain.gameObject.SetActive(true);
            // Fade range and base alpha are set first; only _MaxAlpha is animated, from 0 to 0.676
            // over one second with no start delay.
            back_curtain.material.SetFloat("_FadeRange", 0.05f);
            back_curtain.material.SetFloat("_AlphaValue", 0.09f);
            StartCoroutine(FadeImageFloat(back_curtain, "_MaxAlpha", 0.0f, 0.676f, 1.0f, 0f));
        }

        /// <summary>
        /// Image フェード
        /// </summary>
        /// <param name="img">Image</param>
        /// <param name="start">開始値</param>
        /// <param name="end">終了値</param>
        /// <param name="time">フェードにかける秒数</param>
        public IEnumerator FadeImageFloat(Image img, string value_name, float start, float end, float time, float waitStartTime = 0f)
        {
            // A wait is yielded even for a zero delay, and the image is checked only afterwards,
            // so an image destroyed in the meantime ends the coroutine without any write.
            yield return new WaitForSeconds(waitStartTime);

            if (img)
            {
                img.material.SetFloat(value_name, start);

                float startTime = Time.time;
                float deltaValue = end - start;
                float time_difference = 0f;

                // Linear in Time.time since the start: fading 0 to 0.676 over 1 s writes about
                // 0.338 at 0.5 s, and the frame that reaches or passes the duration writes exactly
                // the end value. A time of 0 or less skips the loop, so only the start value is
                // written.
                while (time_difference < time)
                {
                    yield return new WaitForEndOfFrame();

                    time_difference = Time.time - startTime;

                    if (time_difference > 0)
                    {
                        float progress_rate = time_difference / time;
                        float value = start + deltaValue * progress_rate;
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
        /// Awake
        /// </summary>
        private void Awake()
        {

            // Keeps the first manager; a later one destroys its whole GameObject, including any
            // other components on it.
            if (instance != null && instance != this)
            {
                Destroy(this.gameObject);
                return;
            }
            instance = this;
        }

        #region Effectパーティクルスクリプト操作
        /// <summary>
        /// Effectパーティクルスクリプト取得
        /// </summary>
        /// <param name="state">Effect状態</param>
        private ImproEffect GetEffect(EffectState state)
        {
            // The component is ensured first, so this lookup fails only when AddEffectScript could
            // not create one.
            this.AddEffectScript(state);

            ImproEffect effect;
            effectDict.TryGetValue(state, out effect);
            if (effect == null)
            {
                Debug.LogError("エフェクトスクリプト生成失敗");
            }
            return effect;
        }

        /// <summary>
        /// Effectパーティクルスクリプト付加
        /// </summary>
        /// <param name="state">Effect状態</param>
        private bool AddEffectScript(EffectState state)
        {
            ImproEffect effect = null;
            // Unity's bool check treats a destroyed component as missing, so a removed effect is
            // added again rather than returned dead.
            if (effectDict.TryGetValue(state, out effect) && effect)
            {
                return true;
            }

            // Each declared state has a case; any other cast value leaves effect null and reaches
            // the error log below.
            switch (state)
            {
                case EffectState.Fever:
                    effect = gameObject.AddComponent<FeverEffect>();
                    break;
                case EffectState.Happy:
                    effect = gameObject.AddComponent<HappyEffect>();
                    break;
                case EffectState.SuperFever:
                    effect = gameObject.AddComponent<SuperFeverEffect>();
                    break;
                case EffectState.SuperHappy:
                    effect = gameObject.AddComponent<SuperHappyEffect>();
                    break;
                case EffectState.Heaven:
                    effect = gameObject.AddComponent<HeavenEffect>();
                    break;
                case EffectState.Euphoria:
                    effect = gameObject.AddComponent<EuphoriaEffect>();
                    break;

                case EffectState.Adlib_fail:
                    effect = gameObject.AddComponent<AdlibFailEffect>();
                    break;
                case EffectState.Adlib_success_long:
                    effect = gameObject.AddComponent<AdlibSuccessLongEffect>();
                    break;
                case EffectState.Adlib_success_short:
                    effect = gameObject.AddComponent<AdlibSuccessShortEffect>();
                    break;

                case EffectState.Adlib_chance:
                    effect = gameObject.AddComponent<AdlibChanceEffect>();
                    break;
            }

            if (effect != null)
            {
                // Clears the entry left by a destroyed component so Add does not throw on the
                // duplicate key.
                if (effectDict.ContainsKey(state))
                {
                    effectDict.Remove(state);
                }

                effectDict.Add(state, effect);
                return true;
            }
            else
            {
                Debug.LogError("Effect Generate Fatal Error");
            }
            return false;
        }

        /// <summary>
        /// Effectループパーティクル再再生
        /// </summary>
        /// <param name="state">Effect状態</param>
        private void RestoreEffectLoopParticle(EffectState state)
        {
            ImproEffect effect = GetEffect(state);
            if (effect)
            {
                effect.RestoreLoopParticle();
            }
        }

        #endregion

        #region 幕操作
        /// <summary>
        /// 幕初期化
        /// </summary>
        private void InitCurtain()
        {
            frontcurtain.material.SetFloat("_AlphaValue", 0f);
            back_curtain.material.SetFloat("_AlphaValue", 0f);
            frontcurtain.gameObject.SetActive(false);
        }

        /// <summary>
        /// 幕リセット
        /// </summary>
        private void ResetCurtain()
        {
            float value = back_curtain.material.GetFloat("_MaxAlpha");
            StartCoroutine(FadeImageFloat(back_curtain, "_MaxAlpha", value, 0.0f, 0.5f));
            frontcurtain.material.SetFloat("_AlphaValue", 0f);
        }
        #endregion

        #region Effect終了処理関連
        /// <summary>
        /// 指定時間後にEffect終了
        /// </summary>
        /// <param name="state">Effect状態</param>
        /// <param name="time">削除までの時間</param>
        private void StartEffectCountDown(EffectState state, float time)
        {
            // Adlib states get no countdown and no entry in effectCountDict.
            if (state < EffectState.Adlib_fail)
            {
                // Stopping first cancels any running countdown for this state and removes its key,
                // so Add cannot throw on a repeat start and the timer restarts with the full new
                // time.
                this.StopEffectCount(state);
                Coroutine co = StartCoroutine(CountDown(state, time));
                effectCountDict.Add(state, co);
            }
        }

        /// <summary>
        /// カウントダウン
        /// </summary>
        /// <param name="state">Effect状態</param>
        /// <param name="time">削除までの時間</param>
        private IEnumerator CountDown(EffectState state, float time)
        {
            // A time of zero or less waits one frame and then ends the effect. Fractional times
            // round up because the loop steps in whole seconds: 2.5 runs three waits (2.5, 1.5,
            // 0.5) before ending.
            if (time <= 0f)
            {
                yield return null;
            }
            while (time > 0f)
            {
                yield return new WaitForSeconds(1.0f);
                time--;
            }

            this.EndEffectCountDown(state);
        }

        /// <summary>
        /// Effect終了
        /// </summary>
        /// <param name="state">Effect状態</param>
        private void EndEffectCountDown(EffectState state)
        {
            // The curtain reset happens only when no other countdown remains; for example, Fever
            // ending while Happy still runs leaves the curtains as they are.
            this.StopEffectCount(state);
            if (effectCountDict.Count == 0)
            {
                this.ResetCurtain();
            }
        }

        /// <summary>
        /// ループパーティクル削除
        /// </summary>
        /// <param name="state">Effect状態</param>
        private void DestroyLoopParticle(EffectState state)
        {
            ImproEffect effect = GetEffect(state);
            if (effect)
            {
                effect.DestroyLoopParticle();
            }
        }

        #endregion

        // Use this for initialization
        void Start()
        {
            // Clears both curtain alphas and hides the front curtain before any effect runs.
            this.InitCurtain();
        }

        // Update is called once per frame
        void Update()
        {
            // Inspector test toggles: each set flag triggers its effect once with no callback and
            // is cleared in the same frame.
            if (TryEffect)
            {
                TryEffect = false;
                GenerateEffect(EffectState.Fever, null);
            }

            if (try_happy)
            {
                try_happy = false;
                GenerateEffect(EffectState.Happy, null);
            }

            if (try_super_fever)
            {
                try_super_fever = false;
                GenerateEffect(EffectState.SuperFever, null);
            }

            if (try_super_happy)
            {
                try_super_happy = false;
                GenerateEffect(EffectState.SuperHappy, null);
            }

            if (try_heaven)
            {
                try_heaven = false;
                GenerateEffect(EffectState.Heaven, null);
            }

            if (tryAdlib_fail)
            {
                tryAdlib_fail = false;
                GenerateEffect(EffectState.Adlib_fail, null);
            }
            if (tryAdlib_suc_long)
            {
                tryAdlib_suc_long = false;
                GenerateEffect(EffectState.Adlib_success_long, null);
            }
            if (tryAdlib_suc_short)
            {
                tryAdlib_suc_short = false;
                GenerateEffect(EffectState.Adlib_success_short, null);
            }
            if (tryadlib_chance)
            {
                tryadlib_chance = false;
                GenerateEffect(EffectState.Adlib_chance, null);
            }
            if (try_euphoria)
            {
                try_euphoria = false;
                GenerateEffect(EffectState.Euphoria, null);
            }
            if (TryRestore)
            {
                TryRestore = false;
                // Restores Fever with a five-second countdown, which also fades the back curtain
                // in.
                RestoreEffects(new List<EffectState>() { EffectState.Fever }, 5f);
            }
            if (try_videoclip)
            {
                try_videoclip = false;
                Debug.Log(cliptest.length);
            }
        }

        public bool TryEffect;
        public bool TryRestore;

        public bool tryAdlib_fail;
        public bool tryAdlib_suc_long;
        public bool tryAdlib_suc_short;
        public bool tryadlib_chance;


        public bool try_happy;
        public bool try_super_fever;
        public bool try_super_happy;
        public bool try_heaven;
        public bool try_euphoria;

        public bool try_videoclip;
        [SerializeField]
        VideoClip cliptest;
    }
}
