/*
 * One entry in the item lists: Setup stores the count and click action, shows the name, and loads
 * the icon and rarity frame asynchronously. ChangePossesNum keeps the count and its "x" label in
 * step, and OnClick runs the stored action.
 */
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;
using V2Load;

//アイテム画面にあるものを選択するためスクリプト
public class ItemSelect : MonoBehaviour
{
	[SerializeField] private Text _possessNumText = null;
	[SerializeField] private Text _nameText = null;
	[SerializeField] private Image _itemIcon = null;
	[SerializeField] private Image _itemFrame = null;

	private UnityEngine.Events.UnityAction _onClickAction = null;
	private int _possessNum = 0;	//所持数

	public void Setup(int itemID, int possessNum, string name, int rarity, UnityEngine.Events.UnityAction action)
	{
		_possessNum = possessNum;
		_possessNumText.text = "x" + _possessNum.ToString();
		//7文字以上スペースがなく潰れる場合改行する
		if (name.Length >= 8)
		{
			Debug.Log("8 over : " + name);
			// A name of 8 or more characters gets a line break after its 7th character, so a
			// 10-character name becomes 7, a newline, then 3.
			name = name.Insert(7, "\n");
		}
		_nameText.text = name;
		_onClickAction = action;

		fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + itemID, obj =>
		{
			_itemIcon.sprite = obj;
		});
		Debug.Log("name : " + name + " rarity : " + rarity);
		// Rarity 1 maps to frame index 0; a rarity past the end of the list uses the last frame.
		// For example, with 3 frames, rarity 5 gives index 2.
		int index = (fentaNor.SingletonMonoBehaviour<MenuSceneManager>.Instance.ItemFrameFileNames.Length > rarity - 1) ? (rarity - 1) : (fentaNor.SingletonMonoBehaviour<MenuSceneManager>.Instance.ItemFrameFileNames.Length - 1);
		fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(fentaNor.SingletonMonoBehaviour<MenuSceneManager>.Instance.ItemFrameFileNames[index], obj =>
		{
			_itemFrame.sprite = obj;
		});
	}

	//数を変更する際はここでやる
	public void ChangePossesNum(int changeNum)
	{
		_possessNum += changeNum;
		_possessNumText.text = "x" + _possessNum.ToString();
	}

	public int GetPossessNum()
	{
		return _possessNum;
	}

	public void OnClick()
	{
		// The action is null until Setup has run, so a click before that does nothing.
		if (_onClickAction != null)
		{
			_onClickAction();
		}
	}
}
