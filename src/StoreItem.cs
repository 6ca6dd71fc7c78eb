/*
 * One purchasable store entry driven by the string array _itemInformation. Index 0 is the shop ID,
 * 1 the price, 2 the base amount, 3 the bonus amount and 5 the sprite key. On enable it applies
 * ShopManager's age restriction flag: an item whose price, or price plus the bracket's stored
 * PlayerPrefs total, exceeds the limit hides itself; otherwise it counts itself and fills its
 * labels. Clicking it stores the payment details on ShopManager, then buys through Purchaser, or
 * through the ShopManager payment coroutine when Util.isProduct is false.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using UniRx;

public class StoreItem : MonoBehaviour
{
	[SerializeField]
	private Text bonus_text_up;

	[SerializeField]
	private Text bonus_text_down;

	[SerializeField]
	private Text total_get_num;

	[SerializeField]
	private Text real_money_cost;

	[SerializeField]
	private Image product_img;

	public string[] _itemInformation = new string[6];

	/// <summary>
	/// Shared by all items; StoreConfirmation resets it before the items are reactivated so the
	/// count is rebuilt.
	/// </summary>
	public static int _availableCounter;

	private Button purchaseButton;

	private void OnEnable()
	{
		int restriction = SingletonMonoBehaviour<ShopManager>.Instance.ageRestrictionFlag;
		// Flag 0, or any value other than 1 and 2, skips both limits and does not touch the
		// counter.
		switch (restriction)
		{
		case 1:
		{
			float spent = PlayerPrefs.GetFloat("between16to19Key");
			float total = spent + float.Parse(_itemInformation[1]);
			float price = float.Parse(_itemInformation[1]);
			// Example with flag 1: a stored 18500 and a price of 1600 give 20100, above 20000, so
			// the item hides and returns before its labels or the counter change. A total of
			// exactly 20000 still passes.
			if (total > 20000f || price > 20000f)
			{
				base.gameObject.SetActive(false);
				return;
			}
			_availableCounter++;
			break;
		}
		case 2:
		{
			float spent = PlayerPrefs.GetFloat("under15Key");
			float total = spent + float.Parse(_itemInformation[1]);
			float price = float.Parse(_itemInformation[1]);
			if (total > 5000f || price > 5000f)
			{
				base.gameObject.SetActive(false);
				return;
			}
			_availableCounter++;
			break;
		}
		}
		bonus_text_up.text = _itemInformation[2] + IFCode.ColorStartLightBlue + " +</color>";
		bonus_text_down.text = IFCode.ColorStartLightBlue + "オマケ" + _itemInformation[3] + "</color>個";
		// Example: a base of 100 and a bonus of 20 show "120 個". Non-numeric entries make
		// int.Parse throw.
		total_get_num.text = (int.Parse(_itemInformation[2]) + int.Parse(_itemInformation[3])).ToString() + " 個";
		real_money_cost.text = _itemInformation[1];
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(_itemInformation[5], delegate(Sprite spr)
		{
			product_img.sprite = spr;
		}, false);
		Debug.Log("count available " + _availableCounter);
	}

	private void Awake()
	{
		purchaseButton = base.gameObject.GetComponent<Button>();
		// Registered in Awake, so the listener is added once for the lifetime of the instance,
		// unlike the OnEnable checks.
		purchaseButton.onClick.AddListener(Purchase);
	}

	private void Purchase()
	{
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("tap_small_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
		}, true);
		int shopId = int.Parse(_itemInformation[0]);
		SingletonMonoBehaviour<ShopManager>.Instance.paymentId = shopId;
		Debug.Log("payment ID " + SingletonMonoBehaviour<ShopManager>.Instance.paymentId);
		SingletonMonoBehaviour<ShopManager>.Instance._purchasedAmount = float.Parse(_itemInformation[1]);
		// Same base-plus-bonus sum as the total label.
		SingletonMonoBehaviour<ShopManager>.Instance.totalCrownStarsAddition = int.Parse(_itemInformation[2]) + int.Parse(_itemInformation[3]);
		SingletonMonoBehaviour<ShopManager>.Instance.SetActivationItem(true);
		if (Util.isProduct)
		{
			Debug.Log("<color=white>RELEASE! </color>");
			Purchaser.Instance.SetShopId(ref shopId);
			Purchaser.Instance.PurchaseCrystal();
		}
		else
		{
			Debug.Log("purchase type " + shopId);
			StartCoroutine(SingletonMonoBehaviour<ShopManager>.Instance.DoAPI_paymentBuy("0"));
		}
	}
}
