/*
 * Drives a gift box screen with two tabs, ordinary presents and IP entries, plus a history view.
 * When the object is enabled, OnEnableWait refreshes player data through the API caller.
 * GetDataPresent and GetDataIP then turn TakeData rows into sorted PresentElement lists, and
 * SetSpriteList loads every icon those lists need before ToEndSetListWait fills pooled row objects
 * and lowers the covers. Receive buttons lead to ToUpdateDataMeisai, which calls the receive API
 * for one ID or the whole ID list, shows a result popup, then rereads the lists and redraws
 * through the same sprite-load path. Type codes keep their meaning by parity throughout: odd means
 * presents, even means IP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Data;
using fentaNor;
using V2Load;
using DG.Tweening;

/// <summary>
/// Awake and the coroutines use rankController, CharaController and the serialized windows,
/// buttons, texts and prefabs directly, so each must be assigned in the scene.
/// </summary>
public class PresentListCtrl : MonoBehaviour
{
	#region 定數
	/// <summary>
	/// Upper bound on rows drawn. A larger count is cut to this value and its label becomes "300+".
	/// It applies to the present list and the history, not to the IP list.
	/// </summary>
	private static int PresentCountMax = 300;
	/// <summary>
	/// IP restored per IP entry received. ToUpdateDataMeisai multiplies it by the number of entries
	/// to build the before/after text.
	/// </summary>
	private static int IPrecovery = 5;

	#endregion

	#region 欄位
	//Headerに属性名が表示されます


	[Header("Public")]
	[SerializeField] PlayerRankController rankController;

	[SerializeField] SubCharacterController CharaController;

	[SerializeField] GameObject PresentNow;
	[SerializeField] GameObject PresentHistory;

	[SerializeField] GameObject NoPresentText;
	[SerializeField] GameObject MessageWindow;
	[SerializeField] GameObject ErrorWindow;
	[SerializeField] GameObject SubWindowM;
	[SerializeField] GameObject SubWindow;

	[SerializeField] Button ButtonNotSelect1;
	[SerializeField] Button ButtonSelected1;
	[SerializeField] Button ButtonNotSelect2;
	[SerializeField] Button ButtonSelected2;


	[SerializeField] Button ButtonHistory;
	[SerializeField] GameObject CoverWindow;

	[SerializeField] GameObject PresentListCover;

	[Header("Present")]
	[SerializeField] GameObject PresentView;
	[SerializeField] Scrollbar PresentContenterBar;
	[SerializeField] GameObject PresentPrefab;
	[SerializeField] Button ButtonPresents;
	[SerializeField] Text PresentCountText1;
	[SerializeField] Text PresentCountText2;
	/// <summary>
	/// Count label for the present tab. It differs from PresentCount only when the cap applies: 350
	/// presents give PresentCount 300 and a label of "300+".
	/// </summary>
	string RealPresentView = string.Empty;


	[Header("IP")]	//以下IP

	[SerializeField] GameObject IPView;
	[SerializeField] Scrollbar IPContenterBar;
	[SerializeField] GameObject IPPrefab;
	[SerializeField] Button ButtonIPs;
	[SerializeField] Text IPCountText1;
	[SerializeField] Text IPCountText2;



	[Header("PresentHistory")]	//以下历史

	[SerializeField] GameObject PresentHistoryView;
	[SerializeField] Scrollbar PresentHistoryContenterBar;
	/// <summary>
	/// Row pool for the history view. Rows are only ever added; surplus ones are hidden rather than
	/// destroyed.
	/// </summary>
	List<GameObject> PresentHistoryObjList;
	List<PresentElement> PresentHistoryList;
	#endregion

	#region 変数
	/// <summary>
	/// Number of present rows to draw, taken from TakeData and capped at PresentCountMax. IPCount
	/// below is never capped.
	/// </summary>
	int PresentCount = 0;
	int IPCount = 0;

	//アイテムプレハブから作成した中身のリスト
	List<GameObject> PresentObjList;
	/// <summary>
	/// IPObjList and PresentObjList above hold the rows of each tab. Awake seeds each with its
	/// prefab, so element 0 is the prefab itself and only later rows are clones.
	/// </summary>
	List<GameObject> IPObjList;
	List<PresentElement> PresentList;  //画面を表示する際に使用するデータのリスト
	List<PresentElement> IPList;
	TotalDataTake TakeData;

	delegate int SortMethod(PresentElement a, PresentElement b);

	DateTime NowTime;

	/// <summary>
	/// Sprite names handed to the resource manager before rows are drawn. It starts with fixed
	/// frame and currency icons and gains a card, item or background icon name for each entry read,
	/// so it keeps growing; SetSpriteList removes duplicates before loading.
	/// </summary>
	List<string> IconIds;

	/// <summary>
	/// Row IDs of the first PresentCount sorted presents, sent as one batch by the receive-all
	/// button. IPIdList below holds IP IDs in the order TakeData gave them.
	/// </summary>
	List<int> PresentIdList;
	List<int> IPIdList;

	/// <summary>
	/// Set in Awake. While true, ToEndSetListWait fills the present rows a second time and hides
	/// CoverWindow.
	/// </summary>
	bool isFirst;

	/// <summary>
	/// Found on the message window in SetButtonAwake. The current list shows the Receive button and
	/// the history shows OK, so each caller sets both explicitly.
	/// </summary>
	GameObject MessageButtonOk;
	GameObject MessageButtonReceive;
	#endregion

	// ここから処理開始

	#region method

	#region -- Unity関連
	void Awake()
	{
		// The lists are created before OnEnable's coroutine or any button handler can read them.
		PresentObjList = new List<GameObject> ();
		IPObjList = new List<GameObject> ();
		PresentHistoryObjList = new List<GameObject> ();

		//アイテム情報の取得用のプレハブを削除せずにリストに登録、非表示にしておく
		PresentObjList.Add (PresentPrefab);
		IPObjList.Add (IPPrefab);


		PresentList = new List<PresentElement> ();
		PresentIdList = new List<int>();
		IPList = new List<PresentElement> ();
		IPIdList = new List<int>();
		PresentHistoryList = new List<PresentElement> ();
		SetButtonAwake ();

		// Shared store for every read in this class. GetDataPresent, GetDataIP and
		// StartPresentHistory parse it after the API calls have run.
		TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;

		IconIds = new List<string>();
		// These names cover the frames and currency icons that the row builders request directly,
		// so they are loaded even when no entry adds an icon of its own.
		IconIds.Add("card_frame_n");
		IconIds.Add("card_frame_r");
		IconIds.Add("card_frame_sr");
		IconIds.Add("card_frame_ssr");
		IconIds.Add("item_icon_frame_n");
		IconIds.Add("item_icon_frame_r");
		IconIds.Add("item_icon_frame_sr");
		IconIds.Add("crown_star");
		IconIds.Add("piece");
		IconIds.Add("rare_piece");

		//ここにチャラデータ取得
		CharaController.StartCharaDataWithoutWait();

		isFirst = true;
	}

	/// <summary>
	/// Runs on every activation, so the lists are refetched each time the screen opens. Both covers
	/// stay up until ToEndSetListWait finishes drawing.
	/// </summary>
	void OnEnable()
	{
		//不透明度用
		this.CoverWindow.SetActive (true);
		this.PresentListCover.SetActive (true);
		StartCoroutine (OnEnableWait());
	}

	/// <summary>
	/// Refreshes both count badges and receive-all buttons after a receive. A zero count disables
	/// that receive-all button and hides the badge's parent object. type picks which count decides
	/// the empty message: odd (1 or 3) checks PresentCount, even checks IPCount.
	/// </summary>
	void UpdateButtonAndCount(int type)
	{
		this.PresentCountText1.text = this.RealPresentView;
		this.PresentCountText2.text = this.RealPresentView;
		this.IPCountText1.text = this.IPCount.ToString ();
		this.IPCountText2.text = this.IPCount.ToString ();

		if (this.PresentCount == 0) 
		{
			this.ButtonPresents.interactable = false; 
			this.PresentCountText1.transform.parent.gameObject.SetActive (false);
			this.PresentCountText2.transform.parent.gameObject.SetActive (false);
		} 
		else 
		{
			this.ButtonPresents.interactable = true;
			this.PresentCountText1.transform.parent.gameObject.SetActive (true);
			this.PresentCountText2.transform.parent.gameObject.SetActive (true);
		}

		if (this.IPCount == 0) 
		{
			this.ButtonIPs.interactable = false; 
			this.IPCountText1.transform.parent.gameObject.SetActive (false);
			this.IPCountText2.transform.parent.gameObject.SetActive (false);
		} 
		else 
		{
			this.ButtonIPs.interactable = true; 
			this.IPCountText1.transform.parent.gameObject.SetActive (true);
			this.IPCountText2.transform.parent.gameObject.SetActive (true);
		}

		if (type % 2 == 1) {
			if (this.PresentCount == 0) { 
				this.NoPresentText.SetActive (true);
			} else {
				this.NoPresentText.SetActive (false);
			}
		} 
		else
		{
			if (this.IPCount == 0) { 
				this.NoPresentText.SetActive (true);
			} else {
				this.NoPresentText.SetActive (false);
			}
		}

	}
	#region -- プレゼントボックス

	/// <summary>
	/// The steps run in sequence: character data, then CallPlayerAPI with "present_2", then both
	/// list reads, so TakeData holds the fetched lists before they are parsed. It then resets the
	/// screen to the present tab with the IP view hidden.
	/// </summary>
	IEnumerator OnEnableWait()
	{
		var Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
		//mypageAPI呼んでおかないとキャラが決まらない
		CharaController.UpdateCharaRandom();
		yield return StartCoroutine(CharaController.UpdateCharaData());

		yield return StartCoroutine(Caller.CallPlayerAPI("present_2"));

		yield return StartCoroutine(GetDataPresent());
		yield return StartCoroutine(GetDataIP());

		ButtonSelected1.gameObject.SetActive(true);
		ButtonHistory.gameObject.SetActive(true);
		ButtonSelected2.gameObject.SetActive(false);
		ButtonPresents.gameObject.SetActive(true);
		ButtonIPs.gameObject.SetActive(false);

		PresentNow.gameObject.SetActive(true);

		PresentHistory.SetActive(false);
		IPView.SetActive(false);
		PresentCountText1.text = RealPresentView;
		PresentCountText2.text = RealPresentView;
		IPCountText1.text = IPCount.ToString();
		IPCountText2.text = IPCount.ToString();

		if (PresentCount == 0)
		{
			ButtonPresents.interactable = false;
			PresentCountText1.transform.parent.gameObject.SetActive(false);
			PresentCountText2.transform.parent.gameObject.SetActive(false);
			NoPresentText.SetActive(true);
			// With no presents, the list view is hidden and only the empty message shows.
			PresentView.SetActive(false);
		}
		else
		{
			ButtonPresents.interactable = true;
			PresentCountText1.transform.parent.gameObject.SetActive(true);
			PresentCountText2.transform.parent.gameObject.SetActive(true);
			PresentView.SetActive(true);
			NoPresentText.SetActive(false);
		}

		if (IPCount == 0)
		{
			ButtonIPs.interactable = false;
			IPCountText1.transform.parent.gameObject.SetActive(false);
			IPCountText2.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			ButtonIPs.interactable = true;
			IPCountText1.transform.parent.gameObject.SetActive(true);
			IPCountText2.transform.parent.gameObject.SetActive(true);
		}

		// Rows are not drawn here. They are drawn once this sprite load calls back, and only then
		// do the covers raised in OnEnable come down.
		SetSpriteList ();

	}

	#endregion
    #endregion

	#region -- Update関数等の処理
	/// <summary>
	/// ボタン初期化
	/// </summary>
	void SetButtonAwake()
	{
		// Both lookups expect children at Window/Buttons/OK and Window/Buttons/Receive. A missing
		// child makes Find return null, and reading .gameObject then throws.
		this.MessageButtonOk = this.MessageWindow.transform.Find ("Window/Buttons/OK").gameObject;
		this.MessageButtonReceive = this.MessageWindow.transform.Find ("Window/Buttons/Receive").gameObject;

		// Tab buttons pass 1 and 2. The receive-all buttons pass the same numbers, which
		// ToUpdateDataAllPresent turns into types 3 and 4.
		ButtonNotSelect1.GetComponent<Button>().onClick.AddListener(delegate { this.SetList(1); });
		ButtonNotSelect2.GetComponent<Button>().onClick.AddListener(delegate { this.SetList(2); });
		ButtonPresents.GetComponent<Button>().onClick.AddListener(delegate { this.ToUpdateDataAllPresent(1); });
		ButtonIPs.GetComponent<Button>().onClick.AddListener(delegate { this.ToUpdateDataAllPresent(2); });
		ButtonHistory.GetComponent<Button>().onClick.AddListener(delegate { this.ToOpenPresentHistory(); });
	}

	/// <summary>
	/// Switches between the present tab (1) and the IP tab (2), using the counts already held in
	/// PresentCount and IPCount. Values above 2 are reduced by 2 and skip the tap sound, so 3
	/// behaves like 1 and 4 like 2. Any other result falls to the default case, which shows the
	/// present list but leaves ButtonPresents hidden.
	/// </summary>
	void SetList(int type)
	{

		if (type> 2) {
			
			//一時受取異常表示防止
			type -= 2;

		} else {
			SECtrl.TapSE_Small_Static ();
		}

		// Everything is hidden first so that only the chosen tab's views come back.
		// PresentListCover stays up until SetSpriteList's callback finishes the redraw.
		PresentListCover.SetActive (true);

		PresentView.SetActive (false);
		IPView.SetActive (false);

		NoPresentText.SetActive (false);

		ButtonPresents.gameObject.SetActive (false);
		ButtonIPs.gameObject.SetActive (false);




		switch (type) {
		//プレゼント
		case 1:
			{
				GetDataPresent ();
				ButtonSelected1.gameObject.SetActive(true);
				ButtonHistory.gameObject.SetActive(true);
				ButtonSelected2.gameObject.SetActive(false);
				ButtonPresents.gameObject.SetActive (true);

				PresentCountText1.text = RealPresentView;
				PresentCountText2.text = RealPresentView;
				
				if (PresentCount == 0)
				{
					NoPresentText.SetActive(true);
					ButtonPresents.interactable = false;
					PresentCountText1.transform.parent.gameObject.SetActive(false);
					PresentCountText2.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					PresentView.SetActive(true);
					// Resets the list's scroll position to the value-1 end each time the tab is
					// shown.
					PresentContenterBar.GetComponent<Scrollbar>().value = 1f;
					ButtonPresents.interactable = true;
					PresentCountText1.transform.parent.gameObject.SetActive(true);
					PresentCountText2.transform.parent.gameObject.SetActive(true);
				}

				}
			break;
		//IP
		case 2:
			{
				GetDataIP ();
				ButtonSelected1.gameObject.SetActive(false);
				ButtonHistory.gameObject.SetActive(false);
				ButtonSelected2.gameObject.SetActive(true);
				ButtonIPs.gameObject.SetActive (true);

				IPCountText1.text = IPCount.ToString ();
				IPCountText2.text = IPCount.ToString ();

				if (IPCount == 0) {
					NoPresentText.SetActive (true);
					ButtonIPs.interactable = false; 
					IPCountText1.transform.parent.gameObject.SetActive (false);
					IPCountText2.transform.parent.gameObject.SetActive (false);
				} else {
					IPView.SetActive (true);
					IPContenterBar.GetComponent<Scrollbar> ().value = 1f;
					ButtonIPs.interactable = true;
					IPCountText1.transform.parent.gameObject.SetActive (true);
					IPCountText2.transform.parent.gameObject.SetActive (true);
				}


				break;
			}
		//メッセージ
		default:
			{
				GetDataPresent ();

				if (PresentCount == 0)
				{
					PresentView.SetActive(false);
					this.NoPresentText.SetActive(true);
				}
				else
				{
					this.PresentView.SetActive(true);
					this.PresentContenterBar.value = 1f;
				}

				ButtonSelected1.gameObject.SetActive(true);
				ButtonHistory.gameObject.SetActive(true);
				ButtonSelected2.gameObject.SetActive(false);

				break;
			}
		}

		// Redraws both tabs' rows after the sprite load, which also lowers PresentListCover.
		SetSpriteList ();

	}

	/// <summary>
	/// Rebuilds PresentList from the PlayerPresentListInfo section of TakeData. Each index i yields
	/// a row ID, and every other field is read with that ID as key, so indexes and IDs need not
	/// match. Every entry gets order 0, so the later sort is by start time alone.
	/// </summary>
	IEnumerator GetDataPresent()
	{
		PresentList = new List<PresentElement>();

		PresentCount = TakeData.TakeInt("PlayerPresentListInfo", "PresentCount");
		// Reference time for the remaining-time text on each row. It is reread with each fetch.
		NowTime = ToParseDate.ParseDate (TakeData.Take ("PlayerBasicInfo", "NowTime"));
		for (int i = 0; i < PresentCount; i++)
		{
			PresentElement tempData = new PresentElement (false);
			tempData.PresentType = 1;

			tempData.row_id = TakeData.TakeInt("PlayerPresentListInfo", "PresentID", i.ToString());
			tempData.drop_type_code = TakeData.TakeInt("PlayerPresentListInfo", "DropTypeCode", tempData.row_id.ToString());
			tempData.tgt_id = TakeData.TakeInt("PlayerPresentListInfo", "TargetID", tempData.row_id.ToString());
			tempData.tgt_count = TakeData.TakeInt("PlayerPresentListInfo", "TargetCount", tempData.row_id.ToString());
			tempData.present_name = TakeData.Take("PlayerPresentListInfo", "PresentName", tempData.row_id.ToString());
			tempData.message = TakeData.Take("PlayerPresentListInfo", "Message", tempData.row_id.ToString());
			tempData.start_time = ToParseDate.ParseDate(TakeData.Take("PlayerPresentListInfo", "CreatedTime", tempData.row_id.ToString()));
			tempData.end_time = ToParseDate.ParseDate(TakeData.Take("PlayerPresentListInfo", "EndTime", tempData.row_id.ToString()));
			tempData.isPresentReceived = false;

			tempData.order = 0;

			// drop_type_code chooses the display name. Codes 1, 2, 3 and 11 map to IFCode currency
			// names. Codes 5, 6 and 8 look up card, item or background data and add that icon to
			// IconIds. Any other code shows "-".
			switch (tempData.drop_type_code)
			{
			case 1:
				tempData.tgt_name = IFCode.Money1;
				break;
			case 2:
				tempData.tgt_name = IFCode.Money2;
				break;
			case 3:
				tempData.tgt_name = IFCode.Money3;
				break;
			case 5:
				IconIds.Add ("card_icon_" + tempData.tgt_id);
				tempData.tgt_name = TakeData.Take ("CardTableData", "CardName", tempData.tgt_id.ToString ());
				tempData.Rarity = TakeData.TakeInt ("CardTableData", "Rarity", tempData.tgt_id.ToString ());
				break;
			case 6:
				IconIds.Add ("item_icon_illust_" + tempData.tgt_id);
				tempData.tgt_name = TakeData.Take ("ItemTableData", "ItemName", tempData.tgt_id.ToString ());
				tempData.Rarity = TakeData.TakeInt ("ItemTableData", "Rarity", tempData.tgt_id.ToString ());
				break;
			case 8:
				IconIds.Add ("bg_icon_" + tempData.tgt_id);
				MST_Background_TableLineData backgroundData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Backgrounds.GetBackgroundDataByID (tempData.tgt_id);
				tempData.tgt_name = backgroundData.GetJPNName ();
				// Background entries get a fixed rarity of 3 instead of a table lookup.
				tempData.Rarity = 3;
				break;
			case 11:
				tempData.tgt_name = IFCode.Money3Paid;
				break;
			default:
				tempData.tgt_name = "-";
				break;
			}

			PresentList.Add(tempData);
		}

		// The label is set from the full count before capping, so 120 stays "120". Only a count
		// above 300 drops PresentCount to 300 and turns the label into "300+". PresentList itself
		// still holds every entry.
		RealPresentView = PresentCount.ToString ();
		if (PresentCount > PresentCountMax) {

			PresentCount = PresentCountMax;
			RealPresentView = PresentCountMax + "+";
		}


		// Sorting also rebuilds PresentIdList, so receive-all uses the capped, sorted IDs.
		yield return Sort_DispList (1);
	}

	/// <summary>
	/// Rebuilds IPList and IPIdList from PlayerPresentIPListInfo. present_name holds the sender
	/// nickname, and tgt_id the sender's card, whose icon and rarity draw the row. IPIdList is
	/// filled in read order before sorting, and no cap applies, so receive-all sends every IP ID.
	/// </summary>
	IEnumerator GetDataIP()
	{
		IPList = new List<PresentElement>();
		IPIdList = new List<int>();

		IPCount = TakeData.TakeInt("PlayerPresentIPListInfo", "IPCount");
		NowTime = ToParseDate.ParseDate(TakeData.Take("PlayerBasicInfo", "NowTime"));

		for (int i = 0; i < IPCount; i++)
		{
			PresentElement tempData = new PresentElement (false);

			tempData.PresentType = 2;

			tempData.row_id = TakeData.TakeInt("PlayerPresentIPListInfo", "IPID", i.ToString());
			tempData.present_name = TakeData.Take("PlayerPresentIPListInfo", "FromUserNickName", tempData.row_id.ToString());

			tempData.tgt_id = TakeData.TakeInt("PlayerPresentIPListInfo", "FromCardID", tempData.row_id.ToString());

			tempData.start_time = ToParseDate.ParseDate(TakeData.Take("PlayerPresentIPListInfo", "CreatedTime", tempData.row_id.ToString()));

			tempData.end_time = ToParseDate.ParseDate(TakeData.Take("PlayerPresentIPListInfo", "EndTime", tempData.row_id.ToString()));
			tempData.isPresentReceived = false;


			tempData.order = 0;


			tempData.drop_type_code = 5;
			IconIds.Add ("card_icon_" + tempData.tgt_id);
			// This label is fixed text. It matches IPrecovery only by value, so changing one does
			// not change the other.
			tempData.tgt_name = "IP × 5";
			tempData.Rarity = TakeData.TakeInt ("CardTableData", "Rarity", tempData.tgt_id.ToString ());

			IPIdList.Add(tempData.row_id);
			IPList.Add(tempData);
		}


		yield return Sort_DispList (2);
	}

	/// <summary>
	/// Writes PresentList into the pooled rows under the prefab's parent, cloning only when the
	/// pool is shorter than PresentCount, then hides leftover rows. The sprites requested here must
	/// already be loaded, which SetSpriteList arranges before calling it. Because PresentCount may
	/// be capped, only the first 300 sorted entries are drawn.
	/// </summary>
	IEnumerator SetDetailPresent()
	{
		Transform ListTransform = PresentPrefab.transform.parent;

		for (int i = 0; i < PresentCount; ++i)
		{
			// Existing pooled rows are reactivated and reused; only missing rows are instantiated.
			if (i < PresentObjList.Count) {
				PresentObjList [i].SetActive (true);
				
			}
			else
			{
				// Clones go under the prefab's parent with scale and position reset. SetParent
				// keeps the world transform by default, which could otherwise leave a clone scaled
				// or offset.
				GameObject field = Instantiate(PresentPrefab) as GameObject;
				field.transform.SetParent(ListTransform);
				field.transform.localScale = new Vector3 (1f, 1f, 1f);
				field.transform.localPosition = new Vector3 (0f, 0f, 0f);
				field.gameObject.SetActive (true);

				PresentObjList.Add (field);
			}


			PresentElement tempPresent = PresentList[i];

			Text PresentNameText = PresentObjList[i].transform.Find("Name").GetComponent<Text>();
			PresentNameText.text = tempPresent.present_name;

			Text StartDateText = PresentObjList[i].transform.Find("ItemCreateDate").GetComponent<Text>();
			StartDateText.text = "配布日：" + tempPresent.start_time.ToString ("yyyy/MM/dd");

			Text PresentDetailText = PresentObjList[i].transform.Find("ItemName").GetComponent<Text>();
			PresentDetailText.text = tempPresent.tgt_name;

			// Non-card entries always show their count, for example "× 100". A card shows "× n"
			// only when n is more than one, so a single card shows its name alone.
			if (tempPresent.drop_type_code != 5) {
				
				PresentDetailText.text += " × " + tempPresent.tgt_count.ToString ();
			} else if ( tempPresent.tgt_count > 1){
			
				PresentDetailText.text += " × " + tempPresent.tgt_count.ToString ();
			}

			Text EndDateText = PresentObjList[i].transform.Find("ItemEndDate").GetComponent<Text>();
			// Remaining time shows the largest nonzero unit: 2 days 5 hours gives "2日", 0 days 5
			// hours gives "5時", and 40 minutes gives "40分". A span already past falls through to
			// its Minutes part, which is then zero or negative.
			TimeSpan thistimespan = tempPresent.end_time - NowTime;
			if (thistimespan.Days > 0)
				EndDateText.text = thistimespan.Days.ToString() + "日";
			else if (thistimespan.Hours > 0)
				EndDateText.text = thistimespan.Hours.ToString() + "時";
			else
			EndDateText.text = thistimespan.Minutes.ToString() + "分";

			GameObject ReceiveButton = PresentObjList[i].transform.Find("ButtonReceive").gameObject;
			GameObject ReceivedButton = PresentObjList[i].transform.Find("ButtonReceived").gameObject;
			GameObject PrasentViewButton = PresentObjList[i].transform.Find("ButtonMessage").gameObject;
			GameObject NewObj = PresentObjList[i].transform.Find("New").gameObject;
			GameObject PanelObj = PresentObjList[i].transform.Find("Panel").gameObject;

			// Rows are reused, so every state object is reset before the branch below turns on the
			// right one.
			ReceiveButton.SetActive(false);
			ReceivedButton.SetActive(false);
			PrasentViewButton.SetActive(false);
			NewObj.SetActive(true);

			PanelObj.SetActive (false);

			// The ID is copied into a local so that each delegate captures this row's ID rather
			// than the shared loop state.
			int thisid = tempPresent.row_id;

			// An empty message or the literal text "null" counts as no message, and the row
			// receives directly. Otherwise the row opens the message window, whose Receive button
			// is rewired to this entry's ID.
			if (string.IsNullOrEmpty (tempPresent.message) || tempPresent.message == "null") {

				ReceiveButton.SetActive(true);
				// Listeners are cleared before adding. A reused row would otherwise keep the
				// handler of the entry it showed before and fire both.
				ReceiveButton.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				ReceiveButton.gameObject.GetComponent<Button>().onClick.AddListener(delegate { this.ToUpdateData(thisid, 3); });

			} else {
				
				PrasentViewButton.SetActive (true);

				PrasentViewButton.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				PrasentViewButton.gameObject.GetComponent<Button>().onClick.AddListener(delegate { 

					string tempMessage = tempPresent.message;

					MessageButtonOk.SetActive (false);
					MessageButtonReceive.SetActive (true);
					MessageButtonReceive.GetComponent<Button>().onClick.RemoveAllListeners();
					MessageButtonReceive.gameObject.GetComponent<Button>().onClick.AddListener(delegate { this.ToUpdateData(thisid, 3); });

					MessageWindow.transform.Find("Window/ScrollView/Viewport/Text").GetComponent<Text>().text = tempMessage;
					PublicMethodStory.SetPopUpOpen(MessageWindow.gameObject); 
				
				});

			}

			GameObject Frame = PresentObjList[i].transform.Find("Item").gameObject;
			GameObject Item = PresentObjList[i].transform.Find("Item/Item").gameObject;

			string tempsprite = string.Empty;

			// Frame is the outer "Item" image and Item is its child. For cards and backgrounds,
			// the outer image gets the picture and the child gets the rarity frame; for items and
			// currencies it is the other way round. Card and item frame names come from
			// IFCode.GetCardRarity, lowercased.
			switch (tempPresent.drop_type_code)
			{
			case 1:
				tempsprite = "piece";
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_n");
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			case 2:
				tempsprite = "rare_piece";
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr");
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			case 3:
			case 11:
				tempsprite = "crown_star";
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr");
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			case 5:
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + tempPresent.tgt_id);
				tempsprite = "card_frame_" + IFCode.GetCardRarity(tempPresent.Rarity).ToLower();
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			case 6:
				tempsprite = "item_icon_frame_" + IFCode.GetCardRarity(tempPresent.Rarity).ToLower();
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + tempPresent.tgt_id);
				break;
			case 8:
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("bg_icon_" + tempPresent.tgt_id);
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_frame_sr");
				break;
			default:
				tempsprite = "piece";
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_n");
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			}
		}

		// Surplus rows from an earlier, longer list are hidden, not destroyed. With zero presents,
		// this also hides the prefab row at index 0.
		if (PresentCount < PresentObjList.Count) {


			for (int i = PresentCount; i < PresentObjList.Count; i++) {
				
				this.PresentObjList [i].SetActive (false);
			}

		}

		PresentContenterBar.GetComponent<Scrollbar>().value = 1f;

		yield return null;
	}

	/// <summary>
	/// Same pooling as SetDetailPresent, applied to IPList. Every row gets a card icon, the New
	/// mark and a receive button bound to ToUpdateData with type 4.
	/// </summary>
	IEnumerator SetDetailIP()
	{
		Transform ListTransform = IPPrefab.transform.parent;

		//IP
		for (int i = 0; i < IPCount; ++i)
		{
			if (i < IPObjList.Count) {
				IPObjList [i].SetActive (true);
			}
			else
			{
				GameObject field = Instantiate(IPPrefab) as GameObject;
				field.transform.SetParent(ListTransform);
				field.transform.localScale = new Vector3 (1f, 1f, 1f);
				field.transform.localPosition = new Vector3 (0f, 0f, 0f);
				field.gameObject.SetActive (true);

				IPObjList.Add (field);
			}


			PresentElement tempPresent = IPList[i];

			Text PresentNameText = IPObjList[i].transform.Find("Name").GetComponent<Text>();
			PresentNameText.text = tempPresent.present_name;

			Text StartDateText = IPObjList[i].transform.Find("ItemCreateDate").GetComponent<Text>();
			StartDateText.text = "配布日：" + tempPresent.start_time.ToString ("yyyy/MM/dd");

			Text PresentDetailText = IPObjList[i].transform.Find("ItemName").GetComponent<Text>();
			PresentDetailText.text = tempPresent.tgt_name;

			Text EndDateText = IPObjList[i].transform.Find("ItemEndDate").GetComponent<Text>();
			TimeSpan thistimespan = tempPresent.end_time - NowTime;
			if (thistimespan.Days > 0)
				EndDateText.text = thistimespan.Days.ToString() + "日";
			else if (thistimespan.Hours > 0)
				EndDateText.text = thistimespan.Hours.ToString() + "時";
			else
				EndDateText.text = thistimespan.Minutes.ToString() + "分";

			GameObject Frame = IPObjList[i].transform.Find("Item").gameObject;
			GameObject Item = IPObjList[i].transform.Find("Item/Item").gameObject;

			string tempsprite = string.Empty;

			Frame.GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite ("card_icon_" + tempPresent.tgt_id);
			tempsprite = "card_frame_" + IFCode.GetCardRarity (tempPresent.Rarity).ToLower ();
			Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);

			GameObject ReceiveButton = IPObjList[i].transform.Find("ButtonReceive").gameObject;
			GameObject ReceivedButton = IPObjList[i].transform.Find("ButtonReceived").gameObject;
			GameObject PrasentViewButton = IPObjList[i].transform.Find("ButtonMessage").gameObject;
			GameObject NewObj = IPObjList[i].transform.Find("New").gameObject;
			GameObject PanelObj = IPObjList[i].transform.Find("Panel").gameObject;


			ReceiveButton.SetActive(false);
			ReceivedButton.SetActive(false);
			PrasentViewButton.SetActive(false);
			NewObj.SetActive(false);
			PanelObj.SetActive (false);

			int thisid = tempPresent.row_id;

			// New is switched off with the other parts above and then on again here, so every IP
			// row ends up showing it.
			NewObj.SetActive(true);
			ReceiveButton.SetActive(true);
			ReceiveButton.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
			ReceiveButton.gameObject.GetComponent<Button>().onClick.AddListener(delegate { 

				this.ToUpdateData(thisid, 4); });

		}

		if (IPCount < IPObjList.Count) {


			for (int i = IPCount; i < IPObjList.Count; i++) {

				this.IPObjList [i].SetActive (false);
			}

		}

		IPContenterBar.GetComponent<Scrollbar> ().value = 1f;

		yield return null;
	}

	/// <summary>
	/// Orders by ascending order value, then by start_time newest first: with equal order, an entry
	/// from the 5th sorts before one from the 3rd. Odd type sorts PresentList and refills
	/// PresentIdList from its first PresentCount entries. Even type sorts IPList only, leaving
	/// IPIdList in read order.
	/// </summary>
	IEnumerator Sort_DispList(int type)
	{
		SortMethod sortValue = (PresentElement a, PresentElement b) => 
		{
			// Subtraction serves as the comparison. The order values set in this class are 0, 1 or
			// 2, so it cannot overflow.
			int rtn = (a.order - b.order);
			if (rtn == 0) {
				rtn = b.start_time.CompareTo(a.start_time);
			}
			return rtn;
		};

		//プレゼント
		if (type % 2 == 1) {
			PresentList.Sort ((PresentElement a, PresentElement b) => sortValue (a, b));
			PresentIdList = new List<int>();
			//アイテム追加
			for (int i = 0; i < PresentCount; ++i) {
				PresentElement tempPresent = PresentList [i];
				PresentIdList.Add(tempPresent.row_id);
			}
		}
		//IP
		else 
		{
			IPList.Sort ((PresentElement a, PresentElement b) => sortValue (a, b));
		}
		yield return null;
	}

	/// <summary>
	/// Applies the same comparator to the history. Order 1 (entries with a message) sorts before
	/// order 2, then newest first.
	/// </summary>
	void Sort_DispListHistory()
	{
		SortMethod sortValue = (PresentElement a, PresentElement b) => 
		{
			int rtn = (a.order - b.order);
			if (rtn == 0) {
				rtn = b.start_time.CompareTo(a.start_time);
			}
			return rtn;
		};

		PresentHistoryList.Sort((PresentElement a, PresentElement b) => sortValue(a, b));
	}

	/// <summary>
	/// アイコン画像を読み込んで画面表示
	/// </summary>
	void SetSpriteList()
	{
		var tIEnumerable = IconIds.Distinct();
		List<string> IconIdList = tIEnumerable.ToList();

		SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, IconIdList, () =>
			{
			
				ToEndSetList();
			});
	}

	void ToEndSetList()
	{
		StartCoroutine (ToEndSetListWait ());
	}

	/// <summary>
	/// Present rows and then IP rows are redrawn, in that order. CoverWindow is lowered only on the
	/// isFirst path, after a second present pass, while PresentListCover is always lowered at the
	/// end.
	/// </summary>
	IEnumerator ToEndSetListWait()
	{
		yield return StartCoroutine (SetDetailPresent ());
		yield return StartCoroutine (SetDetailIP ());

		if (isFirst) {

			yield return StartCoroutine (SetDetailPresent ());

			CoverWindow.SetActive(false);
		}

		PresentListCover.SetActive (false);
	}

	/// <summary>
	/// Receives one entry. For an even type (IP), an error popup opens and no API is called when
	/// current IP is already at or above the maximum. An odd type goes straight to
	/// ToUpdateDataMeisai.
	/// </summary>
	void ToUpdateData(int id, int type)
	{
		SECtrl.TapSE_Small_Static ();

		if (type % 2 == 0) {
			int IPbefore = this.rankController.GetG1Stamina ();
			int IPmax =  this.rankController.GetG1StaminaMax ();

			if (IPbefore >= IPmax) {

				this.ErrorWindow.transform.Find("Window/Title").gameObject.GetComponent<Text>().text = "受け取りエラー";
				this.ErrorWindow.transform.Find("Window/Text").gameObject.GetComponent<Text>().text = "IPが上限値に達しているため、\u0003\n受け取ることが\u0003できませんでした。";
				PublicMethodStory.SetPopUpOpen (this.ErrorWindow);

			} else {
				StartCoroutine(ToUpdateDataMeisai(id, type));
			}
		} else {
			StartCoroutine(ToUpdateDataMeisai(id, type));
		}

	}

	/// <summary>
	/// Performs the receive. An id of -1 sends the whole PresentIdList or IPIdList, and any other
	/// id sends just that entry. Success is judged only by ErrorManager's APIErrorCode being 0
	/// after the call. On failure, the lists and rows are left as they were.
	/// </summary>
	IEnumerator ToUpdateDataMeisai(int id, int type)
	{
		List<string> prmts = new List<string> ();

		prmts.Add("present_1");
		prmts.Add ("present_2");

		var Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;

		int presentIP = 1;
		// Read before the call so that the popup can show the value before recovery.
		int IPbefore = this.rankController.GetG1Stamina ();

		int CardCountIsOver = 0;

		bool isSuccess = (SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode == 0);

		//プレゼント
		if (type % 2 == 1) {
			if (id != -1) {
				// Present IDs go in the first argument; the IP branch below passes null there and
				// sends its IDs in the second.
				yield return StartCoroutine (Caller.CallPresentReceiveAPI (new int[] {id}));
			} else {
				yield return StartCoroutine (Caller.CallPresentReceiveAPI (this.PresentIdList));
			}

			isSuccess = (SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode == 0);

			// Read whether or not the call succeeded, but only the success branch uses it.
			CardCountIsOver = TakeData.TakeInt("PlayerPresentInfo", "CardCountIsOver");

			if (!isSuccess) 
			{
				this.PopupPublicErrorWindow (SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode);
			} 
			else 
			{
				prmts.Add ("prm");

				this.SubWindow.transform.Find("Window/Title").gameObject.GetComponent<Text>().text = "プレゼント受け取り";

				if (id != -1) {
					this.SubWindow.transform.Find("Window/Text").gameObject.GetComponent<Text>().text = "プレゼントを受け取りました！";
				} else {
					this.SubWindow.transform.Find("Window/Text").gameObject.GetComponent<Text>().text = "プレゼントを全て受け取りました！";
				}

				//1は受け取れてない
				if (CardCountIsOver == 1) {
					// A single receive reports that the card was not received; receive-all reports
					// that only some cards were blocked.
					if (id != -1) {
						SubWindowM.transform.Find("Window/Title").gameObject.GetComponent<Text>().text = "受け取りエラー";
						SubWindowM.transform.Find("Window/Text").gameObject.GetComponent<Text>().text = "学生寮の入寮上限を超えているため、\nカードを受け取ることができませんでした。";
					} else {
						
						SubWindowM.transform.Find("Window/Title").gameObject.GetComponent<Text>().text = "プレゼント受け取り";
						SubWindowM.transform.Find("Window/Text").gameObject.GetComponent<Text>().text = "プレゼントを受け取りました！\u0003\u0003\n学生寮の入寮上限を超えているため、\u0003\u0003\n一部のカードを受け取ることができませんでした。";
					}

					PublicMethodStory.SetPopUpOpen(SubWindowM.gameObject);

				} else {

					PublicMethodStory.SetPopUpOpen(SubWindow.gameObject);
				}
			}

			// This flag is set whether or not the present receive succeeded.
			SingletonMonoBehaviour<LoadSceneDataManager>.Instance.callCardListApi = true;


		} else {
		

			if (id != -1) {
				yield return StartCoroutine (Caller.CallPresentReceiveAPI (null, new int[] {id}));
			} else {
				
				yield return StartCoroutine (Caller.CallPresentReceiveAPI (null, this.IPIdList));

				// Receive-all counts every IP entry. A single receive keeps presentIP at 1.
				presentIP = this.IPCount;
			}

			isSuccess = (SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode == 0);

				if (!isSuccess) {
					this.PopupPublicErrorWindow(SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode);
				} else {

					// Example: with 12 IP before and a receive-all of 3 entries, 3 × 5 = 15 is
					// recovered and shown as "12 → 27". The value is computed for display only and
					// is not limited to the maximum.
					int IPAfter = IPbefore + (presentIP * IPrecovery);
					prmts.Add ("g1");

					this.SubWindow.transform.Find("Window/Title").gameObject.GetComponent<Text>().text = "IP受け取り";
					this.SubWindow.transform.Find("Window/Text").gameObject.GetComponent<Text>().text = "IPが" + (presentIP * IPrecovery) + "回復しました！\nIP " + IPbefore + " → " + IPAfter;

					PublicMethodStory.SetPopUpOpen(SubWindow.gameObject);
				}
		}

		// No list API is called here. The lists are reread from whatever TakeData holds once the
		// receive call has returned.
		if (isSuccess) {

			//rankノーコール
			yield return StartCoroutine (rankController.UpdateUserRankShortNotCallAPI());

			//プレゼント一覧の更新,カウント
			if (type % 2 == 1) {
				yield return StartCoroutine(GetDataPresent());
				this.PresentContenterBar.value = 1f;
			} else {
				yield return StartCoroutine(GetDataIP());
				this.IPContenterBar.value = 1f;
			}

			// Badges are updated after the reread so that the counts match the new lists.
			UpdateButtonAndCount (type);

			//表示処理
			SetSpriteList ();
		}

	}

	/// <summary>
	/// Handles the receive-all buttons. Tab 1 becomes type 3 and tab 2 becomes type 4, keeping odd
	/// for presents and even for IP. Nothing happens when the matching ID list is empty. The IP
	/// branch repeats the at-maximum check from ToUpdateData.
	/// </summary>
	void ToUpdateDataAllPresent(int type)
	{
		SECtrl.TapSE_Small_Static ();

		if (type % 2 == 1) {
			
			if (this.PresentIdList.Count > 0) {
				StartCoroutine (ToUpdateDataMeisai (-1, 3));
			}

		} else {

			if (this.IPIdList.Count > 0) {

				//上限時にはキャンセル
				int IPbefore = this.rankController.GetG1Stamina ();
				int IPmax =  this.rankController.GetG1StaminaMax ();

				if (IPbefore >= IPmax) {

					this.ErrorWindow.transform.Find("Window/Title").gameObject.GetComponent<Text>().text = "受け取りエラー";
					this.ErrorWindow.transform.Find("Window/Text").gameObject.GetComponent<Text>().text = "IPが上限値に達しているため、\u0003\n受け取ることが\u0003できませんでした。";
					PublicMethodStory.SetPopUpOpen (this.ErrorWindow);

				} else {
					StartCoroutine(ToUpdateDataMeisai(-1, 4));
				}
			}
		}
	}

	/// <summary>
	/// Builds a one-button error dialog showing the failing API error code.
	/// </summary>
	void PopupPublicErrorWindow(int errorCode)
	{
		ErrorWinInfo info = new ErrorWinInfo (false);
		info.wintext = "プレゼントの受け取りが失敗しました。\nエラーコード : " + errorCode;
		info.Button1Text = "OK";
		info.Button1IsPink = true;
		info.titleText = "プレゼント受け取りエラー";
		SingletonMonoBehaviour<ErrorManager>.Instance.InstanceWindow ().SetWindow (info);
	}
	#endregion

	#region -- プレゼント履歴

	/// <summary>
	/// Raises CoverWindow and hides the current list. Both stay that way until EndToPresentHistory
	/// finishes drawing.
	/// </summary>
	void ToOpenPresentHistory()
	{
		SECtrl.TapSE_Small_Static ();
		this.CoverWindow.SetActive (true);
		PresentNow.SetActive(false);
		StartCoroutine (StartPresentHistory());
	}

	/// <summary>
	/// Calls the player API with "present_3", then reads the same PlayerPresentListInfo keys as
	/// GetDataPresent into PresentHistoryList. Icons are added to IconIds and loaded before
	/// EndToPresentHistory draws.
	/// </summary>
	IEnumerator StartPresentHistory()
	{
		var Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
		yield return StartCoroutine(Caller.CallPlayerAPI("present_3"));
		PresentHistoryList = new List<PresentElement>();

		int PresentHistoryCount = TakeData.TakeInt("PlayerPresentListInfo", "PresentCount");

		NowTime = ToParseDate.ParseDate(TakeData.Take("PlayerBasicInfo", "NowTime"));

		for (int i = 0; i < PresentHistoryCount; i++)
		{
			PresentElement tempData = new PresentElement(false);

			tempData.PresentType = 1;

			tempData.row_id = TakeData.TakeInt("PlayerPresentListInfo", "PresentID", i.ToString());
			tempData.drop_type_code = TakeData.TakeInt("PlayerPresentListInfo", "DropTypeCode", tempData.row_id.ToString());
			tempData.tgt_id = TakeData.TakeInt("PlayerPresentListInfo", "TargetID", tempData.row_id.ToString());
			tempData.tgt_count = TakeData.TakeInt("PlayerPresentListInfo", "TargetCount", tempData.row_id.ToString());
			tempData.present_name = TakeData.Take("PlayerPresentListInfo", "PresentName", tempData.row_id.ToString());
			tempData.message = TakeData.Take("PlayerPresentListInfo", "Message", tempData.row_id.ToString());
			tempData.start_time = ToParseDate.ParseDate(TakeData.Take("PlayerPresentListInfo", "CreatedTime", tempData.row_id.ToString()));
			tempData.end_time = ToParseDate.ParseDate(TakeData.Take("PlayerPresentListInfo", "EndTime", tempData.row_id.ToString()));
			tempData.isPresentReceived = false;

			// Entries without a message get order 2 and are drawn as received; entries with one
			// get order 1 and a read-only message button. After sorting, a message entry from the
			// 1st precedes a plain entry from the 10th, because order is compared before dates.
			if (string.IsNullOrEmpty(tempData.message) || tempData.message == "null") {

				tempData.order = 2;
			} else {
				tempData.order = 1;
			}

			switch (tempData.drop_type_code)
			{

			case 1:
				tempData.tgt_name = IFCode.Money1;
				break;
			case 2:
				tempData.tgt_name = IFCode.Money2;
				break;
			case 3:
				tempData.tgt_name = IFCode.Money3;
				break;
			case 5:
				IconIds.Add ("card_icon_" + tempData.tgt_id);
				tempData.tgt_name = TakeData.Take ("CardTableData", "CardName", tempData.tgt_id.ToString ());
				tempData.Rarity = TakeData.TakeInt ("CardTableData", "Rarity", tempData.tgt_id.ToString ());
				break;
			case 6:
				IconIds.Add ("item_icon_illust_" + tempData.tgt_id);
				tempData.tgt_name = TakeData.Take ("ItemTableData", "ItemName", tempData.tgt_id.ToString ());
				tempData.Rarity = TakeData.TakeInt ("ItemTableData", "Rarity", tempData.tgt_id.ToString ());
				break;
			case 8:
				IconIds.Add ("bg_icon_" + tempData.tgt_id);
				MST_Background_TableLineData backgroundData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Backgrounds.GetBackgroundDataByID (tempData.tgt_id);
				tempData.tgt_name = backgroundData.GetJPNName ();
				tempData.Rarity = 3;
				break;
			case 11:
				tempData.tgt_name = IFCode.Money3Paid;
				break;
			default:
				tempData.tgt_name = "-";
				break;
			}

			PresentHistoryList.Add(tempData);
		}

		Sort_DispListHistory ();

		var tIEnumerable = IconIds.Distinct();
		List<string> IconIdList = tIEnumerable.ToList();



		SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, IconIdList, () =>
			{
				EndToPresentHistory(PresentHistoryCount);
			});
	}

	/// <summary>
	/// Fills the history pool, cloning PresentPrefab as needed, with at most PresentCountMax rows:
	/// 450 history entries draw 300 rows. It uses the same sprite choices as SetDetailPresent, then
	/// shows the history view and lowers CoverWindow.
	/// </summary>
	void EndToPresentHistory(int PresentHistoryCount)
	{


		int usedPresentHistoryCount = PresentHistoryCount;
		if (usedPresentHistoryCount > PresentCountMax) {

			usedPresentHistoryCount = PresentCountMax;

		}

		// Expects the history scroll view to have a Viewport/Content child that holds the rows.
		Transform ListTransform = PresentHistoryView.transform.Find("Viewport/Content");

		for (int i = 0; i < usedPresentHistoryCount; ++i)
		{
			if (i < PresentHistoryObjList.Count) {
			}
			else
			{
				GameObject field = Instantiate(PresentPrefab) as GameObject;
				field.transform.SetParent(ListTransform);
				field.transform.localScale = new Vector3 (1f, 1f, 1f);
				field.transform.localPosition = new Vector3 (0f, 0f, 0f);
				field.gameObject.SetActive (true);

				PresentHistoryObjList.Add(field);
			}


			PresentElement tempPresent = PresentHistoryList[i];

			Text PresentNameText = PresentHistoryObjList[i].transform.Find("Name").GetComponent<Text>();
			PresentNameText.text = tempPresent.present_name;

			Text StartDateText = PresentHistoryObjList[i].transform.Find("ItemCreateDate").GetComponent<Text>();
			StartDateText.text = "配布日：" + tempPresent.start_time.ToString ("yyyy/MM/dd");

			Text PresentDetailText = PresentHistoryObjList[i].transform.Find("ItemName").GetComponent<Text>();
			PresentDetailText.text = tempPresent.tgt_name;

			if (tempPresent.drop_type_code != 5) {

				PresentDetailText.text += " × " + tempPresent.tgt_count.ToString ();
			} else if ( tempPresent.tgt_count > 1){

				PresentDetailText.text += " × " + tempPresent.tgt_count.ToString ();
			}

			Text EndDateText = PresentHistoryObjList[i].transform.Find("ItemEndDate").GetComponent<Text>();
			TimeSpan thistimespan = tempPresent.end_time - NowTime;
			if (thistimespan.Days > 0)
				EndDateText.text = thistimespan.Days.ToString() + "日";
			else if (thistimespan.Hours > 0)
				EndDateText.text = thistimespan.Hours.ToString() + "時";
			else
				EndDateText.text = thistimespan.Minutes.ToString() + "分";

			GameObject NewObj = PresentHistoryObjList[i].transform.Find("New").gameObject;
			GameObject PanelObj = PresentHistoryObjList[i].transform.Find("Panel").gameObject;
			// History rows never show New. Order 1 gets the message button, order 2 gets the panel
			// and the received mark, and any other order gets neither.
			NewObj.SetActive(false);
			PanelObj.SetActive(false);

			GameObject ReceiveButton = PresentHistoryObjList[i].transform.Find("ButtonReceive").gameObject;
			GameObject ReceivedButton = PresentHistoryObjList[i].transform.Find("ButtonReceived").gameObject;
			GameObject PrasentViewButton = PresentHistoryObjList[i].transform.Find("ButtonMessage").gameObject;
			ReceiveButton.SetActive(false);
			ReceivedButton.SetActive(false);
			PrasentViewButton.SetActive(false);
			switch (tempPresent.order)
			{
			case 1:

				PrasentViewButton.SetActive (true);

				PrasentViewButton.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				PrasentViewButton.gameObject.GetComponent<Button>().onClick.AddListener(delegate { 

					string tempMessage = tempPresent.message;
					// The history's message window offers only OK, so reading a message here does
					// not receive anything.
					MessageButtonOk.SetActive (true);
					MessageButtonReceive.SetActive (false);
					MessageWindow.transform.Find("Window/ScrollView/Viewport/Text").GetComponent<Text>().text = tempMessage;
					PublicMethodStory.SetPopUpOpen(MessageWindow.gameObject); 

				});

				break;
			case 2:
				PanelObj.SetActive(true);
				ReceivedButton.SetActive(true);
				break;
			default:
				break;
			}

			GameObject Frame = PresentHistoryObjList[i].transform.Find("Item").gameObject;
			GameObject Item = PresentHistoryObjList[i].transform.Find("Item/Item").gameObject;

			string tempsprite = string.Empty;

			switch (tempPresent.drop_type_code)
			{
			case 1:
				tempsprite = "piece";
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_n");
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			case 2:
				tempsprite = "rare_piece";
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr");
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			case 3:
			case 11:
				tempsprite = "crown_star";
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr");
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			case 5:
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + tempPresent.tgt_id);
				tempsprite = "card_frame_" + IFCode.GetCardRarity(tempPresent.Rarity).ToLower();
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			case 6:
				tempsprite = "item_icon_frame_" + IFCode.GetCardRarity(tempPresent.Rarity).ToLower();
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + tempPresent.tgt_id);
				break;
			case 8:
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("bg_icon_" + tempPresent.tgt_id);

				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_frame_sr");
				break;
			default:
				tempsprite = "piece";
				Frame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_n");
				Item.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(tempsprite);
				break;
			}
		}

		// Leftover rows from a longer earlier history are hidden, the same way as in the current
		// list.
		if (usedPresentHistoryCount < PresentHistoryObjList.Count) {


			for (int i = usedPresentHistoryCount; i < PresentHistoryObjList.Count; i++) {

				this.PresentHistoryObjList[i].SetActive(false);
			}

		}

		this.PresentHistoryContenterBar.value = 1f;
		this.PresentHistory.SetActive (true);
		this.CoverWindow.SetActive (false);

	}
	#endregion

	#endregion
}
