/*
 * One option in the sort window. OnClick selects it only while it is unselected and plays a tap
 * sound; Select lights its highlight and reports thisID to ItemSortManager as the pending sort;
 * Unselect clears the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
public class ItemSortButton : MonoBehaviour {
	public int thisID;
	bool selected           = false;
	public ItemSortManager _ItemSortManager;
	public GameObject ButtonSelected;

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// ソートタイプを選択する
	/// </summary>
	public void OnClick() {
		if (selected == false) {
			Select();
			SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("tap_small_se",(obj)=>{
				SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj, null);
			}, false);
		}
	}

	/// <summary>
	/// 選択状態を表示し、仮のソートIDを設定する
	/// </summary>
	public void Select() {
		selected = true;
		ButtonSelected.SetActive(true);
		// This comes after this button is lit, because SortTemp unselects the previously pending
		// button.
		_ItemSortManager.SortTemp(thisID);
	}

	/// <summary>
	/// 他のタイプが選択されたら未選択状態にする
	/// </summary>
	public void Unselect() {
		selected = false;
		ButtonSelected.SetActive(false);
	}
}
