/*
 * Fills four item lists (recovery, lesson, present, other) with ItemSelect copies of held items
 * and drives their detail and use windows. SetupItemInfo runs a coroutine on MenuSceneManager and
 * plays a random party voice and an open sound. The coroutine waits a frame and destroys old
 * entries. On the first run it calls the item list API and loads icon and frame sprites before
 * SetupItems; later runs build at once from stored data. _items, keyed by item ID, is shared by
 * SetupItems, the click handler and DecreaseItemCount.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Action = System.Action;
using V2Load;

public class ItemManager : MonoBehaviour
{
	[SerializeField] private Transform _recoverItemContent = null;
	[SerializeField] private Transform _lessonItemContent = null;
	[SerializeField] private Transform _presentItemContent = null;
	[SerializeField] private Transform _otherItemContent = null;
	[SerializeField] private ItemSelect _possessItemPrefab = null;
	[SerializeField] private ItemUseWindow _itemUseWindow = null;
	[SerializeField] private SystemWindow _detailWindow = null;
	[SerializeField] private Image _detailWindowItemImage = null;
	[SerializeField] private Text _detailWindowItemName = null;
	[SerializeField] private Text _detailWindowItemDescription = null;
	[SerializeField] private Button _detailWindowCenterButton = null;
	[SerializeField] private Sprite _OKButtonSprite = null;
	[SerializeField] private Sprite _newDormSprite = null;
	[SerializeField] private Sprite _scoutSprite = null;

	/// <summary>
	/// Becomes true after the first run has requested the API data and sprite load. Later runs
	/// reuse that data without calling the API again.
	/// </summary>
	private bool _isInitialized = false;
	/// <summary>
	/// Holds one entry per item ID; SetupItems checks ContainsKey before adding, so a repeated ID
	/// is not added twice.
	/// </summary>
	private Dictionary<int, ItemSelect> _items = new Dictionary<int, ItemSelect>();
	/// <summary>
	/// Index 0 is recovery, 1 is lesson (types 2 and 3), 2 is present and 3 is other, matching
	/// itemCounts in SetupItems.
	/// </summary>
	[SerializeField] private Text[] _notHaveText = new Text[4];
	/// <summary>
	/// アイテム情報を初期化する
	/// </summary>
	public void SetupItemInfo()
	{
		// The coroutine is started on MenuSceneManager's instance, not on this component.
		fentaNor.SingletonMonoBehaviour<MenuSceneManager>.Instance.StartCoroutine(SetupItemInfoCoroutine());
		//部屋に入った時の音声
		int rnd = Random.Range(0, 5);
		int charaCardUID = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Favorite", "1", rnd.ToString());
		int charaCardID = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("CardStatusInfo", "CharacterCardID", charaCardUID.ToString());
		int voicecutin = 1;
		int CharaID = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("CardTableData", "CharaID", charaCardID.ToString());
		string fileName = AudioSystem.AudioManager.GetVoiceFileName(301, CharaID, voicecutin);
		fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(fileName, obj =>
		{
			fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlayVoice(obj as AudioClip, null);
		});
		// SE
		fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", obj =>
		{
			fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
		});
	}

	/// <summary>
	/// アイテム情報を初期化する
	/// </summary>
	private System.Collections.IEnumerator SetupItemInfoCoroutine()
	{
		//コルーチンで少し待たないとこちら側より先にTotalData側の共通ウィンドウが対象になり、下部のボタンにシステムウィンドウが入ってしまう
		yield return null;

		//一旦クリア
		foreach (KeyValuePair<int, ItemSelect> pair in _items)
		{
			// Destroy takes effect at frame end, and the dictionary is cleared straight after, so
			// no stale IDs remain.
			Destroy(pair.Value.gameObject);
		}
		_items.Clear();

		//はじめて開くときだけ全アイテムのスプライトを読み込む
		if (!_isInitialized)
		{
			//所持アイテム情報取得API
			yield return StartCoroutine(fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.CallAPI.CallItemListAPI(null));
			//ロードリストを作成
			List<string> iconFileList = new List<string>();
			// This is read after the API coroutine finishes. Each held item adds an
			// "item_icon_illust_" + ID name, and the frame files are added after them so
			// ItemSelect can fetch frames by rarity.
			int itemCount = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("ItemInfo", "MyItemCount");
			for (int i = 0; i < itemCount; i++)
			{
				int possessItemID = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("ItemInfo", "ItemID", i.ToString());
				iconFileList.Add("item_icon_illust_" + possessItemID);
			}
			//必要なアイコンのみ読み込み
			foreach (string fileName in fentaNor.SingletonMonoBehaviour<MenuSceneManager>.Instance.ItemFrameFileNames)
			{
				iconFileList.Add(fileName);
			}
			//ロード処理
			fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, iconFileList, () =>
			{
				// SetupItems runs only when the sprite load calls back. The coroutine does not
				// wait for it and sets the flag immediately.
				SetupItems();
			});

			_isInitialized = true;
		}
		else
		{
			//すでにアイテムリソースをロードしている場合
			SetupItems();
		}
	}

	private void SetupItems()
	{
		// Counts the entries per list, using the same index order as _notHaveText.
		int[] itemCounts = new int[4] { 0, 0, 0, 0 };
		//HTTPレスポンスの所持アイテム情報から必要な情報を生成し、アイテムリストを更新する
		int itemNum = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("ItemInfo", "MyItemCount");
		Debug.Log("itemnum= " + itemNum);

		for (int i = 0; i < itemNum; i++)
		{
			int itemId = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("ItemInfo", "ItemID", i.ToString());
			// ItemID is keyed by list position i, but PossessionCount, type, name and rarity are
			// keyed by the item ID itself.
			int possesNum = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("ItemInfo", "PossessionCount", itemId.ToString());
			//アイテムのタイプは分類に用いる
			int typeCode = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("ItemTableData", "ItemTypeCode", itemId.ToString());
			string name = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.Take("ItemTableData", "ItemName", itemId.ToString());
			int rarity = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("ItemTableData", "Rarity", itemId.ToString());
			//所持数0のアイテムはリストを更新しない
			if (possesNum <= 0)
			{
				// Items with zero or negative counts get no entry and are not counted, so their
				// list can show its no-item text.
				continue;
			}

			//分類
			ItemSelect item = null;
			// A typeCode outside 1–5 leaves item null, so nothing is created or counted for it.
			if (typeCode == 1)  //回復
			{
				item = Instantiate(_possessItemPrefab, _recoverItemContent.transform);
				itemCounts[0]++;
			}
			else if (typeCode == 2) //Ep（プラス）入手
			{
				item = Instantiate(_possessItemPrefab, _lessonItemContent.transform);
				itemCounts[1]++;
			}
			else if (typeCode == 3) //Ep（マイナス）入手
			{
				item = Instantiate(_possessItemPrefab, _lessonItemContent.transform);
				itemCounts[1]++;
			}
			else if (typeCode == 4) //好感度上昇
			{
				item = Instantiate(_possessItemPrefab, _presentItemContent.transform);
				itemCounts[2]++;
			}
			else if (typeCode == 5) //EVENTチケット
			{
				item = Instantiate(_possessItemPrefab, _otherItemContent.transform);
				itemCounts[3]++;
			}

			//更新対象
			if (item != null && !_items.ContainsKey(itemId))
			{
				// The lambda captures this iteration's itemId and typeCode, so each entry reports
				// its own item when clicked.
				item.Setup(itemId, possesNum, name, rarity, () => OnClickItemDetailButton(itemId, typeCode));
				_items.Add(itemId, item);
			}
		}

		//所持Itemがない場合文章を表示
		for (int i = 0; i < itemCounts.Length; i++)
		{
			// For example, with only recovery and present items the counts are {n,0,m,0}, so texts
			// 1 and 3 are shown.
			if (itemCounts[i] == 0)
			{
				_notHaveText[i].gameObject.SetActive(true);
			}
			else
			{
				_notHaveText[i].gameObject.SetActive(false);
			}
		}
	}

	private void OnClickItemDetailButton(int itemId, int typeCode)
	{
		string itemName = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.Take("ItemTableData", "ItemName", itemId.ToString());
		string itemDescription = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.Take("ItemTableData", "Description", itemId.ToString());

		//回復アイテムは専用ウィンドウ
		if (typeCode == 1)
		{
			// DecreaseItemCount is handed to the use window as its callback for lowering the
			// count.
			_itemUseWindow.Setup(itemId, itemName, itemDescription, DecreaseItemCount);
			_detailWindowCenterButton.image.sprite = _OKButtonSprite;
		}
		else
		{
			//それ以外はDetailWindowを開く
			fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + itemId, obj =>
			{
				_detailWindowItemImage.sprite = obj;
			});
			_detailWindowItemName.text = itemName;
			_detailWindowItemDescription.text = itemDescription;
			// Clears the listener left by the previous item. Types outside 2–5 end up with no
			// listener at all.
			_detailWindowCenterButton.onClick.RemoveAllListeners();
			//おくりもの対象、ｇｅｔ対象アイテムならば部屋へ、チケットならば交流ボタン
			if (typeCode == 2 || typeCode == 3 || typeCode == 4)
			{
				_detailWindowCenterButton.image.sprite = _newDormSprite;
				// Types 2, 3 and 4 lead to NewDorm and type 5 leads to Scout; each click starts
				// the change as a coroutine on this component.
				_detailWindowCenterButton.onClick.AddListener(() => StartCoroutine((ChangeScene("NewDorm"))));
			}
			else if (typeCode == 5)
			{
				_detailWindowCenterButton.image.sprite = _scoutSprite;
				_detailWindowCenterButton.onClick.AddListener(() => StartCoroutine((ChangeScene("Scout"))));
			}
			_detailWindow.Open();
		}

		// SE
		fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", obj =>
		{
			fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
		});
	}

	public void OnClickDetailWindowCloseButton()
	{
		// SE
		fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", obj =>
		{
			fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
		});
		_detailWindow.Close();
	}

	private void DecreaseItemCount(int itemID)
	{
		// Expects itemID to be in _items. The count drops by one, and at zero or below the entry
		// is destroyed and removed; the no-item texts are recomputed only by SetupItems.
		_items[itemID].ChangePossesNum(-1);
		if (_items[itemID].GetPossessNum() <= 0)
		{
			Destroy(_items[itemID].gameObject);
			_items.Remove(itemID);
		}
	}

	//データがあるかズレたらここで更新
	private System.Collections.IEnumerator ChangeScene(string NewSceneName)
	{
		// Waits on LoadSceneDataManager's own ChangeScene coroutine.
		yield return StartCoroutine(fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.ChangeScene(NewSceneName));
	}

	/// <summary>
	/// Only plays the cancel sound.
	/// </summary>
	public void OnClickBackButton()
	{
		// SE
		fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", obj =>
		{
			fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
		});
	}
}
