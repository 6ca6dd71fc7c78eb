/*
 * Shows one card's detail panel and persists the lock and class-up display choices the player
 * makes there. Both entry points, ShowCardDetail (for a card in the list, read from
 * _CardListDirector) and ShowCardDetailByUID (for a card id with default values), fill the same
 * infos array and push it into texts, hearts, jewels, stat bars and skill descriptions. Sprites
 * load asynchronously, and the loading overlay hides only after both the illustration and name
 * callbacks have run. CallScenarioAPI reveals the panel once scenario data arrives.
 * CloseDetailWindow sends any changed flags to the server and resets the loading state for the
 * next open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using AudioSystem;
using fentaNor;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

using V2Load;

public class CardDetailManager : MonoBehaviour
{

		#region parameter

		/// <summary>
		/// Supplies the per-card info array and, outside the Scout scene, receives lock and
		/// class-up changes on close.
		/// </summary>
		public CardListDirector _CardListDirector;
		public UnitEditor _UnitEditor;
		public DetailPositionChange _DetailPositionChange;
		public Text CardNameText;
		public Text NameText;
		public Text ctText;
		public Text ExpText;
		public Text VoiceText;
		public Text ActText;
		public Text SenseText;
		public Text VoicePlusText;
		public Text ActPlusText;
		public Text SensePlusText;
		public Text LuckyText;
		public Text FeverText;
		public Text LSNameText;
		public Text LSExpText;
		public Text ASNameText;
		public Text ASExpText;
		public Text ASLevelText;

		public Image CardImage;
		public Image ExpInnerBar;
		public Image CardImageClassup;

		/// <summary>
		/// Root of the panel; it is activated only at the end of CallScenarioAPI, after the
		/// scenario list API returns.
		/// </summary>
		public GameObject CardDetail;
		public GameObject Lock;
		public GameObject Unlock;
		public GameObject ClassupCardImage;
		public GameObject ChangeButtonLeft;
		public GameObject ChangeButtonRight;
		public GameObject BlockLeft;
		public GameObject BlockRight;
		public GameObject VoiceMAX;
		public GameObject ActMAX;
		public GameObject SenseMAX;
		public GameObject VoiceSplit;
		public GameObject ActSplit;
		public GameObject SenseSplit;
		public GameObject[] UnitButtonImage;
		public GameObject[] UnitDetailImage;
		public GameObject[] ElementIcons;
		public GameObject[] NameFrames;
		/// <summary>
		/// Sprite names filled in Start. Indices 0-3 are the base rarity frames, 4-6 the class-up
		/// frames, and in the Scout scene 7-20 are unit detail base/chara pairs.
		/// </summary>
		List<string> RaritySprites;
		public Image RarityFrame;
		public Image NameImage;
		/// <summary>
		/// Name background tint per element, indexed by infos[12] - 1.
		/// </summary>
		Color[] NameImageColor;
		public GameObject[] HeartFrames;
		public GameObject[] Hearts_m;
		public GameObject[] Jewels;

		public RectTransform VoiceBarBase;
		public RectTransform ActBarBase;
		public RectTransform SenseBarBase;
		public Image VoiceBarPlus;
		public Image ActBarPlus;
		public Image SenseBarPlus;
		public Image VoiceBarSum;
		public Image ActBarSum;
		public Image SenseBarSum;
		public RectTransform VBarPlus;
		public RectTransform ABarPlus;
		public RectTransform SBarPlus;
		public RectTransform VBarSum;
		public RectTransform ABarSum;
		public RectTransform SBarSum;

		/// <summary>
		/// Partial-fill heart images; fillAmount shows progress toward the next heart, at 1000
		/// points per heart.
		/// </summary>
		public Image[] HeartImages;

		/// <summary>
		/// Per-card values. As built in ShowCardDetailByUID: 0 UID, 1 CID, 2-4 Voice/Act/Sense, 5
		/// carat value, 6 heart points, 7 rarity (1-4), 8 skill level, 9 fever, 10 lucky, 11 jewel
		/// count, 12 element, 13 lock flag, 14 group code, 15-17 plus values, 18 class-up flag.
		/// </summary>
		int[] infos;
		/// <summary>
		/// Index passed to ShowCardDetail; used on close to update that entry in _CardListDirector.
		/// </summary>
		int thisCard;

		/// <summary>
		/// Set to -1 by ShowCardDetailByUID, which shows a card without a concrete owned instance.
		/// </summary>
		int UID;
		int CID;
		/// <summary>
		/// Carat cap derived from rarity and jewel count; it keeps its previous value if rarity is
		/// outside 1-4.
		/// </summary>
		int maxCarat;
		/// <summary>
		/// Current lock state (0 unlocked, 1 locked); lockFlagBefore is the value at open, compared
		/// on close to decide whether to call the API.
		/// </summary>
		int lockFlag;
		int lockFlagBefore;

		/// <summary>
		/// 0 shows the base illustration and 1 the class-up one; CUFlagBefore is the open-time
		/// value, compared the same way as the lock flag.
		/// </summary>
		int CUFlag;
		int CUFlagBefore;

		int charaID;
		/// <summary>
		/// Zero-based rarity (infos[7] - 1), used to pick RaritySprites entries when toggling
		/// class-up display.
		/// </summary>
		int rarity;

		public Button LockButton;
		public Button VoiceButton;

		public GameObject LoadingImage;
		/// <summary>
		/// Both set by the async sprite callbacks; the loading overlay hides only once both are
		/// true, and ChangeFlags clears them on close.
		/// </summary>
		bool LoadedCardImage;
		bool LoadedNameImage;

		/// <summary>
		/// For the class-up case index 0 is the class-up illustration and index 1 the base one;
		/// otherwise only the base illustration at index 0.
		/// </summary>
		List<string> necessarySprites;
		List<string> necessaryNameSprites;

		public GameObject[] OffrecoButtons;
		public GameObject[] OffrecoButtonsOff;

		/// <summary>
		/// Story slot chosen by OnClickOffrecoButton, then read by StartOffrecoStory.
		/// </summary>
		int selectedStoryNo;


		public Image ProfileImage;
		public GameObject ProfileSheet;
		public Transform ContentTransform;
		public GameObject[] ProfileHidePanels;
		public Text[] HidePanelTexts;
		public Text OffrecoText;

		/// <summary>
		/// Scroll position last sampled by Update; used with count to throttle the slide sound
		/// effect.
		/// </summary>
		float posYbefore;
		int count;

		AudioSource PlayingVoiceSource;

		/// <summary>
		/// True while slide sound playback is suppressed; Update clears it once scrolling stops.
		/// </summary>
		bool isPlayingSliderSE;

		Image TapImage;
		/// <summary>
		/// Only the most recently started flash sequence; StopFlash kills this one.
		/// </summary>
		Sequence seq;

		TotalDataTake TakeData;
		TotalDataSet SetData;

		/// <summary>
		/// Completion callback handed to AudioManager.PlayVoice; re-enables the voice button.
		/// </summary>
		UnityAction Callback;

		public Text PridesText;

		#endregion

		#region CardDetailsSetting


		/// <summary>
		/// Caches the data accessors, sets fixed text and colors, and starts preloading the rarity
		/// frame sprites that ShowCardDetail later looks up by index.
		/// </summary>
		void Start ()
		{
				TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
				SetData = SingletonMonoBehaviour<TotalDataManager>.Instance.SetData;

				SetPridesText ();

				// name図鑑背景色を設定
				NameImageColor = new Color[4];
				NameImageColor [0] = new Color (39f / 255f, 193f / 255f, 67f / 255f, 1f);
				NameImageColor [1] = new Color (169f / 255f, 50f / 255f, 198f / 255f, 1f);
				NameImageColor [2] = new Color (242f / 255f, 61f / 255f, 113f / 255f, 1f);
				NameImageColor [3] = new Color (15f / 255f, 145f / 255f, 217f / 255f, 1f);

				RaritySprites = new List<string> {
						"gacha_rarity_frame_n",
						"gacha_rarity_frame_r",
						"gacha_rarity_frame_sr",
						"gacha_rarity_frame_ssr",
						"gacha_rarity_frame_r_class_up",
						"gacha_rarity_frame_sr_class_up",
						"gacha_rarity_frame_ssr_class_up"
				};

				// Adds 14 names in pairs, so base_i lands at index 5 + 2i and chara_i at 6 + 2i;
				// for example i = 1 gives indices 7 and 8.
				if (SingletonMonoBehaviour<LoadSceneDataManager>.Instance.actualScene == "Scout") {
						for (int i = 1; i < 8; i++) {
								RaritySprites.Add ("yunit_detail_base_" + i);
								RaritySprites.Add ("yunit_detail_chara_" + i);
						}
				}
				
				// Only in Scout does preloading end with OnEndPreLoadSprites, which applies the
				// unit detail sprites added above.
				if (SingletonMonoBehaviour<LoadSceneDataManager>.Instance.actualScene == "Scout") {
						SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, RaritySprites, OnEndPreLoadSprites, true, false);
				} else {
						SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, RaritySprites, null, true, false);
				}
		}

		/// <summary>
		/// Applies the preloaded Scout sprites: UnitDetailImage[k] gets RaritySprites[7 + 2k] as
		/// its own sprite and RaritySprites[8 + 2k] on its "Chara" child, for k = 0 to 6.
		/// </summary>
		void OnEndPreLoadSprites ()
		{
				UnitDetailImage [0].GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [7], null);
				UnitDetailImage [0].transform.Find ("Chara").GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [8], null);
				UnitDetailImage [1].GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [9], null);
				UnitDetailImage [1].transform.Find ("Chara").GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [10], null);
				UnitDetailImage [2].GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [11], null);
				UnitDetailImage [2].transform.Find ("Chara").GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [12], null);
				UnitDetailImage [3].GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [13], null);
				UnitDetailImage [3].transform.Find ("Chara").GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [14], null);
				UnitDetailImage [4].GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [15], null);
				UnitDetailImage [4].transform.Find ("Chara").GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [16], null);
				UnitDetailImage [5].GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [17], null);
				UnitDetailImage [5].transform.Find ("Chara").GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [18], null);
				UnitDetailImage [6].GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [19], null);
				UnitDetailImage [6].transform.Find ("Chara").GetComponent<Image> ().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [20], null);
		}

		/// <summary>
		/// Fills the whole panel for a listed card. Per-card values come from _CardListDirector,
		/// and static card data comes from TakeData keyed by CID or UID. enbl controls whether the
		/// lock button is interactable.
		/// </summary>
		public void ShowCardDetail (int thiscard, bool enbl)
		{
				thisCard = thiscard;
				infos = _CardListDirector.SendCardDetailInfo (thiscard);
				UID = infos [0];
				CID = infos [1];
				
				charaID = TakeData.TakeInt ("CardTableData", "CharaID", CID.ToString (), null, null, null);

				// A card with all 5 jewels gets one extra heart and a higher carat cap; for
				// example rarity 3 gives 4 hearts and a cap of 80 with 5 jewels, or 3 hearts and
				// 60 without.
				int maxHeart = (infos [11] == 5) ? infos [7] + 1 : infos [7];
				switch (infos [7]) {
				case 1:
						maxCarat = (infos [11] == 5) ? 40 : 20;
						break;
				case 2:
						maxCarat = (infos [11] == 5) ? 60 : 40;
						break;
				case 3:
						maxCarat = (infos [11] == 5) ? 80 : 60;
						break;
				case 4:
						maxCarat = (infos [11] == 5) ? 99 : 80;
						break;
				}

				// exppercentage fills the bar (0-100), while experience and expToNextRank form the
				// visible "a/b" text.
				int exppercentage = TakeData.TakeInt ("CardStatusLevelInfo", "LevelExpStatus", UID.ToString ());		// hidden param
				int experience = TakeData.TakeInt ("CardStatusLevelInfo", "LevelExpFromStart", UID.ToString ());		// show to user
				int expToNextRank = TakeData.TakeInt ("CardStatusLevelInfo", "LevelExpToEnd", UID.ToString ()); 
				
				// Both start from the stored flag so that ChangeFlags sends an update only if the
				// player toggles the view.
				CUFlagBefore = infos[18];
				CUFlag = infos[18];
		Debug.Log ("cuflag = ssssssssssssssssss"+infos[18]);

				// Class-up artwork exists only for 5-jewel cards above rarity 1. Both
				// illustrations are loaded, and the arrows let the player switch between them.
				if (infos [11] == 5 && infos [7] > 1) {
						necessarySprites = new List<string> ();
						necessarySprites.Add ("card_illust_" + CID + "_class_up");
						necessarySprites.Add ("card_illust_" + CID);
						SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, necessarySprites, OnEndLoadClassupCardImage);

						if (CUFlag == 0) {
								ShowBeforeClassupImage ();
						} else {
								ShowClassUpImage ();
						}
				} else {
						// Without class-up art, the switch arrows, their blockers and the class-up
						// image are all hidden.
						ChangeButtonRight.SetActive (false);
						BlockRight.SetActive (false);

						ChangeButtonLeft.SetActive (false);
						BlockLeft.SetActive (false);
						ClassupCardImage.SetActive (false);

						necessarySprites = new List<string> ();
						necessarySprites.Add ("card_illust_" + CID);
						SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, necessarySprites, OnEndLoadCardImage);

				}


				// infos[13] of 0 means unlocked.
				if (infos [13] == 0) {
						Lock.SetActive (false);
						Unlock.SetActive (true);
				} else {
						Lock.SetActive (true);
						Unlock.SetActive (false);
				}
				lockFlag = infos [13];
				lockFlagBefore = lockFlag;

				CardNameText.text = TakeData.Take ("CardTableData", "CardName", CID.ToString (), null, null, null);
				NameText.text = TakeData.Take ("CharaTableDataByCardUID", "CharacterName", null, UID.ToString (), null, null);

				//変更点U：：名前画像
				necessaryNameSprites = new List<string> ();
				// The name sprite is keyed by the character id read from the card table.
				necessaryNameSprites.Add ("card_chara_name_" + TakeData.Take ("CardTableData", "CharaID", CID.ToString (), null, null, null));
				SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, necessaryNameSprites, OnEndLoadNameImage);

				// Exactly one unit button and one unit detail image stay visible, chosen by group
				// code infos[14] (1-based).
				foreach (GameObject ig in UnitButtonImage) {
						ig.SetActive (false);
				}
				UnitButtonImage [infos [14] - 1].SetActive (true);

				foreach (GameObject ig in UnitDetailImage) {
						ig.SetActive (false);
				}
				UnitDetailImage [infos [14] - 1].SetActive (true);
				// The visible unit button is the image pulsed by StartFlash.
				TapImage = UnitButtonImage [infos [14] - 1].GetComponent<Image> ();

				foreach (GameObject ig in ElementIcons) {
						ig.SetActive (false);
				}
				// Element infos[12] is 1-based and selects the icon, name frame and NameImageColor
				// entry.
				ElementIcons [infos [12] - 1].SetActive (true);

				foreach (GameObject ig in NameFrames) {
						ig.SetActive (false);
				}
				NameFrames [infos [12] - 1].SetActive (true);
				NameImage.color = NameImageColor [infos [12] - 1];

				rarity = infos [7] - 1;

				// Frame index: rarity - 1 for the base frame, rarity + 2 for the class-up frame.
				// For example rarity 2 gives index 1 ("_r"), or 4 ("_r_class_up") when class-up is
				// shown.
				int rfspriteindex = (CUFlag == 0) ? (infos [7] - 1) : (infos [7] + 2);
				RarityFrame.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [rfspriteindex], null);

				//変更点UG:カラット欄
				ctText.text = infos [5] + "/" + maxCarat;
				// At the carat cap the bar shows full and the text reads "0/0".
				ExpInnerBar.fillAmount = (infos [5] == maxCarat) ? 1f : exppercentage / 100f;
				ExpText.text = (infos [5] == maxCarat) ? "0/0" : experience + "/" + expToNextRank;


				//UI変更：：ハート周り
				foreach (GameObject ig in HeartFrames) {
						ig.SetActive (false);
				}
				// Shows one frame per possible heart (maxHeart).
				for (int i = 0; i < maxHeart; i++) {
						HeartFrames [i].SetActive (true);
				}
				// Heart points come in units of 1000. For example 2500 gives 2 completed hearts,
				// each drawn with the Hearts_m object and an empty fill, and a third heart filled
				// to 0.5.
				int heartquotient = infos [6] / 1000;
				for (int i = 0; i < heartquotient; i++) {
						HeartImages [i].fillAmount = 0f;
						Hearts_m [i].SetActive (true);
				}
				// When every heart is complete there is no partial heart to fill.
				if (heartquotient != maxHeart) {
						HeartImages [heartquotient].fillAmount = (infos [6] % 1000) / 1000f;
						Hearts_m [heartquotient].SetActive (false);
				}
				for (int i = heartquotient + 1; i < maxHeart; i++) {
						HeartImages [i].fillAmount = 0f;
						Hearts_m [i].SetActive (false);
				}
			
			// Shows the first infos[11] of the five jewels and hides the rest.
			for (int i = 0; i < infos [11]; i++) {
					Jewels [i].SetActive (true);
			}
			for(int i = infos[11]; i < 5; i++){
					Jewels [i].SetActive (false);
			}


				VoiceText.text = infos [2] + "";
				ActText.text = infos [3] + "";
				SenseText.text = infos [4] + "";

				// Plus values (infos 15-17) appear separately as "(+n)".
				VoicePlusText.text = "(+" + infos [15] + ")";
				ActPlusText.text = "(+" + infos [16] + ")";
				SensePlusText.text = "(+" + infos [17] + ")";
				//変更点UG:パラメータ合計バー
				//１７０００：基本的に青天井だが、全パラを合計すると２５０００が恐らくゲームの限界なので、バーを作るために便宜上カードレベル８０時の値を枠として設定。
				int maxVoiceBarvalue=TakeData.TakeInt("CardTableData", "Param1BaseMax", CID.ToString()) + TakeData.TakeInt("CardTableData", "Param1PlusMax", CID.ToString()) + TakeData.TakeInt("CardTableData", "Param1CVLessonMax", CID.ToString());
				int maxActBarvalue=TakeData.TakeInt("CardTableData", "Param2BaseMax", CID.ToString())+ TakeData.TakeInt("CardTableData", "Param2PlusMax", CID.ToString())+ TakeData.TakeInt("CardTableData", "Param2CVLessonMax", CID.ToString());
				int maxSenseBarvalue=TakeData.TakeInt("CardTableData", "Param3BaseMax", CID.ToString())+ TakeData.TakeInt("CardTableData", "Param3PlusMax", CID.ToString())+ TakeData.TakeInt("CardTableData", "Param3CVLessonMax", CID.ToString());
				// Widths scale linearly with a value of 17000 mapping to 276 units; a maximum of
				// 8500, for example, gives a base bar 138 wide.
				float Vqua = 276f * maxVoiceBarvalue / 17000f;
				float Aqua = 276f * maxActBarvalue / 17000f;
				float Squa = 276f * maxSenseBarvalue / 17000f;

				VoiceBarBase.sizeDelta = new Vector2 (Vqua, 28f);
				ActBarBase.sizeDelta   = new Vector2 (Aqua, 28f);
				SenseBarBase.sizeDelta = new Vector2 (Squa, 28f);

				// The "Sum" bars show the stat without its plus part and the "Plus" bars show the
				// full stat. For example a Voice of 8500 with +500 gives vSum about 129.9 and
				// vPlus 138.
				float vSum = 276f * (infos[2] - infos[15]) / 17000f;
				float aSum = 276f * (infos[3] - infos[16]) / 17000f;
				float sSum = 276f * (infos[4] - infos[17]) / 17000f;

				float vPlus = 276f * (infos[2]) / 17000f;
				float aPlus = 276f * (infos[3]) / 17000f;
				float sPlus = 276f * (infos[4]) / 17000f;

				// Both bars are clamped to at least 12 units so that very small stats stay
				// visible.
				if(vSum < 12){vSum = 12;}
				if(aSum < 12){aSum = 12;}
				if(sSum < 12){sSum = 12;}

				if(vPlus < 12){vPlus = 12;}
				if(aPlus < 12){aPlus = 12;}
				if(sPlus < 12){sPlus = 12;}


		VBarSum.sizeDelta = new Vector2(vSum,28f);
		VBarPlus.sizeDelta = new Vector2(vPlus,28f);
		ABarSum.sizeDelta = new Vector2(aSum,28f);
		ABarPlus.sizeDelta = new Vector2(aPlus,28f);
		SBarSum.sizeDelta = new Vector2(sSum,28f);
		SBarPlus.sizeDelta = new Vector2(sPlus,28f);

		// The split marker sits 4 units left of the end of the Sum bar, marking where the plus
		// part begins.
		VoiceSplit.GetComponent<RectTransform>().transform.localPosition = new Vector3(vSum-4, 0, 0);
		ActSplit.GetComponent<RectTransform>().transform.localPosition = new Vector3(aSum-4, 0, 0);
		SenseSplit.GetComponent<RectTransform>().transform.localPosition = new Vector3(sSum-4, 0, 0);


				// MAX appears only when the stat equals the card's computed maximum. Its x offset
				// from the bar end is 206 for bars shorter than 214 and 133 otherwise (136 for
				// Act).
				if(infos[2] == maxVoiceBarvalue){
						VoiceMAX.transform.localPosition = (Vqua < 214) ? new Vector3(Vqua + 206 , 5, 0) : new Vector3(Vqua + 133, 5, 0);
						VoiceMAX.SetActive(true);
				}else{
						VoiceMAX.SetActive(false);
				}
				if(infos[3] == maxActBarvalue){
						ActMAX.transform.localPosition = (Aqua < 214) ? new Vector3(Aqua + 206, 1, 0) : new Vector3(Aqua + 136, 1, 0);
						ActMAX.SetActive(true);
				}else{
						ActMAX.SetActive(false);
				}
				if(infos[4] == maxSenseBarvalue){
						SenseMAX.transform.localPosition = (Squa < 214) ? new Vector3(Squa + 206, 0, 0) : new Vector3(Squa + 133, 0, 0);

						SenseMAX.SetActive(true);
				}else{
						SenseMAX.SetActive(false);
				}


				LuckyText.text = infos [10] + "";
				FeverText.text = infos [9] + "";
				LSNameText.text = TakeData.Take ("CardTableData", "LeaderSkillName", CID.ToString (), null, null, null);
				// Builds the leader skill description from the type code and its three parameters;
				// see LeaderSkillType.
				LSExpText.text = LeaderSkillType (TakeData.TakeInt ("CardTableData", "LeaderSkillTypeCode", CID.ToString (), null, null, null),
				                                  TakeData.TakeInt ("CardTableData", "LeaderSkillTypeParam1", CID.ToString (), null, null, null),
				                                  TakeData.TakeInt ("CardTableData", "LeaderSkillTypeParam2", CID.ToString (), null, null, null),
				                                  TakeData.TakeInt ("CardTableData", "LeaderSkillTypeParam3", CID.ToString (), null, null, null));
				ASNameText.text = TakeData.Take ("CardTableData", "SkillName", CID.ToString (), null, null, null);
				// The audition skill effect value depends on the card's skill level infos[8].
				ASExpText.text = AuditionSkillType (TakeData.TakeInt ("CardTableData", "SkillTypeParam1", CID.ToString (), null, null, null),
				                                    TakeData.Take ("CardTableData", "SkillLevelGroupID", CID.ToString (), null, null, null),
				                                    infos [8]);
				ASLevelText.text = "Lv. " + infos [8];

				// The lock button is shown for listed cards; ShowCardDetailByUID hides it.
				LockButton.gameObject.SetActive (true);
				LockButton.interactable = enbl;

				// The panel itself becomes visible only when this coroutine finishes.
				StartCoroutine (CallScenarioAPI ());

				StartFlash ();
		}

		/// <summary>
		/// Callback for the non-class-up load; necessarySprites[0] is the base illustration in that
		/// path.
		/// </summary>
		void OnEndLoadCardImage ()
		{
				CardImage.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (necessarySprites [0], null);

				LoadedCardImage = true;

				// Hides the loading overlay only if the name sprite callback has also run,
				// whichever finishes last.
				if (LoadedCardImage && LoadedNameImage) {
						LoadingImage.SetActive (false);
				}
		}

		/// <summary>
		/// necessarySprites order in the class-up path: index 0 is the class-up art and index 1 the
		/// base art.
		/// </summary>
		void OnEndLoadClassupCardImage ()
		{
				CardImageClassup.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (necessarySprites [0], null);
				CardImage.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (necessarySprites [1], null);
				LoadedCardImage = true;

				if (LoadedCardImage && LoadedNameImage) {
						LoadingImage.SetActive (false);
				}
		}

		/// <summary>
		/// Shows a card from its card id alone: uid -1, default parameters from the card table,
		/// level 1, no hearts, no jewels, unlocked and base view. The lock button is hidden.
		/// </summary>
		public void ShowCardDetailByUID (int cid)
		{
				UID = -1;
				CID = cid;
				charaID = TakeData.TakeInt ("CardTableData", "CharaID", CID.ToString (), null, null, null);

				// Same slot layout that SendCardDetailInfo returns for ShowCardDetail; the fixed
				// entries are defaults for an unowned card.
				infos = new int[] {
						UID,
						CID,
						TakeData.TakeInt ("CardTableData", "Param1BaseDefault", CID.ToString (), null, null, null),
						TakeData.TakeInt ("CardTableData", "Param2BaseDefault", CID.ToString (), null, null, null),
						TakeData.TakeInt ("CardTableData", "Param3BaseDefault", CID.ToString (), null, null, null),
						1,
						0,
						TakeData.TakeInt ("CardTableData", "Rarity", CID.ToString (), null, null, null),//7
						1,
						TakeData.TakeInt ("CardTableData", "FeverRaiseDefault", CID.ToString (), null, null, null),//9
						TakeData.TakeInt ("CardTableData", "LuckyValueDefault", CID.ToString (), null, null, null),//10
						0,
						TakeData.TakeInt ("CardTableData", "Element", CID.ToString (), null, null, null),
						0,
						TakeData.TakeInt ("CharaTableData", "GroupCode", null, charaID.ToString (), null, null),
						0, 0, 0, 0
				};

				// Because infos[11] is always 0 here, maxHeart equals the rarity and the cap is
				// the non-jewel value, for example 60 for rarity 3.
				int maxHeart = (infos [11] == 5) ? infos [7] + 1 : infos [7];
				switch (infos [7]) {
				case 1:
						maxCarat = (infos [11] == 5) ? 40 : 20;
						break;
				case 2:
						maxCarat = (infos [11] == 5) ? 60 : 40;
						break;
				case 3:
						maxCarat = (infos [11] == 5) ? 80 : 60;
						break;
				case 4:
						maxCarat = (infos [11] == 5) ? 99 : 80;
						break;
				}

				int exppercentage = 0;
				int experience = 0;
				// With no owned instance, the "to next" value is the rank-1 requirement from the
				// card's level group.
				string levelGroup = TakeData.Take ("CardTableData", "LevelGroupID", CID.ToString ());
				int expToNextRank = TakeData.TakeInt ("CardLevelTableData", "ExpToNextRank", levelGroup, "1");

				CUFlagBefore = infos[18];
				CUFlag = infos[18];

				// infos[11] is 0 here, so this always takes the else branch; it mirrors
				// ShowCardDetail.
				if (infos [11] == 5 && infos [7] > 1) {
						necessarySprites = new List<string> ();
						necessarySprites.Add ("card_illust_" + CID + "_class_up");
						necessarySprites.Add ("card_illust_" + CID);
						SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, necessarySprites, OnEndLoadClassupCardImage);

						if (CUFlag == 0) {
								ShowBeforeClassupImage ();
						} else {
								ShowClassUpImage ();
						}
				} else {
						ChangeButtonRight.SetActive (false);
						BlockRight.SetActive (false);

						ChangeButtonLeft.SetActive (false);
						BlockLeft.SetActive (false);
						ClassupCardImage.SetActive (false);
						necessarySprites = new List<string> ();
						necessarySprites.Add ("card_illust_" + CID);
						SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, necessarySprites, OnEndLoadCardImage);
				}

				if (infos [13] == 0) {
						Lock.SetActive (false);
						Unlock.SetActive (true);
				} else {
						Lock.SetActive (true);
						Unlock.SetActive (false);
				}
				lockFlag = infos [13];
				lockFlagBefore = lockFlag;

				CardNameText.text = TakeData.Take ("CardTableData", "CardName", CID.ToString (), null, null, null);
				// Uses the character table by charaID, because UID is -1 and cannot key the
				// per-card lookup.
				NameText.text = TakeData.Take ("CharaTableData", "CharacterName", null, charaID.ToString (), null, null);

				//変更点U：：名前画像
				necessaryNameSprites = new List<string> ();
				necessaryNameSprites.Add ("card_chara_name_" + charaID);
				SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList (0, necessaryNameSprites, OnEndLoadNameImage);																										//変更点U：：キャラ番号引っ張ってくるように変更

				foreach (GameObject ig in UnitButtonImage) {
						ig.SetActive (false);
				}
				UnitButtonImage [infos [14] - 1].SetActive (true);

				foreach (GameObject ig in UnitDetailImage) {
						ig.SetActive (false);
				}
				UnitDetailImage [infos [14] - 1].SetActive (true);
				TapImage = UnitButtonImage [infos [14] - 1].GetComponent<Image> ();

				foreach (GameObject ig in ElementIcons) {
						ig.SetActive (false);
				}
				ElementIcons [infos [12] - 1].SetActive (true);

				foreach (GameObject ig in NameFrames) {
						ig.SetActive (false);
				}
				NameFrames [infos [12] - 1].SetActive (true);
				NameImage.color = NameImageColor [infos [12] - 1];

				rarity = infos [7] - 1;

				int rfspriteindex = (CUFlag == 0) ? (infos [7] - 1) : (infos [7] + 2);
				RarityFrame.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [rfspriteindex], null);

				ctText.text = infos [5] + "/" + maxCarat;
				ExpInnerBar.fillAmount = (infos [5] == maxCarat) ? 1f : exppercentage / 100f;
				ExpText.text = (infos [5] == maxCarat) ? "0/0" : experience + "/" + expToNextRank;


				//UI変更：：ハート周り
				foreach (GameObject ig in HeartFrames) {
						ig.SetActive (false);
				}
				for (int i = 0; i < maxHeart; i++) {
						HeartFrames [i].SetActive (true);
				}
				// infos[6] is 0 here, so the quotient is 0 and the first heart gets a 0 fill.
				int heartquotient = infos [6] / 1000;
				for (int i = 0; i < heartquotient; i++) {
						HeartImages [i].fillAmount = 1f;
				}
				if (heartquotient != maxHeart) {

						HeartImages [heartquotient].fillAmount = (infos [6] % 1000) / 1000f;
				}
				for (int i = heartquotient + 1; i < maxHeart; i++) {
						HeartImages [i].fillAmount = 0f;
				}
				
			for(int i = 0; i < infos[11]; i++){
					Jewels [i].SetActive (true);
			}
			for(int i = infos[11]; i < 5; i++){
					Jewels [i].SetActive (false);
			}

				VoiceText.text = infos [2] + "";
				ActText.text = infos [3] + "";
				SenseText.text = infos [4] + "";
				

				VoicePlusText.text = "(+" + infos [15] + ")";
				ActPlusText.text = "(+" + infos [16] + ")";
				SensePlusText.text = "(+" + infos [17] + ")";

				//変更点UG:パラメータ合計バー
				//１７０００：基本的に青天井だが、全パラを合計すると２５０００が恐らくゲームの限界なので、バーを作るために便宜上カードレベル８０時の値を枠として設定。
				int maxVoiceBarvalue=TakeData.TakeInt("CardTableData", "Param1BaseMax", CID.ToString()) + TakeData.TakeInt("CardTableData", "Param1PlusMax", CID.ToString()) + TakeData.TakeInt("CardTableData", "Param1CVLessonMax", CID.ToString());
				int maxActBarvalue=TakeData.TakeInt("CardTableData", "Param2BaseMax", CID.ToString())+ TakeData.TakeInt("CardTableData", "Param2PlusMax", CID.ToString())+ TakeData.TakeInt("CardTableData", "Param2CVLessonMax", CID.ToString());
				int maxSenseBarvalue=TakeData.TakeInt("CardTableData", "Param3BaseMax", CID.ToString())+ TakeData.TakeInt("CardTableData", "Param3PlusMax", CID.ToString())+ TakeData.TakeInt("CardTableData", "Param3CVLessonMax", CID.ToString());

				float Vqua = 276f * maxVoiceBarvalue / 17000f;
				float Aqua = 276f * maxActBarvalue / 17000f;
				float Squa = 276f * maxSenseBarvalue / 17000f;

				VoiceBarBase.sizeDelta = new Vector2 (Vqua,28f);
				ActBarBase.sizeDelta   = new Vector2 (Aqua,28f);
				SenseBarBase.sizeDelta = new Vector2 (Squa,28f);

				float vSum = 276f * (infos[2] - infos[15]) / 17000f;
				float aSum = 276f * (infos[3] - infos[16]) / 17000f;
				float sSum = 276f * (infos[4] - infos[17]) / 17000f;

				float vPlus = 276f * (infos[2]) / 17000f;
				float aPlus = 276f * (infos[3]) / 17000f;
				float sPlus = 276f * (infos[4]) / 17000f;

				if(vSum < 12){vSum = 12;}
				if(aSum < 12){aSum = 12;}
				if(sSum < 12){sSum = 12;}

				if(vPlus < 12){vPlus = 12;}
				if(aPlus < 12){aPlus = 12;}
				if(sPlus < 12){sPlus = 12;}

		VBarSum.sizeDelta = new Vector2(vSum,28f);
		VBarPlus.sizeDelta = new Vector2(vPlus,28f);
		ABarSum.sizeDelta = new Vector2(aSum,28f);
		ABarPlus.sizeDelta = new Vector2(aPlus,28f);
		SBarSum.sizeDelta = new Vector2(sSum,28f);
		SBarPlus.sizeDelta = new Vector2(sPlus,28f);
		VoiceSplit.GetComponent<RectTransform>().transform.localPosition = new Vector3(vSum-4, 0, 0);
		ActSplit.GetComponent<RectTransform>().transform.localPosition = new Vector3(aSum-4, 0, 0);
		SenseSplit.GetComponent<RectTransform>().transform.localPosition = new Vector3(sSum-4, 0, 0);

				if (infos [2] == maxVoiceBarvalue) {
						VoiceMAX.transform.localPosition = (Vqua < 214) ? new Vector3(Vqua + 206 , 5, 0) : new Vector3(Vqua + 133, 5, 0);
						VoiceMAX.SetActive (true);
				} else {
						VoiceMAX.SetActive (false);
				}

				if (infos [3] == maxActBarvalue) {
						ActMAX.transform.localPosition = (Aqua < 214) ? new Vector3(Aqua + 206, 1, 0) : new Vector3(Aqua + 136, 1, 0);
						ActMAX.SetActive (true);
				} else {
						ActMAX.SetActive (false);
				}

				if (infos [4] == maxSenseBarvalue) {
						SenseMAX.transform.localPosition = (Squa < 214) ? new Vector3(Squa + 206, 0, 0) : new Vector3(Squa + 133, 0, 0);
						SenseMAX.SetActive (true);
				} else {
						SenseMAX.SetActive (false);
				}

				LuckyText.text = infos [10] + "";
				FeverText.text = infos [9] + "";


				LSNameText.text = TakeData.Take ("CardTableData", "LeaderSkillName", CID.ToString (), null, null, null);
				LSExpText.text = LeaderSkillType (TakeData.TakeInt ("CardTableData", "LeaderSkillTypeCode", CID.ToString (), null, null, null),
				                                  TakeData.TakeInt ("CardTableData", "LeaderSkillTypeParam1", CID.ToString (), null, null, null),
				                                  TakeData.TakeInt ("CardTableData", "LeaderSkillTypeParam2", CID.ToString (), null, null, null),
				                                  TakeData.TakeInt ("CardTableData", "LeaderSkillTypeParam3", CID.ToString (), null, null, null));
				ASNameText.text = TakeData.Take ("CardTableData", "SkillName", CID.ToString (), null, null, null);
				ASExpText.text = AuditionSkillType (TakeData.TakeInt ("CardTableData", "SkillTypeParam1", CID.ToString (), null, null, null),
				                                    TakeData.Take ("CardTableData", "SkillLevelGroupID", CID.ToString (), null, null, null),
				                                    infos [8]);
				ASLevelText.text = "Lv. " + infos [8];

				// Locking needs an owned card, so the button is hidden.
				LockButton.gameObject.SetActive (false);

				StartCoroutine (CallScenarioAPI ());

				StartFlash ();
		}

		/// <summary>
		/// Waits for the scenario list API, then enables off-record story buttons. The first
		/// readableCount of the three slots are active, and the rest show their "off" placeholder.
		/// </summary>
		IEnumerator CallScenarioAPI ()
		{
				yield return StartCoroutine (SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI.CallScenarioListAPI ());

				int readableCount = TakeData.TakeInt ("CardScenarioInfo", "AffrecoScenarioReadableCount", CID.ToString (), null, null, null);
				for (int i = 0; i < readableCount; i++) {
						OffrecoButtons [i].SetActive (true);
						OffrecoButtonsOff [i].SetActive (false);
				}

				for (int i = readableCount; i < 3; i++) {
						OffrecoButtons [i].SetActive (false);
						OffrecoButtonsOff [i].SetActive (true);
				}

				// Below rarity 4 the third slot's placeholder is hidden as well.
				if (infos [7] < 4) {
						OffrecoButtonsOff [2].SetActive (false);
				}
				CardDetail.SetActive (true);
				// Only the NewDorm scene adjusts the panel position after opening.
				if (SingletonMonoBehaviour<LoadSceneDataManager>.Instance.actualScene == "NewDorm") {
				_DetailPositionChange.CheckConfPanelOn ();
				}
		}

		/// <summary>
		/// Callback for the name sprite; pairs with the card image callbacks to hide the loading
		/// overlay.
		/// </summary>
		void OnEndLoadNameImage ()
		{
				NameImage.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (necessaryNameSprites [0], null);

				LoadedNameImage = true;

				if (LoadedCardImage && LoadedNameImage) {
						LoadingImage.SetActive (false);
				}
		}

		/// <summary>
		/// Builds a leader skill text from codes. Stat codes are 0 all, 1 Voice, 2 Act, 3 Sense.
		/// Type 1 applies to everyone, with param1 the stat and param2 the percentage. Types 2 and
		/// 3 take a group (1-6) or attribute (1-4) from param1, the stat from param2 and the
		/// percentage from param3. Unknown sub-codes just omit their phrase, and unknown type codes
		/// return an empty string. Example: (1, 2, 10) gives "全員のActを10%up!".
		/// </summary>
		string LeaderSkillType (int skilltypecode, int skillTypeparam1, int skillTypeparam2, int skillTypeparam3)
		{
				string ret = string.Empty;
				switch (skilltypecode) {
				case 1:
						ret += "全員の";
						switch (skillTypeparam1) {
						case 0:
								ret += "全パラメータを";
								break;
						case 1:
								ret += "Voiceを";
								break;
						case 2:
								ret += "Actを";
								break;
						case 3:
								ret += "Senseを";
								break;
						default:
								break;
						}
						ret += skillTypeparam2 + "%up!";
						break;
				case 2:
						switch (skillTypeparam1) {
						case 1:
								ret += "MAISYの";
								break;
						case 2:
								ret += "Hot-Bloodの";
								break;
						case 3:
								ret += "Prid'sの";
								break;
						case 4:
								ret += "Re:Flyの";
								break;
						case 5:
								ret += "エメ☆カレの";
								break;
			case 6:
				ret += "dropの";
				break;
						default:
								break;
						}
						switch (skillTypeparam2) {
						case 0:
								ret += "全パラメータを";
								break;
						case 1:
								ret += "Voiceを";
								break;
						case 2:
								ret += "Actを";
								break;
						case 3:
								ret += "Senseを";
								break;
						default:
								break;
						}
						ret += skillTypeparam3 + "%up!";
						break;
				case 3:
						switch (skillTypeparam1) {
						case 1:
								ret += "エース属性の";
								break;
						case 2:
								ret += "キング属性の";
								break;
						case 3:
								ret += "クイーン属性の";
								break;
						case 4:
								ret += "ジャック属性の";
								break;
						default:
								break;
						}
						switch (skillTypeparam2) {
						case 0:
								ret += "全パラメータを";
								break;
						case 1:
								ret += "Voiceを";
								break;
						case 2:
								ret += "Actを";
								break;
						case 3:
								ret += "Senseを";
								break;
						default:
								break;
						}
						ret += skillTypeparam3 + "%up!";
						break;
				}

				return ret;
		}

		/// <summary>
		/// Stat phrase from skillTypeparam1 (same 0-3 codes as the leader skill), followed by the
		/// effect value looked up by level group and level, plus "%up!".
		/// </summary>
		string AuditionSkillType (int skillTypeparam1, string skillLevelGroupID, int lvl)
		{
				string ret = string.Empty;

				switch (skillTypeparam1) {
				case 0:
						ret += "全パラメータを";
						break;
				case 1:
						ret += "Voiceを";
						break;
				case 2:
						ret += "Actを";
						break;
				case 3:
						ret += "Senseを";
						break;
				default:
						break;
				}

				ret += TakeData.Take ("SkillLevelTableData", "EffectValue", skillLevelGroupID, lvl.ToString ()) + "%up!";

				return ret;
		}

		/// <summary>
		/// Switches to the class-up view: left arrow shown, right hidden, class-up frame
		/// RaritySprites[rarity + 3], which equals index infos[7] + 2. The flag change is sent only
		/// on close.
		/// </summary>
		public void ShowClassUpImage ()
		{
				ChangeButtonLeft.SetActive (true);
				BlockLeft.SetActive (true);
				ChangeButtonRight.SetActive (false);
				BlockRight.SetActive (false);
				ClassupCardImage.SetActive (true);
				RarityFrame.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [rarity + 3], null);
				CUFlag = 1;
		}

		/// <summary>
		/// Switches to the base view and its frame RaritySprites[rarity].
		/// </summary>
		public void ShowBeforeClassupImage ()
		{
				ChangeButtonLeft.SetActive (false);
				BlockLeft.SetActive (false);
				ChangeButtonRight.SetActive (true);
				BlockRight.SetActive (true);
				ClassupCardImage.SetActive (false);
				RarityFrame.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (RaritySprites [rarity], null);
				CUFlag = 0;
		}

		#endregion

		#region Lock

		/// <summary>
		/// Toggles only the local flag and icons; persistence happens in ChangeFlags when the
		/// window closes.
		/// </summary>
		public void ChangeLockFlag ()
		{
				if (lockFlag == 0) {
						lockFlag = 1;
						Lock.SetActive (true);
						Unlock.SetActive (false);
				} else {
						lockFlag = 0;
						Lock.SetActive (false);
						Unlock.SetActive (true);
				}
		}

		#endregion

		#region PlayVoice

		/// <summary>
		/// Disables the voice button until AudioManager calls back, so the same voice cannot
		/// overlap.
		/// </summary>
		public void PlayVoice ()
		{
				VoiceButton.interactable = false;
				Callback = delegate() {
						OnEndPlayVoice ();
				};
				SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject ("chara_profile_" + charaID + "_voice_1", delegate(UnityEngine.Object obj) {
						PlayingVoiceSource = SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice ((AudioClip)obj, Callback);
				});
		}

		public void OnEndPlayVoice ()
		{
				VoiceButton.interactable = true;
				PlayingVoiceSource = null;
		}

		/// <summary>
		/// Does nothing if no voice is playing; PlayingVoiceSource is cleared by OnEndPlayVoice.
		/// </summary>
		public void StopVoice ()
		{
				if (PlayingVoiceSource != null) {
						SingletonMonoBehaviour<AudioManager>.Instance.StopVoice (PlayingVoiceSource);
				}
		}

		/// <summary>
		/// Plays the slide sound when the content has moved more than 40 units since the last
		/// sample and no voice is playing. Smaller moves just set the suppress flag. Update clears
		/// the flag once scrolling stops.
		/// </summary>
		public void OnScrollValueChanged ()
		{
				if (PlayingVoiceSource == null && !isPlayingSliderSE) {
						if (Mathf.Abs (ContentTransform.localPosition.y - posYbefore) > 40) {
								PlaySlideSound ();
						} else {
								isPlayingSliderSE = true;
						}
				}
		}

		void PlaySlideSound ()
		{
				// Set before the asynchronous load so that further scroll events don't queue more
				// sounds.
				isPlayingSliderSE = true;
				SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject ("slide_se", delegate(UnityEngine.Object obj) {
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySe ((AudioClip)obj);
				});
		}
		#endregion

		#region OFFreco

		public void OnClickOffrecoButton (int storyno)
		{
				selectedStoryNo = storyno;
		}

		/// <summary>
		/// In NewDorm, records which screen and sub-state are open so that state can be restored
		/// after the story. Then it starts the story scene for the selected slot. soundFlag is
		/// passed through to the story loader.
		/// </summary>
		public void StartOffrecoStory (int soundFlag)
		{
				if (SingletonMonoBehaviour<LoadSceneDataManager>.Instance.actualScene == "NewDorm") {
						// Checks run in order and the first active panel wins. The second
						// SaveInfos argument is the screen (0 retake, 1 list, 2 lesson, 3 lesson
						// partner, 4 unit, 5 unit select, 6 CV lesson, 7 present), and the third
						// is its sub-state. For example a retake with its confirm panel open saves
						// (UID, 0, 1, ...).
						if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Retake").gameObject.activeSelf && !GameObject.Find ("Canvas/SafeArea").transform.Find ("RetakeConfirm/Panel").gameObject.activeSelf) {
								//retake
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 0, 0, ContentTransform.localPosition.y, -1, -1, null, _CardListDirector.TargetCardsUID (GameObject.Find ("Canvas/SafeArea/Retake").GetComponent<RetakeManager> ().SelectedCardNum));
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Retake").gameObject.activeSelf && GameObject.Find ("Canvas/SafeArea").transform.Find ("RetakeConfirm/Panel").gameObject.activeSelf) {
								//retakeconf
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 0, 1, ContentTransform.localPosition.y, -1, -1, null, _CardListDirector.TargetCardsUID (GameObject.Find ("Canvas/SafeArea/Retake").GetComponent<RetakeManager> ().SelectedCardNum));
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("CardList/List/LargeFrame").gameObject.activeSelf) {
								//cardlist
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 1, -1, ContentTransform.localPosition.y, -1, -1, null, null);
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Lesson/LargeFrame").gameObject.activeSelf) {
								//lesson
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 2, -1, ContentTransform.localPosition.y, -1, -1, null, null);
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Lesson/PartnerFrame").gameObject.activeSelf && !GameObject.Find ("Canvas/SafeArea").transform.Find ("LessonConfirm/Panel").gameObject.activeSelf) {
								//lessonpartner
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 3, 0, ContentTransform.localPosition.y, -1, -1, null, _CardListDirector.TargetCardsUID (GameObject.Find ("Canvas/SafeArea/Lesson").GetComponent<LessonManager> ().SelectedCardNum));

						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Lesson/PartnerFrame").gameObject.activeSelf) {
								//lessonpartner item
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 3, 1, 0, -1, -1, GameObject.Find ("Canvas/SafeArea/Lesson").GetComponent<LessonManager> ().SelectedItemNum (), null);
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("LessonConfirm/Panel").gameObject.activeSelf) {
								//lessonconf
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 3, 2, ContentTransform.localPosition.y, -1, -1, null, _CardListDirector.TargetCardsUID (GameObject.Find ("Canvas/SafeArea/Lesson").GetComponent<LessonManager> ().SelectedCardNum));
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Unit/UnitScrollView").gameObject.activeSelf) {
								//Eunit
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 4, 0, 0, _UnitEditor.currentUnitType, _UnitEditor.currentUnitNo, null, null);
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Unit").gameObject.activeSelf && GameObject.Find ("Canvas/SafeArea").transform.Find ("CardList/List/LargeFrame").gameObject.activeSelf) {
								//Elist
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 4, 1, ContentTransform.localPosition.y, _UnitEditor.currentUnitType, _UnitEditor.currentUnitNo, null, null);
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Unit/SelectFrame").gameObject.activeSelf) {
								//Eselect
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 5, -1, ContentTransform.localPosition.y, _UnitEditor.currentUnitType, _UnitEditor.currentUnitNo, null, _CardListDirector.TargetCardsUID (_UnitEditor.SelectedCardNum));
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("CVLesson").gameObject.activeSelf) {
								//cvlesson
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 6, GameObject.Find ("Canvas/SafeArea/CVLesson").GetComponent<CVLessonManager> ().BaseUID (), ContentTransform.localPosition.y, -1, -1, null, null);
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Present/LargeFrame").gameObject.activeSelf) {
								//present
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 7, 0, ContentTransform.localPosition.y, -1, -1, null, null);
						} else if (GameObject.Find ("Canvas/SafeArea").transform.Find ("Present/ItemSelect").gameObject.activeSelf) {
								//presentselect
								SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveInfos (UID, 7, 1, 0, -1, -1, null, null);
						}


				}
				// Resolves the card's scenario, then the story number for the chosen slot within
				// it.
				int scenarioID = TakeData.TakeInt ("ScenarioInfoByCardID", "ScenarioID", CID.ToString ());
				int storyNo = TakeData.TakeInt ("StoryInfo", "StoryNo", scenarioID.ToString (), selectedStoryNo.ToString ());

		StartCoroutine (SingletonMonoBehaviour<ScenarioDataManager> .Instance.GoToStorySceneByIDandNo (scenarioID, storyNo,soundFlag));

				Debug.Log ("storyno:   " + storyNo);
		}
		#endregion

		#region Profile

		/// <summary>
		/// Hides the sheet and resets the scroll until the profile sprite arrives, then reveals it
		/// in OnEndProfileImageChange. Of the 8 hide panels, the first opendScCount are removed,
		/// and each remaining one shows how many off-record stories unlock it (its index + 1).
		/// </summary>
		public void ShowProfile ()
		{
				ProfileSheet.SetActive (false);
				ContentTransform.localPosition = Vector3.zero;

				SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite ("profile_chara_" + charaID, delegate(Sprite obj) {
						OnEndProfileImageChange (obj);
				});

				int opendScCount = TakeData.TakeInt ("ScenarioInfoByCharaID", "OpenedScenarioCount", charaID.ToString (), null, null, null);
				OffrecoText.text = "オフレコストーリー解放数：" + opendScCount;

				for (int i = 0; i < opendScCount; i++) {
						ProfileHidePanels [i].SetActive (false);
				}
				for (int i = opendScCount; i < 8; i++) {
						ProfileHidePanels [i].SetActive (true);
						HidePanelTexts [i].text = "？？？？　　閲覧条件：" + TakeData.Take ("CharaTableData", "CharacterName", null, charaID.ToString (), null, null) 
								+ "のオフレコストーリーを" + (i + 1) + "個解放";
				}

		}

		void OnEndProfileImageChange (Sprite sprt)
		{
				ProfileImage.sprite = sprt;
				ProfileSheet.SetActive (true);
		}

		/// <summary>
		/// Runs asynchronously, so callers cannot assume the flags are saved when this returns.
		/// </summary>
		public void CloseDetailWindow ()
		{
				StartCoroutine (ChangeFlags ());
		}

		IEnumerator ChangeFlags ()
		{
				Debug.Log ("Flagggggggggggggggggggggggggggggggggcghange");
				// Toggling a flag twice leaves it equal to its open-time value, so no API call is
				// made.
				if (lockFlag != lockFlagBefore || CUFlag != CUFlagBefore) {
						// Clears the pending switch list before adding UIDs, so only this card's
						// changes are sent.
						SetData.Install ("SetCardFlagSwitch", null, "Clear");
						if (lockFlag != lockFlagBefore) {
								// Scout has no card list to update, so it uses UID directly;
								// elsewhere the list entry is updated and its UID is read from
								// UIDini.
								if (SingletonMonoBehaviour<LoadSceneDataManager>.Instance.actualScene == "Scout") {
										SetData.InstallInt ("SetCardFlagSwitch", UID, "AddCardLockSwitchUID");
								} else {
										_CardListDirector.ChangeLockFlag (thisCard, lockFlag);
										SetData.InstallInt ("SetCardFlagSwitch", _CardListDirector.UIDini [thisCard], "AddCardLockSwitchUID");
								}
						}
						if (CUFlag != CUFlagBefore) {

								if (SingletonMonoBehaviour<LoadSceneDataManager>.Instance.actualScene == "Scout") { 
										SetData.InstallInt ("SetCardFlagSwitch", UID, "AddCardGraphSwitchUID");
								} else {
										_CardListDirector.ChangeCuFlag (thisCard, CUFlag);
										SetData.InstallInt ("SetCardFlagSwitch", _CardListDirector.UIDini [thisCard], "AddCardGraphSwitchUID");
										Debug.Log ("uid: " + UID + "_ flag:" + CUFlag + "uid2: " + _CardListDirector.UIDini [thisCard]);
								}
						}
						yield return StartCoroutine (SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI.CallCardFlagSwitchAPI ());
				} else {
						yield return null;
				}

				// Restores the loading state so that the next open waits again for both image
				// callbacks.
				LoadingImage.SetActive (true);
				LoadedCardImage = false;
				LoadedNameImage = false;
		}


		#endregion

		/// <summary>
		/// Pulses the unit button: after 0.5s it fades out over 1s, then after 0.2s fades back in
		/// over 1s, looping without end until StopFlash.
		/// </summary>
		void StartFlash ()
		{
				seq = DOTween.Sequence ();
				TapImage.color = Color.white;

				seq.Append (TapImage.DOFade (0f, 1f).SetDelay (0.5f));
				seq.Append (TapImage.DOFade (1f, 1f).SetDelay (0.2f));
				seq.SetLoops (-1);

		}

		public void StopFlash ()
		{
				seq.Kill (false);
		}

		/// <summary>
		/// Sets a fixed description text once at Start.
		/// </summary>
		void SetPridesText ()
		{
				PridesText.text = "宝石が丘に君臨する文字通りのTOP\u0008\u00A0OF\u00A0TOPユニット。学園内だけでなく、世間の注目度も高く、アニメの主役級のオファーも来る。実力も人気も高いオールラウンダーが揃っている。";
		}

		/// <summary>
		/// While the slide sound is suppressed, counts frames. After more than 20, each frame
		/// compares the scroll position with the last sample. It clears the flag if scrolling has
		/// stopped and otherwise stores the new position.
		/// </summary>
		void Update ()
		{
				if (isPlayingSliderSE) {
						count++;
			if(count > 20){
				if(ContentTransform.localPosition.y == posYbefore){
					isPlayingSliderSE = false;
					return;
				}
			}
						if (count > 20) {
								posYbefore = ContentTransform.localPosition.y;
						}
				}
		}

}
