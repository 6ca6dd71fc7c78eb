/*
 * Hides the first disappearMax objects, shows the first appearMax objects, then asks ExpTextChange
 * for text 9; both counts must not exceed their array lengths.
 */
using UnityEngine;

public class PresentCardSelect : MonoBehaviour {
	public GameObject[] appear;
	public GameObject[] disappear;
	public ExpTextChange _expTextChange;
	public int appearMax;
	public int disappearMax;

	int i;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	///  コンパニオンパネルとアイテムパネルの切り替え
	/// </summary>
	public void OnClick(){
		for (i = 0; i <= disappearMax - 1; i++) {
			disappear [i].SetActive (false);
		}
		for (i = 0; i <= appearMax - 1; i++) {
			appear [i].SetActive (true);
		}
		_expTextChange.ChangeText (9);
	}
}
