/*
 * On click, when the linked StaminaChecker reports that a recovery is possible, hides every object
 * in disapper and shows every object in appear; otherwise nothing changes.
 */
using UnityEngine;
using fentaNor;

public class RecoverSelectButton : MonoBehaviour {

	public StaminaChecker _staminaChecker;

	//回復できる時表示/非表示するやつ

	public GameObject[] appear;
	public GameObject[] disapper;

	void Start () {
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	public void OnClick()
	{    
		if(_staminaChecker.canRecover())
		{
			foreach (var item in disapper)
			{
				item.SetActive(false);
			}
			
			foreach (var item in appear)
			{
				item.SetActive(true);
			}
		}   
	}
}
