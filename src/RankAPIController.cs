/*
 * Fills each Rank panel with the player's rank, experience bar, currency totals and two stamina
 * gauges read from the shared TotalDataTake store. It also switches on Fever and Happy markers,
 * then runs per-second countdowns to the next stamina recovery. Start fetches the store and
 * creates two DataTimer instances, and SetAllRank runs SetRank for each panel in turn. Each
 * SetRank ends by starting GetTimer, which diffs the stored current time against each league's
 * next-recovery time and hands the remaining seconds to a self-restarting TimeCounter. GetTimer
 * reads the stamina and time fields that SetRank stores, so SetRank must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Data;
using UnityEngine;
using UnityEngine.UI;

public class RankAPIController : MonoBehaviour
{
    /// <summary>
    /// Panels are updated in lockstep. Every entry must be assigned and contain the child paths
    /// used below, or Find returns null and the following GetComponent call throws.
    /// </summary>
    public GameObject[] Rank = new GameObject[4];
    public GameObject EtudeButton;
    public GameObject FeverCount1;
    public GameObject HappyCount1;
    public GameObject FeverCount2;
    public GameObject HappyCount2;

    /// <summary>
    /// Child path of the first gauge's countdown label. It is serialized, so an inspector value
    /// replaces this default.
    /// </summary>
    [SerializeField] private string Stamina1 = "EStamina/Time/Text";
    [SerializeField] private string Stamina2 = "AStamina/Time/Text";
    /// <summary>
    /// Paths to the first gauge's count label and slider, which BarDisplay resolves under each
    /// panel.
    /// </summary>
    private string StaminaText1 = "EStamina/Text";
    private string StaminaBar1 = "EStamina/Slider";
    private string StaminaText2 = "AStamina/Text";
    private string staminaBar2 = "AStamina/Slider";
    /// <summary>
    /// Recovery periods in minutes. They are also passed to TimeCounter as its type tag, so the two
    /// must differ for TimeCounter to tell the gauges apart.
    /// </summary>
    private int ResetTime1 = 5;
    private int ResetTime2 = 30;
    private int G1RemainTime;
    private int G2RemainTime;
    private int Minute1;
    private int Second1;
    private int Minute2;
    private int Second2;
    /// <summary>
    /// Stamina values cached by SetRank, which GetTimer passes as TimeCounter's starting counts.
    /// </summary>
    private int CurrentStmina1;
    private int CurrentStmina2;
    private int TotalStamina1;
    private int TotalStamina2;
    private int Money3Paid;
    private int Money3Free;
    private int Money1No;
    private int FeverIndex;
    private int HappyIndex;
    private string FeverEnd;
    private string HappyEnd;
    /// <summary>
    /// Time strings from the store; GetTimer diffs NowTime against each recovery time.
    /// </summary>
    private string NowTime;
    private string G1Recovery;
    private string G2Recovery;
    private GameObject RankObjec;
    private GameObject SliderObject;
    private GameObject SliderText;
    private GameObject Money1Object;
    private GameObject Money2Object;
    private TotalDataTake TakeData;
    /// <summary>
    /// One DataTimer per gauge, so each keeps its own diff result.
    /// </summary>
    private DataTimer Timer1;
    private DataTimer Timer2;

    // Start is called before the first frame update
    void Start()
    {
        TakeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        Timer1 = new DataTimer();
        Timer2 = new DataTimer();
        StartCoroutine(SetAllRank());
    }

    public IEnumerator SetAllRank()
    {
        // Delays the first read by one second of scaled time. The panels are then filled one after
        // another, with each SetRank finishing before the next starts.
        yield return new WaitForSeconds(1);
        // PlayerBasicInfoで、プレイヤー自身の王冠とSliderの数値を設定
        for (int i = 0; i < Rank.Length; i++)
        {
            yield return StartCoroutine(SetRank(i));
        }
    }
    public IEnumerator SetRank(int Index)
    {
        // 王冠の設定
        var data = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        var text = data.ToString();
        Rank[Index].transform.Find("Main/Rank/Text").GetComponent<Text>().text = text;
        // Yielding a plain value pauses the coroutine until the next frame, so each step of this
        // method lands on its own frame.
        yield return text;

        // Sliderの横の数値の設定
        text = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus").ToString();
        Rank[Index].transform.Find("Main/Slider/Text").GetComponent<Text>().text = text;
        yield return text;

        // Sliderの設定
        var num = (float)TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
        Rank[Index].transform.Find("Main/Slider").GetComponent<Slider>().value = num;
        yield return num;

        // お金の設定
        yield return Money3Paid = TakeData.TakeInt("PlayerBasicInfo", "Money3Paid");
        yield return Money3Free = TakeData.TakeInt("PlayerBasicInfo", "Money3Free");
        yield return Money1No = TakeData.TakeInt("PlayerBasicInfo", "Money1");


        // The Money1 label shows free plus paid Money3, and the Money2 label shows Money1; for
        // example, 120 free and 30 paid display as 150.
        Rank[Index].transform.Find("Money1").GetComponentInChildren<Text>().text = (Money3Free + Money3Paid).ToString();
        Rank[Index].transform.Find("Money2").GetComponentInChildren<Text>().text = Money1No.ToString();

        // 体力の設定
        // Eリーグの体力の設定
        yield return CurrentStmina1 = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");
        yield return TotalStamina1 = TakeData.TakeInt("PlayerGameInfo", "G1StaminaMax");
        // The count label reads current over max, such as 7/12. The slider below takes a separate
        // stored status value rather than this ratio.
        text = CurrentStmina1 + "/" + TotalStamina1;
        Rank[Index].transform.Find("EStamina/Text").GetComponent<Text>().text = text;
        yield return text;

        num = (float)TakeData.TakeInt("PlayerGameInfo", "G1StaminaStatus");
        Rank[Index].transform.Find("EStamina/Slider").GetComponent<Slider>().value = num;
        yield return num;

        // Aリーグの体力の設定
        yield return CurrentStmina2 = TakeData.TakeInt("PlayerGameInfo", "G2Stamina");
        yield return TotalStamina2 = TakeData.TakeInt("PlayerGameInfo", "G2StaminaMax");
        text = CurrentStmina2 + "/" + TotalStamina2;
        Rank[Index].transform.Find("AStamina/Text").GetComponent<Text>().text = text;
        yield return text;


        num = (float)TakeData.TakeInt("PlayerGameInfo", "G2StaminaStatus");
        Rank[Index].transform.Find("AStamina/Slider").GetComponent<Slider>().value = num;
        yield return num;

        // Fever and Happy status 0 shows nothing, 1 turns on the marker and both counters, and 2
        // also turns on the "2" and "Very" children. Other values change nothing, and nothing here
        // switches objects off.
        yield return FeverIndex = TakeData.TakeInt("PlayerGameInfo", "G1FeverStatus");
        yield return HappyIndex = TakeData.TakeInt("PlayerGameInfo", "G1HappyStatus");
        yield return FeverEnd = TakeData.Take("PlayerGameInfo", "G1FeverEndTime");
        yield return HappyEnd = TakeData.Take("PlayerGameInfo", "G1HappyEndTime");
        Debug.Log("FeverEnd is :*****" + FeverEnd);
        Debug.Log("HappyEnd is :*****" + HappyEnd);


        yield return NowTime = TakeData.Take("PlayerBasicInfo", "NowTime");
        yield return G1Recovery = TakeData.Take("PlayerGameInfo", "G1NextRecoveryTime");
        yield return G2Recovery = TakeData.Take("PlayerGameInfo", "G2NextRecoveryTime");
        Debug.Log("NowTime is ************: " + NowTime);
        Debug.Log("G1Recovery is ************: " + G1Recovery);
        Debug.Log("G2Recovery is ************: " + G2Recovery);
        // Feverの表示
        if (FeverIndex == 0)
        {
            Debug.Log("There is no Fever!");
        }
        else if (FeverIndex == 1)
        {
            EtudeButton.transform.Find("Fever").gameObject.SetActive(true);
            FeverCount1.SetActive(true);
            FeverCount2.SetActive(true);
        }
        else if (FeverIndex == 2)
        {
            EtudeButton.transform.Find("Fever").gameObject.SetActive(true);
            EtudeButton.transform.Find("Fever/2").gameObject.SetActive(true);
            FeverCount1.SetActive(true);
            FeverCount2.SetActive(true);
            FeverCount1.transform.Find("Very").gameObject.SetActive(true);
            FeverCount2.transform.Find("Very").gameObject.SetActive(true);
        }
        // Happyの表示
        if (HappyIndex == 0)
        {
            Debug.Log("There is no Happy!");
        }
        else if (HappyIndex == 1)
        {
            EtudeButton.transform.Find("Happy").gameObject.SetActive(true);
            HappyCount1.SetActive(true);
            HappyCount2.SetActive(true);
        }
        else if (HappyIndex == 2)
        {
            EtudeButton.transform.Find("Happy").gameObject.SetActive(true);
            EtudeButton.transform.Find("Happy/2").gameObject.SetActive(true);
            HappyCount1.SetActive(true);
            HappyCount2.SetActive(true);
            HappyCount1.transform.Find("Very").gameObject.SetActive(true);
            HappyCount2.transform.Find("Very").gameObject.SetActive(true);
        }

        // Started at the end of every SetRank call, so it runs once per panel processed.
        StartCoroutine(GetTimer());
    }

    public IEnumerator TimeCounter(int Minute, int Second, string Stamina,
        string StaminaText, string StaminaBar, int CurrentStamina, int TotalStamina, int type)
    {
        // Advances one second per call and restarts itself with the updated arguments, so the
        // countdown state lives only in the parameters and never stops. Seconds count down first,
        // then a minute is borrowed with seconds set to 59, so 3:00 becomes 2:59.
        yield return new WaitForSeconds(1);
        if (Second > 0)
        {
            Second--;
            TimeDisplay(Minute, Second, Stamina);
        }
        else if (Minute > 0)
        {
            Minute--;

            Second = 59;
            TimeDisplay(Minute, Second, Stamina);
            if (Minute < 1)
            {
            }
        }
        else if (CurrentStamina < TotalStamina)
        {
            if (type == ResetTime1)
            {
                // Type 5 restarts at 4:59, so with the reset tick the cycle lasts 300 seconds; for
                // example, 3/10 becomes 4/10 and the bar becomes 40. The reset tick leaves the
                // label at its previous 0:0.
                Minute = ResetTime1 - 1;
                Second = 59;
                CurrentStamina++;
                BarDisplay(StaminaText, StaminaBar, CurrentStamina, TotalStamina);
            }
            else if (type == ResetTime2)
            {
                // Type 30 sets minute 30 with seconds left at 0, so the next tick borrows a minute
                // and shows 29:59.
                Minute = ResetTime2;
                CurrentStamina++;
                BarDisplay(StaminaText, StaminaBar, CurrentStamina, TotalStamina);
            }
            else
            {
                Debug.Log("Type Number is not Correct!!!!");
            }
        }

        StartCoroutine(TimeCounter(Minute, Second, Stamina, StaminaText, StaminaBar, CurrentStamina, TotalStamina, type));
    }

    public void TimeDisplay(int Minute, int Second, string Stamina)
    {
        // Negative inputs show as 0. Fields are not zero-padded, so 4 minutes 5 seconds shows as
        // 4:5.
        Second = Mathf.Max(Second, 0);
        Minute = Mathf.Max(Minute, 0);
        for (int i = 0; i < Rank.Length; i++)
        {
            Rank[i].transform.Find(Stamina).GetComponent<Text>().text = Minute.ToString() + ":" + Second.ToString();
        }
    }

    public void BarDisplay(string StaminaText, string StaminaBar, int CurrentStamina, int TotalStamina)
    {
        for (int i = 0; i < Rank.Length; i++)
        {
            Rank[i].transform.Find(StaminaText).GetComponent<Text>().text = CurrentStamina + "/" + TotalStamina;
            // The integer percentage truncates, so 7 of 12 gives 700/12 = 58. A TotalStamina of 0
            // throws DivideByZeroException.
            Rank[i].transform.Find(StaminaBar).GetComponent<Slider>().value = 100 * CurrentStamina / TotalStamina;

        }
    }

    public IEnumerator GetTimer()
    {
        // State 0 is the only result that starts a countdown. State 4 is only logged, and any
        // other state leaves this gauge without a timer.
        Timer1.DiffString(NowTime, G1Recovery);
        if (Timer1.GetDiffResultStateInteger() == 4)
        {
            Debug.Log(" S1 > S2");
        }
        else if (Timer1.GetDiffResultStateInteger() == 0)
        {
            // The remaining time is split as seconds, so 185 gives 3 minutes 5 seconds. It is
            // shown at once, before the countdown's first tick.
            yield return G1RemainTime = Timer1.GetDiffResultTime();
            Debug.Log("G1RemainTime is ****************: " + G1RemainTime);
            Minute1 = G1RemainTime / 60;
            Second1 = G1RemainTime % 60;
            TimeDisplay(Minute1, Second1, Stamina1);
            StartCoroutine(TimeCounter(Minute1, Second1, Stamina1, StaminaText1, StaminaBar1, CurrentStmina1, TotalStamina1, ResetTime1));
        }
        Debug.Log("Timer.GetDiffResultState() **************: " + Timer1.GetDiffResultStateInteger());

        Timer2.DiffString(NowTime, G2Recovery);
        if (Timer2.GetDiffResultStateInteger() == 4)
        {
            Debug.Log(" S1 > S2");
        }
        // Uses if rather than else if, which behaves the same because states 4 and 0 are
        // exclusive.
        if (Timer2.GetDiffResultStateInteger() == 0)
        {
            yield return G2RemainTime = Timer2.GetDiffResultTime();
            Debug.Log("G2RemainTime is ****************: " + G2RemainTime);
            Minute2 = G2RemainTime / 60;
            Second2 = G2RemainTime % 60;
            TimeDisplay(Minute2, Second2, Stamina2);
            StartCoroutine(TimeCounter(Minute2, Second2, Stamina2, StaminaText2, staminaBar2, CurrentStmina2, TotalStamina2, ResetTime2));
        }
        Debug.Log("Timer.GetDiffResultState() **************: " + Timer2.GetDiffResultStateInteger());

    }
}
