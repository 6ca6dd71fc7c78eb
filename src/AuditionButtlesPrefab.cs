/*
 * Runs one audition battle sequence for our card against a rival card: it loads both cut-in
 * illustrations, shows three stats per side, and animates the numbers in stages. The int stat
 * fields are the shared state: SetParams, TimesParams and SetTotalParam write them, and
 * UpdateParamsTxt animates each Text toward them. Initialize steps through base values, the
 * affinity multiplier and checkpoint values, then opens the sub-skill window. ReflectJudgeSkill,
 * called afterwards, loads skill values and totals, flies the stat texts into a total display,
 * then runs friend appearances, a win-or-lose panel and an extra-win effect, and finally destroys
 * this object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using fentaNor;
using Data;
using V2Load;
using AuditionExtensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Initialize calls GetComponent&lt;S3UIChild&gt;().Open() on this object, so the attribute
/// guarantees that component exists.
/// </summary>
[RequireComponent(typeof(S3UIChild))]
public class AuditionButtlesPrefab : MonoBehaviour
{
    /// <summary>
    /// Target stat values per side (Vo, Ac, Se and total); the on-screen texts are tweened toward
    /// these whenever UpdateParamsTxt runs.
    /// </summary>
    int ourVo;
    int rivVo;
    int ourAc;
    int ourTotal;
    int rivAc;
    int ourSe;
    int rivSe;
    int rivTotal;

    [SerializeField] Image imgOurVo;
    [SerializeField] Image imgOurAc;
    [SerializeField] Image imgOurSe;
    [SerializeField] Image imgOurTotal;
    [SerializeField] Image imgRivVo;
    [SerializeField] Image imgRivAc;
    [SerializeField] Image imgRivSe;
    [SerializeField] Image imgRivTotal;

    /// <summary>
    /// Each of these texts must already hold an integer string, optionally with comma separators,
    /// because UpdateParamTxt parses the current text as the tween start value.
    /// </summary>
    [SerializeField] Text txtOurVo;
    [SerializeField] Text txtOurAc;
    [SerializeField] Text txtOurSe;
    [SerializeField] Text txtOurTotal;
    [SerializeField] Text txtRivVo;
    [SerializeField] Text txtRivAc;
    [SerializeField] Text txtRivSe;
    [SerializeField] Text txtRivTotal;

    /// <summary>
    /// These show the signed change after an animated update and must carry an AuditionUIFadeMover
    /// component, which UpdateParamTxt fetches and triggers.
    /// </summary>
    [SerializeField] Text txtOurVo_plus;
    [SerializeField] Text txtOurAc_plus;
    [SerializeField] Text txtOurSe_plus;
    [SerializeField] Text txtOurTotal_plus;
    [SerializeField] Text txtRivVo_plus;
    [SerializeField] Text txtRivAc_plus;
    [SerializeField] Text txtRivSe_plus;
    [SerializeField] Text txtRivTotal_plus;

    [Header("〇パラメータ変化")]
    [SerializeField] TextArgs textArgs;
    /// <summary>
    /// Added to textArgs.duration to form the full count-up time, and also part of each stage wait
    /// in Initialize.
    /// </summary>
    [SerializeField] float finishWaitTime;
    [SerializeField] float textPlus_moveY;
    [SerializeField] float textPlus_duration;

    [SerializeField] Image charaOur;
    [SerializeField] Image charaRival;
    [SerializeField] Image charaOur_SubSkill;
    [SerializeField] Image charaRival_SubSkill;
    [SerializeField] Image charaOur_friend;

    [SerializeField] S3UIChild subSkillWindow;
    [SerializeField] float startWaitTime;
    /// <summary>
    /// Extra pause after each count-up in Initialize before the next stage starts.
    /// </summary>
    [SerializeField] float nextCountUpWait;
    [SerializeField] S3UIChild aUIfriend;

    [SerializeField] GameObject ourTotalPar;
    [SerializeField] GameObject rivTotalPar;
    /// <summary>
    /// totalDuration is how long the stat texts fly together in DispTotal; totalWaitTime is added
    /// to it to time the start of the friend sequence.
    /// </summary>
    [SerializeField] float totalDuration;
    [SerializeField] float totalWaitTime;

    /// <summary>
    /// FadeMove(true) is used for an up result and FadeMove(false) for a down result; see
    /// DispUpDown.
    /// </summary>
    [SerializeField] AuditionUIFadeMover ourUpDown;
    [SerializeField] AuditionUIFadeMover rivalUpDown;
    [SerializeField] Sprite sprUp;
    [SerializeField] Sprite sprDown;

    [SerializeField] Image imgCP;
    [SerializeField] Sprite sprCP_default;
    [SerializeField] Sprite sprCP_flat;
    /// <summary>
    /// These three arrays are indexed by ParamCode - 1 in Update_CheckPoint, so each needs an entry
    /// for every ParamCode the data can return.
    /// </summary>
    [SerializeField] Sprite[] sprCP_Juushi;
    [SerializeField] Sprite[] sprCP_TyouJuushi;
    [SerializeField] Sprite[] sprCP_Only;

    /// <summary>
    /// Delay, in unscaled time, between ReflectJudgeSkill showing the skill values and DispTotal
    /// starting.
    /// </summary>
    [SerializeField] float wait_ReflectJudgeSkill;
    /// <summary>
    /// Incremented after each completed friend appearance in CheckNextFriend.
    /// </summary>
    int nowFriendNum;
    int PerformFriendCount;
    [SerializeField] float durationReflectFriend;
    /// <summary>
    /// Base time unit for the checkpoint cross-fade; halves and multiples of it drive the separate
    /// scale tweens in ChangeCPSprite.
    /// </summary>
    [SerializeField] float cpCrossFadeDuration;

    /// <summary>
    /// Particle objects that DispCpParticle restarts by turning them off and on.
    /// </summary>
    [SerializeField] GameObject par_juushi;
    [SerializeField] GameObject par_tyouJuushi;
    [SerializeField] GameObject par_only;

    [Header("〇勝敗")]
    [SerializeField] S3UIChild aUIwinOrLose;
    [SerializeField] S3UIChild win_parent;
    [SerializeField] S3UIChild win_curtain;
    [SerializeField] S3UIChild win_winImg;
    [SerializeField] S3UIChild win_talkFrame;
    [SerializeField] Text win_serif;
    [SerializeField] S3UIChild loose_parent;
    [SerializeField] S3UIChild loose_curtain;
    [SerializeField] S3UIChild loose_winImg;
    [SerializeField] S3UIChild loose_talkFrame;
    [SerializeField] Text loose_serif;

    [Header("〇ExtraWin")]
    [SerializeField] S3UIChild extraWin_parent;
    [SerializeField] S3UIChild extraWin_curtain;
    [SerializeField] S3UIChild exFrame;
    [SerializeField] S3UIChild faFrame;
    [SerializeField] S3UIChild brFrame;
    [SerializeField] S3UIChild excellent;
    [SerializeField] S3UIChild fantastic;
    [SerializeField] S3UIChild brilliant;
    /// <summary>
    /// Each square is spun forever by RotationRect once its extra-win type plays.
    /// </summary>
    [SerializeField] RectTransform[] exSquares;
    [SerializeField] RectTransform[] faSquares;
    [SerializeField] S3UIChild brBg;

    /// <summary>
    /// Local rotation target of a full turn about Z; with an incremental loop, each cycle adds
    /// another 360 degrees.
    /// </summary>
    Vector3 effectVec3 = new Vector3(0, 0, 360);

    #region
    /// <summary>
    /// パラメータ値を入れていく
    /// 値に-1と入力すれば、値は変えない
    /// </summary>
    void SetParams(int oVo = -1, int oAc = -1, int oSe = -1, int rVo = -1, int rAc = -1, int rSe = -1)
    {
        // Uses -1 as a "leave unchanged" sentinel, so a stat can never be set to -1 through this
        // method, and totals are not touched here.
        if (oVo != -1)
        {
            ourVo = oVo;
        }

        if (oAc != -1)
        {
            ourAc = oAc;
        }

        if (oSe != -1)
        {
            ourSe = oSe;
        }


        if (rVo != -1)
        {
            rivVo = rVo;
        }

        if (rAc != -1)
        {
            rivAc = rAc;
        }

        if (rSe != -1)
        {
            rivSe = rSe;
        }
    }

    /// <summary>
    /// toal値を入れていく
    /// </summary>
    /// <param name="oTotal"></param>
    /// <param name="rTotal"></param>
    void SetTotalParam(int oTotal, int rTotal = -1)
    {
        ourTotal = oTotal;

        if (rTotal != -1)
        {
            rivTotal = rTotal;
        }
    }

    /// <summary>
    /// 相性によるパラメータUP/DOWNの倍率をかける
    /// 列挙型でとってきた値を0,1,2を入れる
    /// 0：FLAT
    /// 1：UP
    /// 2：DOWN
    /// </summary>
    /// <param name="ourRateType"></param>
    /// <param name="rivalRateType"></param>
    void TimesParams(int ourRateType, int rivalRateType)
    {
        // Maps an affinity code to a multiplier: 0 gives 1.0, 1 gives 1.2, and any other value,
        // not only 2, gives 0.8.
        Debug.Log("ourRateType:" + ourRateType + ",rivalRateType:" + rivalRateType);

        float ourRate;

        switch (ourRateType)
        {
            case 0:
                ourRate = 1.0f;
                break;

            case 1:
                ourRate = 1.2f;
                break;

            default:
                ourRate = 0.8f;
                break;
        }

        float rivRate;

        switch (rivalRateType)
        {
            case 0:
                rivRate = 1.0f;
                break;

            case 1:
                rivRate = 1.2f;
                break;

            default:
                rivRate = 0.8f;
                break;
        }

        TimesParams(ourRate, rivRate);
    }

    /// <summary>
    /// Multiplies the three stats of each side and truncates toward zero, e.g. 1234 * 0.8 = 987.2
    /// becomes 987 and 1000 * 1.2 becomes 1200. A rate of -1 skips that side.
    /// </summary>
    void TimesParams(float ourRate = -1, float rivalRate = -1)
    {
        if (ourRate != -1)
        {
            ourVo = (int)(ourVo * ourRate);
            ourAc = (int)(ourAc * ourRate);
            ourSe = (int)(ourSe * ourRate);
        }

        if (rivalRate != -1)
        {
            rivVo = (int)(rivVo * rivalRate);
            rivAc = (int)(rivAc * rivalRate);
            rivSe = (int)(rivSe * rivalRate);
        }
    }

    /// <summary>
    /// パラメータ値が変わると
    /// テキストも連動して変わっていく
    /// </summary>
    /// <param name="isInit">最初に値を入れるときはTrue</param>
    void UpdateParamsTxt(bool isInit = true)
    {
        // Runs the same update for all eight stat and total texts. With isInit true they jump to
        // their values at once and no plus text is shown.
        UpdateParamTxt(txtOurVo, txtOurVo_plus, ourVo, isInit);
        UpdateParamTxt(txtOurAc, txtOurAc_plus, ourAc, isInit);
        UpdateParamTxt(txtOurSe, txtOurSe_plus, ourSe, isInit);

        UpdateParamTxt(txtRivVo, txtRivVo_plus, rivVo, isInit);
        UpdateParamTxt(txtRivAc, txtRivAc_plus, rivAc, isInit);
        UpdateParamTxt(txtRivSe, txtRivSe_plus, rivSe, isInit);

        UpdateParamTxt(txtOurTotal, txtOurTotal_plus, ourTotal, isInit);
        UpdateParamTxt(txtRivTotal, txtRivTotal_plus, rivTotal, isInit);
    }

    /// <summary>
    /// Reads the current displayed number as the tween start, so the animation always continues
    /// from what is on screen rather than from a stored previous value.
    /// </summary>
    void UpdateParamTxt(Text text, Text textPlus, int finalValue, bool isInit, UnityEvent callback = null)
    {
        // Commas are removed because values are written with the "#,0" format below, e.g. "12,345"
        // parses back to 12345; a non-numeric text makes int.Parse throw.
        int value = int.Parse(text.text.Replace(",", string.Empty));

        // Equal values return early, so no tween runs, the callback is never invoked and the plus
        // text stays hidden.
        if (value == finalValue)
        {
            return;
        }

        // A zero duration makes the initial fill immediate; otherwise the count-up spans the tween
        // time plus finishWaitTime.
        float dur = isInit ? 0f : textArgs.duration + finishWaitTime;

        text.DOTextInt(value, finalValue, dur, it => it.ToString("#,0"), callback)
            .SetEase(textArgs.ease);

        if (isInit == false)
        {
            textPlus.GetComponent<AuditionUIFadeMover>().FadeMove(true);
            // The "+#;-#;" format puts a sign in front of the difference, e.g. 1000 to 1200 shows
            // "+200" and 1200 to 987 shows "-213"; the empty zero section never appears because
            // equal values returned earlier.
            textPlus.text = (finalValue - value).ToString("+#;-#;");
        }
    }
    #endregion

    #region 実験的な　+1の部分を動かす
    void TextPlusMove(bool isInit = false)
    {
    }
    #endregion

    /// <summary>
    /// 作成後に勝負情報（CardAPI＋勝負前API）の値を入れて初期化する処理
    /// </summary>
    /// <param name="ourCardID"></param>
    /// <param name="rivalCardID"></param>
    public IEnumerator Initialize(int ourCardID, int rivalCardID)
    {

        // The five illustration requests run one after another, each awaited, before the prefab is
        // opened, so all cut-ins are loaded by the time it becomes visible.
        Debug.Log("AuditionButtlesPrefab初期化です。");

        //【イラストをとる】
        yield return StartCoroutine(V2ResourceManager.Instance.RequestS3CardImageToImage(ourCardID, S3CardImageType.illust_cutin, charaOur,0));
        yield return StartCoroutine(V2ResourceManager.Instance.RequestS3CardImageToImage(ourCardID, S3CardImageType.illust_cutin, charaOur_SubSkill,0));
        yield return StartCoroutine(V2ResourceManager.Instance.RequestS3CardImageToImage(ourCardID, S3CardImageType.illust_cutin, charaOur_friend,0));
        yield return StartCoroutine(V2ResourceManager.Instance.RequestS3CardImageToImage(rivalCardID, S3CardImageType.illust_cutin, charaRival,0));
        yield return StartCoroutine(V2ResourceManager.Instance.RequestS3CardImageToImage(rivalCardID, S3CardImageType.illust_cutin, charaRival_SubSkill, 0));

        //生成する
        GetComponent<S3UIChild>().Open();

        //【１】矢印などの初期化
        DispUpDown(0, 0);
        //Total画像を消す
        Init_params();
        // Shows the three stat images and hides the total image for each side, without restarting
        // the total particles.
        DispParamOrTotal(true, true, false);
        DispParamOrTotal(true, false, false);


        //↑以外の変動する要素の初期化もまとめて行う
        //CPを初期化する
        Update_CheckPoint(true);

        // Update_CheckPoint(true) has just overwritten the stat fields with checkpoint values, so
        // the base values are loaded again before the first display.
        Init_params();

        // The texts jump straight to the base values, giving stage 2 a correct start value to
        // count from.
        UpdateParamsTxt(true);
        Debug.Log("【１】初期パラメータ入力");
        // Each stage waits for the full count-up plus a pause, so the tweens of one stage finish
        // before the next stage changes the fields.
        yield return new WaitForSeconds(textArgs.duration + finishWaitTime + nextCountUpWait);


        //【２】相性パラメータを反映
        Update_Affinity();
        // The affinity multiplier was applied to the base values, so this animates e.g. 1000 to
        // 1200 and shows "+200".
        UpdateParamsTxt(false);
        Debug.Log("【２】得意不得意の増減を反映しました");
        yield return new WaitForSeconds(textArgs.duration + finishWaitTime + nextCountUpWait);


        //【３】CPによるパラメータを反映
        Update_CheckPoint();
        // Update_CheckPoint replaced the multiplied values with the absolute checkpoint values
        // from the data, and this animates to them.
        UpdateParamsTxt(false);
        Debug.Log("【３】CPによる増減を反映しました");
        yield return new WaitForSeconds(textArgs.duration + finishWaitTime + nextCountUpWait);

        //【４】サブスキル発動
        subSkillWindow.Open();
    }

    /// <summary>
    /// パラメータを飛ばしてトータル値を見せる
    /// </summary>
    public void DispTotal()
    {
        //OurVo→OurSeに向かって飛ばす
        Vector3 ourVoPos =  txtOurVo.transform.position;
        // Both texts tween to Se's x; Se is already there, so its tween acts only as a
        // totalDuration timer whose OnComplete swaps in the total image and particles. The Ac text
        // is not moved.
        Vector3 ourSePos = txtOurSe.transform.position;
        float ourPosRange = ourSePos.x;
        txtOurVo.transform.DOMoveX(ourPosRange, totalDuration);

        txtOurSe.transform.DOMoveX(ourPosRange, totalDuration)
            .OnComplete(
                () =>
                {
                    DispParamOrTotal(false, true, true);
                    // The start positions captured before the tweens are restored, so the stat
                    // texts are back in place if the stat images are shown again.
                    txtOurVo.transform.position = ourVoPos;
                    txtOurSe.transform.position = ourSePos;
                });


        //RivVo→RivSeに向かって飛ばす
        Vector3 rivVoPos = txtRivVo.transform.position;
        Vector3 rivSePos = txtRivSe.transform.position;
        float rivPosRange = rivSePos.x;
        txtRivVo.transform.DOMoveX(rivPosRange, totalDuration);

        txtRivSe.transform.DOMoveX(rivPosRange, totalDuration)
            .OnComplete(
                () =>
                {
                    DispParamOrTotal(false, false, true);
                    txtRivVo.transform.position = rivVoPos;
                    txtRivSe.transform.position = rivSePos;
                });
    }

    /// <summary>
    /// パラメータ画像を見せる、トータル値の画像を見せる
    /// </summary>
    /// <param name="isParam"></param>
    /// <param name="isOur"></param>
    void DispParamOrTotal(bool isParam, bool isOur, bool isDispPar)
    {
        // isParam chooses between the three stat images and the total image for one side; the two
        // sets are always shown opposite to each other.
        if (isOur)
        {
            imgOurVo.gameObject.SetActive(isParam);
            imgOurAc.gameObject.SetActive(isParam);
            imgOurSe.gameObject.SetActive(isParam);
            imgOurTotal.gameObject.SetActive(!isParam);

            if (isDispPar)
            {
                // Deactivating first means the following SetActive(true) is a real enable even if
                // the object was already on, so whatever plays on enable replays.
                ourTotalPar.SetActive(false);
                ourTotalPar.SetActive(true);
            }
        }
        else
        {
            imgRivVo.gameObject.SetActive(isParam);
            imgRivAc.gameObject.SetActive(isParam);
            imgRivSe.gameObject.SetActive(isParam);
            imgRivTotal.gameObject.SetActive(!isParam);

            if (isDispPar)
            {
                rivTotalPar.SetActive(false);
                rivTotalPar.SetActive(true);
            }
        }
    }


    #region
    /// <summary>
    /// パラメータの初期値を入れる
    /// </summary>
    void Init_params()
    {
        // Reads the base stats for each side from shared match data, with sub-keys "1", "2" and
        // "3" for Vo, Ac and Se, then shows them instantly.
        var tdt = Data.TotalDataManager.Instance.TakeData;
        ///とってくるところ

        int apiMatchNum = 1;
        Debug.Log("apiMatchNum:" + apiMatchNum);

        SetParams(oVo: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_Basic", 1.ToString())),
                            oAc: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_Basic", 2.ToString())),
                            oSe: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_Basic", 3.ToString())),
                            rVo: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_Basic", 1.ToString())),
                            rAc: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_Basic", 2.ToString())),
                            rSe: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_Basic", 3.ToString())));

        UpdateParamsTxt(true);
        Debug.Log("【１】最初のパラメータを入れました");
    }

    /// <summary>
    /// 相性からパラメータをかけ合わせる
    /// </summary>
    void Update_Affinity()
    {
        // Reads each side's affinity code, scales that side's stats by it and shows the matching
        // up or down marker.
        var tdt = Data.TotalDataManager.Instance.TakeData;
        ///とってくるところ

        int apiMatchNum = 1;

        // The codes follow the 0 flat, 1 up, 2 down scheme that TimesParams and DispUpDown both
        // switch on.
        int ourUpDown = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyUpDown"));
        int rivalUpDown = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalUpDown"));

        TimesParams(ourUpDown, rivalUpDown);
        DispUpDown(ourUpDown, rivalUpDown);

        Debug.Log("相性によるパラメータ上げ下げを反映しました");
    }

    /// <summary>
    /// 上がった下がったマークを出す
    /// </summary>
    /// <param name="ourRateType"></param>
    /// <param name="rivalRateType"></param>
    void DispUpDown(int ourRateType, int rivalRateType)
    {
        // Code 0, or any value other than 1 or 2, shows no marker for that side.
        switch (ourRateType)
        {
            case 0:
                break;

            case 1:
                ourUpDown.FadeMove(true);
                break;

            case 2:
                ourUpDown.FadeMove(false);
                break;
        }

        switch (rivalRateType)
        {
            case 0:
                break;

            case 1:
                rivalUpDown.FadeMove(true);
                break;

            case 2:
                rivalUpDown.FadeMove(false);
                break;
        }
    }
    /// <summary>
    /// In init mode only the default checkpoint sprite is set; otherwise a particle is restarted
    /// and the sprite cross-fades to the one chosen by rate type and ParamCode. Both modes then
    /// load the checkpoint stats into the fields.
    /// </summary>
    void Update_CheckPoint(bool inInit = false)
    {
        //CheckPointを反映するパターン

        var tdt = Data.TotalDataManager.Instance.TakeData;
        ///とってくるところ

        int apiMatchNum = 1;

        // Rate type 0 uses the flat sprite, and 1 to 3 pick an array; with 1 to 3, ParamCode must
        // be 1 or more because it is used as a one-based index.
        int CPRateTypeCode = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "CheckPointInfo", "CPRateTypeCode"));
        //0がないことを指している
        int paramCode = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "CheckPointInfo", "ParamCode"));

        if (inInit)
        {
            imgCP.sprite = sprCP_default;
        }
        else
        {
            //CPのエフェクトを出す
            DispCpParticle(paramCode - 1);

            // For ParamCode 2 and rate type 2, this uses sprCP_TyouJuushi[1]; rate types outside 0
            // to 3 leave the sprite unchanged.
            switch (CPRateTypeCode)
            {
                case 0:
                    ChangeCPSprite(sprCP_flat);
                    break;

                case 1:
                    //0と1があるので、-1する
                    ChangeCPSprite(sprCP_Juushi[paramCode - 1]);
                    break;

                case 2:
                    ChangeCPSprite(sprCP_TyouJuushi[paramCode - 1]);
                    break;

                case 3:
                    ChangeCPSprite(sprCP_Only[paramCode - 1]);
                    break;
            }

        }

        // These are absolute values that replace whatever the fields held, including the
        // affinity-scaled ones.
        SetParams(oVo: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_CP", 1.ToString())),
                            oAc: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_CP", 2.ToString())),
                            oSe: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_CP", 3.ToString())),
                            rVo: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_CP", 1.ToString())),
                            rAc: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_CP", 2.ToString())),
                            rSe: int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_CP", 3.ToString())));
    }

    /// <summary>
    /// サブスキル演出発動後に、サブスキルを入れる
    /// v-icon-SkillUpを生成する
    /// </summary>
    public void ReflectJudgeSkill()
    {
        // Called from outside once the sub-skill effect ends. It loads the skill stats, sets each
        // total to the sum of its side's three stats and shows all values at once before the total
        // animation.
        var tdt = Data.TotalDataManager.Instance.TakeData;
        int apiMatchNum = 1;

        //動画上の①
        int ourVo1 = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_Skill", "1"));
        int ourAc1 = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_Skill", "2"));
        int ourSe1 = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "MyParam_Skill", "3"));
        int rivVo1 = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_Skill", "1"));
        int rivAc1 = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_Skill", "2"));
        int rivSe1 = int.Parse(tdt.Take("AuditionMatchInfo", apiMatchNum.ToString(), "RivalParam_Skill", "3"));

        SetParams(ourVo1, ourAc1, ourSe1, rivVo1, rivAc1, rivSe1);

        //トータルの動かし方
        int ourTs = ourVo1 + ourAc1 + ourSe1;
        // For example, skill stats 100, 200 and 300 give a total of 600.
        int rivTs = rivVo1 + rivAc1 + rivSe1;
        SetTotalParam(ourTs, rivTs);
        UpdateParamsTxt(true);

        // Both delayed calls ignore the time scale and count from this call, not from each other.
        // With a wait of 1, totalDuration 0.5 and totalWaitTime 1.5, DispTotal starts at 1s and
        // the friend sequence at 1.5s.
        DOVirtual.DelayedCall(wait_ReflectJudgeSkill, () => { DispTotal(); }, true);

        // サブスキル完了までのディレイ後、フレンド出現判定開始
        DOVirtual.DelayedCall(totalDuration + totalWaitTime - 0.5f, () => { StartCoroutine(CheckNextFriend()); }, true);
    }

    // 次のフレンド（サブスキル演出）をチェック
    IEnumerator CheckNextFriend()
    {
        // Plays friend appearances one after another, then the result panel and the extra-win
        // effect, and finally destroys this object, which ends its running coroutines.
        TotalDataTake takeData = TotalDataManager.Instance.TakeData;
        int apiMatchNum = 1;
        PerformFriendCount = int.Parse(takeData.Take("AuditionMatchInfo", apiMatchNum.ToString(), "FriendshipCastCount"));

        int random0to4 = UnityEngine.Random.Range(0, 5);
        PerformFriendCount = random0to4;

        Debug.LogError("この勝負のフレンド出現回数：" + PerformFriendCount);

        // Each appearance fully opens and then closes the friend UI before its values are applied,
        // followed by a fixed one-second gap.
        for (int i = 0; i < PerformFriendCount; ++i)
        {
            // フレンド出現演出開始
            yield return StartCoroutine(aUIfriend.OpenCoroutine());
            // フレンド出現演出終了
            yield return StartCoroutine(aUIfriend.CloseCoroutine());

            //パラメータの反映の実行
            ReflectFriend(i);

            //友情出演　演出と演出の間
            yield return new WaitForSeconds(1f);

            //友情出演回数のカウントアップ
            ++nowFriendNum;
        }

        bool isWin = UnityEngine.Random.Range(0, 2) == 1;
        // The result panel and the extra-win effect run in sequence, each awaited.
        yield return StartCoroutine(WinOrLooseCo(isWin));

        int extraWinType = UnityEngine.Random.Range(0, 4);
        Debug.Log("extraWinType：" + extraWinType);
        yield return StartCoroutine(ExtraWinCo(extraWinType));

        // フレンド演出完了後、削除
        Destroy(gameObject);
        yield return null;
    }

    /// <summary>
    /// 友情出演演出後、パラメータを反映する
    /// </summary>
    /// <param name="frendCount"></param>
    public void ReflectFriend(int frendCount)
    {
        // Sets only our total; the rival total keeps the value from ReflectJudgeSkill because
        // SetTotalParam's rival argument defaults to -1.
        Debug.Log("ReflectFriend() します");
        
        int ourVo = 12345;
        int ourAc = 12345;
        int ourSe =12345;
        Debug.Log("友情出演反映後、ourVo:" + ourVo);
        Debug.Log("友情出演反映後、ourAc:" + ourAc);
        Debug.Log("友情出演反映後、ourSe:" + ourSe);

        int ourTs = ourVo + ourAc + ourSe;
        Debug.Log("友情出演反映後、ourVo:" + ourTs);

        SetTotalParam(ourTs);
        UpdateParamsTxt(true);

    }
    #endregion


    #region CP演出
    /// <summary>
    /// Cross-fades the checkpoint icon by cloning it. SetParent places the clone last among its
    /// siblings, so it draws over imgCP, and false keeps its local layout values.
    /// </summary>
    void ChangeCPSprite(Sprite changeSpr)
    {
        //インスタンスを生成する
        Image instBg = Instantiate(imgCP);
        // The clone becomes a sibling of imgCP, so both sit in the same parent space for the
        // overlapping fade.
        instBg.transform.SetParent(imgCP.transform.parent, false);
        Image instBgImg = instBg.GetComponent<Image>();
        RectTransform rect = instBg.GetComponent<RectTransform>();

        //インスタンスのFadeOut、imgCPのfadeIn
        //FadeInさせる場合は、まず、レイヤーの状況を変えて、
        //後からFadeInさせる
        instBgImg.DOFade(0, 0).OnComplete(
            ()=> {
                // The zero-length fade makes the clone transparent at once; the rest starts in its
                // OnComplete. With cpCrossFadeDuration 1, imgCP fades out over 1s while the clone
                // shrinks to 0.8 in 0.5s, and imgCP then scales to 1.5 over 1s.
                imgCP.DOFade(0f, cpCrossFadeDuration);
                rect.DOScale(0.8f, cpCrossFadeDuration / 2).OnComplete(
                    () => {
                        imgCP.rectTransform.DOScale(1.5f, cpCrossFadeDuration).SetEase(Ease.InOutBack);
                    });
                // FastBeyond360 makes the clone spin a full turn about Y; shortest-path rotation
                // to 360 would not turn at all.
                rect.DORotate(new Vector3(0, 360), cpCrossFadeDuration, RotateMode.FastBeyond360);

                // The new sprite goes on the clone only, so the old sprite stays visible on imgCP
                // while it fades.
                instBgImg.sprite = changeSpr;

                instBgImg.DOFade(1, cpCrossFadeDuration).OnComplete(
                    () => {
                        // Once the clone is fully shown, imgCP takes the same sprite and becomes
                        // opaque at once, so the swap under the clone cannot be seen.
                        imgCP.sprite = changeSpr;
                        rect.DOScale(2f, cpCrossFadeDuration).SetEase(Ease.InOutBack);
                        imgCP.DOFade(1f, 0).OnComplete(
                            () => {
                                Destroy(instBg);
                                imgCP.rectTransform.DOScale(1f, cpCrossFadeDuration).SetEase(Ease.InOutBack);
                            }); 
                    });
            });

    }

    /// <summary>
    /// typeNum 0, 1 and 2 restart the juushi, tyouJuushi and only particles; any other value shows
    /// none.
    /// </summary>
    void DispCpParticle(int typeNum)
    {
        switch (typeNum)
        {
            case 0:
                par_juushi.SetActive(false);
                par_juushi.SetActive(true);

                break;
            case 1:
                
                par_tyouJuushi.SetActive(false);
                par_tyouJuushi.SetActive(true);
                break;
            case 2:
                
                par_only.SetActive(false);
                par_only.SetActive(true);
                break;
        }
    }
    #endregion

    #region 勝負勝敗/ダイアログ・
    /// <summary>
    /// Opening the container and then the win or lose panel are awaited. The curtain, image and
    /// talk frame are started without waiting, so they run together and overlap the CloseCoroutine
    /// that follows.
    /// </summary>
    IEnumerator WinOrLooseCo(bool isWin)
    {
        //AudtionWinOrLoose常駐型Prefabの登場
        yield return StartCoroutine(aUIwinOrLose.OpenCoroutine());

        //勝利バージョン
        if (isWin)
        {
            //勝利演出のパネルを出す
            yield return StartCoroutine(win_parent.OpenCoroutine());

            //勝った人のカットイン絵を、大写しで出す
            win_serif.text = "キャラのセリフきゃらのせりふきゃらのせりふきゃらのせりふ。。";
            // These three opens are not yielded, so they start in the same frame.
            StartCoroutine(win_curtain.OpenCoroutine());
            StartCoroutine(win_winImg.OpenCoroutine());
            StartCoroutine(win_talkFrame.OpenCoroutine());
        }
        //敗北バージョン
        else
        {
            //敗北演出のパネルを出す
            yield return StartCoroutine(loose_parent.OpenCoroutine());

            //勝った人のカットイン絵を、大写しで出す
            loose_serif.text = "キャラのセリフきゃらのせりふきゃらのせりふきゃらのせりふ。。";
            StartCoroutine(loose_curtain.OpenCoroutine());
            StartCoroutine(loose_winImg.OpenCoroutine());
            StartCoroutine(loose_talkFrame.OpenCoroutine());
        }

        // The close runs right after the panel opened, not after the curtain, image and talk frame
        // finish.
        yield return StartCoroutine(aUIwinOrLose.CloseCoroutine());
        yield return null;

    }
    #endregion

    #region ExtraWin演出
    /// <summary>
    /// Hides every extra-win element first, so nothing left from an earlier run shows, then opens
    /// the one set matching extraWinType.
    /// </summary>
    IEnumerator ExtraWinCo(int extraWinType)
    {
        Debug.Log("ExtraWinCo１");
        //とりあえず全部の画像を切る
        extraWin_parent.gameObject.SetActive(false);
        // These elements are hidden with SetActive(false), not closed through S3UIChild, so no
        // close animation plays.
        extraWin_curtain.gameObject.SetActive(false);

        exFrame.gameObject.SetActive(false);
        faFrame.gameObject.SetActive(false);
        brFrame.gameObject.SetActive(false);

        excellent.gameObject.SetActive(false);
        fantastic.gameObject.SetActive(false);
        brilliant.gameObject.SetActive(false);

        for (int i = 0; i < exSquares.Length; ++i)
        {
            exSquares[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < faSquares.Length; ++i)
        {
            faSquares[i].gameObject.SetActive(false);
        }

        brBg.gameObject.SetActive(false);

        Debug.Log("ExtraWinCo２");
        //演出に入る

        if (extraWinType != 0)
        {
            Debug.Log("ExtraWinCo３");
            // The parent and curtain open only for types 1 to 3; type 0 goes straight to the
            // closing step.
            yield return StartCoroutine(extraWin_parent.OpenCoroutine());
            StartCoroutine(extraWin_curtain.OpenCoroutine());
        }

        Debug.Log("ExtraWinC４");

        // Type 1 plays excellent with spinning squares, 2 plays fantastic with its squares, 3
        // plays brilliant with its background; the opens inside each case are not awaited.
        switch (extraWinType)
        {
            case 0:
                //特大演出はなし
                break;

            //特大演出あり
            case 1:
                //エクセレント
                Debug.Log("ExtraWinType_１");

                StartCoroutine(exFrame.OpenCoroutine());
                StartCoroutine(excellent.OpenCoroutine());

                // Every square is activated and given its own endless spin.
                for (int i = 0; i < exSquares.Length; ++i)
                {
                    RotationRect(exSquares[i]);
                }
                break;

            case 2:
                //ファンタスティック 
                Debug.Log("ExtraWinType_2");
                StartCoroutine(faFrame.OpenCoroutine());
                StartCoroutine(fantastic.OpenCoroutine());

                for (int i = 0; i < faSquares.Length; ++i)
                {
                    RotationRect(faSquares[i]);
                }
                break;

            case 3:
                //ブリリアント
                Debug.Log("ExtraWinType_3");
                StartCoroutine(brFrame.OpenCoroutine());
                StartCoroutine(brilliant.OpenCoroutine());
                StartCoroutine(brBg.OpenCoroutine());
                break;

            // Values outside 0 to 3 are logged and nothing more plays.
            default:
                Debug.LogError("異常な値:" + extraWinType);
                break;
        }
        Debug.Log("ExtraWinCo５");
        // The parent is closed for every type, including 0, where it was never opened.
        yield return StartCoroutine(extraWin_parent.CloseCoroutine());
        yield return null;

    }

    /// <summary>
    /// 角度指定して、RectTransformをくるくるくるくる回して、うろちょろさせる
    /// </summary>
    void RotationRect(RectTransform rect)
    {
        // Null array entries are skipped, so gaps in exSquares or faSquares do nothing.
        if (rect == null)
        {
            return;
        }

        // The square must be active for the tween to be visible, since ExtraWinCo deactivated it.
        rect.gameObject.SetActive(true);

        // Each square gets a random time per full turn between 0.3 and 0.5 seconds, so squares
        // spin at different speeds. An infinite Incremental loop keeps adding 360 degrees, and a
        // linear ease keeps the speed steady.
        float waitNum = UnityEngine.Random.Range(0.3f, 0.5f);

        //回転
        rect.DOLocalRotate(effectVec3, waitNum, RotateMode.FastBeyond360)
            .SetLoops(-1, LoopType.Incremental)
            .SetEase(Ease.Linear);
    }
    #endregion


    /// <summary>
    /// Plays an extra-win effect on its own, outside the battle sequence, and leaves this object in
    /// place afterwards.
    /// </summary>
    public void DebugExtraWin()
    {
        int extraWinType = UnityEngine.Random.Range(0, 4);

        StartCoroutine(ExtraWinCo(extraWinType));
    }

    /// <summary>
    /// Public teardown that removes the whole prefab instance, for callers that end the battle
    /// outside CheckNextFriend.
    /// </summary>
    public void DestroyThis()
    {
        Debug.Log("このAuditionButtlesPrefab は終わった 削除");
        Destroy(gameObject);
    }
}
