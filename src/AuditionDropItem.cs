/*
 * Shows one dropped item: it fills a count badge and, based on drop_type_code, sets the item icon
 * and the rarity frame. Icons are loaded by name through asynchronous callbacks. For cards and
 * items, rarity is looked up in a master table by tgt_id.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;

public class AuditionDropItem : MonoBehaviour
{
	/// <summary>
	/// Hidden when exactly one item was dropped.
	/// </summary>
	[SerializeField] private GameObject getCountFrame = null;

	[SerializeField] private Text txtGetCount = null;

	[SerializeField] private Image imgItemFrame = null;

	[SerializeField] private Image imgItem = null;


	public void Initialize(AuditionGetItem getItem)
	{
		// Master-table access, used by the card and item cases to look up rarity.
		Data.TotalDataTake takedata = SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
		this.gameObject.SetActive(true);

		// A count of 1 hides the badge entirely; any other count, including 0, writes the number
		// into it.
		if (getItem.count == 1)
		{
			getCountFrame.gameObject.SetActive(false);

		}
		else
		{
			txtGetCount.text = getItem.count.ToString();
		}
		Debug.Log("getItem.count" + getItem.count);

		Debug.Log("drop_type_code：" + getItem.drop_type_code);
		Debug.Log("tgt_id" + getItem.tgt_id);
		// Codes 1 to 3 use fixed icons with fixed frames, 5 and 6 build icon and frame names from
		// tgt_id and table rarity, and 0, 4 and 7 to 10 set no sprites. Any other code logs an
		// error.
		switch (getItem.drop_type_code)
		{
			case 0:
				break;
			case 1:
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("piece", (Sprite img) => {
					imgItem.sprite = img;
				});
				// Rarity 1 resolves to "item_icon_frame_n".
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(GetItemFrameName(1), (Sprite img) => {
					imgItemFrame.sprite = img;
				});
				break;
			case 2:
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("rare_piece", (Sprite img) => {
					imgItem.sprite = img;
				});
				// Rarity 3 resolves to "item_icon_frame_sr".
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(GetItemFrameName(3), (Sprite img) => {
					imgItemFrame.sprite = img;
				});
				break;
			case 3:
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("crown_star", (Sprite img) => {
					imgItem.sprite = img;
				});
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(GetItemFrameName(3), (Sprite img) => {
					imgItemFrame.sprite = img;
				});
				break;
			case 4:
				break;
			case 5: //CardTable
				// For example, tgt_id 42 loads "card_icon_42". The frame depends on the card's
				// Rarity row, keyed by the id as a string.
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite($"card_icon_{getItem.tgt_id}", (Sprite img) => {
					imgItem.sprite = img;
				});
				int rarity = takedata.TakeInt("CardTableData", "Rarity", getItem.tgt_id.ToString());
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(GetCardFrameName(rarity), (Sprite img) => {
					imgItemFrame.sprite = img;
				});
				break;
			case 6: //ItemTable
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite($"item_icon_illust_{getItem.tgt_id}", (Sprite img) => {
					imgItem.sprite = img;
				});
				// Uses the item-frame naming instead of the card-frame naming, so rarity 4 gives
				// "sr" rather than "SSR".
				int rarity2 = takedata.TakeInt("ItemTableData", "Rarity", getItem.tgt_id.ToString());
				SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(GetItemFrameName(rarity2), (Sprite img) => {
					imgItemFrame.sprite = img;
				});
				// Name and description are read only to be written to the log.
				string itemName = takedata.Take("ItemTableData", "ItemName", getItem.tgt_id.ToString());
				string description = takedata.Take("ItemTableData", "Description", getItem.tgt_id.ToString());
				Debug.Log("itemName：" + itemName + ", description" + description);
				break;
			case 7:
				break;
			case 8:
				break;
			case 9:
				break;
			case 10:
				break;
			default:
				Debug.LogError("異常。drop_type_code" + getItem.drop_type_code);
				break;
		}
	}


	//レア度からアイテムフレーム名を返す
	private string GetItemFrameName(int rarity)
	{
		string frameName = "item_icon_frame_";
		string rarityPrefix = string.Empty;
		switch (rarity)
		{
			case 1:
				rarityPrefix = "n";
				break;
			case 2:
				rarityPrefix = "r";
				break;
			case 3:
				rarityPrefix = "sr";
				break;
			case 4:
				rarityPrefix = "sr";
				break;
			default:
				rarityPrefix = "sr";
				Debug.LogError("レア度異常_rarity：" + rarity);
				break;
		}
		return frameName + rarityPrefix;
	}

	//レア度からカードフレーム名を返す
	private string GetCardFrameName(int rarity)
	{
		string frameName = "card_frame_";
		string rarityPrefix = string.Empty;
		switch (rarity)
		{
			case 1:
				rarityPrefix = "n";
				break;
			case 2:
				rarityPrefix = "r";
				break;
			case 3:
				rarityPrefix = "sr";
				break;
			case 4:
				rarityPrefix = "SSR";
				break;
			default:
				rarityPrefix = "sr";
				Debug.LogError("レア度異常_rarity：" + rarity);
				break;
		}
		return frameName + rarityPrefix;
	}
}

//ドロップアイテム
public class AuditionGetItem
{
	/// <summary>
	/// Selects the branch in Initialize; for codes 5 and 6, tgt_id is the table row and icon id,
	/// and count feeds the badge.
	/// </summary>
	public int drop_type_code;
	public int tgt_id;
	public int count;
}
