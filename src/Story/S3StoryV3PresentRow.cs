/*
 * Shows one reward entry as a row of text and images, with a count, icon, frame and name.
 * ConnectObject finds the child TextController and ImageController components by name and records
 * the manager, so it or the inspector must set these fields before any other call.
 * SetUpPresentInformation is a coroutine: it clears the row with ReFresh, looks up the entry by
 * group ID and number, writes the count, then picks the icon, frame and name from the entry's drop
 * type. Card, item and title entries need a second table lookup. Several drop types hide the
 * object passed in by the caller instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Video;
using fentaNor;
using Data;
using V2Load;

namespace Story
{
	/// <summary>
	/// One row component; all its display fields are shared by ReFresh, SetUpPresentInformation and
	/// ConnectObject.
	/// </summary>
	public class S3StoryV3PresentRow : MonoBehaviour
	{
      // この表示型を管理するマネージャ
      public S3StoryV3Manager Manager;

      // 行番号
      public int row_number;

      // この行にいる必要アイテムの表示のオブジェクト
      public TextController PresentName;
      public TextController PresentNumber;
      public ImageController PresentIcon;
      public ImageController PresentNumberIcon;
      public ImageController PresentIconFrame;

      // アイテム情報
      private MST_Present_TableLineData PresentTableData;

      public S3StoryV3PresentRow()
      {
      }
      /// <summary>
      /// Puts the row back to its empty state: both images are reset and both texts show "-";
      /// PresentNumberIcon is not touched here.
      /// </summary>
      public void  ReFresh()
      {
        PresentIcon.ResetImage();
        PresentIconFrame.ResetImage();
        PresentNumber.SetText("-");
        PresentName.SetText("-");
      }

         // プレゼント情報
        public IEnumerator SetUpPresentInformation(GameObject ItemObject,int GroupID, int No)
        {
            // The start trace only prints when Util.isDebug is set, while most error traces
            // further down print regardless.
            if (Util.isDebug)
            {
                Debug.Log("<color=\"green\">SetUpPresentInformation  Start GroupID/No=" + GroupID + "," + No + " </color>");
            }
            // Clearing first means any early exit below leaves "-" texts and blank images rather
            // than the previous entry's data.
            ReFresh();
            // The result is kept in PresentTableData, so it reflects the most recent call even
            // when that call stops early.
            PresentTableData = TotalDataManager.Instance.Table_Presents.GetDataByGroupIDAndNo(GroupID, No);
            // With no matching entry the coroutine ends here; the row stays cleared and ItemObject
            // stays visible.
            if (PresentTableData == null)
            {
                if (Util.isDebug)
                {
                    Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Wrong GroupID/No=" + GroupID + "," + No + " </color>");
                }
                yield break;
            }
            // The count is written before the drop type is checked, so it still shows even on the
            // branches that hide ItemObject.
            PresentNumber.SetText(PresentTableData.GetTargetCount().ToString());

            // Every branch below keys off this integer code, compared against the
            // Present_DropType_Defines values cast to int.
            int DropType = PresentTableData.GetDropTypeCode();
            switch (DropType)
            {
                // Point, Jewel and Gem use fixed resource names and IFCode texts and need no
                // further lookup.
                case (int)Present_DropType_Defines.Point:
                    // Each load is yielded in turn, so the frame load starts only after the icon
                    // load, and the name is set last.
                    yield return V2ResourceManager.Instance.LoadImageToImage("piece", PresentIcon.img);
                    yield return V2ResourceManager.Instance.LoadImageToImage("item_icon_frame_n", PresentIconFrame.img);
                    PresentName.SetText(IFCode.Money1);
                    break;

                case (int)Present_DropType_Defines.Jewel:
                    yield return V2ResourceManager.Instance.LoadImageToImage("rare_piece", PresentIcon.img);
                    yield return V2ResourceManager.Instance.LoadImageToImage("item_icon_frame_sr", PresentIconFrame.img);
                    PresentName.SetText(IFCode.Money2);
                    break;

                case (int)Present_DropType_Defines.Gem:
                    yield return V2ResourceManager.Instance.LoadImageToImage("crown_star", PresentIcon.img);
                    yield return V2ResourceManager.Instance.LoadImageToImage("item_icon_frame_sr", PresentIconFrame.img);
                    PresentName.SetText(IFCode.Money3);
                    break;

                // This branch and Ring, Orb, Survey and the default case only hide ItemObject and
                // log; the row's own icon and name stay cleared.
                case (int)Present_DropType_Defines.eventPoint:
                    ItemObject.SetActive(false);
                    Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Impossible DropType=" + DropType + ", At GroupID/No=" + GroupID + "," + No + " </color>");
                    break;

                // The present's target ID is read as a card ID here and as an item or title ID in
                // the branches below.
                case (int)Present_DropType_Defines.Card:
                    MST_Character_Card_TableLineData CardTableData = null;
                    int Rarity = 0;
                    CardTableData = TotalDataManager.Instance.Table_Cards.GetCardDataByCardID(PresentTableData.GetTargetID());
                    if (CardTableData == null)
                    {
                        Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Wrong CardID=" + PresentTableData.GetTargetID() + ",At GroupID/No=" + GroupID + "," + No + " </color>");
                        yield break;
                    }
                    Rarity = CardTableData.GetRarity();
                    // The icon name is the card ID appended to a prefix, so card 105 loads
                    // "card_icon_105".
                    string CardIconName = "card_icon_" + CardTableData.GetCardID();
                    string CardFrameName = "card_frame_";
                    // Rarity picks the frame suffix; for example rarity 3 gives "card_frame_sr",
                    // and 0 or 5 fall to the default "card_frame_n".
                    switch (Rarity)
                    {
                        case 1: CardFrameName += "n"; break;
                        case 2: CardFrameName += "r"; break;
                        case 3: CardFrameName += "sr"; break;
                        case 4: CardFrameName += "ssr"; break;
                        default: CardFrameName += "n"; break;
                    }
                    yield return V2ResourceManager.Instance.LoadImageToImage(CardIconName, PresentIcon.img);
                    yield return V2ResourceManager.Instance.LoadImageToImage(CardFrameName, PresentIconFrame.img);
                    PresentName.SetText(CardTableData.GetCardName());
                    break;

                // Same pattern as the card branch, but with item names and a different table.
                case (int)Present_DropType_Defines.Item:
                    MST_Item_TableLineData ItemTableData = null;
                    int ItemRarity = 0;
                    ItemTableData = TotalDataManager.Instance.Table_Items.GetItemDataByID(PresentTableData.GetTargetID());
                    if (ItemTableData == null)
                    {
                        Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Wrong ItemID=" + PresentTableData.GetTargetID() + ",At GroupID/No=" + GroupID + "," + No + " </color>");
                        yield break;
                    }
                    ItemRarity = ItemTableData.GetRarity();
                    string ItemIconName = "item_icon_illust_" + ItemTableData.GetItemID();
                    string ItemFrameName = "item_frame_frame_";
                    // Items have only three suffixes, so rarity 4 falls to the default and gives
                    // "item_frame_frame_n".
                    switch (ItemRarity)
                    {
                        case 1: ItemFrameName += "n"; break;
                        case 2: ItemFrameName += "r"; break;
                        case 3: ItemFrameName += "sr"; break;
                        default: ItemFrameName += "n"; break;
                    }
                    yield return V2ResourceManager.Instance.LoadImageToImage(ItemIconName, PresentIcon.img);
                    yield return V2ResourceManager.Instance.LoadImageToImage(ItemFrameName, PresentIconFrame.img);
                    PresentName.SetText(ItemTableData.GetItemName());
                    break;

                case (int)Present_DropType_Defines.Ring:
                    ItemObject.SetActive(false);
                    Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Wrong DropType=" + DropType + ", At GroupID/No=" + GroupID + "," + No + " </color>");
                    break;

                case (int)Present_DropType_Defines.Orb:
                    ItemObject.SetActive(false);
                    Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Impossible DropType=" + DropType + ", At GroupID/No=" + GroupID + "," + No + " </color>");
                    break;

                case (int)Present_DropType_Defines.Survey:
                    ItemObject.SetActive(false);
                    Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Impossible DropType=" + DropType + ", At GroupID/No=" + GroupID + "," + No + " </color>");
                    break;

                // A title is fully shown with fixed images and its name, and the error line is
                // logged after that as well.
                case (int)Present_DropType_Defines.Title:
                    MST_Player_Title_TableLineData PlayerTitleTableData = null;

                    PlayerTitleTableData = TotalDataManager.Instance.Table_Player_Titles.GetTitleDataByID(PresentTableData.GetTargetID());
                    if (PlayerTitleTableData == null)
                    {
                        Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Wrong TitleID=" + PresentTableData.GetTargetID() + ",At GroupID/No=" + GroupID + "," + No + " </color>");
                        yield break;
                    }
                    yield return V2ResourceManager.Instance.LoadImageToImage("symbol", PresentIcon.img);
                    yield return V2ResourceManager.Instance.LoadImageToImage("item_icon_frame_sr", PresentIconFrame.img);
                    PresentName.SetText(PlayerTitleTableData.GetName());
                    // 初期意思により称号はありえない
                    Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Impossible DropType=" + DropType + ", At GroupID/No=" + GroupID + "," + No + " </color>");
                    break;
                default:
                    ItemObject.SetActive(false);
                    Debug.Log("<color=\"red\">SetUpPresentInformation ERROR: Impossible DropType=" + DropType + ", At GroupID/No=" + GroupID + "," + No + " </color>");
                    break;
            }
            // Every path ends the coroutine here or at an earlier yield break; nothing is returned
            // to the caller.
            yield break;
        }

      // このスクリプトのオブジェクト群を紐づける
      public void ConnectObject(S3StoryV3Manager Manage)
        {
            // Stored for the row's use; nothing else in this component reads it.
            Manager = Manage;

            // Each Find looks only among direct children by exact name, so renaming a child in the
            // prefab breaks this binding.
            PresentName = transform.Find("SinglePresentName").gameObject.GetComponent<TextController>();
            PresentNumber = transform.Find("SinglePresentNumber").gameObject.GetComponent<TextController>();
            PresentIcon = transform.Find("SinglePresentIcon").gameObject.GetComponent<ImageController>();
            PresentNumberIcon = transform.Find("SinglePresentNumberIcon").gameObject.GetComponent<ImageController>();
            PresentIconFrame = transform.Find("SinglePresentIconFrame").gameObject.GetComponent<ImageController>();
      }
      /// <summary>
      /// Awake and Update are empty, so the row only changes through the three public methods
      /// above.
      /// </summary>
      void Awake()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}
	}


}
