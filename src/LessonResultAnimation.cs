/*
 * Plays the lesson result screen: an experience gauge that fills level by level, a level counter
 * that flashes on each level-up, and count-up animations for the skill level and five base
 * parameters. StartAnimation records the starting values and the final level and experience read
 * from TakeData, then calls AddExp. AddExp fills the gauge up to the current level's cap and keeps
 * the rest in expNotAddedYet. When the tween ends, JudgeContinue bumps the level, starts the
 * parameter animation on the first level-up and calls AddExp again with the rest. CancelAnimation
 * only sets a flag that JudgeContinue checks, so the chain stops at the next gauge completion.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Data;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LessonResultAnimation : MonoBehaviour
{
    /// <summary>
    /// Taken in Start, so StartAnimation must not run before this object's Start.
    /// </summary>
    TotalDataTake TakeData;
    
    // Gage --------------------------------------------------
    public Image Gage;

    public Text ctText;
    public Text ExpText;

    int shownct;
    int startct;
    int endct;
    int IncreasedExp;
    /// <summary>
    /// Experience still to show after the current gauge fill; a positive value makes JudgeContinue
    /// call AddExp again.
    /// </summary>
    int expNotAddedYet;
    int endExp;
    int animatedExp;
    float duration;
    bool reachMax;
    int TotalExp;
    int baseUID;

    
    // Param ------------------------------------------------
    public Text SkillText;
    public Text VoiceText;
    public Text ActText;
    public Text SenseText;
    public Text FeverText;
    public Text LuckyText;

    /// <summary>
    /// Resting colors the flash sequences return to: pink for the level and parameter texts, gray
    /// for the experience text.
    /// </summary>
    Color DefaultColorPink = new Color(1.0f, 111.0f / 255.0f, 160.0f / 255.0f, 1.0f);
    Color DefaultColorGray = new Color(94.0f / 255.0f, 94.0f / 255.0f, 94.0f / 255.0f, 1.0f);

    int animatedSkill;
    int animatedVoice;
    int animatedAct;
    int animatedSense;
    int animatedFever;
    int animatedLucky;

    /// <summary>
    /// JudgeContinue clears this on the first level-up, so the parameter animation starts only once
    /// per result.
    /// </summary>
    bool paramAnimationReserved;

    /// <summary>
    /// Before and after pairs: 0/1 skill level, 2/3 voice, 4/5 act, 6/7 sense, 8/9 fever, 10/11
    /// lucky; AnimateParam reads all twelve.
    /// </summary>
    int[] Params;
    float paramAnimationSpan;

    Sequence seq;
    Sequence textseq;
    Sequence skillseq;
    Sequence voiceseq;
    Sequence actseq;
    Sequence senseseq;
    Sequence feverseq;
    Sequence luckyseq;
    
    bool isleft = false;
    Tweener tw_v;
    Tweener tw_a;
    Tweener tw_s;
    Tweener tw_f;
    Tweener tw_l;


    void Start()
    {
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
    }

    public void StartAnimation(int uid, int totalExp, int startExp, int startUpperExp, int increasedExp, int ct, int[] param)
    {
        baseUID = uid;

        startct = ct;
        shownct = ct;

        endct = TakeData.TakeInt("CardStatusLevelInfo", "Level", baseUID.ToString());
        endExp = TakeData.TakeInt("CardStatusInfo", "Exp", uid.ToString());

        TotalExp = totalExp;
        // When the passed total equals the stored experience, neither the gauge nor the parameters
        // animate; only a rise in skill level is shown.
        reachMax = (totalExp == endExp);

        if (reachMax)
        { 
            if( param[1] > param[0] )
            {
                AnimateSkillLevel(param[0], param[1]);
            }
            return;
        }
        
        IncreasedExp = increasedExp;
        expNotAddedYet = increasedExp;

        // endct comes from stored data while ct is the level shown at the start, so a higher endct
        // means the gauge will reach at least one level-up.
        paramAnimationReserved = (endct > ct);

        if( paramAnimationReserved )
        {
            Params = param;
        }

        isleft = false;

        AddExp(increasedExp, startExp, startUpperExp);

        if( param[1] > param[0] )
        {
            AnimateSkillLevel(param[0], param[1]);
        }
    }


    // 経験値増加
    void AddExp(int addexp, int startexp, int upperexp)
    {
        int endexp;
        ExpText.text = startexp.ToString();

        // Clips the fill at the level cap. Example: start 80, add 50, cap 100 gives endexp 100
        // with 30 left for the next level; start 80, add 10 gives endexp 90 with nothing left.
        if (startexp + addexp > upperexp)
        {
            endexp = upperexp;
            expNotAddedYet = addexp - (upperexp - startexp);
        }
        else
        {
            endexp = startexp + addexp;
            expNotAddedYet = 0;
        }

        // If the experience shown so far already equals the stored final experience, the rest is
        // dropped and the chain stops after this fill.
        if( TotalExp + IncreasedExp - expNotAddedYet == endExp )
        {
            expNotAddedYet = 0;
        }
        
        float fillamount = (float)endexp / (float)upperexp;

        Debug.Log($"<color=Yellow>{startexp} {addexp} {endexp}  {upperexp}</color>");


        // A full bar takes 0.5 s, so going from 80 to 100 on a cap of 100 takes 0.1 s.
        duration = 0.5f * (float)(endexp - startexp) / (float)upperexp;

        this.seq = DOTween.Sequence();

        // The completion flag is true only when the bar reached the cap, which JudgeContinue
        // treats as a level-up.
        this.seq.Append( Gage.DOFillAmount(fillamount, duration).OnStart( delegate() {AnimateExp(startexp, endexp, upperexp); }).OnComplete( delegate() {JudgeContinue(endexp == upperexp);} ) ); // レベルアップしたか
        
    }


    void AnimateExp(int startexp, int endexp, int upperexp)
    {
        // Reset so the counter counts up only the gained amount, which is added to startexp in the
        // value/cap text.
        animatedExp = 0;

        DOTween.To(() => animatedExp, n => animatedExp = n, endexp - startexp, duration).OnUpdate( () => { ExpText.text = (startexp + animatedExp) + "/" + upperexp; } );

    }


    public void CancelAnimation()
    {
        isleft = true;
    }

    void JudgeContinue(bool reachupper)
    {
        // After CancelAnimation the chain ends here: the parameter tweens are killed without
        // completing and no further AddExp runs.
        if (isleft)
        {
            tw_v.Kill(false);
            tw_a.Kill(false);
            tw_s.Kill(false);
            tw_f.Kill(false);
            tw_l.Kill(false);

            return;
        }

        if (reachupper)
        {
            shownct++;

            ctText.text = shownct.ToString();

            textseq = DOTween.Sequence();
            textseq.Append(ctText.DOColor(Color.yellow, 0.1f));
            textseq.Join(ExpText.DOColor(Color.yellow, 0.1f));
            textseq.Append( ctText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f) );
            textseq.Join(ExpText.DOColor(DefaultColorGray, 0.1f));

            if( paramAnimationReserved ) // 基本パラメーターの上昇アニメーションが保留されていたら
            {
                paramAnimationReserved = false;

                // Parameters run for 0.5 s per level gained across all the gauge fills; for
                // example, level 3 to 5 gives 1.0 s.
                paramAnimationSpan = 0.5f * (endct - startct);

                AnimateParam();
                
            }

        }

        if ( expNotAddedYet > 0)
        {
            // Looks up the experience span of the level reached at the cumulative amount shown so
            // far, then refills from an empty bar with the remainder.
            int nexteps = TakeData.TakeInt("CardPredictLevelInfo", "LevelExpToEnd", baseUID.ToString(), (TotalExp + IncreasedExp - expNotAddedYet).ToString()); // 必要経験値
            Gage.fillAmount = 0f;
            AddExp(expNotAddedYet, 0, nexteps);
        }
    }

    void AnimateSkillLevel(int before, int after)
    {
        SkillText.text = before.ToString();

        animatedSkill = 0;
        
        // OnUpdate fires on every tween frame, so FlashSkillLevel sets the text and starts a new
        // flash sequence on each frame of the 0.5 s.
        DOTween.To(() => animatedSkill, n => animatedSkill = n, after - before, 0.5f).OnUpdate(() => { FlashSkillLevel(before + animatedSkill); });
        
    }

    void FlashSkillLevel(int sl)
    {
        SkillText.text = sl.ToString();
        skillseq = DOTween.Sequence();
        skillseq.Append(SkillText.DOColor(Color.yellow, 0.1f));
        // Unlike the parameter flashes, the return to pink here waits 0.3 s.
        skillseq.Append(SkillText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.3f));
    }
        

    void AnimateParam()
    {
        // Each parameter animates only if its after value is higher; the text counts up from the
        // before value and flashes when the tween completes.
        if (Params[3] > Params[2])
        {
            VoiceText.text = Params[2].ToString();

            animatedVoice = 0; // 0から数値変化アニメーションを始める

            tw_v = DOTween.To(() => animatedVoice, n => animatedVoice = n, Params[3] - Params[2], paramAnimationSpan).OnUpdate( () => {VoiceText.text = ( Params[2] + animatedVoice ).ToString();} ).OnComplete( () => { FlashVoiceText(); } );
        }

        if (Params[5] > Params[4])
        {
            ActText.text = Params[4].ToString();

            animatedAct = 0;

            tw_a = DOTween.To(() => animatedAct, n => animatedAct = n, Params[5] - Params[4], paramAnimationSpan).OnUpdate(() => { ActText.text = ( Params[4] + animatedAct ).ToString(); }).OnComplete(() => { FlashActText(); });
        }
        

        if (Params[7] > Params[6])
        {

            SenseText.text = Params[6].ToString();

            animatedSense = 0;

            tw_s = DOTween.To(() => animatedSense, n => animatedSense = n, Params[7] - Params[6], paramAnimationSpan).OnUpdate(() => { SenseText.text = ( Params[6] + animatedSense ).ToString(); }).OnComplete(() => { FlashSenseText(); });
        }

        if (Params[9] > Params[8])
        {

            FeverText.text = Params[8].ToString();

            animatedFever = 0;

            tw_f = DOTween.To(() => animatedFever, n => animatedFever = n, Params[9] - Params[8], paramAnimationSpan).OnUpdate(() => { FeverText.text = ( Params[8] + animatedFever ).ToString(); }).OnComplete(() => { FlashFeverText(); });
        }

        if (Params[11] > Params[10])
        {

            LuckyText.text = Params[10].ToString();

            animatedLucky = 0;

            tw_l = DOTween.To(() => animatedLucky, n => animatedLucky = n, Params[11] - Params[10], paramAnimationSpan).OnUpdate(() => { LuckyText.text = ( Params[10] + animatedLucky ).ToString(); }).OnComplete(() => { FlashLuckyText(); });
        }
    }

    /// <summary>
    /// The five Flash methods share one pattern: yellow for 0.1 s, a 0.1 s pause, then 0.1 s back
    /// to pink.
    /// </summary>
    void FlashVoiceText()
    {
        voiceseq = DOTween.Sequence();
        voiceseq.Append(VoiceText.DOColor(Color.yellow, 0.1f));
        voiceseq.Append( VoiceText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f) );
    }

    void FlashActText()
    {
        actseq = DOTween.Sequence();
        actseq.Append(ActText.DOColor(Color.yellow, 0.1f));
        actseq.Append( ActText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f) );
    }

    void FlashSenseText()
    {
        senseseq = DOTween.Sequence();
        senseseq.Append(SenseText.DOColor(Color.yellow, 0.1f));
        senseseq.Append( SenseText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f) );

    }

    void FlashFeverText()
    {
        feverseq = DOTween.Sequence();
        feverseq.Append(FeverText.DOColor(Color.yellow, 0.1f));
        feverseq.Append( FeverText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f) );
    }

    void FlashLuckyText()
    {
        luckyseq = DOTween.Sequence();
        luckyseq.Append(LuckyText.DOColor(Color.yellow, 0.1f));
        luckyseq.Append( LuckyText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f) );
    }
}
