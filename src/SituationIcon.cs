/*
 * Acts as a selectable situation button. Initialize reads the displayed program and cast row from
 * the take data and builds a SituationIconData. It then spins the icon in and allows taps only
 * once the spin ends. OnTap hands the icon to the scene manager while canTouch is true. ChangeMode
 * toggles a looping highlight and a bob between the resting position and upperPosY. GetItem,
 * called after a choice, spins the icon and turns the act's drops into treasure-box slots and
 * window counters. It then appends extra happy icons and animates each to the scene's item
 * positions before marking the scene as chosen. FadeOut fades the CanvasGroup and destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using fentaNor;
using V2Load;
using Network;
using Data;
using Effect;

public class SituationIcon : MonoBehaviour
{
	/// <summary>
	/// Values from one cast table row; the constructor keeps one of the three display texts, picked
	/// at random.
	/// </summary>
	public class SituationIconData
	{
		public int programId;

		public string situName;

		public float appearanceRate;

		public int seqenceNo;

		public bool rareFlag;

		public int param1up;

		public int param2up;

		public int param3up;

		public string castDisplayText;

		public string bgFileName;

		public SituationIconData(int _programId, string _situName, float _appearanceRate, int _seqenceNo, bool _rareFlag, int _param1up, int _param2up, int _param3up, string _castDisplayText1, string _castDisplayText2, string _castDisplayText3, string _bgFileName)
		{
			this.programId = _programId;
			this.situName = _situName;
			this.appearanceRate = _appearanceRate;
			this.seqenceNo = _seqenceNo;
			this.rareFlag = _rareFlag;
			this.param1up = _param1up;
			this.param2up = _param2up;
			this.param3up = _param3up;
			// The int overload of Random.Range excludes its upper bound, so the result is 0, 1 or
			// 2 with equal chance; default is never reached in practice.
			switch (Random.Range(0, 3))
			{
			case 0:
				this.castDisplayText = _castDisplayText1;
				break;
			case 1:
				this.castDisplayText = _castDisplayText2;
				break;
			case 2:
				this.castDisplayText = _castDisplayText3;
				break;
			default:
				this.castDisplayText = _castDisplayText1;
				break;
			}

			this.bgFileName = _bgFileName;
		}
	}

	private bool canTouch;

	private TotalDataTake takeData;

	/// <summary>
	/// 表示枠番号.
	/// </summary>
	[System.NonSerialized]
	public int dispNum;

	public List<string> m_bgFilename = new List<string>();

	/// <summary>
	/// このキャラの各種データ.
	/// </summary>
	[System.NonSerialized]
	public SituationIconData situIconData;

	/// <summary>
	/// row id
	/// </summary>
	private int rowID;

	[SerializeField]
	private Image iconImage;

	/// <summary>
	/// 動いていない時のボタン座標．
	/// </summary>
	private Vector3 pos_Init;

	/// <summary>
	/// 機能拡張時にboolをかけて，再生する．
	/// </summary>
	[System.NonSerialized]
	public bool isChoosing;

	/// <summary>
	/// Initialize snaps the icon to this rotation, 90 degrees about Y, so it is edge-on and unseen
	/// before the entry spin.
	/// </summary>
	private Vector3 init_Start_Vec3 = new Vector3(0f, 90f, 0f);

	/// <summary>
	/// Target of the entry spin. FastBeyond360 turns the whole span from 90 to 360 degrees rather
	/// than the shortest path.
	/// </summary>
	private Vector3 init_End_Vec3 = new Vector3(0f, 360f, 0f);

	private RectTransform rect;

	private Image image;

	[SerializeField]
	private Image imgAddtive;

	[SerializeField]
	private GameObject rareSitu_par;

	[SerializeField]
	private Image[] getItem;

	private Image currencyTreasureBox;

	[SerializeField]
	private ImproMenuWindow _windowManager;

	/// <summary>
	/// The rarity counters are cleared after every item drop, so each window call adds only the
	/// current drop.
	/// </summary>
	private int _bronzeCounter;

	private int _silverCounter;

	private int _goldCounter;

	/// <summary>
	/// Index just past the last drop slot filled by GetItem, where the extra happy icons begin. It
	/// keeps its value between calls.
	/// </summary>
	private int happyStartCounter;

	[SerializeField]
	private Text _coinAdder;

	private const string choiceSeName = "inpro_select_se";

	private const string decisionSeName = "inpro_choice_se";

	private Tweener tweener_fade;

	private Tweener tweener_move;

	/// <summary>
	/// 通常上部位置．これより下には下れない．
	/// </summary>
	private float upperPosY;

	/// <summary>
	/// アイコンの登録された行のIDを取得する（来訪者によって変わることがある可変IDのため） 
	/// </summary>
	/// <returns></returns>
	public int GetRowID()
	{
		return rowID;
	}
	public string GetBGFileName()
	{
		// situIconData is null until Initialize has run.
		return situIconData.bgFileName;
	}

	//---------------------------------------------------------

	/// <summary>
	/// 初期化関数．
	/// </summary>
	public void Initialize(int _dispNum, float _durationRotate)
	{	//順番外すと画像表示されへんで．
		this.dispNum = _dispNum;

		this.takeData = TotalDataManager.Instance.TakeData;

		// The program id is global, while the cast number is read per slot with dispNum as the
		// key, so dispNum must be assigned first.
		int programId = takeData.TakeInt("PlayerGameInfo", "G1DispProgramID");
		int dispCastNo = takeData.TakeInt("PlayerGameInfo", "G1DispCastNo", dispNum.ToString());

		// Every field comes from the same table row, keyed by program id and cast number. RareFlag
		// counts as rare only when it equals 1.
		situIconData = new SituationIconData(
							programId,
							takeData.Take("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "CastName"),
							takeData.TakeInt("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "AppearanceRate"),
							dispCastNo,
							(takeData.TakeInt("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "RareFlag") == 1) ? true : false,
							takeData.TakeInt("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "Param1PlusUp"),
							takeData.TakeInt("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "Param2PlusUp"),
							takeData.TakeInt("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "Param3PlusUp"),
							takeData.Take("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "CastDisplayText1"),
							takeData.Take("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "CastDisplayText2"),
							takeData.Take("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "CastDisplayText3"),
							takeData.Take("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "BgFileName")
						);

		
		// CastID from that row becomes rowID and later picks the icon sprite.
		rowID = takeData.TakeInt("EtudeCastTableData", programId.ToString(), dispCastNo.ToString(), "CastID");
		Debug.Log ("row ID " + rowID);
		
		if (situIconData.rareFlag == true) {
			DispRare ();
		}

		rect = GetComponent<RectTransform> ();

		// A zero-length rotate snaps the icon edge-on. Its OnComplete shows the object, starts the
		// entry spin and loads the sprite. For example, rowID 7 gives situation_button_07.
		rect.DOLocalRotate (init_Start_Vec3, 0, RotateMode.FastBeyond360)
		    .OnComplete (() => {
		        gameObject.SetActive (true);
		        MoveInitialize (_durationRotate);

		        Debug.Log ("<color=red>dispCastNo：" + dispCastNo + "</color>");
		        Debug.Log ("<color=red>Icon Image：" + iconImage.name + "</color>");
			string iconFileName = "situation_button_" + rowID.ToString ("00");
		        iconImage.sprite =
		        	SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite (iconFileName);
		    });
		
		// upperPosY sits 15 units above the resting y; with a resting y of 100, Move bobs between
		// 100 and 115.
		upperPosY = rect.localPosition.y + 15.0f;
		pos_Init = rect.localPosition;
	}

	private void DispRare()
	{
		rareSitu_par.SetActive (true);
	}

	/// <summary>
	/// For each of ActDropCount drops, slot i of getItem shows that drop. DropTypeCode 2 or 3 gives
	/// the rarity-3 box and one gold in the window. Code 6 maps the item's rarity 1, 2 or 3 to the
	/// bronze, silver or gold box and counter. Any other code leaves slot i out, and getItem needs
	/// at least ActDropCount entries.
	/// </summary>
	public void GetItem()
	{	//順番外すと画像表示されへんで．

		SecondRotary ();

		int actDropCount = takeData.TakeInt ("EtudeActInfo", "ActDropCount");
		// The argument is only the list's starting capacity; the list begins empty.
		List<Image> getItemList = new List<Image> (actDropCount);

		for (var i = 0; i < actDropCount; ++i) {
			int actDrop = takeData.TakeInt ("EtudeActInfo", "ActDrop", i.ToString ());
			Debug.Log ("ACT DROP ID " + actDrop);
			int actDropRowID = takeData.TakeInt ("EtudeActInfo", "ActDropRowID", i.ToString ());
			Debug.Log ("ACT DROP ROW ID " + actDropRowID);
			int dropTypeCode = takeData.TakeInt ("DropTableData", "DropTypeCode", actDropRowID.ToString ());

			Debug.Log (" drop type code " + dropTypeCode + " i " + i + " actDropCount " + actDropCount);


			// コイン
			if(dropTypeCode == 2 || dropTypeCode == 3)
			{
				Debug.Log("drop currency ");
				_windowManager.IncreaseItem_Gold(1);

				// Removing FeverHappyIcon makes GetMoveItem fade this slot out instead of counting
				// it as a happy icon.
				if(getItem[i].GetComponent<FeverHappyIcon>() != null)
				{
					Destroy(getItem[i].GetComponent<FeverHappyIcon>());
				}
				getItem[i].sprite = ImproSceneManager.Instance.sprTreasureBoxRare3;
				getItemList.Add(getItem[i]);
				happyStartCounter = i + 1;
			}

			// アイテム
			if(dropTypeCode == 6)
			{
				int targetId = takeData.TakeInt("DropTableData", "TargetID", actDropRowID.ToString());
				int rarity = takeData.TakeInt("ItemTableData", "Rarity", targetId.ToString());
				Debug.Log("<color=red>drop rarity " + rarity + "</color>");

				if(rarity == 1)
				{
					_bronzeCounter++;
					getItem[i].sprite = ImproSceneManager.Instance.sprTreasureBoxRare1;
				}

				else if(rarity == 2)
				{
					_silverCounter++;
					getItem[i].sprite = ImproSceneManager.Instance.sprTreasureBoxRare2;
				}

				else if(rarity == 3)
				{
					_goldCounter++;
					getItem[i].sprite = ImproSceneManager.Instance.sprTreasureBoxRare3;
				}
				
				// Counters are cleared after each item, so at most one is nonzero here and exactly
				// one window count rises by one. A rarity outside 1 to 3 adds nothing and keeps
				// the slot's old sprite.
				if(_bronzeCounter > 0)
				{
					_windowManager.IncreaseItem_Bronze(_bronzeCounter);
				}

				else if(_silverCounter > 0)
				{
					_windowManager.IncreaseItem_Silver(_silverCounter);
				}

				else if(_goldCounter > 0)
				{
					_windowManager.IncreaseItem_Gold(_goldCounter);
				}

				if(getItem[i].GetComponent<FeverHappyIcon>() != null)
				{
					Destroy(getItem[i].GetComponent<FeverHappyIcon>());
				}

                _bronzeCounter = 0;
                _silverCounter = 0;
                _goldCounter = 0;
				getItemList.Add(getItem[i]);
				happyStartCounter = i + 1;
			}
		}

		// Up to HappyValueUp more slots after the last drop slot join as happy icons, stopping at
		// the end of getItem. For example, 2 drops, HappyValueUp 3 and 4 slots add only slots 2
		// and 3.
		int happyValueUp = takeData.TakeInt ("EtudeActInfo", "HappyValueUp");
		int happyValueFinalIconNum = happyStartCounter + happyValueUp;

		for(var i = happyStartCounter; i < happyValueFinalIconNum; i++)
		{
			if(i >= getItem.Length)
			{
				break;
			}
			getItemList.Add(getItem[i]);
		}

		StartCoroutine(GetMoveItem(getItemList));
	}

	void SecondRotary()
	{
		// Stops the highlight loop, leaves the additive image at its highlight alpha and pins the
		// icon at upperPosY. The icon image then turns in eight incremental 90-degree steps of 0.1
		// s each, two full turns in 0.8 s.
		tweener_fade.Kill (false);
		tweener_move.Kill (false);
		imgAddtive.DOFade (0.235294118f, 0f);
		rect.localPosition = new Vector3 (rect.localPosition.x, upperPosY, rect.localPosition.z);
		iconImage.GetComponent<RectTransform> ().DOLocalRotate (
			new Vector3 (0f, 90f, 0f),
			0.1f,
			RotateMode.Fast
		).SetEase (Ease.Linear).SetLoops (8, LoopType.Incremental);
	}


	/// <summary>
	/// Items are shown, then moved in order. Item i waits i*0.1 s and then travels 0.2 s to
	/// getItemPos[i], so item 2 starts moving 0.7 s in. Other items fade over 0.3 s after a 1 -
	/// i*0.1 s delay, while happy icons go to the scene manager instead. getItemPos needs an entry
	/// for every listed item.
	/// </summary>
	private IEnumerator GetMoveItem(List<Image> _getItemList)
	{
		for(var i = 0; i < _getItemList.Count; ++i)
		{
			_getItemList[i].gameObject.SetActive(true);

			float waitTime_move = i * 0.1f;
			yield return new WaitForSeconds (waitTime_move);

			float duration = 0.2F;
			_getItemList[i].transform.DOMove (
				ImproSceneManager.Instance.getItemPos [i],
				duration)
				;

			yield return new WaitForSeconds (duration);

			float waitTime_fade = 1f - waitTime_move;
			float duration_fade = 0.3f;
			if(_getItemList[i].GetComponent<FeverHappyIcon>() == null)
			{
				_getItemList[i].DOFade(0f, duration_fade).SetDelay(waitTime_fade);
			}

			else
			{
				ImproSceneManager.Instance.IncreaseHappyCount(_getItemList[i].GetComponent<FeverHappyIcon>(), duration_fade);
			}
		}

		// One more second after the last item, the scene is told the choice is done.
		yield return new WaitForSeconds(1f);

		ImproSceneManager.Instance.SetIsChoiced(true);
		yield return null;
	}


	private void GetMoveItem(Image item, int num, bool isLastItem)
	{
		item.gameObject.SetActive (true);

		// The delay grows with the slot: num 3 waits 0.6 s, then moves over 0.3 s to
		// getItemPos[3].
		float duration = num * 0.2F;
		DOVirtual.DelayedCall (duration, () => {
			item.transform.DOMove (
				ImproSceneManager.Instance.getItemPos [num],
				0.3f)
				.OnComplete (() => {
				});
		});
	}
	/// <summary>
	/// onTap時に使う．
	/// </summary>
	public void OnTap()
	{
		// Taps do nothing until the entry spin completes or SetCanTouch enables them.
		if (canTouch == true) {
			Debug.Log("プログラムId" + situIconData.programId.ToString());
			Debug.Log("配役名" + situIconData.situName);
			Debug.Log("レアフラグ" + situIconData.rareFlag);
			Debug.Log("param1獲得値" + situIconData.param1up.ToString());
			Debug.Log("param2獲得値" + situIconData.param2up.ToString());
			Debug.Log("param3獲得値" + situIconData.param3up.ToString());

			StartCoroutine(ImproSceneManager.Instance.TapSituation(this));
		} else {
			Debug.Log("現在タッチできない");
		}
	}

	//-------------------------------------------------------------

	public void ChangeMode(bool _isChoosing)
	{
		// Only an actual change of mode acts, so repeating the same value does not stack looping
		// tweens.
		if (this.isChoosing != _isChoosing) {
			this.isChoosing = _isChoosing;
			if (this.isChoosing == true) {
				Move ();
			} else {
				Stop ();
			}
		}
	}

	/// <summary>
	/// 入ってくるまで無反応にする．
	/// </summary>
	private void MoveInitialize(float _durationRotate)
	{
		rect.DOLocalRotate (init_End_Vec3, _durationRotate, RotateMode.FastBeyond360)
			.OnComplete(() => {
				canTouch = true;
			});
	}


	private void Move()
	{
		// Both tweens loop forever in 0.4 s yoyo halves and are kept so that SecondRotary and Stop
		// can kill them.
		tweener_fade = imgAddtive.DOFade (0.235294118f, 0.4f).SetLoops (-1, LoopType.Yoyo);
		tweener_move = rect.DOLocalMoveY (upperPosY, 0.4f).SetLoops (-1, LoopType.Yoyo);
	}

	/// <summary>
	/// 動いている挙動をとめる．
	/// </summary>
	private void Stop()
	{
		// Kill(false) halts without jumping to the end; alpha and position are then set back
		// directly to hidden and pos_Init.
		tweener_fade.Kill (false);
		tweener_move.Kill (false);
		imgAddtive.DOFade (0f, 0f);
		rect.localPosition = pos_Init;
	}
	//----------------------------------------------

	/// <summary>
	/// onTapを反応されるか
	/// </summary>
	/// <param name="_canTouch">If set to <c>true</c> can touch.</param>
	public void SetCanTouch(bool _canTouch)
	{
		canTouch = _canTouch;
	}

	public void FadeOut()
	{
		CanvasGroup cg = GetComponent<CanvasGroup> ();
		// The object is destroyed only after the 0.3 s fade completes.
		cg.DOFade (0f, 0.3f).OnComplete (() => {
			GameObject.Destroy (this.gameObject);
		});
	}
}
