/*
 * Runs each server API request as a Unity coroutine on the MonoBehaviour passed to the
 * constructor, and tracks whether a request is running through the public Flag_Busy field. Almost
 * every method sets Flag_Busy to 1 and starts the matching coroutine on a data manager reached
 * through a singleton. It waits for that coroutine to finish and then sets Flag_Busy back to 0.
 * The home and fake calls build a Network request object themselves and may show its DebugMessage
 * in an optional TextController. Flag_Busy is one shared value, not a count, so when two calls
 * overlap, whichever finishes first resets it to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// APIコール処理クラス
	/// </summary>
	public class APICall
	{
		// APIコール中フラグ
		public int Flag_Busy;

		// APIコール元
		MonoBehaviour Master;

		// Use this for initialization
		public APICall(MonoBehaviour master)
		{
			// Starts idle. The methods below only ever store 0 (idle) or 1 (a call is running), so
			// callers can poll for exactly those two values.
			Flag_Busy = 0;
			// Every coroutine started by this class, nested ones included, runs on Master. Unity
			// stops them if Master's GameObject is deactivated or destroyed, and then the reset of
			// Flag_Busy to 0 at the end of a call is never reached.
			Master = master;
		}

		/// <summary>
		/// ホームAPIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallHomeAPI(TextController tc = null)
		{
			// Set before the request object is built, so a caller polling Flag_Busy sees the call
			// as running from the coroutine's first step.
			Flag_Busy = 1;
			// A new HomeAPI object is made for each call, so DebugMessage read below belongs only
			// to this request.
			Network.HomeAPI HomeAPI = new Network.HomeAPI(Master);
			// Yielding the Coroutine that StartCoroutine returns suspends this method until the
			// nested request coroutine has fully finished. Only then do the lines below run.
			yield return Master.StartCoroutine(HomeAPI.CallAPIProcess());
			// tc is optional. When it is null the request still runs and its debug text is simply
			// not shown.
			if (null != tc)
			{
				// Runs after the request has completed, so it shows the message for the finished
				// request.
				tc.SetText(HomeAPI.DebugMessage);
			}
			// Reached only if the nested coroutine ends normally. If it throws or is stopped,
			// Flag_Busy stays at 1.
			Flag_Busy = 0;
		}

		/// <summary>
		/// ログインAPIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallLoginAPIByPlayerDataManager(string DID = "", string PlayerName = "", string FirstName = "", string LastName = "", int Month = 0, int Day = 0, int OSNumber = 0, TextController tc = null)
		{
			// All login fields default to empty strings or 0, and this wrapper passes them on
			// unchecked, so any validation is the player data manager's job.
			Flag_Busy = 1;
			// The player data manager is reached through the TotalDataManager singleton, not
			// through a singleton of its own. tc is handed on, so that manager decides what text,
			// if any, to show.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallLoginAPIByPlayerDataManager(DID, PlayerName, FirstName, LastName, Month, Day, OSNumber, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// プレイヤーAPIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallPlayerAPI(List<string> Params, TextController tc = null)
		{
			Flag_Busy = 1;
			// First of three overloads taking a List, an array or a single string. Each forwards
			// to the manager method of the same name, and overload resolution picks the target by
			// argument type.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallPlayerAPI(Params, tc));
			Flag_Busy = 0;
		}
		/// <summary>
		/// Array form of the player call. It behaves the same as the List form apart from the
		/// argument type passed on.
		/// </summary>
		public IEnumerator CallPlayerAPI(string[] Params, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallPlayerAPI(Params, tc));
			Flag_Busy = 0;
		}
		/// <summary>
		/// Single-parameter form, for a request that carries exactly one value.
		/// </summary>
		public IEnumerator CallPlayerAPI(string Param, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallPlayerAPI(Param, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// プロフィールAPIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallProfileAPI(int TypeCode, string Content, TextController tc = null)
		{
			Flag_Busy = 1;
			// TypeCode and Content are forwarded as given. How a type code maps to a profile field
			// is decided by the player data manager.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallProfileAPI(TypeCode, Content, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// スポットトーク開始APIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallSpotTalkStartAPI(int TalkID, TextController tc = null)
		{
			Flag_Busy = 1;
			// TalkID is passed through unchanged to start the spot talk on the player data
			// manager.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallSpotTalkStartAPI(TalkID, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// スタミナ回復APIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallStaminaRecoveryAPI(int Type, int ItemID = 0, int ItemCount = 0, TextController tc = null)
		{
			Flag_Busy = 1;
			// ItemID and ItemCount default to 0, so a call that passes only Type forwards zeros
			// for both.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallStaminaRecoveryAPI(Type, ItemID, ItemCount, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// 背景一覧APIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallBackgroundListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// List requests take no arguments here beyond tc. What gets stored from the response
			// is up to the player data manager.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallBackgroundListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// アイテム一覧APIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallItemListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallItemListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// アイテム使用APIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallItemUseAPI(int usedItemId, TextController tc = null)
		{
			Flag_Busy = 1;
			// usedItemId is forwarded as-is, with no check that the item is owned.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallItemUseAPI(usedItemId, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// BGM一覧APIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallBgmListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallBgmListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// 称号一覧APIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallTitleListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallTitleListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// 現在時刻取得APIコールコルーチン
		/// PlayerDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallNowTimeAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Same busy-flag wrapper around the player data manager's current-time request.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallNowTimeAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ミッション一覧APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallMissionListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// The mission list request goes through the player data manager, like the mission
			// receive calls further down.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallMissionListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// オーディション準備APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallAuditionReadyAPI(int LeagueID, TextController tc = null)
		{
			Flag_Busy = 1;
			// Audition calls use AuditionDataManager.Instance directly rather than going through
			// TotalDataManager.
			yield return Master.StartCoroutine(AuditionDataManager.Instance.CallAuditionReadyAPI(LeagueID, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// オーディション開始APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallAuditionStartAPI(int LeagueID, int EpisodeID, int PartyNo, int RivalNo, TextController tc = null)
		{
			Flag_Busy = 1;
			// Passes all four identifiers unchanged. Their meaning and valid ranges are enforced,
			// if at all, inside AuditionDataManager.
			yield return Master.StartCoroutine(AuditionDataManager.Instance.CallAuditionStartAPI(LeagueID, EpisodeID, PartyNo, RivalNo, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// オーディション終了APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallAuditionEndAPI(int TypeCode, TextController tc = null)
		{
			Flag_Busy = 1;
			// TypeCode is forwarded unchanged to end the audition.
			yield return Master.StartCoroutine(AuditionDataManager.Instance.CallAuditionEndAPI(TypeCode, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// エチュード一覧APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallEtudeListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Etude calls all go through the EtudeDataManager singleton.
			yield return Master.StartCoroutine(EtudeDataManager.Instance.CallEtudeListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// エチュード開始APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallEtudeStartAPI(int StageID, int PartyNo = -1, TextController tc = null)
		{
			Flag_Busy = 1;
			// PartyNo defaults to -1, and that value is forwarded unchanged when the caller omits
			// it.
			yield return Master.StartCoroutine(EtudeDataManager.Instance.CallEtudeStartAPI(StageID, PartyNo, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		///　エチュードアクトAPIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallEtudeActAPI(int CastNo, TextController tc = null)
		{
			Flag_Busy = 1;
			// CastNo is passed straight to the act request.
			yield return Master.StartCoroutine(EtudeDataManager.Instance.CallEtudeActAPI(CastNo, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// エチュードラッキーAPIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallEtudeLuckyAPI(int TypeCode, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(EtudeDataManager.Instance.CallEtudeLuckyAPI(TypeCode, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// エチュード終了APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallEtudeResultAPI(int TypeCode, TextController tc = null)
		{
			Flag_Busy = 1;
			// TypeCode is forwarded to the etude result request, the same way the lucky call above
			// forwards its own code.
			yield return Master.StartCoroutine(EtudeDataManager.Instance.CallEtudeResultAPI(TypeCode, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// イベント報酬受取APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallEventRewardAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Event reward and ranking requests both go through the EventDataManager singleton and
			// take only tc.
			yield return Master.StartCoroutine(EventDataManager.Instance.CallEventRewardAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// イベントランキング取得APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallEventRankingAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(EventDataManager.Instance.CallEventRankingAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// プレゼンテーション開始APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallPuReStartAPI(int TypeCode, int EventID, int PartyNo, TextController tc = null)
		{
			Flag_Busy = 1;
			// Start of a presentation run. TypeCode, EventID and PartyNo reach PuReDataManager
			// unchanged.
			yield return Master.StartCoroutine(PuReDataManager.Instance.CallPuReStartAPI(TypeCode, EventID, PartyNo, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// プレゼンテーションアクトAPIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallPureLaunchAPI(int EventID, int[] Pure2IDList, TextController tc = null)
		{
			Flag_Busy = 1;
			// The caller's Pure2IDList array is handed on without being copied here, so it should
			// not be changed until this call finishes.
			yield return Master.StartCoroutine(PuReDataManager.Instance.CallPureLaunchAPI(EventID, Pure2IDList, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ウォーク一覧取得APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallWalkListAPI(int CardUID1, int CardUID2, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(WalkDataManager.Instance.CallWalkListAPI(tc));
			Flag_Busy = 0;
		}
		public IEnumerator CallWalkListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Walk calls use the WalkDataManager singleton. Its list request receives only tc.
			yield return Master.StartCoroutine(WalkDataManager.Instance.CallWalkListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ウォーク開始APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallWalkStartAPI(int CardUID1, int CardUID2, int StageID, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(WalkDataManager.Instance.CallWalkStartAPI(StageID, tc));
			Flag_Busy = 0;
		}
		public IEnumerator CallWalkStartAPI(int StageID, TextController tc = null)
		{
			Flag_Busy = 1;
			// StageID is forwarded to start a walk on that stage.
			yield return Master.StartCoroutine(WalkDataManager.Instance.CallWalkStartAPI(StageID, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ウォークペアAPIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallWalkPairAPI(int[] CardUID, TextController tc = null)
		{
			Flag_Busy = 1;
			// The array and List overloads both forward the card IDs to the manager's pair request
			// of the same name.
			yield return Master.StartCoroutine(WalkDataManager.Instance.CallWalkPairAPI(CardUID, tc));
			Flag_Busy = 0;
		}
		/// <summary>
		/// List form of the pair call. The list is passed on as the same instance.
		/// </summary>
		public IEnumerator CallWalkPairAPI(List<int> CardUID, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(WalkDataManager.Instance.CallWalkPairAPI(CardUID, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ウォーク終了APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallWalkEndAPI(int TypeCode, TextController tc = null)
		{
			Flag_Busy = 1;
			// TypeCode is forwarded to end the walk.
			yield return Master.StartCoroutine(WalkDataManager.Instance.CallWalkEndAPI(TypeCode, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// カードレッスンAPIコールコルーチン
		/// MemberDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallCardLessonAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Card calls reach MemberDataManager in the V2Data namespace through its singleton.
			yield return Master.StartCoroutine(V2Data.MemberDataManager.Instance.CallCardLessonAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// カードリテイクAPIコールコルーチン
		/// MemberDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallCardRetakeAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(V2Data.MemberDataManager.Instance.CallCardRetakeAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// カードボイスレッスンAPIコールコルーチン
		/// MemberDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallCardCVLessonAPI(int CardUID, TextController tc = null)
		{
			Flag_Busy = 1;
			// CardUID picks the card whose voice lesson is requested.
			yield return Master.StartCoroutine(V2Data.MemberDataManager.Instance.CallCardCVLessonAPI(CardUID, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// 所持ユニット枠追加APIコールコルーチン
		/// MemberDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallCardPossessionAddAPI(int AddUnitCount, TextController tc = null)
		{
			Flag_Busy = 1;
			// AddUnitCount is forwarded as given. Whether it must be positive is not checked here.
			yield return Master.StartCoroutine(V2Data.MemberDataManager.Instance.CallCardPossessionAddAPI(AddUnitCount, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// カードギフトAPIコールコルーチン
		/// MemberDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallCardGiftAPI(int CardUID, int ItemID, int ItemCount, TextController tc = null)
		{
			Flag_Busy = 1;
			// The card, item and count are forwarded together in the order the manager expects.
			yield return Master.StartCoroutine(V2Data.MemberDataManager.Instance.CallCardGiftAPI(CardUID, ItemID, ItemCount, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// カードフラグ切り替えAPIコールコルーチン
		/// MemberDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallCardFlagSwitchAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(V2Data.MemberDataManager.Instance.CallCardFlagSwitchAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// カード一覧APIコールコルーチン
		/// MemberDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallCardListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(V2Data.MemberDataManager.Instance.CallCardListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// パーティAPIコールコルーチン
		/// MemberDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallPartyAPI(int PartyTypeCode, int PartyNo, string PartyName, List<int> CardUIDList, TextController tc = null)
		{
			Flag_Busy = 1;
			// CardUIDList is passed on as the same list instance and not copied here.
			yield return Master.StartCoroutine(V2Data.MemberDataManager.Instance.CallPartyAPI(PartyTypeCode, PartyNo, PartyName, CardUIDList, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ストーリー一覧APIコールコルーチン
		/// ScenarioDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallScenarioListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Scenario calls go through the ScenarioDataManager singleton.
			yield return Master.StartCoroutine(ScenarioDataManager.Instance.CallScenarioListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ストーリー開始APIコールコルーチン
		/// ScenarioDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallScenarioStartAPI(int ScenarioID, int StoryNo, int StorySideFlag, TextController tc = null)
		{
			Flag_Busy = 1;
			// StorySideFlag is an int flag forwarded unchanged alongside the scenario and story
			// numbers.
			yield return Master.StartCoroutine(ScenarioDataManager.Instance.CallScenarioStartAPI(ScenarioID, StoryNo, StorySideFlag, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// フェイクAPIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallFakeAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Same pattern as the home call: a new FakeAPI request object is built on Master for
			// each call.
			Network.FakeAPI FakeAPI = new Network.FakeAPI(Master);
			// Waits for the fake request to finish before its DebugMessage is read.
			yield return Master.StartCoroutine(FakeAPI.CallAPIProcess());
			if (null != tc)
			{
				// Shown only when a TextController was supplied.
				tc.SetText(FakeAPI.DebugMessage);
			}
			// Cleared after the message is set, so anyone polling Flag_Busy sees the text already
			// in place once the flag reads 0.
			Flag_Busy = 0;
		}

		/// <summary>
		/// ショップ一覧取得APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallShopListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Shop and payment requests all go through the ShopDataManager singleton.
			yield return Master.StartCoroutine(ShopDataManager.Instance.CallShopListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ショップアイテム購入APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
        public IEnumerator CallShopBuyAPI(int ShopID, int ProductID, int PurchaseCount, TextController tc = null)
		{
			Flag_Busy = 1;
            // ShopID, ProductID and PurchaseCount are forwarded in this order to the shop purchase
            // request.
            yield return Master.StartCoroutine(ShopDataManager.Instance.CallShopBuyAPI(ShopID, ProductID, PurchaseCount, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// 課金一覧取得APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallPaymentListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(ShopDataManager.Instance.CallPaymentListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// 課金アイテム購入APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallPaymentBuyAPI(int PaymentID, string receipt, TextController tc = null)
		{
			Flag_Busy = 1;
			// The receipt string is passed through exactly as the caller gives it, with no parsing
			// or checks here.
			yield return Master.StartCoroutine(ShopDataManager.Instance.CallPaymentBuyAPI(PaymentID, receipt, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ガシャ一覧取得APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallGachaListAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// Gacha list and draw requests go through the GachaDataManager singleton.
			yield return Master.StartCoroutine(GachaDataManager.Instance.CallGachaListAPI(tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ガシャ実行APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallGachaStartAPI(int GachaTitleID, int GachaID, TextController tc = null)
		{
			Flag_Busy = 1;
			// The gacha title and gacha IDs are forwarded to run the draw.
			yield return Master.StartCoroutine(GachaDataManager.Instance.CallGachaStartAPI(GachaTitleID, GachaID, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// フレンド一覧APIコールコルーチン
		/// FriendDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallFriendAPI(int FriendStatus, TextController tc = null)
		{
			Flag_Busy = 1;
			// Friend calls reach the friend data manager through the TotalDataManager singleton,
			// like the player calls.
			yield return Master.StartCoroutine(TotalDataManager.Instance.friendDataManager.CallFriendAPI(FriendStatus, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// フレンド検索APIコールコルーチン
		/// FriendDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallFriendSearchAPI(int TypeCode, TextController tc = null)
		{
			Flag_Busy = 1;
			// TypeCode is forwarded to the friend search request.
			yield return Master.StartCoroutine(TotalDataManager.Instance.friendDataManager.CallFriendSearchAPI(TypeCode, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// フレンドギフトAPIコールコルーチン
		/// FriendDataManager経由
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallFriendGiftAPI(string[] IDList, TextController tc = null)
		{
			Flag_Busy = 1;
			// The array and List overloads forward the ID list to the manager method of the same
			// name.
			yield return Master.StartCoroutine(TotalDataManager.Instance.friendDataManager.CallFriendGiftAPI(IDList, tc));
			Flag_Busy = 0;
		}
		/// <summary>
		/// List form of the friend gift call. It behaves the same as the array form above.
		/// </summary>
		public IEnumerator CallFriendGiftAPI(List<string> IDList, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(TotalDataManager.Instance.friendDataManager.CallFriendGiftAPI(IDList, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// ミッション受取APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallMissionReceiveAPI(List<int> MissionIDs, TextController tc = null)
		{
			Flag_Busy = 1;
			// Mission receive has List and array overloads. Both go to the player data manager.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallMissionReceiveAPI(MissionIDs, tc));
			Flag_Busy = 0;
		}
		/// <summary>
		/// Array form of mission receive, forwarded unchanged.
		/// </summary>
		public IEnumerator CallMissionReceiveAPI(int[] MissionIDs, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallMissionReceiveAPI(MissionIDs, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// プレゼント受取APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallPresentReceiveAPI(List<int> PresentIDs = null, List<int> IPIDs = null, TextController tc = null)
		{
			Flag_Busy = 1;
			// Both ID lists default to null, and null is forwarded as-is when the caller omits
			// them.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallPresentReceiveAPI(PresentIDs, IPIDs, tc));
			Flag_Busy = 0;
		}
		/// <summary>
		/// Because both overloads default every parameter, a call with no arguments or only null
		/// literals can't choose between them. Callers must pass a typed List or array.
		/// </summary>
		public IEnumerator CallPresentReceiveAPI(int[] PresentIDs = null, int[] IPIDs = null, TextController tc = null)
		{
			Flag_Busy = 1;
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallPresentReceiveAPI(PresentIDs, IPIDs, tc));
			Flag_Busy = 0;
		}

		/// <summary>
		/// 定期取得APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallIssuedAPI(TextController tc = null)
		{
			Flag_Busy = 1;
			// The periodic fetch request wrapped in the same busy-flag pattern.
			yield return Master.StartCoroutine(TotalDataManager.Instance.playerdatamanager.CallIssuedAPI(tc));
			Flag_Busy = 0;
		}
		/// <summary>
		/// TwiList(投稿一覧)APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallTwiListAPI(List<int> PostIDList, TextController tc = null)
		{
			Flag_Busy = 1;
			// Post requests go through the TwiineDataManager singleton. PostIDList is forwarded
			// without being copied here.
			yield return Master.StartCoroutine(TwiineDataManager.Instance.CallTwiListAPI(PostIDList, tc));
			Flag_Busy = 0;
		}
		/// <summary>
		/// TwiLike(いいね！)APIコールコルーチン
		/// </summary>
		/// <param name="tc">テキスト指定</param>
		public IEnumerator CallTwiLikeAPI(List<int> PostIDList_1, List<int> PostIDList_2, TextController tc = null)
		{
			Flag_Busy = 1;
			// Both post ID lists are forwarded in order, as the first and second list arguments.
			yield return Master.StartCoroutine(TwiineDataManager.Instance.CallTwiLikeAPI(PostIDList_1, PostIDList_2, tc));
			Flag_Busy = 0;
		}
	}
}
