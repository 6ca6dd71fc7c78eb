/*
 * Moves the unit editor into card selection when clicked. The unit view, name input and first back
 * button are hidden, and the selection frame, third back button, sort, order and owned-count
 * controls are shown. The select-all OK button is made non-interactable. Then UnitEditor prepares
 * its selection and the card list is redrawn with content 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitSelectButton : MonoBehaviour {

	public CardListDirector _CardListDirector;
	public UnitEditor _UnitEditor;
	public GameObject Button;
	public GameObject ShowBase;
	public GameObject OuterFrames;
	public GameObject UnitScrollView;
	public GameObject InFrame;
	public GameObject FavoriteFrame;
	public GameObject UnitNameInput;
    public GameObject SelectFrame;
	public GameObject SelectAllOKButton;
	public GameObject BackButton1;
	public GameObject BackButton3;
    public GameObject SortButton;
    public GameObject OrderButton;
    public GameObject PossessNumImage;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void OnClick ()
    {
		Button.SetActive(false);
		ShowBase.SetActive(false);
		OuterFrames.SetActive(false);
		UnitScrollView.SetActive(false);
		InFrame.SetActive(false);
		UnitNameInput.SetActive(false);
		BackButton1.SetActive(false);
		BackButton3.SetActive(true);
		SelectFrame.SetActive(true);
        SortButton.SetActive(true);
        OrderButton.SetActive(true);
        PossessNumImage.SetActive(true);
		SelectAllOKButton.GetComponent<Button>().interactable = false;

		// オーディションボーナスをオフ
		if (_UnitEditor.currentUnitType == 1)
        {
			_UnitEditor.TempSelectedCIDs.Clear();
			_UnitEditor.TempSelectedUIDs.Clear();
			_CardListDirector.HideBonus();
		}
		else if (_UnitEditor.currentUnitType == 2)
        {
			FavoriteFrame.SetActive(false);
			_CardListDirector.HideBonus();
		}

		_UnitEditor.PreUnitCardSelectAll ();
        _CardListDirector.CardListUpdate(5);
	}
}
