/*
 * Drives a player status header: it reads rank, experience, currencies and two stamina pools (IP
 * and AP) from the shared TotalDataTake store, writes them into named child objects of the one
 * Rank object, and then counts the stamina recovery timers down once per second. The refresh entry
 * points optionally call the player API first, then run GetRankData, SetRank and GetTimer in that
 * order, and start the ViewNowStamina loop only if it is not already running. SetImproBonusBefore
 * and GetImproBonus form a pair: the first stores pre-event rank, exp status and gold in the temp
 * fields, and the second shows those values and animates up to the fresh ones.
 */
using Data;
using LitJson;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerRankController : MonoBehaviour
{

    /// <summary>
    /// Only element 0 is ever read; every UI lookup in this class is a path under that object.
    /// </summary>
    [Header("※PlayerRankControllerはroot層のCanvasでセットしてください。")] [SerializeField] [Header("※RANKは1個のみセットしてください。")] public GameObject[] Rank = new GameObject[1];
    private GameObject NowRank;
    private GameObject NowRankData;

    private PlayerRank UserRank;
    private System.DateTime NowTime;
    private System.DateTime IPRecovery;
    private System.DateTime APRecovery;

    /// <summary>
    /// Minutes the IP countdown restarts from after one point of recovery, so a timer that reaches
    /// 0:00 shows 03:00 next.
    /// </summary>
    private const int IPRESETTIME = 3;              //IPReset This number is minute
    private const int APRESETTIME = 30;             //APReset This number is minute 
    private static string ESTAMINATIME = "EStamina/Time/Text";       //IP time component name
    private static string ASTAMINATIME = "AStamina/Time/Text";       //AP time component name
    private static string ESTAMINATEXTTOTAL = "EStamina/Text";       //IPNow TotalStaminaShow
    private static string ESTAMINATEXTNOW = "EStamina/TextNow";      //IPNow NowStaminaShow
    private static string ESTAMINABAR = "EStamina/Slider";           //IPNow Bar
    private static string ASTAMINATEXTTOTAL = "AStamina/Text";       //APNow TotalStaminaShow
    private static string ASTAMINATEXTNOW = "AStamina/TextNow";      //APNow NowStaminaShow
    private static string ASTAMINABAR = "AStamina/Slider";           //APNow Bar
    private static string EANOTHER = "EStamina/Time/Another";        //IPOdd
    private static string AANOTHER = "AStamina/Time/Another";        //APOdd
    /// <summary>
    /// Selector values for TimeDisplayByType and StaminaDisplayByType; any other number matches no
    /// case and updates nothing.
    /// </summary>
    private const int IP = 1;
    private const int AP = 2;

    /// <summary>
    /// Remaining time to the next recovery, split into minutes and seconds; GetTimer seeds these
    /// and TimeCounter decrements them each second.
    /// </summary>
    private int IPMinute;
    private int IPSecond;
    private int APMinute;
    private int APSecond;

    private TotalDataTake TakeData;
    /// <summary>
    /// True while a ViewNowStamina loop is running; it guards against a second loop starting on
    /// each refresh.
    /// </summary>
    private bool IsUpdateNow = false;
    /// <summary>
    /// Both flags start true, so the Another objects stay hidden until GetTimer finds a pool below
    /// its maximum.
    /// </summary>
    private bool IsIPMax = true;
    private bool IsAPMax = true;
    private GameObject IPAnother;
    private GameObject APAnother;

    //デモ用変数 ここから
    private int tempRank = 0;
    private int tempMoney1 = 0;
    private int tempRankExpStatus = 0;
    //デモ用変数 ここまで
    private const float timeOnceForExp = 0.3f;

    /// <summary>
    /// Delay between steps of the gold count-up in AddPeace.
    /// </summary>
    private static float timeOnceForMoney;

    private void Awake()
    {
        // When no Rank object is set, NowRank and the Another objects stay null, and only TakeData
        // is taken.
        if(Rank[0] == null)
        {
            Debug.Log("ERROR!");
        }
        else
        {
            NowRank = Rank[0];
            NowRankData = new GameObject();
            // The NowRankData child is hidden at start; SetRank still writes the remaining exp
            // into its Data text.
            NowRankData = NowRank.transform.Find("NowRankData").gameObject;
            NowRankData.SetActiveIfExists(false);

            UserRank = new PlayerRank();

            IPAnother = NowRank.transform.Find(EANOTHER).gameObject;
            APAnother = NowRank.transform.Find(AANOTHER).gameObject;
            IPAnother.SetActiveIfExists(!IsIPMax);
            APAnother.SetActiveIfExists(!IsAPMax);
        }
        // Re-read again in UpdateUserRankPrivate, so a refresh always uses the manager's current
        // store.
        TakeData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
    }



    /// <summary>
    /// ユーザーランク情報（API呼び出しからやる前提で）
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateUserRankShortCallAPI(){
        APICall Caller = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
        // Request keys passed to the player API; this variant asks for "g1" and "g2" as well as
        // "prm", so both stamina pools are refreshed along with the basic info.
        string[] Params = {"prm", "g1", "g2" };
        yield return StartCoroutine(Caller.CallPlayerAPI(Params));
        yield return StartCoroutine(UpdateUserRankPrivate());
    }


    /// <summary>
    /// ユーザーランク情報（金額のみを取る前提で、上の関数のコピー）
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateUserRankShortCallAPIOnlyMoney()
    {
        APICall Caller = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
        // Only "prm" is requested, yet the full update still runs, so stamina fields are read from
        // whatever the store last held.
        string[] Params = { "prm"};
        yield return StartCoroutine(Caller.CallPlayerAPI(Params));
        yield return StartCoroutine(UpdateUserRankPrivate());
    }


    /// <summary>
    /// Redraws from the data already in TakeData without a network call; PlayerRankUpdater uses
    /// this path.
    /// </summary>
    public IEnumerator UpdateUserRankShortNotCallAPI()
    {
        yield return StartCoroutine(UpdateUserRankPrivate());
    }

    /// <summary>
    ///  ユーザーランク情報（これだけではAPIをコールしてないので、実際に使うときは上を使ってください）
    /// </summary>
    /// <returns></returns>

    private IEnumerator UpdateUserRankPrivate()
    {
        TakeData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        yield return StartCoroutine(GetRankData());                                                   //ユーザー情報取得

        // A rank of 0 or below skips all UI and timer work, so a store that has no rank yet leaves
        // the display untouched.
        if (UserRank.Rank > 0)
        {
            yield return StartCoroutine(SetRank());                                                 //ユーザー情報を反映
            GetTimer();                                                                             //時間を取得
            if (!IsUpdateNow)
            {
                IsUpdateNow = true;
                // Started without yield so the refresh returns while the countdown keeps running;
                // if a loop is already active it simply continues with the new minute and second
                // values GetTimer just set.
                StartCoroutine(ViewNowStamina());                                                   //時間を進める
            }
        }
    }

    /// <summary>
    /// 時間進める
    /// </summary>
    /// <returns></returns>
    public IEnumerator ViewNowStamina()//スタミナ変化(リアルタイム)
    {
        while (IsUpdateNow)
        {
            yield return new WaitForSeconds(1);                                                     //1秒待つ
            TimeCounter();                                                                          //時間更新
            TimeDisplayByType(IP);                                                                  //IP時間更新
            TimeDisplayByType(AP);                                                                  //AP時間更新
            // The loop ends once both pools are full; the next refresh that finds a pool below
            // maximum starts a new loop.
            IsUpdateNow = !(IsIPMax && IsAPMax);
        }
    }

    /// <summary>
    /// データ読み込む
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetRankData()
    {
        // NowTime and the two NextRecoveryTime values come in as strings and are turned into
        // DateTime values later, in SetRank.
        UserRank.NowTime = TakeData.Take   ("PlayerBasicInfo","NowTime");                            //現在時間取る

        UserRank.RankExp = TakeData.TakeInt("PlayerBasicInfo", "RankExp");
        UserRank.Rank                   = TakeData.TakeInt ("PlayerBasicInfo", "RankInfo", "Rank");//ランク取る
        UserRank.RankExpStatus          = TakeData.TakeInt ("PlayerBasicInfo", "RankInfo", "RankExpStatus");
        UserRank.RankExpFromStart       = TakeData.TakeInt ("PlayerBasicInfo", "RankInfo", "RankExpFromStart");
        UserRank.RankExpToEnd           = TakeData.TakeInt ("PlayerBasicInfo", "RankInfo", "RankExpToEnd");
        UserRank.RankExpRemained        = TakeData.TakeInt ("PlayerBasicInfo", "RankInfo", "RankExpRemained");
        UserRank.RankExpToMaxLevel      = TakeData.TakeInt ("PlayerBasicInfo", "RankInfo", "RankExpToMaxLevel");

        UserRank.Money1                 = TakeData.TakeInt ("PlayerBasicInfo", "Money1");          //Money取る//以下同じ
        UserRank.Money2                 = TakeData.TakeInt ("PlayerBasicInfo", "Money2");
        UserRank.Money3Paid             = TakeData.TakeInt ("PlayerBasicInfo", "Money3Paid");
        UserRank.Money3Free             = TakeData.TakeInt ("PlayerBasicInfo", "Money3Free");
        UserRank.Money3                 = TakeData.TakeInt ("PlayerBasicInfo", "Money3");

        UserRank.G1Stamina              = TakeData.TakeInt ("PlayerGameInfo", "G1Stamina");
        UserRank.G1StaminaTmp           = TakeData.TakeInt ("PlayerGameInfo", "G1StaminaTmp");
        UserRank.G1StaminaMax           = TakeData.TakeInt ("PlayerGameInfo", "G1StaminaMax"); 
        UserRank.G1StaminaTotalRecoveryTime = TakeData.TakeInt ("PlayerGameInfo", "G1StaminaTotalRecoveryTime");
        UserRank.G1StaminaStatus        = TakeData.TakeInt ("PlayerGameInfo", "G1StaminaStatus");
        UserRank.G1StaminaTmpStatus     = TakeData.TakeInt ("PlayerGameInfo", "G1StaminaTmpStatus");
        UserRank.G1NextRecoveryTime     = TakeData.Take    ("PlayerGameInfo", "G1NextRecoveryTime");//1回分の回復までの時間（次回のやつ）

        UserRank.G2Stamina              = TakeData.TakeInt ("PlayerGameInfo", "G2Stamina");
        UserRank.G2StaminaTmp           = TakeData.TakeInt ("PlayerGameInfo", "G2StaminaTmp");
        UserRank.G2StaminaMax           = TakeData.TakeInt ("PlayerGameInfo", "G2StaminaMax");
        UserRank.G2StaminaTotalRecoveryTime = TakeData.TakeInt ("PlayerGameInfo", "G2StaminaTotalRecoveryTime");
        UserRank.G2StaminaStatus        = TakeData.TakeInt ("PlayerGameInfo", "G2StaminaStatus");
        UserRank.G2StaminaTmpStatus     = TakeData.TakeInt ("PlayerGameInfo", "G2StaminaTmpStatus");
        UserRank.G2NextRecoveryTime     = TakeData.Take    ("PlayerGameInfo", "G2NextRecoveryTime");
        yield return null;
    }

    /// <summary>
    /// データ反映
    /// </summary>
    /// <returns></returns>
    public IEnumerator SetRank()
    {
        var NowRank = this.NowRank;
        // Each Find path names a child under the Rank object; RankExpStatus feeds both the label
        // and the slider value.
        NowRank.transform.Find("Main/RankImage/Text").GetComponent<Text>().text = UserRank.Rank.ToString();//ランク表示
        NowRank.transform.Find("Main/Slider/Text").GetComponent<Text>().text = UserRank.RankExpStatus.ToString();

        NowRank.transform.Find("Main/Slider").GetComponent<Slider>().value 
            = UserRank.RankExpStatus;
        NowRank.transform.Find("NowRankData/Data").GetComponent<Text>().text 
            = UserRank.RankExpRemained.ToString();//ExP表示

        // The object named Money1 shows Money3, and the one named Money2 shows Money1; RenewMoney
        // and SetRankImproBonus keep the same pairing.
        NowRank.transform.Find("Money1").GetComponentInChildren<Text>().text 
            = UserRank.Money3.ToString();//有、無料ジュエル
        NowRank.transform.Find("Money2").GetComponentInChildren<Text>().text 
            = UserRank.Money1.ToString();//ゴールド

        NowRank.transform.Find(ESTAMINATEXTNOW).GetComponent<Text>().text 
            = UserRank.G1Stamina.ToString();//IPNow
        NowRank.transform.Find(ESTAMINATEXTTOTAL).GetComponent<Text>().text 
            = "/" + UserRank.G1StaminaMax;
        NowRank.transform.Find(ESTAMINABAR).GetComponent<Slider>().value
            = UserRank.G1StaminaStatus;

        NowRank.transform.Find(ASTAMINATEXTNOW).GetComponent<Text>().text
            = UserRank.G2Stamina.ToString();//APNow
        NowRank.transform.Find(ASTAMINATEXTTOTAL).GetComponent<Text>().text
            = "/" + UserRank.G2StaminaMax;
        NowRank.transform.Find(ASTAMINABAR).GetComponent<Slider>().value
            = UserRank.G2StaminaStatus;

        // These three parsed times are the inputs GetTimer uses, so SetRank has to run before it.
        NowTime     = ToParseDate.ParseDate(UserRank.NowTime);                                       //Parameter型になおす
        IPRecovery  = ToParseDate.ParseDate(UserRank.G1NextRecoveryTime);
        APRecovery  = ToParseDate.ParseDate(UserRank.G2NextRecoveryTime);
        yield return null;
    }

    public void GetTimer()      //時間を取る
    {
        // The server's next-recovery time minus its current time gives the countdown; for example
        // a 125-second gap yields IPMinute 2 and IPSecond 5, because the cast to int happens
        // before the division and remainder.
        TimeSpan diff = IPRecovery - NowTime;
        // A full pool shows MAX with a 0:00 timer no matter what the gap is; a negative gap on a
        // pool that is not full gives negative parts, which TimeDisplay clamps to 0.
        if (UserRank.G1Stamina < UserRank.G1StaminaMax)
        {
            IsIPMax         = false;
            IPMinute        = (int)diff.TotalSeconds / 60;
            IPSecond        = (int)diff.TotalSeconds % 60;
            
        }
        else
        {
            IsIPMax         = true;
            IPMinute        = 0;
            IPSecond        = 0;
        }
        // The Another object is shown only while that pool is still recovering.
        IPAnother.SetActiveIfExists(!IsIPMax);
        TimeDisplayByType(IP);

        diff = APRecovery - NowTime;
        if (UserRank.G2Stamina < UserRank.G2StaminaMax)
        {
            IsAPMax = false;
            APMinute = (int)diff.TotalSeconds / 60;
            APSecond = (int)diff.TotalSeconds % 60;
        }
        else
        {
            IsAPMax = true;
            APMinute = 0;
            APSecond = 0;
        }
        APAnother.SetActiveIfExists(!IsAPMax);
        TimeDisplayByType(AP);

    }

    /// <summary>
    /// 自然回復に表示する時間を変更（IP）
    /// </summary>
    /// <param name="type"></param>
    public void TimeDisplayByType(int type)
    {
        // IP and AP read separate minute, second, stamina and flag fields but write to different
        // text paths through the same routine.
        switch (type)
        {
            case IP:
                TimeDisplay(IPMinute, IPSecond, ESTAMINATIME, UserRank.G1Stamina, UserRank.G1StaminaMax, IsIPMax);
                break;
            case AP:
                TimeDisplay(APMinute, APSecond, ASTAMINATIME, UserRank.G2Stamina, UserRank.G2StaminaMax, IsAPMax);
                break;
        }
    }

    /// <summary>
    /// 時間表示
    /// </summary>
    /// <param name="Minute"></param>
    /// <param name="Second"></param>
    /// <param name="Stamina"></param>
    /// <param name="StaminaNow"></param>
    /// <param name="StaminaMax"></param>
    private void TimeDisplay(int Minute, int Second,string Stamina, int StaminaNow, int StaminaMax, bool IsMax)
    {
        // A full pool shows the text MAX; otherwise the time is written as two-digit fields, so 3
        // minutes 5 seconds appears as 03:05.
        if (IsMax)
        {
            NowRank.transform.Find(Stamina).GetComponent<Text>().text = "MAX";
        }
        else
        {
            Minute = Mathf.Max(Minute, 0);
            Second = Mathf.Max(Second, 0);
            NowRank.transform.Find(Stamina).GetComponent<Text>().text = Minute.ToString("00") + ":" + Second.ToString("00");
        }

    }

    /// <summary>
    /// Runs once per second for both pools: seconds count down, then a minute is borrowed, and at
    /// 0:00 one stamina point is added locally without asking the server.
    /// </summary>
    private void TimeCounter()// ストックがあっても時間を変える
    {
        //IP回復
        if (IPSecond > 0)
        {
            IPSecond--;
        }
        else if (IPMinute > 0)
        {
            IPMinute--;
            IPSecond = 59;
        }
        else if (UserRank.G1Stamina + 1  < UserRank.G1StaminaMax)               //今のストックあって、かつストック＋１はIPNowMax行かない。
        {
            //回復
            //ストック分をストックしなくていい前提で書く

            IPMinute = IPRESETTIME;
            IPSecond = 0;
            UserRank.G1Stamina++;
            StaminaDisplayByType(IP);

        }
        else if (UserRank.G1Stamina + 1 == UserRank.G1StaminaMax)           //今のストックあって、かつストック＋１はIPNowMax。これからは回復になる。
        {
            //回復はなくなる
            IPMinute = 0;
            IPSecond = 0;
            IsIPMax = true;

            IPAnother.SetActiveIfExists(!IsIPMax);
            UserRank.G1Stamina++;
            StaminaDisplayByType(IP);
        }
        else                                                              //IPNowがMax当たりは別処理必須
        {
            //ストックなどIPNowがMaxなら何も無し
            IPMinute = 0;
            IPSecond = 0;
            IsIPMax = true;

            IPAnother.SetActiveIfExists(!IsIPMax);
            StaminaDisplayByType(IP);
        }

        //AP回復
        if (APSecond > 0)
        {
            APSecond--;
        }
        else if (APMinute > 0)
        {
            APMinute--;
            APSecond = 59;
        }
        else if (UserRank.G2Stamina + 1  < UserRank.G2StaminaMax)               //今のストックあって、かつストック＋１はAPNowMax行かない。
        {
            //回復
            //ストック分をストックしなくていい前提で書く

            APMinute = APRESETTIME;
            APSecond = 0;
            UserRank.G2Stamina++;
            StaminaDisplayByType(AP);

        }
        else if (UserRank.G2Stamina + 1 == UserRank.G2StaminaMax)           //今のストックあって、かつストック＋１はAPNowMax。これからは回復になる。
        {
            //回復はなくなる
            APMinute = 0;
            APSecond = 0;
            IsAPMax = true;

            APAnother.SetActiveIfExists(!IsAPMax);
            UserRank.G2Stamina++;
            StaminaDisplayByType(AP);
        }
        else                                                              //APNowがMax当たりは別処理必須
        {
            //ストックなどAPNowがMaxなら何も無し
            APMinute = 0;
            APSecond = 0;
            IsAPMax = true;

            APAnother.SetActiveIfExists(!IsAPMax);
            StaminaDisplayByType(AP);
        }
    }

    /// <summary>
    /// スタミナ変化したのでスタミナ表示変える(IP)
    /// </summary>
    /// <param name="type"></param>
    public void StaminaDisplayByType(int type)
    {
        switch (type)
        {
            case IP:
                // The slider keeps the Status value from the last data read; only the number text
                // changes as TimeCounter adds points.
                StaminaDisplay(ESTAMINATEXTTOTAL, ESTAMINATEXTNOW, ESTAMINABAR, UserRank.G1Stamina, UserRank.G1StaminaMax, UserRank.G1StaminaStatus);
                break;
            case AP:
                StaminaDisplay(ASTAMINATEXTTOTAL, ASTAMINATEXTNOW, ASTAMINABAR, UserRank.G2Stamina, UserRank.G2StaminaMax, UserRank.G2StaminaStatus);
                break;
        }
    }

    /// <summary>
    /// スタミナ変化表示
    /// </summary>
    /// <param name="StaminaTextTotal"></param>
    /// <param name="StaminaTextNow"></param>
    /// <param name="StaminaBar"></param>
    /// <param name="NowStamina"></param>
    /// <param name="TotalStamina"></param>
    /// <param name="status"></param>
    private void StaminaDisplay(string StaminaTextTotal, string StaminaTextNow, string StaminaBar, int NowStamina, int TotalStamina, int status)
    {
        NowRank.transform.Find(StaminaTextNow).GetComponent<Text>().text = NowStamina.ToString();
        NowRank.transform.Find(StaminaTextTotal).GetComponent<Text>().text = "/" + TotalStamina.ToString();
        NowRank.transform.Find(StaminaBar).GetComponent<Slider>().value = status;
    }

    /// <summary>
    /// お金表示
    /// </summary>
    /// <returns></returns>
    public IEnumerator RenewMoney()
    {
        // Refreshes only the "prm" data and rewrites the two currency labels; rank, stamina and
        // timers are left as they are.
        var Caller = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
        string[] Params = { "prm" };
        yield return StartCoroutine(Caller.CallPlayerAPI(Params));
        UserRank.Money1                 = TakeData.TakeInt ("PlayerBasicInfo", "Money1");          //Money取る
        UserRank.Money2                 = TakeData.TakeInt ("PlayerBasicInfo", "Money2");
        UserRank.Money3                 = TakeData.TakeInt ("PlayerBasicInfo", "Money3");
        NowRank.transform.Find("Money1").GetComponentInChildren<Text>().text = UserRank.Money3.ToString();//有、無料ジュエル
        NowRank.transform.Find("Money2").GetComponentInChildren<Text>().text = UserRank.Money1.ToString();//ゴールド
        UserRank.Money3Paid             = TakeData.TakeInt ("PlayerBasicInfo", "Money3Paid");
        UserRank.Money3Free             = TakeData.TakeInt ("PlayerBasicInfo", "Money3Free");
        // The last value this enumerator yields is Money3Free, which a caller stepping through it
        // directly can read from Current.
        yield return UserRank.Money3Free;
    }

    /// <summary>
    /// These getters return the values cached in UserRank, including any stamina points TimeCounter
    /// added locally since the last data read.
    /// </summary>
    public int GetMoney3Free() => UserRank.Money3Free;
    public int GetMoney3() => UserRank.Money3;
    public int GetG1Stamina() => UserRank.G1Stamina;
    public int GetG1StaminaMax() => UserRank.G1StaminaMax;
    public int GetG2Stamina() => UserRank.G2Stamina;
    public int GetG2StaminaMax() => UserRank.G2StaminaMax;


    /// <summary>
    /// ランクやお金少なるとき何かのイベントにenterする直前の状態を替える（ImprovementResult用）
    /// </summary>
    /// <returns></returns>
    public IEnumerator SetImproBonusBefore()
    {
        APICall Caller = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
        string[] Params = { "prm", "g1", "g2" };
        yield return StartCoroutine(Caller.CallPlayerAPI(Params));
        UserRank.RankExp = TakeData.TakeInt("PlayerBasicInfo", "RankExp");
        UserRank.Rank = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        UserRank.RankExpStatus = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
        UserRank.Money1 = TakeData.TakeInt("PlayerBasicInfo", "Money1");

        tempRank = UserRank.Rank;
        tempRankExpStatus = UserRank.RankExpStatus;
        tempMoney1 = UserRank.Money1;
        yield return null;
    }

    /// <summary>
    /// ランクやお金少なるとき何かのイベントにenterの直後の状態を替える（ImprovementResult用）
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetImproBonus()
    {
        APICall Caller = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
        string[] Params = { "prm", "g1", "g2" };
        yield return StartCoroutine(Caller.CallPlayerAPI(Params));
        UserRank.RankExp = TakeData.TakeInt("PlayerBasicInfo", "RankExp");
        UserRank.Rank = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        UserRank.RankExpStatus = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
        UserRank.Money1 = TakeData.TakeInt("PlayerBasicInfo", "Money1");

        // The freshly read values are the animation targets, while the stored temp fields are its
        // starting point.
        int _tempRank = UserRank.Rank;
        int _tempRankExpStatus = UserRank.RankExpStatus;
        int _tempMoney1 = UserRank.Money1;
        
        // First redraws the header with the old values so the count-up animation starts from what
        // the player saw before the event.
        yield return StartCoroutine(SetRankImproBonus(tempRankExpStatus, tempMoney1, tempRank));                 //一時データをゲームの最初値に反映(改善結果用)
        // AddImproBonusAnime starts both animations and returns after a frame, so this coroutine
        // finishes before the count-ups do.
        yield return StartCoroutine(AddImproBonusAnime(tempRankExpStatus, tempMoney1, _tempRankExpStatus, _tempMoney1, tempRank, _tempRank));     //ボーナスアニメ開始
    }

    /// <summary>
    /// Rank情報変数（RankExpStatus, Money1, Rank）
    /// int RankExpStatus：Exp状態
    /// int Money1：所持金
    /// int Rank：ランク
    /// </summary>
    /// <returns></returns>
    private IEnumerator AddImproBonusAnime(int RankExpStatus, int Money1, int RankExpStatusNew, int Money1New, int Rank, int RankNew)
    {
        //ボーナス情報が入れ替わる前の情報（RankExpStatus, Money1, Rank） をもらいます
        bool IfRankUp = !(Rank == RankNew);                       //ランクアップフラグ
        
        // Gold and exp animations run side by side, started without yield.
        StartCoroutine(AddPeace(Money1, Money1New));
        StartCoroutine(AddExp(RankExpStatus, RankExpStatusNew, RankNew, IfRankUp));                                                 //増えるアニメ

        yield return null;
    }

    /// <summary>
    /// ランク反映（一時データをメインの確認画面情報に反映）
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetRankImproBonus(int RankExpStatus, int Money1, int Rank)
    {
        // Same layout as SetRank, but rank, exp status and gold come from the arguments, while
        // jewels, remaining exp and stamina come from the current UserRank.
        var NowRank = this.NowRank;
        NowRank.transform.Find("Main/RankImage/Text").GetComponent<Text>().text = Rank.ToString();//ランク表示
        NowRank.transform.Find("Main/Slider/Text").GetComponent<Text>().text = RankExpStatus.ToString();

        NowRank.transform.Find("Main/Slider").GetComponent<Slider>().value
            = RankExpStatus;
        NowRank.transform.Find("NowRankData/Data").GetComponent<Text>().text
            = UserRank.RankExpRemained.ToString();//ExP表示
        
        NowRank.transform.Find("Money1").GetComponentInChildren<Text>().text
            = UserRank.Money3.ToString();//有、無料ジュエル
        NowRank.transform.Find("Money2").GetComponentInChildren<Text>().text
            = Money1.ToString();//ゴールド

        NowRank.transform.Find(ESTAMINATEXTNOW).GetComponent<Text>().text
            = UserRank.G1Stamina.ToString();//IPNow
        NowRank.transform.Find(ESTAMINATEXTTOTAL).GetComponent<Text>().text
            = "/" + UserRank.G1StaminaMax;
        NowRank.transform.Find(ESTAMINABAR).GetComponent<Slider>().value
            = UserRank.G1StaminaStatus;

        NowRank.transform.Find(ASTAMINATEXTNOW).GetComponent<Text>().text
            = UserRank.G2Stamina.ToString();//APNow
        NowRank.transform.Find(ASTAMINATEXTTOTAL).GetComponent<Text>().text
            = "/" + UserRank.G2StaminaMax;
        NowRank.transform.Find(ASTAMINABAR).GetComponent<Slider>().value
            = UserRank.G2StaminaStatus;

        NowTime = ToParseDate.ParseDate(UserRank.NowTime);                                       //Parameter型になおす
        IPRecovery = ToParseDate.ParseDate(UserRank.G1NextRecoveryTime);
        APRecovery = ToParseDate.ParseDate(UserRank.G2NextRecoveryTime);
        yield return null;
    }

    /// <summary>
    /// お金増えるアニメ
    /// </summary>
    /// <param name="Money1"></param>
    /// <param name="Money1New"></param>
    /// <returns></returns>
    private IEnumerator AddPeace(int Money1, int Money1New)
    {
        var text1 = NowRank.transform.Find("Money2").GetComponentInChildren<Text>();
       
        // When the amount does not rise, no animation runs and the label is set straight to the
        // new value.
        if(Money1 < Money1New)
        {
            int tempMoneyCounter = Money1;
            // Random steps of 7 to 15 (the upper bound of Range is exclusive for ints) cover all
            // but the last 20, and steps of 1 finish the count; for example 100 to 200 jumps until
            // the counter is at least 180, then counts up one at a time. The largest step still
            // lands below the target.
            int tempMoneyCounterBeforeMax = Money1New - 20;
            while(tempMoneyCounter < tempMoneyCounterBeforeMax)
            {
                int random = UnityEngine.Random.Range(7,16);
                tempMoneyCounter += random;
                text1.text = tempMoneyCounter.ToString();
                yield return new WaitForSeconds(timeOnceForMoney);
            }

            while (tempMoneyCounter < Money1New)
            {               
                tempMoneyCounter++;
                text1.text = tempMoneyCounter.ToString();
                yield return new WaitForSeconds(timeOnceForMoney);
            }
        }
        // The label always ends on the exact new value.
        text1.text = Money1New.ToString();
    }


    /// <summary>
    /// Exp増えるアニメ
    /// </summary>
    /// <param name="RankExpStatus">ランク定義</param>
    /// <param name="RankExpStatusNew">ランク定義</param>
    /// <param name="RankNew">ランク</param>
    /// <param name="IfRankUp">情報変わるつもり</param>
    /// <returns></returns>
    private IEnumerator AddExp(int RankExpStatus, int RankExpStatusNew, int RankNew, bool IfRankUp)
    {
        var text1   = NowRank.transform.Find("Main/RankImage/Text").GetComponent<Text>();//ランク
        var text2   = NowRank.transform.Find("Main/Slider/Text").GetComponent<Text>(); //ランク定義
        var slider1 = NowRank.transform.Find("Main/Slider").GetComponent<Slider>(); //経験値バー

        // On a rank up, for example from 80 to a new 30, the bar counts 81 to 100, resets to 0
        // with the new rank shown, then counts to 30, one step every 0.3 seconds.
        if (IfRankUp)
        {
            int tempExpStatus = RankExpStatus;
            while (tempExpStatus < 100)
            {
                tempExpStatus++;
                slider1.value = tempExpStatus;
                text2.text = tempExpStatus.ToString();
                yield return new WaitForSeconds(timeOnceForExp);
            }
            tempExpStatus = 0;
            slider1.value = tempExpStatus;
            text1.text = RankNew.ToString();
            text2.text = tempExpStatus.ToString();

            // If the new exp status is 0 or less, the second count is skipped and the bar stays at
            // 0.
            while (tempExpStatus < RankExpStatusNew)
            {
                tempExpStatus++;
                slider1.value = tempExpStatus;
                text2.text = tempExpStatus.ToString();
                yield return new WaitForSeconds(timeOnceForExp);
            }
        }
        else
        {
            // Without a rank up the bar only counts upward; a lower new value skips the loop and
            // is set directly by the last two lines.
            int tempExpStatus = RankExpStatus;
            while (tempExpStatus < RankExpStatusNew)
            {
                tempExpStatus++;
                slider1.value = tempExpStatus;
                text2.text = tempExpStatus.ToString();
                yield return new WaitForSeconds(timeOnceForExp);
            }
        }
        text2.text = RankExpStatusNew.ToString();
        slider1.value = RankExpStatusNew;
    }

    private void OnApplicationPause(bool status)
    {
        // True means the app is going into the background; only the resume branch does any work.
        if (status)
        {
            Debug.Log("<color=Cyan> pause  </color>");
        }
        else
        {
            Debug.Log("<color=Cyan> resume  </color>");

            // ViewNowStamina(スタミナの自然回復) をAPI取得して再開
            StartCoroutine(UpdateUserRankShortCallAPI());
        }
    }


}
