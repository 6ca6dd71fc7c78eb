/*
 * Fills each panel in Rank with the player's rank, currency and two stamina gauges, then runs a
 * per-second countdown for each gauge's next stamina recovery. Start gets the shared data store,
 * the home API client and two timers, then SetAllRank waits for the API call and runs SetRank on
 * one panel at a time. Each SetRank call reads the same values from TakeData, writes them into its
 * panel, keeps the stamina and time values in fields and starts GetTimer. GetTimer compares the
 * server time with each recovery time and, when the diff state is 0, starts a TimeCounter chain
 * that restarts itself every second and writes to every panel.
 */
using System.Collections.Generic;
using System.Collections;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HomePlayerController : MonoBehaviour {

	/// <summary>
	/// Child paths, under each Rank panel, of the countdown Text for the first and second gauge;
	/// TimeDisplay finds them with transform.Find.
	/// </summary>
	[SerializeField]

	private string Stamina1 = "EStamina/Time/Text";
	[SerializeField]
	private string Stamina2 = "AStamina/Time/Text";
    /// <summary>
    /// Paths of each gauge's count text and slider, passed through TimeCounter into BarDisplay.
    /// </summary>
    private string StaminaText1 = "EStamina/Text";
    private string StaminaBar1 = "EStamina/Slider";
    private string StaminaText2 = "AStamina/Text";
    private string staminaBar2 = "AStamina/Slider";

	/// <summary>
	/// Minutes per stamina point for each gauge; TimeCounter also compares its type argument with
	/// these values to pick the reset branch, so the two must differ.
	/// </summary>
	private int ResetTime1 = 5;
    private int ResetTime2 = 30;

    /// <summary>
    /// Panels written by SetRank, TimeDisplay and BarDisplay; a null entry throws when its
    /// transform is used.
    /// </summary>
    public GameObject[] Rank = new GameObject[4];

	/// <summary>
	/// Currency values from the most recent SetRank call.
	/// </summary>
	public int Money3Paid;
	public int Money3Free;
	public int Money1No;

	/// <summary>
	/// Raw time strings from the data store; GetTimer gives them to DataTimer.DiffString to get
	/// remaining seconds.
	/// </summary>
	private string NowTime;
	private string G1Recovery;
	private string G2Recovery;

	/// <summary>
	/// Seconds until the next recovery, split into the Minute and Second fields below.
	/// </summary>
	private int G1RemainTime;
    private int G2RemainTime;

    private int Minute1;
	private int Second1;

    private int Minute2;
    private int Second2;

    /// <summary>
    /// Stamina counts cached by SetRank so GetTimer can seed TimeCounter with them.
    /// </summary>
    private int CurrentStmina1;
	private int CurrentStmina2;
	private int TotalStamina1;
	private int TotalStamina2;

	private Data.TotalDataTake TakeData;
	private Data.DataTimer Timer1;
    private Data.DataTimer Timer2;
    private Network.HomeAPI HomeAPI;

    /// <summary>
    /// TakeData must be set before SetAllRank starts, because every SetRank step reads from it.
    /// </summary>
    void Start () {

        TakeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        HomeAPI = new Network.HomeAPI(this);
        Timer1 = new Data.DataTimer();
        Timer2 = new Data.DataTimer();
        StartCoroutine(SetAllRank());
	}

	/// <summary>
	/// Waits for the API coroutine to finish before any value is read, then fills panels in order,
	/// each SetRank finishing before the next starts.
	/// </summary>
	public IEnumerator SetAllRank(){

        //Call API first
        yield return StartCoroutine(HomeAPI.CallAPIProcess(0));
        //Set Rank Info for All players
        for ( int i = 0; i<Rank.Length; i++ ){   yield return StartCoroutine(SetRank(i));  }
	}
	/// <summary>
	/// Each yield of a plain value pauses for one frame, so a panel is filled over many frames, one
	/// read-and-write step per frame.
	/// </summary>
	public IEnumerator SetRank(int Index){
		
        //Common variable taken from total Data
        int TextTaker;
		string DisplayText;
		float SliderFill;

        // Set OnPlayer Rank Info.
        // 設售主マの段位を設定する。
            TextTaker = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
		    DisplayText = TextTaker.ToString();
		    Rank[Index].transform.Find("Main/Rank/Text").GetComponent<Text>().text = DisplayText;
		    yield return DisplayText;

            TextTaker = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
		    DisplayText = TextTaker.ToString();
		    Rank[Index].transform.Find("Main/Slider/Text").GetComponent<Text>().text = DisplayText;
		    yield return DisplayText;

            // The slider gets the same RankExpStatus number shown in the text, as a float.
            SliderFill = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
		    Rank[Index].transform.Find("Main/Slider").GetComponent<Slider>().value = SliderFill;
		    yield return SliderFill;

        // Store Mas Info For Scrolling.
        // スクロールするため、各播住マの情報を保存しておく。
            Money3Paid = TakeData.TakeInt("PlayerBasicInfo", "Money3Paid");
		    yield return Money3Paid;
		    Money3Free = TakeData.TakeInt("PlayerBasicInfo", "Money3Free");
		    yield return Money3Free;
		    Money1No = TakeData.TakeInt("PlayerBasicInfo", "Money1");
		    yield return Money1No;

		    // Money1 shows paid plus free Money3, Money2 shows Money1; e.g. 30 paid and 20 free
		    // show 50.
		    Rank[Index].transform.Find("Money1").GetComponentInChildren<Text>().text = (Money3Paid + Money3Free).ToString();
		    Rank[Index].transform.Find("Money2").GetComponentInChildren<Text>().text = Money1No.ToString();

        //Current Stamina 
            CurrentStmina1 = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");
		    yield return CurrentStmina1;

		    TotalStamina1 = TakeData.TakeInt("PlayerGameInfo", "G1StaminaMax");
		    yield return TotalStamina1;

		    // Count text such as "12/50" for 12 of 50 stamina.
		    DisplayText = CurrentStmina1 + "/" + TotalStamina1;
		    Rank[Index].transform.Find("EStamina/Text").GetComponent<Text>().text = DisplayText;
		    yield return DisplayText;

            SliderFill = TakeData.TakeInt("PlayerGameInfo", "G1StaminaStatus");
		    Rank[Index].transform.Find("EStamina/Slider").GetComponent<Slider>().value = SliderFill;
		    yield return SliderFill;

            CurrentStmina2 = TakeData.TakeInt("PlayerGameInfo", "G2Stamina");
            yield return CurrentStmina2;

            TotalStamina2 = TakeData.TakeInt("PlayerGameInfo", "G2StaminaMax");
            yield return TotalStamina2;

            DisplayText = CurrentStmina2 + "/" + TotalStamina2;
            Rank[Index].transform.Find("AStamina/Text").GetComponent<Text>().text = DisplayText;
            yield return DisplayText;

            SliderFill = TakeData.TakeInt("PlayerGameInfo", "G2StaminaStatus");
            Rank[Index].transform.Find("AStamina/Slider").GetComponent<Slider>().value = SliderFill;
            yield return SliderFill;


        //Store Time
        NowTime = DisplayText = TakeData.Take("PlayerBasicInfo", "NowTime");
		yield return DisplayText;

		G1Recovery = DisplayText = TakeData.Take("PlayerGameInfo", "G1NextRecoveryTime");
		yield return DisplayText;


        G2Recovery = DisplayText = TakeData.Take("PlayerGameInfo", "G2NextRecoveryTime");
        yield return DisplayText;

        Debug.Log("NowTime is ************: " + NowTime);
        Debug.Log("G1Recovery is ************: " + G1Recovery);
        Debug.Log("G2Recovery is ************: " + G2Recovery);

        // Not waited on, and started once per SetRank call, so once per panel.
        StartCoroutine(GetTimer());
	}
	
	/// <summary>
	/// Waits one second, steps the countdown, then starts a new copy of itself with the new values,
	/// so its state lives only in parameters. When time is 0:00 and stamina is full, nothing
	/// changes and it keeps restarting every second.
	/// </summary>
	public IEnumerator TimeCounter(int Minute, int Second, string Stamina, string StaminaText, string StaminaBar, int CurrentStamina, int TotalStamina, int type) {

		yield return new WaitForSeconds(1);

		// Example: 2:00 becomes 1:59 through the Minute branch, then 1:58 through this one.
		if (Second > 0){
            // 1秒減らして単に表示するだけ
            Second -= 1 ;
			TimeDisplay(Minute, Second, Stamina);
		}
		
		else if (Minute > 0){
			// 1秒減って0の時、表示を変える処理（Second１秒減る処理の代わり）
			Minute -= 1;
			Second = 59;
			TimeDisplay(Minute, Second, Stamina);
		}
		
		else if (CurrentStamina < TotalStamina){
			// Minute & Second が0秒のとき
            // Staminaゲージ１つ分増やして、ゲージと時間を最初からカウントされるように設定
            if(type == ResetTime1)
            {
                // The reset tick does not redraw, so the text stays at 0:00 and next shows 4:58;
                // from this reset to the next is 300 ticks.
                Minute = ResetTime1 - 1;
                Second = 59;
                CurrentStamina += 1;
                BarDisplay(StaminaText, StaminaBar, CurrentStamina, TotalStamina);
            }
            else if (type == ResetTime2)
            {
                // Second is left at 0, so 30:00 shows 29:59 one tick later and the next reset
                // comes 1801 ticks after this one.
                Minute = ResetTime2;
                CurrentStamina += 1;
                BarDisplay(StaminaText, StaminaBar, CurrentStamina, TotalStamina);
            }
            else
            {
                // No stamina is added, so the countdown stays at 0:00 while the chain keeps
                // running.
                Debug.Log("Type Number is not Correct!!!!");
            }
		}
		StartCoroutine(TimeCounter(Minute, Second, Stamina, StaminaText, StaminaBar, CurrentStamina, TotalStamina,type));
	}
	
	/// <summary>
	/// Negatives are clamped to 0 and seconds are not zero-padded, so 4 minutes 5 seconds shows
	/// "4:5"; the same text goes to every panel.
	/// </summary>
	public void TimeDisplay(int Minute, int Second, string Stamina) {

		Second = Mathf.Max(Second, 0);
		Minute = Mathf.Max(Minute, 0);
		
		for (int i = 0; i < Rank.Length; i++) {
			Rank[i].transform.Find(Stamina).GetComponent<Text>().text = Minute.ToString()+":"+Second.ToString();
		}
	}
	
	public void BarDisplay(string StaminaText,string StaminaBar ,int CurrentStamina, int TotalStamina) {
		for (int i = 0; i < Rank.Length; i++) {
			Rank[i].transform.Find(StaminaText).GetComponent<Text>().text = CurrentStamina.ToString()+ "/"+ TotalStamina.ToString();
            // Integer percent: 7 of 20 gives 35; a TotalStamina of 0 throws DivideByZeroException.
            Rank[i].transform.Find(StaminaBar).GetComponent<Slider>().value = 100 * CurrentStamina / TotalStamina;
		}
	}

	/// <summary>
	/// State 4 is only logged; only state 0 starts a countdown, and the two gauges are handled one
	/// after the other.
	/// </summary>
	public IEnumerator GetTimer(){

		Timer1.DiffString (NowTime, G1Recovery);
		if (Timer1.GetDiffResultStateInteger() == 4)
		{
			Debug.Log(" S1 > S2");
		}
		else if(Timer1.GetDiffResultStateInteger() == 0)
		{
			// Example: 275 seconds gives 4 minutes and 35 seconds.
			G1RemainTime = Timer1.GetDiffResultTime();
			yield return G1RemainTime;
            Debug.Log("G1RemainTime is ****************: " + G1RemainTime);

            Minute1 = G1RemainTime / 60;
		    Second1 = G1RemainTime % 60;

		    TimeDisplay(Minute1, Second1, Stamina1);
            // ResetTime1 as type selects the five-minute reset branch in TimeCounter.
            StartCoroutine (TimeCounter(Minute1, Second1, Stamina1, StaminaText1, StaminaBar1, CurrentStmina1, TotalStamina1,ResetTime1));
		}
        Debug.Log("Timer.GetDiffResultState() **************: " + Timer1.GetDiffResultStateInteger());

        Timer2.DiffString(NowTime, G2Recovery);
        if (Timer2.GetDiffResultStateInteger() == 4)
        {
            Debug.Log(" S1 > S2");
        }
        if (Timer2.GetDiffResultStateInteger() == 0)
        {
            G2RemainTime = Timer2.GetDiffResultTime();
            yield return G2RemainTime;
            Debug.Log("G2RemainTime is ****************: " + G2RemainTime);

            Minute2 = G2RemainTime / 60;
            Second2 = G2RemainTime % 60;

            TimeDisplay(Minute2, Second2, Stamina2);
            // ResetTime2 as type selects the thirty-minute reset branch.
            StartCoroutine(TimeCounter(Minute2, Second2, Stamina2, StaminaText2, staminaBar2, CurrentStmina2, TotalStamina2, ResetTime2));
        }
        Debug.Log("Timer.GetDiffResultState() **************: " + Timer2.GetDiffResultStateInteger());


    }
}
