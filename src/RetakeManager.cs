/*
 * Runs card retake. The player picks up to 20 cards from the card list, reviews copies of them
 * with alert checkboxes, then confirms; confirming sends the cards' UIDs to the retake API and
 * shows the pieces held before and after. Select, unselect, clear and the retake itself keep
 * selectCount equal to the length of SelectedCardNum, along with the list frames, the OK/Clear
 * buttons and the obtained-piece text. RetakeButtonOnClick must run before
 * RetakeConfirmButtonOnClick, because it reads the held pieces and sets the alert count that gates
 * the retake button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Data;

public class RetakeManager : MonoBehaviour {
	public CardListDirector _CardListDirector;
	public SelectNumController _SelectNumController;

	public Button OKButton;
	public Button RetakeButton;
	public Button ClearButton;

	public GameObject ImageStore;
	public GameObject RetakeConfirmContent;
	public GameObject Image, Button, RetakeResult;
	public GameObject ImagePrefab;

	private int selectCount;
	private int unselect;
	/// <summary>
	/// List indices of picked cards in pick order; each card's frame number is its count at the
	/// time it was picked.
	/// </summary>
	public List<int> SelectedCardNum;
	public List<int> SelectedCardsUID;
	private GameObject[] SelectedCardCopy;
	TotalDataSet SetData;
	private int possessRarePiece;
	private int postPossessRarePiece;
	private int obtainRarePiece;
	public Text possessPieceText1;
	public Text possessPieceText2;
	public Text obtainRarePieceText;
	public Text obtainRarePieceText2;
	public GameObject CheckSR;
	public GameObject CheckRaised;
	public GameObject CheckBonus;
	public ConfirmCheckBox[] _ConfirmCheckBoxes;
	/// <summary>
	/// Number of shown alert checkboxes not yet ticked; the retake button is interactable only
	/// while this is zero.
	/// </summary>
	public int remainAlertNum;

	/// <summary>
	/// Local positions for the SR check: the first slot by default, the second only when the SR and
	/// bonus alerts show without the raised alert.
	/// </summary>
	Vector3 CheckBox_1_ori = new Vector3(50,-55,0);
	Vector3 CheckBox_2_ori = new Vector3(50,-105,0);
	
	public TmpCurtain _tmpCurtain;

	// Use this for initialization
	void Start () {
		selectCount = 0;

		SetData = Data.TotalDataManager.Instance.SetData;
	}

	/// <summary>
	/// Picks beyond the 20th are ignored. Reaching 20 disables the unpicked cards in the list. The
	/// obtained-piece total is recomputed from the whole list on every pick.
	/// </summary>
	public void RetakeCardSelect (int thisCard) {
		if(selectCount < 20) {
			SelectedCardNum.Add(thisCard);
			selectCount ++;

			// Set select motion to selected card.(UI)
			_CardListDirector.SetSelectFrame(thisCard, selectCount);
			if (selectCount > 0)
			{
				OKButton.interactable = true;
				ClearButton.interactable = true;
			}
			// if 20 cards are selected, disable import cards, except import lined cards.
			if( selectCount == 20) {
				_CardListDirector.SetRemainsOff(SelectedCardNum);
			}

			// Change select number of UI.
			_SelectNumController.ChangeSelectNum(selectCount);

			obtainRarePiece = _CardListDirector.ObtainRarePiece(SelectedCardNum);
			obtainRarePieceText.text = obtainRarePiece + "";
		}
	}

	public void RetakeCardUnselect (int thisCard) {
		// The position is read before removal so the list can renumber the frames that came after
		// it.
		unselect = SelectedCardNum.IndexOf(thisCard);

		// Invalid card
		if( unselect == -1 ) return;

		_CardListDirector.SetSelectFrame(thisCard, 0);
		SelectedCardNum.Remove(thisCard);

		_CardListDirector.ChangeSelectNumFrames(unselect, SelectedCardNum);

		// Covert from stock-full-status.
		if( selectCount == 20) {
			_CardListDirector.SetRemainsOn();
		}

		selectCount --;
		if (selectCount == 0)
		{
			OKButton.interactable = false;
			ClearButton.interactable = false;
		}
		_SelectNumController.ChangeSelectNum(selectCount);

		obtainRarePiece = _CardListDirector.ObtainRarePiece(SelectedCardNum);
		obtainRarePieceText.text = obtainRarePiece + "";
	}

	public void RetakeButtonOnClick () {
		// Rebuilds the confirmation grid from scratch: old copies are destroyed, then one icon is
		// made per pick in pick order, using the class-up sprite when CuFlag is 1.
		foreach( Transform child in RetakeConfirmContent.transform) {
			Destroy(child.gameObject);
		}

		SelectedCardCopy = new GameObject[selectCount];
		// Copy selected card.
		for( int i = 0; i < selectCount; i ++) {
			SelectedCardCopy[i] = Instantiate(ImagePrefab, RetakeConfirmContent.transform);
			if (_CardListDirector.cardInfo[SelectedCardNum[i]].CuFlag == 1)
			{
				SelectedCardCopy[i].GetComponent<Image>().sprite = V2Load.V2ResourceManager.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]] + "_class_up");	
			}
			else
			{
				SelectedCardCopy[i].GetComponent<Image>().sprite = V2Load.V2ResourceManager.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]]);	
			}
			// ソート種類：タイトル名順、シリーズ順、属性順、YSRの場合はカードナンバー、それ以外はスコアを表示する	
			if (_CardListDirector.currentSort == 0 || _CardListDirector.currentSort == 4 || _CardListDirector.currentSort == 7 ||
				_CardListDirector.currentSort == 8 || _CardListDirector.currentSort == 9||_CardListDirector.currentSort == 13)
			{
				SelectedCardCopy[i].GetComponent<ChosenCard>().ShowInfo(_CardListDirector.cardInfo[SelectedCardNum[i]].Rarity,_CardListDirector.cardInfo[SelectedCardNum[i]].Element,_CardListDirector.cardInfo[SelectedCardNum[i]].GroupCode,-1,_CardListDirector.ConfirmBottomText(SelectedCardNum[i]),SelectedCardNum[i]);
			}
			else
			{
				SelectedCardCopy[i].GetComponent<ChosenCard>().ShowInfo(_CardListDirector.cardInfo[SelectedCardNum[i]].Rarity,_CardListDirector.cardInfo[SelectedCardNum[i]].Element,_CardListDirector.cardInfo[SelectedCardNum[i]].GroupCode,-1,_CardListDirector.ConfirmBottomNum(SelectedCardNum[i]),SelectedCardNum[i]);
			}
		}
		
		// Info switching runs in a second pass, after every copy exists.
		for (int i = 0; i < selectCount; i++)
		{
			SelectedCardCopy[i].GetComponent<ChosenCard>().SwitchInfos();
		}

		// Held pieces are read here, before the retake, so RetakeCards can later add the obtained
		// count to this value.
		possessRarePiece = Data.TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo","Money2");
		obtainRarePieceText2.text = obtainRarePiece + "";
		CheckAlertAppear();
		RetakeButton.interactable = (remainAlertNum > 0) ? false : true;
			
		// SE.Play「tap_small_se」
		V2Load.V2ResourceManager.Instance.GetObject(
			"tap_small_se",
			(obj) => {
				AudioSystem.AudioManager.Instance.PlaySe(((AudioClip)obj));
			}
		);
	}

	// Renew CU image of reseve confirm.
	public void SwitchCUImage(int thiscard, int flag) {
		// Copies are matched to SelectedCardNum by position, so the update runs only while the
		// selection size still equals the copy count built by RetakeButtonOnClick.
		if(selectCount != SelectedCardCopy.Length) {
			return;
		}
		for(int i=0;i<SelectedCardCopy.Length;i++) {
			if(SelectedCardCopy[i].GetComponent<ChosenCard>().thisCard == thiscard) {
				SelectedCardCopy[i].GetComponent<Image>().sprite = (flag == 1) ? V2Load.V2ResourceManager.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]] + "_class_up")
				: V2Load.V2ResourceManager.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]]);
				break;
			}
		}
	}

	/// <summary>
	/// Clears every frame and, if the list was full, re-enables the other cards; then resets the
	/// count, the buttons and the obtained pieces to zero.
	/// </summary>
	public void RetakeClearButtonOnClick () {
		for (int i = 0; i < selectCount; i++) {
			_CardListDirector.SetSelectFrame(SelectedCardNum[i], 0);
		}

		if (selectCount == 20) {
			_CardListDirector.SetRemainsOn();
		}

		SelectedCardNum.Clear();

		selectCount = 0;
		OKButton.interactable = false;
		ClearButton.interactable = false;

		_SelectNumController.ChangeSelectNum(selectCount);
		obtainRarePiece = 0;
		obtainRarePieceText.text = "0";
	}

	// モヒカン警告（ノーマルで選択時、SR警告とクラアップ警告表示）
	void CheckAlertAppear () {
		// The three results are packed as decimal digits: SR in the ones, raised in the tens,
		// bonus in the hundreds. The branches match only when each is 0 or 1. E.g. SR plus bonus
		// gives 101: those two checks show, boxes 0 and 2 are reset, and two alerts remain. Any
		// other sum hides every check.
		int alertsum = 0;
		alertsum = _CardListDirector.RarityAlertAppear(SelectedCardNum) + 
					10*_CardListDirector.RaisedAlertAppear(SelectedCardNum) + 
					100*_CardListDirector.BonusAlertAppear(SelectedCardNum);
		if(alertsum == 111) {
			CheckSR.SetActive(true);
			CheckRaised.SetActive(true);
			CheckBonus.SetActive(true);
			_ConfirmCheckBoxes[0].Uncheck();
			_ConfirmCheckBoxes[1].Uncheck();
			_ConfirmCheckBoxes[2].Uncheck();
			remainAlertNum = 3;
		}
		else if(alertsum == 110) {
			CheckSR.SetActive(false);
			CheckRaised.SetActive(true);
			CheckBonus.SetActive(true);
			_ConfirmCheckBoxes[1].Uncheck();
			_ConfirmCheckBoxes[2].Uncheck();
			remainAlertNum = 2;
		}
		else if(alertsum == 101) {
			CheckSR.SetActive(true);
			CheckRaised.SetActive(false);
			CheckBonus.SetActive(true);
			_ConfirmCheckBoxes[0].Uncheck();
			_ConfirmCheckBoxes[2].Uncheck();
			remainAlertNum = 2;
		}
		else if(alertsum == 100) {
			CheckSR.SetActive(false);
			CheckRaised.SetActive(false);
			CheckBonus.SetActive(true);
			_ConfirmCheckBoxes[2].Uncheck();
			remainAlertNum = 1;
		}
		else if(alertsum == 11) {
			CheckSR.SetActive(true);
			CheckRaised.SetActive(true);
			CheckBonus.SetActive(false);
			_ConfirmCheckBoxes[0].Uncheck();
			_ConfirmCheckBoxes[1].Uncheck();
			remainAlertNum = 2;
		}
		else if(alertsum == 1) {
			CheckSR.SetActive(true);
			CheckRaised.SetActive(false);
			CheckBonus.SetActive(false);
			_ConfirmCheckBoxes[0].Uncheck();
			remainAlertNum = 1;
		}
		else if(alertsum == 10) {
			CheckSR.SetActive(false);
			CheckRaised.SetActive(true);
			CheckBonus.SetActive(false);
			_ConfirmCheckBoxes[1].Uncheck();
			remainAlertNum = 1;
		}
		else {
			CheckSR.SetActive(false);
			CheckRaised.SetActive(false);
			CheckBonus.SetActive(false);
			remainAlertNum = 0;
			RetakeButton.interactable = true;	// SRR以上のカードが無い場合、すぐに消去可能にして良い
		}

		ChangeCheckBoxPos( alertsum );
	}

	// Bonusの場合、SR,SRRのアラートチェック位置を調整
	void ChangeCheckBoxPos( int alertsum ) {
		// Only the SR-plus-bonus case moves the SR check down to the second slot.
		if( alertsum == 101 ) {
			CheckSR.transform.localPosition = CheckBox_2_ori;
		}
		else {
			CheckSR.transform.localPosition = CheckBox_1_ori;
		}
	}

	/// <summary>
	/// ConfirmCheckBox calls this with −1 on a tick and +1 on an untick.
	/// </summary>
	public void ChangeRemainAlertNum(int addnum) {
		remainAlertNum += addnum;
		RetakeButton.interactable = (remainAlertNum == 0) ? true : false;
	}

	public void RetakeConfirmButtonOnClick () {

		// SE.Play「tap_small_se」
		V2Load.V2ResourceManager.Instance.GetObject(
			"tap_small_se",
			(obj) => {
				AudioSystem.AudioManager.Instance.PlaySe(((AudioClip)obj));
			}
		);

        StartCoroutine(_RetakeConfirmButtonOnClick());
    }

	/// <summary>
	/// The curtain stays up for the whole API round trip; the piece texts and the result panel
	/// change only after RetakeCards finishes.
	/// </summary>
	private IEnumerator _RetakeConfirmButtonOnClick() {
		_tmpCurtain.ShowCurtain();
        yield return StartCoroutine( RetakeCards() );
		possessPieceText1.text = possessRarePiece + "";
		possessPieceText2.text = postPossessRarePiece + "";
		Image.SetActive(false);
		Button.SetActive(false);		
		_tmpCurtain.HideCurtain();
		RetakeResult.SetActive(true);
    }

	/// <summary>
	/// UIDs and removed flags both come from SelectedCardNum, so it is cleared only after both are
	/// taken.
	/// </summary>
	public IEnumerator RetakeCards () {
		for (int k = 0; k < selectCount; k ++) {
			_CardListDirector.SetSelectFrame(SelectedCardNum[k], 0);
		}

		if (selectCount == 20) {
			_CardListDirector.SetRemainsOn();
		}

        // Clears any earlier retake request, then adds one UID entry per picked card before the
        // API call.
        SetData.Install( "SetCardRetake",null,"Clear",null,null);
		SelectedCardsUID.Clear();
		SelectedCardsUID = _CardListDirector.TargetCardsUID(SelectedCardNum);
		foreach( int i in SelectedCardsUID) {
			SetData.InstallInt("SetCardRetake",i,"AddCardRetakeUID",null,null);
		}

		APICall Caller = Data.TotalDataManager.Instance.CallAPI;
        yield return StartCoroutine( Caller.CallCardRetakeAPI() );

		_CardListDirector.TempLockedCardUnlock();
		_CardListDirector.SetRemovedFlagOn(SelectedCardNum);
		
        // The reload is started but not awaited, so the reset below runs while it proceeds.
        StartCoroutine( _CardListDirector.ReloadCardList(-1) );
        SelectedCardNum.Clear();
		selectCount = 0;
		// Computed before obtainRarePiece is reset; e.g. 120 held plus 35 obtained shows 155
		// afterwards.
		postPossessRarePiece = possessRarePiece + obtainRarePiece;
		obtainRarePiece = 0;
		obtainRarePieceText.text = "0";
		OKButton.interactable = false;
		ClearButton.interactable = false;
		
		_SelectNumController.ChangeSelectNum(selectCount);
    }
}
