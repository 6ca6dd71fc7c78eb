/*
 * Back button of the quantity screen: it sets the chosen quantity back to 1 and has
 * PresentNumberDirector refresh the display.
 */
using UnityEngine;

public class PresentBackButton : MonoBehaviour 
{
	public PresentNumberDirector _PresentNumberDirector;

	/// <summary>
	/// 戻るボタンを押したら、数量を１に戻してから戻る
	/// </summary>
	public void OnClick()
	{
		_PresentNumberDirector.itemNum = 1;
		_PresentNumberDirector.ChangeUseNum();
	}
}
