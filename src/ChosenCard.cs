/*
 * Shows a chosen card's rarity frame and stars, element, group, bonus and bottom label, and opens
 * the card detail view on a long press. ShowInfo activates the matching child objects and records
 * the card number. SwitchInfos then cross-fades the element and group icons in an endless loop.
 * The pointer handlers set the pressed flag, and FixedUpdate counts how long it stays set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChosenCard : MonoBehaviour
{
	public GameObject[] RarityFrames;

	public GameObject[] RarityStars;

	public GameObject Bonus;

	public GameObject[] ElementImages;

	public GameObject[] GroupImages;

	public Text bonusText;

	public Text bottomText;

	private CardDetailManager _CardDetailManager;

	private DetailPositionChange _DetailPositionChange;

	private Image Element;

	private Image Group;

	private bool inLesson;

	private Color colorOn = new Color(1f, 1f, 1f, 1f);

	private Color colorOff = new Color(1f, 1f, 1f, 0f);

	private bool pressed;

	public int thisCard;

	private int longTap;

	private Sequence seq;

	private void Start()
	{
		longTap = 0;
		pressed = false;
	}

	private void FixedUpdate()
	{
		if (pressed)
		{
			// Counts fixed steps while the press is held; any release resets the count, so only an
			// unbroken press triggers the detail view.
			longTap++;
		}
		else
		{
			longTap = 0;
		}
		// After more than 60 steps, the detail manager and panel are looked up by scene path and
		// the card's detail is shown without enabling it.
		if (longTap > 60)
		{
			pressed = false;
			longTap = 0;
			_CardDetailManager = GameObject.Find("Canvas/SafeArea/CardList/List/Detail/CardDetailManager").GetComponent<CardDetailManager>();
			_DetailPositionChange = GameObject.Find("Canvas/SafeArea/DetailSub").GetComponent<DetailPositionChange>();
			_CardDetailManager.ShowCardDetail(thisCard, enbl: false);
			_DetailPositionChange.MoveToSub();
		}
	}

	public void ShowInfo(int rarity, int element, int group, int bonus, int bottom, int thiscard)
	{
		// rarity, element and group are 1-based indexes into their arrays, so 1 selects the first
		// entry.
		RarityFrames[rarity - 1].SetActive(value: true);
		RarityStars[rarity - 1].SetActive(value: true);
		ElementImages[element - 1].SetActive(value: true);
		// A group of 0 or less marks the card as in a lesson, and Element and Group are left
		// unset; SwitchInfos then skips the fade loop.
		if (group > 0)
		{
			GroupImages[group - 1].SetActive(value: true);
			Element = ElementImages[element - 1].GetComponent<Image>();
			Group = GroupImages[group - 1].GetComponent<Image>();
			inLesson = false;
		}
		else
		{
			inLesson = true;
		}
		if (bonus > 0)
		{
			// The bonus badge is only switched on here, never off, so a reused card keeps a badge
			// from an earlier call.
			Bonus.SetActive(value: true);
			bonusText.text = "+" + bonus + "%";
		}
		bottomText.text = bottom.ToString();
		thisCard = thiscard;
	}

	/// <summary>
	/// Same as the other overload, but the bottom label is taken as given text.
	/// </summary>
	public void ShowInfo(int rarity, int element, int group, int bonus, string bottom, int thiscard)
	{
		RarityFrames[rarity - 1].SetActive(value: true);
		RarityStars[rarity - 1].SetActive(value: true);
		ElementImages[element - 1].SetActive(value: true);
		if (group > 0)
		{
			GroupImages[group - 1].SetActive(value: true);
			Element = ElementImages[element - 1].GetComponent<Image>();
			Group = GroupImages[group - 1].GetComponent<Image>();
			inLesson = false;
		}
		else
		{
			inLesson = true;
		}
		if (bonus > 0)
		{
			Bonus.SetActive(value: true);
			bonusText.text = "+" + bonus + "%";
		}
		bottomText.text = bottom;
		thisCard = thiscard;
	}

	public void SwitchInfos()
	{
		if (!inLesson)
		{
			Element.color = colorOn;
			Group.color = colorOff;
			// Each loop waits 2 s, fades the element out and the group in, waits 2 s, then swaps
			// them back; at 0.5 s per fade, one cycle lasts 6 s and repeats forever.
			seq = DOTween.Sequence();
			seq.Append(Element.DOFade(0f, 0.5f).SetDelay(2f));
			seq.Append(Group.DOFade(1f, 0.5f));
			seq.Append(Group.DOFade(0f, 0.5f).SetDelay(2f));
			seq.Append(Element.DOFade(1f, 0.5f));
			seq.SetLoops(-1);
		}
	}

	public void PointerDown()
	{
		pressed = true;
	}

	public void PointerUp()
	{
		pressed = false;
	}

	public void PointerExit()
	{
		// Leaving the card also cancels a press in progress.
		pressed = false;
	}
}
