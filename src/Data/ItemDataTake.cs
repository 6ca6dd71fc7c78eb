/*
 * Answers item-related text queries: the player's owned items through the player data manager, and
 * master rows from the item, drop and present tables on the TotalDataManager singleton. Take
 * branches on TypeCode and then on Arg1, the field name, parsing Arg2 (and Arg3 for the
 * group-and-number cases) as integers. The drop and present cases also accept "SequenceNoCount" as
 * Arg1, answered before any row lookup because there Arg2 is a group ID. Parse failures and
 * missing rows return an inherited error helper's string; unknown fields or type codes return
 * null.
 */
namespace Data
{
	public class ItemDataTake : BasicDataTake
	{
		/// <summary>
		/// Player data manager bound in LinkData; only the ItemInfo branch uses it.
		/// </summary>
		PlayerDataManager Manager;

		public ItemDataTake()
		{
			LinkData ();
		}

		/// <summary>
		/// Reads the player manager off the TotalDataManager singleton when called; the constructor
		/// calls it once.
		/// </summary>
		public void LinkData()
		{
			Manager = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetSelf ();
		}

		public override string Take
		(
			string Arg1 = null,
			string Arg2 = null,
			string Arg3 = null,
			string Arg4 = null,
			string Arg5 = null
		)
		{
			int intArg2;
			switch (TypeCode)
			{
				case "ItemInfo":
				{
					switch (Arg1)
					{
						case "MyItemCount":
						{
							int myItemCount = Manager.GetItemsCount ();
							return myItemCount.ToString();
						}
						// Arg2 is a position in the manager's sorted item list, not an item ID.
						case "ItemID":
						{
							if (!int.TryParse (Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}

							PlayerItemData itemData = null;
							itemData = Manager.GetItemFromSortedItemList (intArg2);
							if (itemData == null)
							{
								return Error_DataParseFailedByIntParamter(intArg2);
							}

							int itemId = itemData.GetItemID();
							return itemId.ToString();
						}
						// Here Arg2 is an item ID; an item the player does not hold counts as "0"
						// instead of returning an error.
						case "PossessionCount":
						{
							if (!int.TryParse (Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}

							PlayerItemData itemData = null;
							itemData = Manager.GetItemByID (intArg2);
							if (itemData == null)
							{
								return "0";
							}

							int possessionCount = itemData.GetPossessionCount();
							return possessionCount.ToString();
						}

						default: return null;
					}
				}

				// Arg2 is an item ID in the item master table; a missing row returns the error
				// with that ID.
				case "ItemTableData":
				{
					MST_Item_TableLineData itemData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}

					itemData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Items.GetItemDataByID(intArg2);
					if (itemData == null)
					{
						return Error_DataParseFailedByIntParamter(intArg2);
					}

					switch (Arg1)
					{
						case "Status":
						{
							int status = itemData.GetStatus();
							return status.ToString();
						}
						case "ItemName":
						{
							return itemData.GetItemName().ToString();
						}
						case "Description":
						{
							return itemData.GetDescription().ToString();
						}
						case "Rarity":
						{
							int rarity = itemData.GetRarity();
							return rarity.ToString();
						}
						case "ItemTypeCode":
						{
							int itemTypeCode = itemData.GetItemTypeCode();
							return itemTypeCode.ToString();
						}
						case "ItemTypeParam1":
						{
							int itemTypeParam1 = itemData.GetItemTypeParam1();
							return itemTypeParam1.ToString();
						}
						case "ItemTypeParam2":
						{
							int itemTypeParam2 = itemData.GetItemTypeParam2();
							return itemTypeParam2.ToString();
						}
						case "ItemTypeParam3":
						{
							int itemTypeParam3 = itemData.GetItemTypeParam3();
							return itemTypeParam3.ToString();
						}
						case "ItemTypeParam4":
						{
							int itemTypeParam4 = itemData.GetItemTypeParam4();
							return itemTypeParam4.ToString();
						}
						case "ItemTypeParam5":
						{
							int itemTypeParam5 = itemData.GetItemTypeParam5();
							return itemTypeParam5.ToString();
						}

						default: return null;
					}
				}

				case "DropTableData":
				{
					// string.Compare ranks null below any string, so a null Arg1 skips this branch
					// without throwing and falls through to the row lookup.
					if(string.Compare(Arg1, "SequenceNoCount") == 0)  // 해당 이벤트의 드롭 수 n
					{
						if (!int.TryParse (Arg2, out intArg2))
						{
							return Error_IntParamterFailed ();
						}

						// Arg2 here is a drop group ID; the result is how many drop rows belong to
						// that group.
						return fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Drops.GetDropDataListCountByDropGroupID(intArg2).ToString();
					}

					// Outside the count branch, Arg2 is a drop row ID.
					MST_Drop_TableLineData dropTableData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}

					dropTableData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Drops.GetDropDataByID(intArg2);
					if (dropTableData == null)
					{
						return Error_DataParseFailedByIntParamter(intArg2);
					}

					switch (Arg1)
					{
						case "DropRowID":
						{
							int dropRowID = dropTableData.GetDropRowID();
							return dropRowID.ToString();
						}
						case "DropGroupID":
						{
							return dropTableData.GetDropGroupID().ToString();
						}
						case "SequenceNo":
						{
							return dropTableData.GetSequenceNo().ToString();
						}
						case "Status":
						{
							return dropTableData.GetStatus().ToString();
						}
						case "DropTypeCode":
						{
							return dropTableData.GetDropTypeCode().ToString();
						}
						case "TargetID":
						{
							return dropTableData.GetTargetID().ToString();
						}
						case "TargetCount":
						{
							return dropTableData.GetTargetCount().ToString();
						}
						case "TargetRate":
						{
							return dropTableData.GetTargetRate().ToString();
						}

						default: return null;
					}
				}

				// Arg2 is a drop group ID and Arg3 a sequence number; unlike the present variant,
				// fields are read here directly instead of by redirecting.
				case "DropTableDataByGroupIDandNo":
				{
					int intArg3;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}
					if (!int.TryParse (Arg3, out intArg3))
					{
						return Error_IntParamterFailed ();
					}

					MST_Drop_TableLineData dropTableData = null;
					dropTableData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Drops.GetDropDataByDropGroupIDAndNo(intArg2, intArg3);
					if (dropTableData == null)
					{
						Error_DataParseFailedByIntParamter (intArg3);
						// The returned error carries the group ID from Arg2.
						return Error_DataParseFailedByIntParamter(intArg2);
					}

					switch (Arg1)
					{
						case "DropRowID":
						{
							int dropRowID = dropTableData.GetDropRowID();
							return dropRowID.ToString();
						}
						case "DropGroupID":
						{
							return dropTableData.GetDropGroupID().ToString();
						}
						case "SequenceNo":
						{
							return dropTableData.GetSequenceNo().ToString();
						}
						case "Status":
						{
							return dropTableData.GetStatus().ToString();
						}
						case "DropTypeCode":
						{
							return dropTableData.GetDropTypeCode().ToString();
						}
						case "TargetID":
						{
							return dropTableData.GetTargetID().ToString();
						}
						case "TargetCount":
						{
							return dropTableData.GetTargetCount().ToString();
						}
						case "TargetRate":
						{
							return dropTableData.GetTargetRate().ToString();
						}

						default: return null;
					}
				}

				// Same shape as DropTableData: "SequenceNoCount" with a group ID in Arg2 returns
				// the present count for that group, otherwise Arg2 is a present row ID.
				case "PresentTableData":
				{
					if(string.Compare(Arg1, "SequenceNoCount") == 0)  // 해당 이벤트의 프리젠트 수 n
					{
						if (!int.TryParse (Arg2, out intArg2))
						{
							return Error_IntParamterFailed ();
						}

						return fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Presents.GetCountByGroupID(intArg2).ToString();
					}


					MST_Present_TableLineData dropTableData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}

					dropTableData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Presents.GetDataByID(intArg2);
					if (dropTableData == null)
					{
						return Error_DataParseFailedByIntParamter(intArg2);
					}

					switch (Arg1)
					{
						case "GroupID":
						{
							int groupID = dropTableData.GetGroupID();
							return groupID.ToString();
						}
						case "No":
						{
							return dropTableData.GetNo().ToString();
						}
						case "Status":
						{
							return dropTableData.GetStatus().ToString();
						}
						case "DropTypeCode":
						{
							return dropTableData.GetDropTypeCode().ToString();
						}
						case "TargetID":
						{
							return dropTableData.GetTargetID().ToString();
						}
						case "TargetCount":
						{
							return dropTableData.GetTargetCount().ToString();
						}
						case "PresentName":
						{
							return dropTableData.GetPresentName().ToString();
						}

						default: return null;
					}
				}

				// Arg2 is a present group ID and Arg3 a number within that group.
				case "PresentTableDataByGroupIDandNo":
				{
					int intArg3;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}
					if (!int.TryParse (Arg3, out intArg3))
					{
						return Error_IntParamterFailed ();
					}

					MST_Present_TableLineData dropTableData = null;
					dropTableData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Presents.GetDataByGroupIDAndNo(intArg2, intArg3);
					if (dropTableData == null)
					{
						Error_DataParseFailedByIntParamter (intArg3);
						return Error_DataParseFailedByIntParamter(intArg2);
					}

					// Redirects to PresentTableData with the resolved row's ID as Arg2, so that
					// case's field names apply; Arg3 to Arg5 are cleared.
					SetTypeCode ("PresentTableData");
					return Take (Arg1, dropTableData.GetID().ToString(), null, null, null);
				}
			}
			// Reached only when TypeCode matches no case.
			return null;
		}
	}
}
