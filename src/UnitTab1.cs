/*
 * Switches the unit editor between three unit types from three tab buttons that share one OnClick
 * and are told apart by GameObject name: Button1 gives type 0, Button2 type 1 and Button3 type 2.
 * Each branch sets UnitEditor.currentUnitType, marks the chosen tab and shows or hides the panels
 * of that type. After the switch, the name field and the card list's unit parameters are
 * refreshed. Start reads G1PlayingFlag once. When it is 1, types 1 and 2 re-enable the input,
 * select and auto buttons, while type 0 calls UnitEditor.PlayedJudge.
 */
using UnityEngine;
using fentaNor;
using Data;
using UnityEngine.UI;

public class UnitTab1 : MonoBehaviour {

	public CardListDirector _CardListDirector;
	public UnitEditor _UnitEditor;
	public UnitNameInput _UnitNameInput;
	public GameObject Button1Selected;
	public GameObject Button2Selected;
	public GameObject Button3Selected;
	public GameObject FavoriteFrame;
    public GameObject TotalFrame;
	public GameObject BonusFrame;
    public GameObject AuditionButtons;
	public GameObject UnitScrollView;
	public GameObject ArrowButtons;
	public GameObject FavTab;
    public GameObject ImproPlaingPanel;
    public GameObject[] ImproUnits;
    public GameObject[] AuditionUnits;
    public GameObject Tab2;
    public GameObject AutoButton;
    public Button InputButton;
    public Button SelectButton;

    /// <summary>
    /// Cached in Start from PlayerGameInfo, so later changes to the flag are not picked up.
    /// </summary>
    private bool g1IsPlayed;
	
	// Use this for initialization
	void Start () {
		Button2Selected.SetActive(false);
		Button3Selected.SetActive(false);

        if (TotalDataManager.Instance.TakeData.TakeInt("PlayerGameInfo","G1PlayingFlag") == 1)
        {
            g1IsPlayed = true;
        }
        else
        {
            g1IsPlayed = false;
        }
	}
	
    public void OnClick()
    {
        // The name checks are separate ifs, but only one of them can match a given object.
        if (transform.name.Equals("Button1"))
        {
            ShowImproUnits();
        }

        if (transform.name.Equals("Button2"))
        {
            _UnitEditor.currentUnitType = 1;
            Button1Selected.SetActive(false);
            Button2Selected.SetActive(true);
            Button3Selected.SetActive(false);
            ArrowButtons.SetActive(true);
            FavTab.SetActive(false);
            UnitScrollView.SetActive(true);
            foreach (GameObject impro in ImproUnits)
            {
                impro.SetActive(false);
            }
            foreach (GameObject aud in AuditionUnits)
            {
                aud.SetActive(true);
            }
            FavoriteFrame.SetActive(false);
            Tab2.SetActive(true);
            AutoButton.SetActive(true);
            TotalFrame.SetActive(true);
            AuditionButtons.SetActive(true);
            // With an event held, the bonus frame is hidden for types 1 and 2. Only ShowImproUnits
            // shows it again.
            if(_UnitEditor.eventHeld)
            {
                BonusFrame.SetActive(false);
            }

            // When the flag is set, these types get usable input, select and auto buttons, and
            // ImproPlaingPanel is hidden.
            if (g1IsPlayed)
            {
                InputButton.interactable = true;
                SelectButton.interactable = true;
                AutoButton.GetComponent<Button>().interactable = true;
                ImproPlaingPanel.SetActive(false);
            }
        }
        
        if (transform.name.Equals("Button3"))
        {
            _UnitEditor.currentUnitType = 2;
            Button1Selected.SetActive(false);
            Button2Selected.SetActive(false);
            Button3Selected.SetActive(true);
            ArrowButtons.SetActive(false);
            FavTab.SetActive(true);
            UnitScrollView.SetActive(false);
            FavoriteFrame.SetActive(true);
            Tab2.SetActive(false);
            AutoButton.SetActive(false);
            TotalFrame.SetActive(false);
            AuditionButtons.SetActive(false);
            if (_UnitEditor.eventHeld)
            {
                BonusFrame.SetActive(false);
            }

            if (g1IsPlayed)
            {
                InputButton.interactable = true;
                SelectButton.interactable = true;
                AutoButton.GetComponent<Button>().interactable = true;
                ImproPlaingPanel.SetActive(false);
            }
        }

		// Runs on every click, so the name field follows the new type and slot.
		_UnitNameInput.ChangeInputText();
		_CardListDirector.UnitParamCalc();
    }

    /// <summary>
    /// Unlike OnClick, this does not refresh the name field or unit parameters itself, so a direct
    /// caller has to.
    /// </summary>
    public void ShowImproUnits()
    {
        _UnitEditor.currentUnitType = 0;
        Button1Selected.SetActive(true);
        Button2Selected.SetActive(false);
        Button3Selected.SetActive(false);
        ArrowButtons.SetActive(true);
        FavTab.SetActive(false);
        UnitScrollView.SetActive(true);
        foreach (GameObject impro in ImproUnits)
        {
            impro.SetActive(true);
        }
        foreach (GameObject aud in AuditionUnits)
        {
            aud.SetActive(false);
        }
        FavoriteFrame.SetActive(false);
        Tab2.SetActive(true);
        AutoButton.SetActive(true);
        TotalFrame.SetActive(false);
        AuditionButtons.SetActive(false);
        if (_UnitEditor.eventHeld)
        {
            BonusFrame.SetActive(true);
        }
        // For type 0 the button state is left to UnitEditor.PlayedJudge rather than enabled here.
        if (g1IsPlayed)
        {
            _UnitEditor.PlayedJudge();
        }
    }
}
