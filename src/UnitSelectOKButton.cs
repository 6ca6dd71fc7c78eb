/*
 * Serves two buttons, told apart by GameObject name. "OKButton" commits the selected cards,
 * returns the card list to content 4, swaps the configured objects and restores the bonus.
 * "CancelButton" clears all selections. Any other name does nothing.
 */
using UnityEngine;

public class UnitSelectOKButton : MonoBehaviour {

	public CardListDirector _CardListDirector;
	public UnitEditor _UnitEditor;
	public GameObject[] disappear;
	public GameObject[] appear;
	public int disappearMax; 
	public int appearMax;
	public GameObject FavoriteFrame;
	private int i;
	
	public void OnClick()
	{
		// ユニット編集側からボタンが押された時
		if (transform.name.Equals("OKButton"))
		{
			// synchronize
			_UnitEditor.UnitCardsSelectOK();

			//go back to unit editor page
			_CardListDirector.contentID = 4;
			
			// The counts come from disappearMax and appearMax, which must not exceed the array
			// lengths.
			for(i = 0; i <= disappearMax-1; i++)
			{
				disappear[i].SetActive(false);
			}
			for(i = 0; i <= appearMax-1; i++)
			{
				appear[i].SetActive(true);
			}

			if(_UnitEditor.currentUnitType == 2)
				FavoriteFrame.SetActive(true);

			_CardListDirector.ShowBonusAgain();
		}
		// 選択画面からボタンが押された時
		else if (transform.name.Equals("CancelButton"))
		{
			_UnitEditor.ClearAllButtonOnClick();
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
}
