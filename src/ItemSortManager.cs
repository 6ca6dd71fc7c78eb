/*
 * Tracks the sort window's pending choice (tempID) against the applied one (preID). Both are
 * 1-based, so ID n maps to _ItemSortButtons[n-1] and Text[n-1]. SortCansel restores the applied
 * button, while ChangeSort applies the pending one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSortManager : MonoBehaviour {
	public Image SortButtonImage;
	public ItemSortButton[] _ItemSortButtons;
	public DormItemManager _DormItemManager;
	public GameObject SortWindow;
	public Transform ContentTransform;

	int tempID = 1;
	int preID = 1;

	public Sprite[] Text = new Sprite[8];

	// Use this for initialization
	void Start()
	{

	}

	public void SortWindowOpen() {
	}

	/// <summary>
	/// 選択した選択肢を一旦仮の状態にする
	/// </summary>
	/// <param name="i">The index.</param>
	public void SortTemp(int i) {
		_ItemSortButtons[tempID - 1].Unselect();
		tempID = i;
	}

	/// <summary>
	/// 現在選択されている状態で「閉じる」ボタンを押したら
	///  元選択状態に戻してから閉じる
	/// </summary>
	public void SortCansel() {
		if (preID != tempID) {
			_ItemSortButtons[tempID - 1].Unselect();
			_ItemSortButtons[preID - 1].Select();
			tempID = preID;
		}
		SortWindow.SetActive(false);

	}

	/// <summary>
	/// 選択したソートでアイテムを並び替える
	/// </summary>
	public void ChangeSort() {
		if (preID != tempID) {
			preID = tempID;
			// Sorting runs only when the choice changed, and it also puts the list back at the
			// top.
			_DormItemManager.SortItem(tempID);

			SortButtonImage.sprite = Text[tempID - 1];

			ContentTransform.localPosition = Vector3.zero;
		}
		SortWindow.SetActive(false);
	}

	/// <summary>
	/// SortButtonの表示を変更する
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SetSortButtonSprite(int id) {
		SortButtonImage.sprite = Text[id - 1];
		preID = id;

		// For id 1 no button is selected here; for any other id, Select also moves tempID to id
		// through SortTemp.
		if (id != 1) {
			_ItemSortButtons[id - 1].Select();
		}
	}
}
