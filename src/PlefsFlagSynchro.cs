/*
 * SetFlag stores 1 in PlayerPrefs under the key set in the Inspector; nothing here ever clears it.
 */
using UnityEngine;

/// <summary>
/// 專用：使用Plefs來進行一次性顯示的應援道具。 
/// </summary>
public class PlefsFlagSynchro : MonoBehaviour {

	[SerializeField]
	string plefsKeyName;

	private void Start()
	{
		PlayerPrefs.GetInt(plefsKeyName, 0);
		Debug.Log("：");
	}

	public void SetFlag()
	{
		PlayerPrefs.SetInt(plefsKeyName, 1);
	}

}
