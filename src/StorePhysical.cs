using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using UniRx;

/// <summary>
/// Store entry screen. Its buttons run ButtonEvent, which plays the cancel sound, hides this screen
/// and opens the age screen in case 0, and only logs in case 1. Separate public methods show and
/// hide importantStuff_obj with matching sounds. Disabling the screen also hides ShopManager's
/// nothing-left warning and removes the listeners added on enable.
/// </summary>
public class StorePhysical : MonoBehaviour
{
	[SerializeField]
	[Header("Active Buttons ・　画面に表示するボタン")]
	private Button[] _activeButtons;

	/// <summary>
	/// Nothing in this class assigns this private field, so it keeps its default of 0 and
	/// ButtonEvent takes the first case.
	/// </summary>
	private int _buttonID;

	[SerializeField]
	private GameObject _ageScreen;

	[SerializeField]
	private GameObject importantStuff_obj;

	/// <summary>
	/// Listeners are added on each enable and removed again on disable.
	/// </summary>
	private void OnEnable()
	{
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("menu_open_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
		}, true);
		int i = 0;
		for (int count = _activeButtons.Length; i < count; i++)
		{
			_activeButtons[i].onClick.AddListener(ButtonEvent);
		}
	}

	private void OnDisable()
	{
		// Clears any nothing-left warning left over from the store, so it is not showing when this
		// screen is next opened.
		SingletonMonoBehaviour<ShopManager>.Instance._nothingLeftWarning.SetActive(false);
		for (int i = 0; i < _activeButtons.Length; i++)
		{
			_activeButtons[i].onClick.RemoveListener(ButtonEvent);
		}
	}

	private void ButtonEvent()
	{
		Debug.Log("current ID " + _buttonID);
		switch (_buttonID)
		{
		case 0:
			SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("cancel_se", delegate(UnityEngine.Object obj)
			{
				SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
			}, true);
			base.gameObject.SetActive(false);
			_ageScreen.SetActive(true);
			break;
		case 1:
			Debug.Log("重要を開け！");
			break;
		}
	}

	public void OpenImortanStuff()
	{
		importantStuff_obj.SetActive(true);
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("menu_open_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
		}, true);
	}

	public void CloseImportantStuff()
	{
		importantStuff_obj.SetActive(false);
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("cancel_se", delegate(UnityEngine.Object obj)
		{
			SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj);
		}, true);
	}
}
