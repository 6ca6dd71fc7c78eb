/*
 * One icon in the present item list. SetRef finds PresentManager and ItemContentDragController by
 * scene path and shows the count, so it must run before any tap or long press. A tap opens
 * quantity selection, and holding the pointer down opens the item's details.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


//アイテムアイコンがソートにより並び替えも動的にされるため、アイテム自体に格納する
public class PresentItemIcon : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler{
	PresentManager _PresentManager;
	ItemContentDragController _ItemContentDragController;

	public Image ItemImg;
	public Text  PossessNumText;
	public int itemID;
	public int possessNum;
	int longTap;
	bool pressed = false;

	/// <summary>
	/// 長押しを検出したらアイテムの詳細を表示する
	/// </summary>
	void FixedUpdate()
	{
		if (pressed) {
			longTap++;
		} else {
			longTap = 0;
		}

		// More than 60 fixed steps is about 1.2 s at Unity's default 0.02 s step; pressed is
		// cleared so the details open only once per hold.
		if (longTap > 60) {
			pressed = false;
			longTap = 0;
			_PresentManager.ShowItemDetail (itemID, ItemImg.sprite, possessNum);
		}
	}

	/// <summary>
	/// 参照を取得して所持数を表示する
	/// </summary>
	public void SetRef() {
		_PresentManager = GameObject.Find("Canvas/SafeArea").transform.Find("Present").GetComponent<PresentManager>();
		_ItemContentDragController = GameObject.Find("Canvas/SafeArea").transform.Find("Present/ItemContentDragController").GetComponent<ItemContentDragController>();

		ShowPossessnNum();
	}
	/// <summary>
	/// アイテムが選択出来る状態にあるかを調べて、無ければ、画面以内に収める処理を呼び出す
	/// </summary>
	public void OnClick() {
		// Taps are ignored while the content is dragged past an end; otherwise the content is
		// moved so this icon stays on screen, and then selection opens at its position.
		if(!_ItemContentDragController.IsBounding()) {
			_ItemContentDragController.AdjustContentPosition(gameObject.transform.localPosition.y, gameObject.transform.position.y);
			_PresentManager.SelectUseNumber(gameObject.transform.position, itemID, possessNum, ItemImg.sprite, gameObject.GetComponent<Image>().sprite);
		}
	}

	/// <summary>
	/// icon右下の所持数を表示する
	/// </summary>
	public void ShowPossessnNum() {
		// Counts above 99 show as 99+, so 100 shows 99+ and 99 shows 99.
		PossessNumText.text = possessNum > 99 ? "99+" : possessNum.ToString();
	}

	/// <summary>
	/// アイテムを全て配ったらアイコンを非表示にする
	/// </summary>
	public void UsedAll() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// iconを長押し状態にする
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerDown(PointerEventData eventData) {
		pressed = true;
	}


	/// <summary>
	/// iconを長押し状態を解除する
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerUp(PointerEventData eventData) {
		pressed = false;
	}

	/// <summary>
	/// iconから指が抜けて戻って行ったら長押し状態解除
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerExit(PointerEventData eventData) {
		pressed = false;
	}
}
