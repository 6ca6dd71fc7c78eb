/*
 * Loads newly earned titles and shows one popup per title. GetTitleData must run first: it reads
 * the new-title count and IDs, resolves each title's description and reward through chained table
 * lookups, fills NewTitleList and appends title image and frame names to the caller's sprite list.
 * StartOpenTitle then clones the template window once per extra title and fills each window from
 * NewTitleList, with sprites fetched by callback. It chains the OK and Close buttons so that
 * closing one popup opens the next, while the last popup only closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Data;
using V2Load;

public class TitleCtrl : MonoBehaviour
{
	public GameObject TitleWindow;
	/// <summary>
	/// Set by GetTitleData and read by StartOpenTitle; zero or less means no popups are built.
	/// </summary>
	public int NewTitleCount = 0;
	private List<Title> NewTitleList;
	private TotalDataTake TakeData;
	/// <summary>
	/// Entry i shows NewTitleList entry i, and entry 0 is the template window itself.
	/// </summary>
	public List<GameObject> TitleWindows;

	public void StartOpenTitle()
	{
		// NewTitleList needs at least NewTitleCount entries, so GetTitleData must have run before
		// this.
		if (NewTitleCount > 0)
		{
			// The template stays hidden while the clones are built and is reactivated at the end
			// to show the first popup.
			TitleWindow.SetActive(false);
			TitleWindows = new List<GameObject>();
			TitleWindows.Add(TitleWindow);
			// Starts at 1 because the template serves as the first window; for example, a count of
			// 3 makes two clones.
			for (int i = 1; i < NewTitleCount; i++)
			{
				GameObject temp = Instantiate(TitleWindow) as GameObject;
				temp.transform.SetParent(TitleWindow.transform.parent);
				// Clones share the template's parent, are centred, scaled by IFCode.PopUpPercent
				// and stay hidden until the previous window's button opens them.
				temp.transform.localScale = new Vector3(IFCode.PopUpPercent, IFCode.PopUpPercent, 1);
				temp.transform.localPosition = new Vector3(0, 0, 0);
				temp.gameObject.SetActive(false);
				TitleWindows.Add(temp);
			}

			for (int i = 0; i < NewTitleCount; i++)
			{
				// A for-loop variable is shared across iterations, so the lambdas below capture
				// this copy to keep their own index.
				int tempi = i;
				GameObject ShowWindow = TitleWindows[tempi];

				// These child paths must exist under Background, or the lookup fails before
				// anything is filled.
				Image Bgr = (Image)ShowWindow.transform.Find("Background/TitleImage").GetComponent<Image>();
				Text Message = (Text)ShowWindow.transform.Find("Background/Message").GetComponent<Text>();
				Button Ok = (Button)ShowWindow.transform.Find("Background/OK").GetComponent<Button>();
				Button Close = (Button)ShowWindow.transform.Find("Background/Close").GetComponent<Button>();
				Image Icon = (Image)ShowWindow.transform.Find("Background/AwardIcon").GetComponent<Image>();
				Image Frame = (Image)ShowWindow.transform.Find("Background/AwardFrame").GetComponent<Image>();
				Text AwardName = (Text)ShowWindow.transform.Find("Background/AwardName").GetComponent<Text>();

				Title TempData = NewTitleList[tempi];
				// Sprites arrive through a callback and are assigned only when non-null, so a
				// missing sprite leaves the template's image in place.
				SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(TempData.TitleImageName, (Sprite) =>
				 {
					 if (Sprite)
					 {
						 Bgr.sprite = Sprite;
					 }
				 });

				SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(TempData.TitleItemicon, (Sprite) =>
				 {
					 if (Sprite)
					 {
						 Icon.sprite = Sprite;
					 }
				 });

				SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(TempData.TitleItemframe, (Sprite) =>
				 {
					 if (Sprite)
					 {
						 Frame.sprite = Sprite;
					 }
				 });

				Message.text = TempData.TitleDescription;
				AwardName.text = TempData.TitleItemName;

				// For a count of 3, windows 0 and 1 close themselves and open their successor, and
				// window 2 only closes.
				if (tempi + 1 < NewTitleCount)
				{
					Ok.onClick.AddListener(() =>
					{
						PublicMethodStory.SetPopUpClose(TitleWindows[tempi], null);
						PublicMethodStory.SetPopUpOpen(TitleWindows[tempi + 1]);
					});

					Close.onClick.AddListener(() =>
					{
						PublicMethodStory.SetPopUpClose(TitleWindows[tempi], null);
						PublicMethodStory.SetPopUpOpen(TitleWindows[tempi + 1]);
					});
				}
				else
				{
					Ok.onClick.AddListener(() =>
					{
						PublicMethodStory.SetPopUpClose(TitleWindows[tempi], null);
					});
					Close.onClick.AddListener(() =>
					{
						PublicMethodStory.SetPopUpClose(TitleWindows[tempi], null);
					});
				}
			}
			TitleWindow.SetActive(true);
		}
	}

	/// <summary>
	/// Does all of its work synchronously and yields once at the end; the caller uses SpriteList
	/// only after it finishes.
	/// </summary>
	public IEnumerator GetTitleData(List<string> SpriteList)
	{
		TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
		NewTitleCount = TakeData.TakeInt("PlayerNewTitleInfo", "NewTitleCount");
		if (NewTitleCount > 0)
		{
			NewTitleList = new List<Title>();
			for (int i = 0; i < NewTitleCount; i++)
			{
				Title TempTitle = new Title();
				int k = i;
				// Lookup chain: NewTitleID by position, then the title table row by TitleID, then
				// RewardID, then the PresentTableData row for drop type, target and count.
				TempTitle.TitleID = TakeData.TakeInt("PlayerNewTitleInfo", "NewTitleID", k.ToString());
				TempTitle.TitleTypeCode = TakeData.TakeInt("PlayerTitleTableData", "TypeCode", TempTitle.TitleID.ToString());
				TempTitle.TitleName = TakeData.Take("PlayerTitleTableData", "Name", TempTitle.TitleID.ToString());
				TempTitle.TitleDescription = ParseText(TakeData.Take("PlayerTitleTableData", "Description", TempTitle.TitleID.ToString()));
				UnityEngine.Debug.LogError("TitleID:" + TempTitle.TitleID, this);
				TempTitle.reward_id = TakeData.TakeInt("PlayerTitleTableData", "RewardID", TempTitle.TitleID.ToString());
				UnityEngine.Debug.LogError("reward_id:" + TempTitle.reward_id, this);
				// For example, TitleID 12 gives "player_title_12".
				TempTitle.TitleImageName = "player_title_" + TempTitle.TitleID.ToString();
				TempTitle.drop_type_code = TakeData.TakeInt("PresentTableData", "DropTypeCode", TempTitle.reward_id.ToString());
				UnityEngine.Debug.LogError("drop_type_code:" + TempTitle.drop_type_code, this);
				TempTitle.target_id = TakeData.TakeInt("PresentTableData", "TargetID", TempTitle.reward_id.ToString());
				TempTitle.target_count = TakeData.TakeInt("PresentTableData", "TargetCount", TempTitle.reward_id.ToString());
				// Drop types 1, 2, 3 and 11 use fixed currency names and icons, 5 and 6 read the
				// card or item table and pick the frame by rarity, and 8 uses background data; any
				// other type gets the name "-" and leaves icon and frame empty.
				switch (TempTitle.drop_type_code)
				{
					case 1:
						TempTitle.target_name = IFCode.Money1;
						TempTitle.TitleItemicon = "piece";
						TempTitle.TitleItemframe = "item_icon_frame_n";
						break;
					case 2:
						TempTitle.target_name = IFCode.Money2;
						TempTitle.TitleItemicon = "rare_piece";
						TempTitle.TitleItemframe = "item_icon_frame_sr";
						break;
					case 3:
						TempTitle.target_name = IFCode.Money3;
						TempTitle.TitleItemicon = "crown_star";
						TempTitle.TitleItemframe = "item_icon_frame_sr";
						break;

					case 5:
						// For example, target 40 gives "card_icon_40", and the frame is
						// "card_frame_" plus the lowercased rarity label.
						TempTitle.TitleItemicon = "card_icon_" + TempTitle.target_id;
						TempTitle.target_name = TakeData.Take("CardTableData", "CardName", TempTitle.target_id.ToString());
						TempTitle.Rarity = TakeData.TakeInt("CardTableData", "Rarity", TempTitle.target_id.ToString());
						TempTitle.TitleItemframe = "card_frame_" + IFCode.GetCardRarity(TempTitle.Rarity).ToLower();
						break;

					case 6:
						TempTitle.TitleItemicon = "item_icon_illust_" + TempTitle.target_id;
						TempTitle.target_name = TakeData.Take("ItemTableData", "ItemName", TempTitle.target_id.ToString());
						TempTitle.Rarity = TakeData.TakeInt("ItemTableData", "Rarity", TempTitle.target_id.ToString());
						TempTitle.TitleItemframe = "item_icon_frame_" + IFCode.GetCardRarity(TempTitle.Rarity).ToLower();
						break;

					case 8:
						TempTitle.TitleItemicon = "bg_icon_" + TempTitle.target_id;
                        MST_Background_TableLineData GetBackgroundData = TotalDataManager.Instance.Table_Backgrounds.GetBackgroundDataByID(TempTitle.target_id);
                        TempTitle.target_name = GetBackgroundData.GetJPNName();
						TempTitle.TitleItemframe = "card_frame_sr";
						break;
                    case 11:
                        TempTitle.target_name = IFCode.Money3Paid;
						TempTitle.TitleItemicon = "crown_star";
						TempTitle.TitleItemframe = "item_icon_frame_sr";
						break;
					default:
						TempTitle.target_name = "-";
						break;
				}
				// The target name is followed by the count wrapped in IFCode's pink colour markup.
				TempTitle.TitleItemName = TempTitle.target_name + " " + IFCode.ColorStartPink + TempTitle.target_count + "個" + IFCode.ColorEnd;
				NewTitleList.Add(TempTitle);
				// Only the title image and frame names go into SpriteList; the icon name is not
				// added.
				SpriteList.Add(TempTitle.TitleImageName);
				SpriteList.Add(TempTitle.TitleItemframe);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Every CR/LF form first becomes one &lt;endl&gt; marker, so "\r\n" counts once. A marker that
	/// sits next to quotes or a newline collapses into a single newline, the remaining markers
	/// become newlines, and all double quotes are removed. For example, "a\r\nb" becomes
	/// "a&lt;endl&gt;b" and then "a\nb". A null input throws on the first Replace.
	/// </summary>
	public string ParseText(string file)
	{
		file = file.Replace("\r\n", "<endl>");
		file = file.Replace("\n\r", "<endl>");
		file = file.Replace("\n", "<endl>");
		file = file.Replace("\r", "<endl>");
		file = file.Replace("\"<endl>\"", "\n");
		file = file.Replace("\"<endl>\n", "\n");
		file = file.Replace("<endl>\n", "\n");
		file = file.Replace("<endl>", "\n");
		file = file.Replace("\"", string.Empty);
		return file;
	}

	/// <summary>
	/// Holds one title's display text, sprite names and reward details; fields keep their defaults
	/// when the drop type doesn't set them.
	/// </summary>
	class Title
	{
		public int TitleTypeCode = 1;
		public string TitleName = string.Empty;
		public string TitleDescription = string.Empty;
		public string TitleImageName = string.Empty;
		public int TitleID = 0;
		public int reward_id = 0;
		public int target_id = 0;
		public string target_name = string.Empty;
		public int target_count = 0;
		public int drop_type_code = 0;
		public string TitleItemicon = string.Empty;
		public string TitleItemframe = string.Empty;
		public string TitleItemName = string.Empty;
		public int Rarity = 0;
	}
}
