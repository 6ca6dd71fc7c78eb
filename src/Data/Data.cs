/*
 * Plain data records for player-side items (login bonus, spot talk, IP, presents, notices, home
 * banners, items, units) keep private fields reset by Refresh and read or written through Set/Get
 * pairs. PuReDataManager is a singleton MonoBehaviour that holds the settings and flags for the
 * 純光り feature. It also runs two coroutines that each build a PuReStartAPI caller, add named
 * parameters, yield on CallAPIProcess(0), and then show the caller's debug message if a
 * TextController was given. Its int lists, and the list in each DepositUp, are read by index as
 * strings, with null for an out-of-range index.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using fentaNor;
using Network;
using UnityEngine.UI;

namespace Data
{
	//おまけ：LoginBonusData。
	public class LoginBonusData
	{

		private int TitleID;			//タイトル。
		private int Flag	;			//1のとき受領済み、0の時未受領
		private int DaysCount;			//何日前か(ログインボーナス導入前から簡易的な日替わり処理を入れていた為、不要になった感じ)。

		public LoginBonusData() { Refresh(); }
		/// <summary>
		/// Resets all three fields to 0, not -1 as the other records do, so a new or refreshed
		/// record reads as unreceived (Flag 0) with title 0. The constructor calls this so the
		/// fields start in that state.
		/// </summary>
		public void Refresh()
		{
			//リフレッシュ。
			TitleID = 0;
			Flag = 0;
			DaysCount = 0;
		}

        public void SetTitleID(int inTitleID)
        {
			TitleID = inTitleID;
        }

		public int GetTitleID()
		{
			return TitleID;
		}
	
		/// <summary>
		/// Stores any int as given, with no check that it is 0 or 1.
		/// </summary>
		public void SetFlag(int inFlag)
		{
			Flag = inFlag;
		}

		public int GetFlag()
		{
			return Flag;
		}
	
		public void SetDaysCount(int inDaysCount)
		{
			DaysCount = inDaysCount;
		}

		public int GetDaysCount()
		{
			return DaysCount;
		}
	}//LoginBonusData　end.


	//おまけ：PlayerSpotTalkData。
	public class PlayerSpotTalkData
	{

		private int SpotTalkID;			//スポットトークのID。
		private int TalkStatusCode;		//スポットトークのステータスコード(0/1で済むのでintにしてるだけだったりする(intのがメンテ時に嬉しい為))。

		public PlayerSpotTalkData() { Refresh(); }
		//リフレッシュ。
		public void Refresh()
        {
			// -1 marks an unset ID and status, kept apart from the 0/1 values the status field is
			// meant to hold.
			SpotTalkID = -1;
			TalkStatusCode = -1;
        }


		//入力。
		public void SetSpotTalkID(int inSpotTalkID) { SpotTalkID = inSpotTalkID; }
		public int GetSpotTalkID() { return SpotTalkID; }
		public void SetTalkStatusCode(int inTalkStatusCode) { TalkStatusCode = inTalkStatusCode; }
		public int GetTalkStatusCode() { return TalkStatusCode;}

	}//PlayerSpotTalkData,end.


	//おまけ：PlayerIPData。
	public class PlayerIPData
	{

		private int IPID;						//プレイヤーが送ったIPのID。
		private string FromUserNickName;		//送った相手(カードに表示するのかな？)。
		private int FromCardID;					//送った人のカードID(ユーザーIDでもいいかな)。
		/// <summary>
		/// Both times are kept as raw strings and never parsed here, so their format is whatever
		/// the setter receives.
		/// </summary>
		private string CreatedTime;				//IPが届いた時
		private string EndTime;					//IP失効
		private int StatusCode;					//現在未使用(0/1じゃいらないかなって思ったり。まぁいる場合もあるし使ってみて決めもいいかな)。

        public PlayerIPData() { Refresh(); }
        //リフレッシュ。
        public void Refresh()
        {
			// Every int field goes to -1 and every string to string.Empty rather than null, so a
			// record that was never filled in gives sentinels instead of nulls.
			IPID = -1;
			FromUserNickName = string.Empty;
			FromCardID = -1;
			CreatedTime = string.Empty;
			EndTime = string.Empty;
			StatusCode = -1;
        }

		//入力。
		public void SetIPID(int inIPID) { IPID = inIPID; }
		public int GetIPID() { return IPID; }
		public void SetFromUserNickName(string inFromUserNickName) { FromUserNickName = inFromUserNickName; }
		public string GetFromUserNickName() { return FromUserNickName; }
		public void SetFromCardID(int inFromCardID) { FromCardID = inFromCardID; }
		public int GetFromCardID() { return FromCardID; }
		public void SetCreatedTime(string inCreatedTime) { CreatedTime = inCreatedTime; }
		public string GetCreatedTime() { return CreatedTime; }
		public void SetEndTime(string inEndTime) { EndTime = inEndTime; }
		public string GetEndTime() { return EndTime; }
		public void SetStatusCode(int inStatusCode) { StatusCode = inStatusCode; }
		public int GetStatusCode() { return StatusCode; }

	}//PlayerIPData,end.


	//おまけ：PlayerPresentData。
	public class PlayerPresentData
	{

		private int PresentID;
		/// <summary>
		/// DropTypeCode, TargetID and TargetCount are plain ints with no range checks; after
		/// Refresh, -1 in any of them means not set.
		/// </summary>
		private int DropTypeCode;
		private int TargetID;
		private int TargetCount;
		private string PresentName;
		private string Message;
        private string CreatedTime;
        private string EndTime;
		private int StatusCode;

        public PlayerPresentData() { Refresh(); }
        //リフレッシュ。
        public void Refresh()
        {
			// Resets all nine fields, ints to -1 and strings to string.Empty, so one instance can
			// be reused for another present by calling Refresh and then the setters.
			PresentID = -1;
			DropTypeCode = -1;
			TargetID = -1;
			TargetCount = -1;
			PresentName = string.Empty;
			Message = string.Empty;
			CreatedTime = string.Empty;
			EndTime = string.Empty;
			StatusCode = -1;
        }

		//入力。
		public void SetPresentID(int inPresentID) { PresentID = inPresentID;}
		public int GetPresentID() { return PresentID;}
		public void SetDropTypeCode(int inDropTypeCode) { DropTypeCode = inDropTypeCode;}
		public int GetDropTypeCode() { return DropTypeCode;}
		public void SetTargetID(int inTargetID) { TargetID = inTargetID;}
		public int GetTargetID() { return TargetID;}
		public void SetTargetCount(int inTargetCount) { TargetCount = inTargetCount;}
		public int GetTargetCount() { return TargetCount;}
		public void SetPresentName(string inPresentName) { PresentName = inPresentName;}
		public string GetPresentName() { return PresentName;}
		public void SetMessage(string inMessage) { Message = inMessage;}
		public string GetMessage() { return Message;}
		public void SetCreatedTime(string inCreatedTime) { CreatedTime = inCreatedTime;}
		public string GetCreatedTime() { return CreatedTime;}
		public void SetEndTime(string inEndTime) { EndTime = inEndTime;}
		public string GetEndTime() { return EndTime;}
		public void SetStatusCode(int inStatusCode) { StatusCode = inStatusCode;}
		public int GetStatusCode() { return StatusCode;}

	}//PlayerPresentData,end.


	//おまけ：PlayerNoticeData。
	public class PlayerNoticeData
	{

		private int NoticeID;
        private string OpenedTime;
		private int TypeCode;
        private string Title;
        private string Content;
        private string BannerFileName;

        public PlayerNoticeData() { Refresh(); }
        //リフレッシュ。
        public void Refresh()
        {
			// Same reset pattern: the ID and type code go to -1, and the four strings go to empty
			// rather than null, so UI text can be read without null checks.
			NoticeID = -1;
			OpenedTime = string.Empty;
			TypeCode = -1;
            Title		= string.Empty;
			Content		= string.Empty;
			BannerFileName = string.Empty;
        }

		//入力。
		public void SetNoticeID(int inNoticeID) { NoticeID = inNoticeID; }
		public int GetNoticeID() { return NoticeID; }
		public void SetOpenedTime(string inOpenedTime) { OpenedTime = inOpenedTime; }
		public string GetOpenedTime() { return OpenedTime; }
		public void SetTypeCode(int inTypeCode) { TypeCode = inTypeCode; }
		public int GetTypeCode() { return TypeCode; }
        public void SetTitle(string inTitle) { Title = inTitle; }
        /// <summary>
        /// this.Title is the same field that SetTitle writes; the prefix changes nothing.
        /// </summary>
        public string GetTitle() { return this.Title; }
        public void SetContent(string inContent) { Content = inContent; }
		public string GetContent() { return Content; }
		public void SetBannerFileName(string inBannerFileName) { BannerFileName = inBannerFileName; }
		public string GetBannerFileName() { return BannerFileName; }

	}//PlayerNoticeData,end.


	//おまけ：PlayerHomeBannerData。
	public class PlayerHomeBannerData
	{

		private int HomeBannerID;		//ホームバナーID。
		private int TypeCode;			//タイプコード。
		private int TargetID;			//ターゲットID。
		private string BannerFileName;	//バナーファイル名。

        public PlayerHomeBannerData() { Refresh(); }
        //リフレッシュ。
        public void Refresh()
        {
			// HomeBannerID, TypeCode and TargetID start at -1 and BannerFileName starts empty
			// until the setters below fill them in.
			HomeBannerID = -1;
			TypeCode = -1;
			TargetID = -1;
			BannerFileName = string.Empty;
        }

//入力。
	public void SetHomeBannerID(int inHomeBannerID) { HomeBannerID = inHomeBannerID; }
	public int GetHomeBannerID() { return HomeBannerID; }
	public void SetTypeCode(int inTypeCode) { TypeCode = inTypeCode; }
	public int GetTypeCode() { return TypeCode; }
	public void SetTargetID(int inTargetID) { TargetID = inTargetID; }
	public int GetTargetID() { return TargetID; }
	public void SetBannerFileName(string inBannerFileName) { BannerFileName = inBannerFileName; }
	public string GetBannerFileName() { return BannerFileName; }

	}//PlayerHomeBannerData,end.


	/// <summary>
	/// Pairs an item ID with a held count. Both start at -1, so a count of -1 means not yet set
	/// rather than zero held.
	/// </summary>
	public class PlayerItemData
	{

		private int ItemID;					//アイテムID。
		private int PossessionCount;		//所持数。

        public PlayerItemData() { Refresh(); }
        //リフレッシュ。
        public void Refresh()
        {
			ItemID = -1;
			PossessionCount = -1;
        }

		//Set/get。
		public void SetItemID(int inItemID) { ItemID = inItemID; }
		public int GetItemID() { return ItemID; }
		public void SetPossessionCount(int inPossessionCount) { PossessionCount = inPossessionCount; }
		public int GetPossessionCount() { return PossessionCount; }

	}//PlayerItemData　end.



	/// <summary>
	/// TotalExp is public, so it can be changed directly as well as through SetTotalExp. Unlike the
	/// other records, this class has no Refresh method.
	/// </summary>
	public class PlayerUnitData
	{

		//ユニットID(idx)はDataBaseManagerの辞書のkeyとして、UserIdはユーザーDataの辞書keyとして持っている
		public int TotalExp;				//ユニット経験値。

		public PlayerUnitData()
		{

			// -1 is the unset marker; a unit with real zero experience would hold 0.
			TotalExp = -1;

		}

		//入力。
		public void SetTotalExp(int inTotalExp)
        {
		    TotalExp = inTotalExp;
        }
		public int GetTotalExp()
        {
		    return TotalExp;
        }

	}//PlayerUnitData,END。






	//純光り専用管理。
	public class PuReDataManager : SingletonMonoBehaviour<PuReDataManager>
	{

		/// <summary>
		/// Keyed by int; RefreshDepositUp empties it. Each value is a DepositUp holding two rates
		/// and a list of link IDs.
		/// </summary>
		public Dictionary<int, DepositUp> DepositUps;	//預入による純光り期待値UP。連想配列。
		public int DepositOri;							//預入パネル純光り期待値算出。オリジナル値。
		public int PureOccuredFlag;						//純光りフラグ。
		public int LaunchOccuredFlag;					//連動フラグ。
		public int depositEvalFlag;						//純光り期待値評価フラグ。

		//純光り設定情報。
		public int TypeCode;							//タイプコード(1:加算、2:乗算)。
		/// <summary>
		/// Like the other setting fields below, this is public and has a plain Set/Get pair;
		/// nothing here checks or combines these values.
		/// </summary>
		public int spUpRateSum;							//スペシャルデポが全て対象になった場合の倍率。
		public int puReBonus;							//純光りボーナス倍率。
		public int puReBonusPlus;						//純光りボーナス倍率(イベント効果)。
		public List<int> EventUpList;					//純光り倍率UPイベントリスト。
		public string EndTime;							//終了日時。
		public int Level;								//難易度。
		public int Deposit;								//預入評価額。
		public int SuccessHurdle;						//成功ハードル。
		public int mutiplierCode;						//算出倍率(1:アイテム水晶玉純光り確率UP、2:純光り倍率UP)。

		//純光り２設定情報。
		public List<int> Pure2IDList;					//光り２IDリスト。
		/// <summary>
		/// Pure2IDList, SBJonList and EventUpList are never assigned in this class, so they are
		/// null until something outside sets them.
		/// </summary>
		public int Pure2Count;							//その光り２が何回呼ばれるか。
		public List<int> SBJonList;						//SBJonリスト。
		public int Pure2Bonus;							//光り２ボーナス。
		public int Pure2CountBonus;						//強制純光りカウントボーナス。

		/// <summary>
		/// The dictionary is allocated before RefreshDepositUp runs, because Clear on a null field
		/// would throw.
		/// </summary>
		public PuReDataManager()
		{
			//純光り期待値UP。
			DepositUps = new Dictionary<int, DepositUp>();
			RefreshDepositUp();
		}

        /// <summary>
        /// Returns this same instance.
        /// </summary>
        public PuReDataManager GetSelf()
        {
            return this;
        }

        //預入による純光り期待値UP。データ取得。
        public void RefreshDepositUp()
		{
			// Clear empties the existing dictionary rather than replacing it, so any reference
			// held elsewhere sees it empty too.
			DepositUps.Clear();
		}

		//------------- 純光り開始API -------------//
		public IEnumerator CallPuReStartAPI(int TypeCode, int EventID, int PartyNo, TextController tc = null)
		{
			// A new caller is built for each call, and the manager itself is passed to it.
			PuReStartAPI Caller = new PuReStartAPI(this);

			// Called first on the new caller, before any parameter is added.
			Caller.RenewDataSentToAPIServer();
			// These key strings are the parameter names the server receives; changing them changes
			// the request.
			Caller.AddDataSentToAPIServerInt("typeCode", TypeCode);
			Caller.AddDataSentToAPIServerInt("eventId", EventID);
			Caller.AddDataSentToAPIServerInt("partyNo", PartyNo);

			//通信開始。
			yield return StartCoroutine(Caller.CallAPIProcess(0));

			//デバッグメッセージ。
			if (null != tc) { tc.SetText(Caller.DebugMessage); }
		}


		//------------- 連動API -------------//
		public IEnumerator CallPureLaunchAPI(int EventID, int[] Pure2IDList,TextController tc = null)
		{
			// Builds the same caller type as the start API, but it sends the event ID and an int
			// array instead of the type code and party number.
			PuReStartAPI Caller = new PuReStartAPI(this);

			Caller.RenewDataSentToAPIServer();
			Caller.AddDataSentToAPIServerInt("eventId", EventID);
			// The int[] parameter named Pure2IDList hides the List<int> field of the same name, so
			// this sends the argument, not the stored list.
			Caller.AddDataListSentByIntegerList("puRe2IdList", Pure2IDList);

			//通信開始。
			yield return StartCoroutine(Caller.CallAPIProcess(0));

			//デバッグメッセージ。
			if (null != tc) { tc.SetText(Caller.DebugMessage); }
		}

		//純光り設定情報----------------------------------------.
		public void SetDepositOri(int inDepositOri) { DepositOri = inDepositOri; }
		/// <summary>
		/// These pairs store and return values as given; nothing derives one value from another.
		/// </summary>
		public int GetDepositOri() { return DepositOri; }
		public void SetPureOccuredFlag(int inPureOccuredFlag) { PureOccuredFlag = inPureOccuredFlag; }
		public int GetPureOccuredFlag() { return PureOccuredFlag; }
		public void SetdepositEvalFlag(int indepositEvalFlag) { depositEvalFlag = indepositEvalFlag; }
		public int GetdepositEvalFlag() { return depositEvalFlag; }
		public void SetspUpRateSum(int inspUpRateSum) { spUpRateSum = inspUpRateSum; }
		public int GetspUpRateSum() { return spUpRateSum; }
		public void SetpuReBonus(int inpuReBonus) { puReBonus = inpuReBonus; }
		public int GetpuReBonus() { return puReBonus; }
		public void SetpuReBonusPlus(int inpuReBonusPlus) { puReBonusPlus = inpuReBonusPlus; }
		public int GetpuReBonusPlus() { return puReBonusPlus; }
		public void SetmutiplierCode(int inmutiplierCode) { mutiplierCode = inmutiplierCode; }
		public int GetmutiplierCode() { return mutiplierCode; }

		//純光り倍率UPイベントリスト取得。
		public List<int> GetEventUpList()
		{
			// Returns the list reference itself, so a caller that changes it changes the manager's
			// list.
			return EventUpList;
		}
		/// <summary>
		/// Returns the element as a string, or null when x is negative or at least Count. For
		/// example, with [5, 12], x=1 gives "12" and x=2 gives null. EventUpList must already be
		/// assigned, since Count is read on it.
		/// </summary>
		public string GetEventUpId(int x)
		{
			//要素数範囲チェック。
			if ((0 > x) || (EventUpList.Count <= x))
			{
				//範囲外はnullを返す。
				return null;
			}
			return EventUpList[x].ToString();
		}

		//SBJonリスト取得。
		public List<int> GetSBJonList()
		{
			return SBJonList;
		}
		/// <summary>
		/// Same bounds rule as GetEventUpId, applied to SBJonList: [3] with x=0 gives "3", and with
		/// x=-1 gives null.
		/// </summary>
		public string GetSBJonId(int x)
		{
			//要素数範囲チェック。
			if ((0 > x) || (SBJonList.Count <= x))
			{
				//範囲外はnullを返す。
				return null;
			}
			return SBJonList[x].ToString();
		}

		//タイプコード・終了日時・難易度・預入評価額・成功ハードル。
		public void SetTypeCode(int inTypeCode) { TypeCode = inTypeCode; }
		/// <summary>
		/// TypeCode holds 1 or 2 according to its field comment, but the setter does not enforce
		/// that.
		/// </summary>
		public int GetTypeCode() { return TypeCode; }
		public void SetEndTime(string inEndTime) { EndTime = inEndTime; }
		public string GetEndTime() { return EndTime; }
		public void SetLevel(int inLevel) { Level = inLevel; }
		public int GetLevel() { return Level; }
		public void SetDeposit(int inDeposit) { Deposit = inDeposit; }
		public int GetDeposit() { return Deposit; }
		public void SetSuccessHurdle(int inSuccessHurdle) { SuccessHurdle = inSuccessHurdle; }
		public int GetSuccessHurdle() { return SuccessHurdle; }


		//光り２設定情報----------------------------------------.
		public List<int> GetPure2IDList()
		{
			return Pure2IDList;
		}
		/// <summary>
		/// Same bounds rule applied to Pure2IDList, which must be non-null before this is called.
		/// </summary>
		public string GetPure2ID(int x)
		{
			//要素数範囲チェック。
			if ((0 > x) || (Pure2IDList.Count <= x))
			{
				//範囲外はnullを返す。
				return null;
			}
			return Pure2IDList[x].ToString();
		}
		/// <summary>
		/// LaunchOccuredFlag is the flag for the launch step, kept apart from PureOccuredFlag.
		/// </summary>
		public void SetLaunchOccuredFlag(int inLaunchOccuredFlag) { LaunchOccuredFlag = inLaunchOccuredFlag; }
		public int GetLaunchOccuredFlag() { return LaunchOccuredFlag; }
		public void SetPure2Count(int inPure2Count) { Pure2Count = inPure2Count; }
		public int GetPure2Count() { return Pure2Count; }
		public void SetPure2Bonus(int inPure2Bonus) { Pure2Bonus = inPure2Bonus; }
		public int GetPure2Bonus() { return Pure2Bonus; }
		public void SetPure2CountBonus(int inPure2CountBonus) { Pure2CountBonus = inPure2CountBonus; }
		public int GetPure2CountBonus() { return Pure2CountBonus; }

	}//PuReDataManager,END.





	/// <summary>
	/// Holds the values stored in PuReDataManager.DepositUps: two int rates and the list of link
	/// IDs.
	/// </summary>
	public class DepositUp
	{
		public int Up_1;						//1番目の倍率。
		public int Up_2;						//2番目の倍率。
		public List<int> OccurredLinkIdsList;   //発動された連動のリスト。


		public DepositUp()
		{
			// Runs Referesh so that OccurredLinkIdsList is never null on a new instance.
			Referesh();
		}
		public void Referesh()
		{
			Up_1 = 0;
			Up_2 = 0;
			// A new list is allocated rather than the old one cleared, so a list obtained earlier
			// from GetOccurredLinkIdsList keeps its contents and is no longer the one held here.
			OccurredLinkIdsList = new List<int>();
		}

		public void SetUp_1( int inUp_1 ) { Up_1 = inUp_1; }
		public int GetUp_1( ) { return Up_1; }
		public void SetUp_2( int inUp_2 ) { Up_2 = inUp_2; }
		public int GetUp_2( ) { return Up_2; }
		/// <summary>
		/// Returns the live list, so items added through this reference show up in
		/// GetOccurredLinkId.
		/// </summary>
		public List<int> GetOccurredLinkIdsList()
		{
			return OccurredLinkIdsList;
		}
		/// <summary>
		/// The list is non-null after construction, so only the range check matters: [7, 9] with
		/// x=0 gives "7", and with x=2 gives null.
		/// </summary>
		public string GetOccurredLinkId(int x)
		{
			//要素数範囲チェック。
			if ((0 > x) || (OccurredLinkIdsList.Count <= x))
			{
				//範囲外はnullを返す。
				return null;
			}
			return OccurredLinkIdsList[x].ToString();
		}

	}//DepositUp,END.



}
