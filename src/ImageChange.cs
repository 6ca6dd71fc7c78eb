/*
 * Loads background and card images for dorm screens. Awake reads the current time from player
 * data, picks one background name by hour and loads it; OnEndLoadSprites then puts that sprite on
 * the main and result backgrounds. Each coroutine requests a card sprite, waits until the load
 * callback sets the shared isFinish flag, applies the sprite and runs follow-up steps. Since all
 * four coroutines share isFinish, each resets it before its request.
 */
using System;
using System.Collections;
using fentaNor;
using Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using V2Load;

public class ImageChange : MonoBehaviour
{
	private void Awake()
	{
		this.necessarySprites = new System.Collections.Generic.List<string>();
		// DateTime.Parse throws on an unparseable NowTime value, and then nothing is loaded.
		this.nowTime = DateTime.Parse(SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData.Take("PlayerBasicInfo", "NowTime", null, null, null, null));
		this.hour = this.nowTime.Hour;
		// Hours 5–15 pick the day image, 16–18 evening, and 0–4 or 19–23 night; for example 17:30
		// gives hour 17, so evening.
		if (5 <= this.hour && this.hour < 16)
		{
			this.necessarySprites.Add("ryoliving_hiru_story_bg");
		}
		else if (16 <= this.hour && this.hour < 19)
		{
			this.necessarySprites.Add("ryoliving_yu_story_bg");
		}
		else
		{
			this.necessarySprites.Add("ryoliving_yoru1_story_bg");
		}
		// The list holds just one name; OnEndLoadSprites runs once loading ends.
		SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, this.necessarySprites, new UnityAction(this.OnEndLoadSprites), true, false);
	}

	private void OnEndLoadSprites()
	{
		// Every background target gets the sprite for that single name.
		this.DormBackground = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(this.necessarySprites[0], null, false);
		this.MainBackground.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(this.necessarySprites[0], null, false);
		this.BGInLessonResult.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(this.necessarySprites[0], null, false);
		this.BGInPresentResult.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(this.necessarySprites[0], null, false);
		this.BGInClassupResult.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(this.necessarySprites[0], null, false);
	}

	private void Start()
	{
	}

	public IEnumerator CVLessonImageChange(int cardid)
	{
		this.isFinish = false;
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + cardid, delegate(Sprite obj)
		{
			this.CVLessonCardImg.sprite = obj;
			this.isFinish = true;
		}, false);
		// WaitUntil checks each frame; if the callback never fires, the confirm panel is never
		// shown.
		yield return new WaitUntil(() => this.isFinish);
		this.CVLessonConfirm.SetActive(true);
		yield break;
	}

	public IEnumerator CVShownImageChange(int cardid, int uid)
	{
		// The card info is shown before the image arrives.
		this._CardListDirector.ShowCVLessonBaseInfo(cardid, uid);
		this.isFinish = false;
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + cardid, delegate(Sprite obj)
		{
			this.CVShownCardImg.sprite = obj;
			this.isFinish = true;
		}, false);
		yield return new WaitUntil(() => this.isFinish);
		yield break;
	}

	public IEnumerator PresentImageChange(int cardid, int thiscard)
	{
		// The item lists are rebuilt for this card before display: favourites first, then
		// categories 7 and 2 to 6, then a sort.
		this._DormItemManager.UpdateFavitemIDs(cardid);
		this._DormItemManager.AddItemInfos(7);
		this._DormItemManager.AddItemInfos(2);
		this._DormItemManager.AddItemInfos(3);
		this._DormItemManager.AddItemInfos(4);
		this._DormItemManager.AddItemInfos(5);
		this._DormItemManager.AddItemInfos(6);
		this._DormItemManager.SortItem(-1);
		this.isFinish = false;
		// thiscard indexes cardInfo; CuFlag 0 picks the base icon, any other value the class-up
		// variant, such as "card_icon_12_class_up" for card 12.
		if (this._CardListDirector.cardInfo[thiscard].CuFlag == 0)
		{
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + cardid, delegate(Sprite obj)
			{
				this.PresentCardImg.sprite = obj;
				this.isFinish = true;
			}, false);
		}
		else
		{
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + cardid + "_class_up", delegate(Sprite obj)
			{
				this.PresentCardImg.sprite = obj;
				this.isFinish = true;
			}, false);
		}
		yield return new WaitUntil(() => this.isFinish);
		// Runs only once the sprite is set, then triggers the select click.
		this._PresentManager.ShowCardInfo(cardid, thiscard);
		this._PresentCardSelect.OnClick();
		yield break;
	}

	public IEnumerator LessonImageChange(int cardid, int uid)
	{
		this.isFinish = false;
		// The uid is mapped to its cardInfo position through UIDini, so it must be present there;
		// base art is used when CuFlag is 0 or Rarity is 2, even for a class-up card.
		if (this._CardListDirector.cardInfo[this._CardListDirector.UIDini.IndexOf(uid)].CuFlag == 0 || this._CardListDirector.cardInfo[this._CardListDirector.UIDini.IndexOf(uid)].Rarity == 2)
		{
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_sozai_" + cardid, delegate(Sprite obj)
			{
				this.LessonCharacterImg.sprite = obj;
				this.isFinish = true;
			}, false);
		}
		else
		{
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_sozai_" + cardid + "_class_up", delegate(Sprite obj)
			{
				this.LessonCharacterImg.sprite = obj;
				this.isFinish = true;
			}, false);
		}
		yield return new WaitUntil(() => this.isFinish);
		yield break;
	}

	public Image CVLessonCardImg;

	public Image CVShownCardImg;

	public Image PresentCardImg;

	public Image LessonCharacterImg;

	public PresentCardSelect _PresentCardSelect;

	public CardListDirector _CardListDirector;

	public PresentManager _PresentManager;

	public DormItemManager _DormItemManager;

	public GameObject CVLessonConfirm;

	[SerializeField]
	private Sprite DormBackground;

	public Image MainBackground;

	public Image BGInLessonResult;

	public Image BGInPresentResult;

	public Image BGInClassupResult;

	private DateTime nowTime;

	private int hour;

	private bool isFinish;

	private System.Collections.Generic.List<string> necessarySprites;
}
