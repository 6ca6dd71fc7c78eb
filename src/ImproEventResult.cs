/*
 * Fills a result panel for event stages. Callers test a stage ID with IsEvent or IsCurrentEvent,
 * then pass preformatted strings and sprites through the setters. The setters only add fixed
 * prefixes or suffixes before writing to the serialized Text and Image fields. IsCurrentEvent also
 * shows the panel and runs the open coroutine of the S3UIChild on this same GameObject, and
 * CloseAnimation runs its close coroutine, so that component must be present. Currency and banner
 * sprites arrive through resource manager callbacks, so they may appear after the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using UniRx;

public class ImproEventResult : MonoBehaviour
{
	[SerializeField]
	private Text m_eventName;

	[SerializeField]
	private Text m_bonusValue;

	[SerializeField]
	private Text m_clearBonus;

	[SerializeField]
	private Text m_clearBonusExtra;

	[SerializeField]
	private Text m_clearBonusPer;

	[SerializeField]
	private Text m_clearDropBonus;

	[SerializeField]
	private Text m_currencyAmount;

	[SerializeField]
	private Image[] m_rarityFrame;

	[SerializeField]
	private Image m_itemImg;

	[SerializeField]
	private Text m_itemReturnCount;

	[SerializeField]
	private Text m_nextItemCount;

	[SerializeField]
	private Text m_currentRanking;

	[SerializeField]
	private Image m_currencyImg;

	[SerializeField]
	private Image m_currencyBannerImg;

	/// <summary>
	/// Starts true and changes only through SetStatus, which nothing in this class calls, so
	/// GetStatus reports true unless a derived class changes it.
	/// </summary>
	private bool isFinished = true;

	public bool GetStatus()
	{
		return isFinished;
	}

	protected void SetStatus(bool status)
	{
		isFinished = status;
	}

	public IEnumerator WaitTillMouseClick()
	{
		// Resumes on the first frame in which the left mouse button goes down.
		yield return new WaitUntil(() => Input.GetMouseButtonDown(0));
	}

	public bool IsCurrentEvent(int _stageID_)
	{
		// IDs below 20000 are not events: 19999 returns false and leaves the panel untouched,
		// while 20000 opens it.
		if (_stageID_ < 20000)
		{
			return false;
		}
		S3UIChild component = base.gameObject.GetComponent<S3UIChild>();
		// Unity cannot start a coroutine on an inactive GameObject, so the panel is activated
		// before StartCoroutine.
		base.gameObject.SetActive(value: true);
		StartCoroutine(OpenAnimat(component));
		return true;
	}

	public bool IsEvent(int _stageID_)
	{
		if (_stageID_ < 20000)
		{
			return false;
		}
		return true;
	}

	private IEnumerator OpenAnimat(S3UIChild child)
	{
		yield return StartCoroutine(child.OpenCoroutine());
	}

	public IEnumerator CloseAnimation()
	{
		S3UIChild m_uiController = base.gameObject.GetComponent<S3UIChild>();
		yield return StartCoroutine(m_uiController.CloseCoroutine());
		// Waits one more frame after the close coroutine finishes before the caller resumes.
		yield return null;
	}

	public void SetEventName(ref string _eventName_)
	{
		m_eventName.text = _eventName_;
	}

	public void SetBonusPercentage(ref string _eventBonus_)
	{
		m_bonusValue.text = "+" + _eventBonus_ + "%";
	}

	public void SetClearnBonusAmount(ref string _clearnAmount)
	{
		m_clearBonus.text = _clearnAmount + " 個";
	}

	public void SetClearBonusExtra(ref string _clearExtra_)
	{
		m_clearBonusExtra.text = "+" + _clearExtra_;
	}

	public void SetClearBonusPer(ref string _clearExtra_)
	{
		m_clearBonusPer.text = _clearExtra_ + " 個";
	}

	public void SetDropBonusExtra(ref string _dropAmount_)
	{
		m_clearDropBonus.text = "+" + _dropAmount_;
	}

	public void SetEventCurrencyAmount(ref string _currencyAmount_)
	{
		m_currencyAmount.text = _currencyAmount_ + " 個";
	}

	public void SetItemFrame(int _rarity_)
	{
		// Rarity is 1-based, so rarity 3 turns on m_rarityFrame[2]; 0 or a value above the array
		// length throws. Frames that were already on are not turned off.
		int index = _rarity_ - 1;
		Debug.Log("rarity " + index);
		Debug.Log("went pass ");
		m_rarityFrame[index].gameObject.SetActive(value: true);
	}

	public void SetItemFrameActivation(bool _falg_)
	{
		// Shows or hides the whole frame group through the parent of the first frame, so all
		// frames are expected to share that parent.
		Transform parent = m_rarityFrame[0].transform.parent;
		parent.gameObject.SetActive(_falg_);
	}

	public void SetItemImg(ref Sprite _img_)
	{
		m_itemImg.sprite = _img_;
	}

	public RectTransform GetItemImg()
	{
		return m_itemImg.GetComponent<RectTransform>();
	}

	public void SetItemReturnCount(ref string _itemCount)
	{
		m_itemReturnCount.text = "x " + _itemCount;
	}

	public void SetNextAchieveAmount(ref string _itemCount)
	{
		m_nextItemCount.text = _itemCount + " 個";
	}

	public void SetCurrentRank(ref string _currentRank)
	{
		m_currentRanking.text = _currentRank;
	}

	public void SetCurrencyImg(ref string _currency)
	{
		// The sprite is assigned inside the callback, so it may be set after this method returns.
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(_currency, delegate(Sprite jon)
		{
			m_currencyImg.sprite = jon;
		}, false);
	}

	public void SetBannerImg(ref string _banner)
	{
		SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(_banner, delegate(Sprite jon)
		{
			m_currencyBannerImg.sprite = jon;
		}, false);
	}
}
