/*
 * Age selection dialog in front of the store. Each button click runs ButtonEvent, which branches
 * on the ID set earlier through SetID and records a restriction level in
 * ShopManager.ageRestrictionFlag. For the two limited brackets, the store opens only if the
 * cheapest item plus the total already stored in PlayerPrefs for that bracket stays under the
 * bracket's limit; otherwise a warning shows with a sound. Before branching, every ShopManager
 * store item is set active.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using UniRx;

public class StoreAgeConfirmation : MonoBehaviour
{
	[SerializeField]
	[Header("Active Buttons ・　画面に表示するボタン")]
	private Button[] _activeButtons;

	/// <summary>
	/// Chooses the branch: 0 only closes the dialog, 1 and 2 are the limited brackets, and 3 or any
	/// other value opens the store with flag 0.
	/// </summary>
	private int _buttonID;

	[Header("Store")]
	[SerializeField]
	private GameObject _storeObject;

	[SerializeField]
	private GameObject _warningmessage;

	private float _lowestPrice;

	private void OnEnable()
	{
		int i = 0;
		for (int count = _activeButtons.Length; i < count; i++)
		{
			_activeButtons[i].onClick.AddListener(ButtonEvent);
		}
	}

	private void ButtonEvent()
	{
		InitAllItems();
		_lowestPrice = SingletonMonoBehaviour<ShopManager>.Instance._lowestPrice;
		switch (_buttonID)
		{
		case 0:
			base.gameObject.SetActive(false);
			break;
		case 1:
		{
			SingletonMonoBehaviour<ShopManager>.Instance.ageRestrictionFlag = 2;
			float spent = PlayerPrefs.GetFloat("under15Key");
			// A missing PlayerPrefs key reads as 0. Example: a lowest price of 1200 plus a stored
			// 3900 gives 5100, which is not below 5000, so the warning shows and the store stays
			// closed.
			float total = _lowestPrice + spent;
			if (total < 5000f)
			{
				base.gameObject.SetActive(false);
				_storeObject.SetActive(true);
			}
			else
			{
				_warningmessage.SetActive(true);
				OpenSe();
			}
			break;
		}
		case 2:
		{
			SingletonMonoBehaviour<ShopManager>.Instance.ageRestrictionFlag = 1;
			float spent = PlayerPrefs.GetFloat("between16to19Key");
			// Same check as the previous bracket, but with its own key and a limit of 20000; this
			// bracket sets flag 1, while the 5000 bracket sets flag 2.
			float total = _lowestPrice + spent;
			if (total < 20000f)
			{
				base.gameObject.SetActive(false);
				_storeObject.SetActive(true);
			}
			else
			{
				_warningmessage.SetActive(true);
				OpenSe();
			}
			break;
		}
		case 3:
			SingletonMonoBehaviour<ShopManager>.Instance.ageRestrictionFlag = 0;
			base.gameObject.SetActive(false);
			_storeObject.SetActive(true);
			break;
		default:
			SingletonMonoBehaviour<ShopManager>.Instance.ageRestrictionFlag = 0;
			base.gameObject.SetActive(false);
			_storeObject.SetActive(true);
			break;
		}
	}

	public void SetID(int _id)
	{
		_buttonID = _id;
	}

	public void CloseButtonForConfirmation(GameObject _gameobject)
	{
		_gameobject.SetActive(false);
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("cancel_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
		}, true);
	}

	public void TestUse()
	{
		// Resets both stored bracket totals to 0.
		PlayerPrefs.SetFloat("under15Key", 0f);
		PlayerPrefs.SetFloat("between16to19Key", 0f);
	}

	private void InitAllItems()
	{
		int i = 0;
		for (int count = SingletonMonoBehaviour<ShopManager>.Instance._storeItems.Length; i < count; i = 1 + i)
		{
			SingletonMonoBehaviour<ShopManager>.Instance._storeItems[i].gameObject.SetActive(true);
		}
	}

	private void OpenSe()
	{
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("menu_open_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
		}, true);
	}
}
