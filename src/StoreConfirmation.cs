/*
 * Confirmation popup that plays an open sound, shows a previous amount and a highlighted after
 * amount, and reacts to any of its buttons the same way. ButtonEvent resets StoreItem's shared
 * counter and switches every store item off and then on again, so each item's OnEnable recounts
 * the items still allowed. If an age bracket is in force and none remain, ShopManager's
 * nothing-left warning is shown, and the popup destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using UniRx;

public class StoreConfirmation : MonoBehaviour
{
	[SerializeField]
	private Button[] _interactiveButtons;

	[SerializeField]
	private Text[] _interactiveText;

	private void OnEnable()
	{
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("menu_open_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
		}, true);
		int i = 0;
		for (int count = _interactiveButtons.Length; i < count; i++)
		{
			_interactiveButtons[i].onClick.AddListener(ButtonEvent);
		}
	}

	private void ButtonEvent()
	{
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("cancel_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
		}, true);
		int count = SingletonMonoBehaviour<ShopManager>.Instance._storeItems.Length;
		// Must be zeroed before the items are reactivated, because each StoreItem.OnEnable that
		// passes its limit increments it.
		StoreItem._availableCounter = 0;
		for (int i = 0; i < count; i = 1 + i)
		{
			// Deactivating first makes the later SetActive(true) fire OnEnable; activating an
			// object that is already active does not.
			SingletonMonoBehaviour<ShopManager>.Instance._storeItems[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < count; j = 1 + j)
		{
			SingletonMonoBehaviour<ShopManager>.Instance._storeItems[j].gameObject.SetActive(true);
		}
		// Flag 0 means no age limit and no counting, so the warning is skipped in that case.
		if (SingletonMonoBehaviour<ShopManager>.Instance.ageRestrictionFlag >= 1)
		{
			Debug.LogWarning(" test count  " + StoreItem._availableCounter);
			if (StoreItem._availableCounter <= 0)
			{
				SingletonMonoBehaviour<ShopManager>.Instance._nothingLeftWarning.SetActive(true);
			}
		}
		Object.Destroy(base.gameObject);
	}

	public void SetPreviousAmount(ref int _previous)
	{
		_interactiveText[0].text = _previous.ToString();
	}

	public void SetAfterAmount(ref int _after)
	{
		_interactiveText[1].text = IFCode.ColorStartPink + _after.ToString() + "</color>";
	}
}
