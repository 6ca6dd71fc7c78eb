/*
 * Keeps track of which unit button is marked selected and pages the unit view to match
 * UnitEditor.currentUnitNo.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Data;

public class UnitTab2 : MonoBehaviour {

	public CardListDirector _CardListDirector;
	public UnitEditor _UnitEditor;
	public GameObject[] ButtonSelected;
	public GameObject SelectButton;
    public GameObject AutoButton;
    public PageChange _pageChange;

	// Use this for initialization
	void Start () {
        // In the NewDorm scene, buttons 1 to 4 start unmarked.
        if (LoadSceneDataManager.Instance.actualScene == "NewDorm")
        {
            for (int i = 1; i < 5; i++)
            {
                ButtonSelected[i].SetActive(false);
            }
        }
	}

	public void OnClick (int ButtonID) {
		ButtonSelected[_UnitEditor.currentUnitNo].SetActive(false);
		// The page moves by the difference: going from unit 1 to button 3 passes 2 to ChangePage.
		_pageChange.ChangePage(ButtonID - _UnitEditor.currentUnitNo, false);
        ButtonSelected[ButtonID].SetActive(true);
		_CardListDirector.UnitParamCalc();
	}

	// 最初に表示するユニットを一回だけ設定
	public void SetUpShownUnit(int partyNo)
	{
		// partyNo is 1-based, so party 1 shows page 0 and button 0. The loop starts at 1, so
		// button 0 is never cleared here.
		_pageChange.SetPageInStudio (partyNo - 1);

		for (int i = 1; i < 5; i++)
		{
			ButtonSelected[i].SetActive(false);
		}
		ButtonSelected[partyNo - 1].SetActive(true);
		_CardListDirector.UnitParamCalc();
	}
}
