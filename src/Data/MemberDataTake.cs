/*
 * Answers string queries about cards held by MemberDataManager, about the card, character, level
 * and skill-level master tables in TotalDataManager, and about parties. The inherited TypeCode
 * picks the query family and Arg1 usually picks the field; the other arguments carry indexes, IDs,
 * filter keys or positions, and their meaning changes with the family. Held cards are fetched
 * either by index with GetCard or, after SortCardList, by list position with GetCardFromList, and
 * many branches chain a held card to its card row and then to its level group, character or skill
 * group. Every value comes back as a string, and unknown codes or fields give null. The
 * ...ByCardUID codes rewrite TypeCode and re-enter Take, so TypeCode keeps the new value
 * afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using fentaNor;
using V2Data;


namespace Data
{
	/// <summary>
	/// Query object for card, character and party data; callers set TypeCode through the base class
	/// and then call Take with positional string arguments.
	/// </summary>
	public class MemberDataTake : BasicDataTake
	{
		/// <summary>
		/// Manager instance cached by LinkData; only the OriginalTotalParam, AuditionTotalParam,
		/// SharedCardInfo and CardGiftResultInfo branches read it, while every other branch goes
		/// through the singleton Instance on each call.
		/// </summary>
		private V2Data.MemberDataManager Manager;
		private UserRankTableLineData UserRankTableData;

		/// <summary>
		/// Fills Manager at construction, so the branches that read the field have a value as long
		/// as the singleton is available at that moment.
		/// </summary>
		public MemberDataTake()
		{
			LinkData();
		}

		/// <summary>
		/// Can be called again to replace the cached Manager with whatever GetSelf returns now, for
		/// example if the singleton is created after this object.
		/// </summary>
		public void LinkData()
		{
			Manager = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetSelf();
		}

		// Note: This does NOT do any param checking, use it wisely.
		private void SortCardListOnly(string Arg2, string Arg3)
		{
			// Only reorders the list through the singleton; the first argument is the sort key and
			// the second the sort direction, the same pair Prefilter_GetCard_StatusInfo passes.
			SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.SortCardList(Arg2, Arg3);
		}

		// Note: This does NOT do any param checking, use it wisely.
		private string GetCardUIDNew(string Arg2)
		{
			// Arg2 is a position in the list read by GetCardFromList, the lookup this class uses
			// after SortCardList, not the index that GetCard takes.
			int cardIndex;
			if (!int.TryParse(Arg2, out cardIndex))
			{
				// A non-numeric index returns null without calling an error helper, unlike a
				// missing card below.
				return null;
			}

			var val = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCardFromList(cardIndex);
			if (val == null)
			{
				// The helper's result is discarded here; this method always returns null on
				// failure, so callers can't tell a bad index from a missing card.
				Error_DataParseFailedByIntParamter(cardIndex);
				return null;
			}

			// The UID comes back as text, e.g. a card whose GetUID() is 1024 gives "1024".
			return val.GetUID().ToString();
		}

		/// <summary>
		/// Picks the card for the CardStatusInfo UID query; depending on Arg3 it either sorts the
		/// list first and reads by position, or reads the unsorted card by index. Returns null on
		/// every failure after reporting it.
		/// </summary>
		private V2Data.CardData Prefilter_GetCard_StatusInfo(
			string Arg1,
			string Arg2,
			string Arg3,
			string Arg4
			)
		{
			// Reused by all three branches below, so the meaning of the number in Arg2 depends on
			// which lookup the branch uses.
			int index;
			V2Data.CardData cardData = null;

			// Arg1 is value.
			// Arg2 is filtered index (if Arg3 is present) or card index (if Arg3 is absent).
			// Arg3 is filter type.
			// Arg4 is filter sort direction.

			if (!int.TryParse(Arg2, out index))
			{
				// A non-numeric Arg2 returns null without reporting; the caller then reports it as
				// a data parse failure on Arg2.
				return null;
			}

			/* 0. We want to reorder the cards.
			 * 1. There is no filter type, because filter type == UID does mean "No Filter".
			 * 2. Then we must reorder the cards to filter type = UID, because there is no card sort!
			 * 3. Do the sort so the selected card gets on top.
			 */
			if (string.IsNullOrEmpty(Arg3))
			{
				// No Filter
				// Because No Filter implies UID filter type.
				if (string.Compare("UID", Arg1) == 0)
				{
					// With Sort
					SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.SortCardList("UID", Arg4);
					// Take only calls this method with Arg1 equal to "UID", so when Arg3 is empty
					// this sorted branch is the one taken, with UID as the key and Arg4 as the
					// direction.
					cardData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCardFromList(index);
					if (cardData == null)
					{
						// Arg3 is empty on this path, so the first report carries an empty or null
						// argument; both reports are issued before the null return.
						Error_DataParseFailedByArg(Arg3);
						Error_DataParseFailedByIntParamter(index);
						return null;
					}
				}
				else
				{
					// Without Sort
					cardData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(index);
					if (cardData == null)
					{
						Error_DataParseFailedByIntParamter(index);
						return null;
					}
				}
			}
			else if (string.Compare("UID", Arg3) == 0)
			{
				// Without Sort
				// Note: The fallback here is to allow retrieving the card data
				//       from unfiltered Obtained Cards List.
				cardData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(index);
				if (cardData == null)
				{
					Error_DataParseFailedByIntParamter(index);
					return null;
				}
			}
			else
			{
				// With Sort
				SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.SortCardList(Arg3, Arg4);
					
				// For example Arg3 "Exp", Arg4 a direction, Arg2 "0": the list is sorted by that
				// key and the card now in position 0 is returned.
				cardData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCardFromList(index);
				if (cardData == null)
				{
					Error_DataParseFailedByArg(Arg3);
					Error_DataParseFailedByIntParamter(index);
					return null;
				}
			}

			return cardData;
		}

		/// <summary>
		/// Single entry point: the switch on TypeCode picks a family and each family reads its own
		/// argument layout. Every path returns a string value, null, or the result of an inherited
		/// error helper.
		/// </summary>
		public override string Take(
			string Arg1 = null,
			string Arg2 = null,
			string Arg3 = null,
			string Arg4 = null,
			string Arg5 = null
			)
		{

			// Comparisons are exact, case-sensitive string matches; an unmatched TypeCode falls
			// through to the final null.
			switch (TypeCode)
			{
				case "CardMemberInfo":
				{
					switch (Arg1)
					{
						// With no Arg2 the total card count is returned; any non-empty Arg2 is
						// passed on as the filter for a filtered count.
						case "CardCount":
						{
							if (string.IsNullOrEmpty(Arg2))
							{
								var result = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCardsCount();
								return result.ToString();
							}
							else
							{
								var result = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetFilteredCardsCount(Arg2);
								return result.ToString();
							}
						}
						default:
						{
							return null;
						}
					}
				}
				case "CardUIDInfo":
				{
					switch (Arg1)
					{
						case "UIDSort":
						{
							// An empty Arg2 falls back to "UID" as the sort key; Arg3 is always
							// passed as the direction.
							if (string.IsNullOrEmpty(Arg2))
							{
								SortCardListOnly("UID", Arg3);
							}
							else
							{
								SortCardListOnly(Arg2, Arg3);
							}
							// This query exists for its sorting side effect; it always returns
							// null, so callers must not treat null here as a failure.
							return null;
						}
						case "UID":
						{
							// Meant to follow a UIDSort call, since it reads by position in the
							// list that the sort reorders.
							return GetCardUIDNew(Arg2);
						}
						default:
						{
							return null;
						}
					}
				}
				case "CardStatusInfo":
				{
					int index;
					V2Data.CardData cardData = null;

					// Arg1 is checked up front because it decides both the lookup path below and
					// the field returned.
					if (string.IsNullOrEmpty(Arg1))
					{
						return Error_IntParamterFailed();
					}

					// Only the "UID" field goes through the filter and sort logic, so the same
					// Arg2 can name a list position here and a plain card index for every other
					// field.
					if (string.Compare("UID", Arg1) == 0)
					{
						// The filtered list
						cardData = Prefilter_GetCard_StatusInfo(Arg1, Arg2, Arg3, Arg4);
					}
					else
					{
						// The all-card list
						if (!int.TryParse(Arg2, out index))
						{
							return Error_IntParamterFailed();
						}
						// Other fields always read by index from GetCard, ignoring Arg3 and Arg4.
						cardData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(index);
					}

					if (cardData == null)
					{
						// Covers both a parse failure inside Prefilter_GetCard_StatusInfo and a
						// missing card, reporting the raw Arg2 text either way.
						return Error_DataParseFailedByArg(Arg2);
					}

					switch (Arg1)
					{
						case "UID":
						{
							var value = cardData.GetUID();
							return value.ToString();
						}
						case "Exp":
						{
							var value = cardData.GetExp();
							return value.ToString();
						}
						case "MaxExp":
						{
							// The card's master row is needed only to find its level group; a
							// missing row reports the card ID.
							var cardTable = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(cardData.GetCardID());
							if (cardTable == null)
							{
								return Error_CSVTable_Error_WithIntegerParam(cardData.GetCardID());
							}

							// MaxExp is the start exp of the last level in the card's group, e.g.
							// if that level starts at 12000, "12000" is returned whatever the
							// card's current exp is.
							var cardLevelTable = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetLastCardLevelDataByGroup(cardTable.GetLevelGroupID());
							if (cardLevelTable == null)
							{
								return Error_CSVTable_Error_WithIntegerParam(cardTable.GetLevelGroupID());
							}

							var result = cardLevelTable.GetLevelStartExp();
							return result.ToString();
						}
						case "Intimacy":
						{
							var value = cardData.GetIntimacy();
							return value.ToString();
						}
						case "Param1Prac":
						{
							var value = cardData.GetParam1Prac();
							return value.ToString();
						}
						case "Param2Prac":
						{
							var value = cardData.GetParam2Prac();
							return value.ToString();
						}
						case "Param3Prac":
						{
							var value = cardData.GetParam3Prac();
							return value.ToString();
						}
						case "Param1Plus":
						{
							var value = cardData.GetParam1Plus();
							return value.ToString();
						}
						case "Param2Plus":
						{
							var value = cardData.GetParam2Plus();
							return value.ToString();
						}
						case "Param3Plus":
						{
							var value = cardData.GetParam3Plus();
							return value.ToString();
						}
						case "FeverRaise":
						{
							var value = cardData.GetFeverRaise();
							return value.ToString();
						}
						case "LuckyValue":
						{
							var value = cardData.GetLuckyValue();
							return value.ToString();
						}
						case "CreatedTime":
						{
							// Formatted with the default ToString of whatever GetCreatedTime
							// returns, so the text follows that type's default format.
							return cardData.GetCreatedTime().ToString();
						}
						case "CharacterCardID":
						{
							var value = cardData.GetCardID();
							return value.ToString();
						}
						case "SkillLevel":
						{
							var value = cardData.GetSkillLevel();
							return value.ToString();
						}
						case "CVLessonCount":
						{
							var value = cardData.GetCVLessonCount();
							return value.ToString();
						}
						case "ClassUpDesignFlag":
						{
							var value = cardData.GetClassUpDesignFlag();
							return value.ToString();
						}
						case "LockFlag":
						{
							var value = cardData.GetFlagLock();
							return value.ToString();
						}
						default:
						{
							return null;
						}
					}
				}
				case "CardRuntimeInfo":
				{
					int index;
					V2Data.CardData cardData = null;

					// Arg2 is the card index for every runtime field; Arg3 is read only by
					// CardRankUp and OffrecoUp.
					if (!int.TryParse(Arg2, out index))
					{
						return Error_IntParamterFailed();
					}

					cardData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(index);

					if (cardData == null)
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					switch (Arg1)
					{
						case "CardLevelExpUp":
						{
							var status = cardData.GetExpUp();
							return status.ToString();
						}
						case "CardRankUpCount":
						{
							var status = cardData.GetLevelUpCount();
							return status.ToString();
						}
						case "CardRankUp":
						{
							// The index variable is reused for the entry number once the card has
							// been fetched, so the card index is no longer needed past this point.
							if (!int.TryParse(Arg3, out index))
							{
								return Error_IntParamterFailed();
							}
							return cardData.GetLevelUp(index).ToString();
						}
						case "IntimacyUp":
						{
							var status = cardData.GetIntimacyUp();
							return status.ToString();
						}
						case "OffrecoUpCount":
						{
							var status = cardData.GetOffrecoUpCount();
							return status.ToString();
						}
						case "OffrecoUp":
						{
							if (!int.TryParse(Arg3, out index))
							{
								return Error_IntParamterFailed();
							}
							return cardData.GetOffrecoUp(index).ToString();
						}
						default:
						{
							return null;
						}
					}
				}
				case "CardStatusLevelInfo":
				{
					int index;
					V2Data.CardData cardData = null;

					// Works out level details from the card's stored exp; the next branch,
					// CardPredictLevelInfo, runs the same steps on a supplied exp instead.
					if (!int.TryParse(Arg2, out index))
					{
						return Error_IntParamterFailed();
					}

					cardData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(index);

					if (cardData == null)
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					// The card row supplies both the level group and the rarity used below;
					// without it nothing else can be looked up.
					var cardTable = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(cardData.GetCardID());
					if (cardTable == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(cardData.GetCardID());
					}

					MST_Level_TableLineData currentLevel = null, 
						nextLevel = null, 
						lastLevel = null;

					// An empty level table is reported as a table error before any lookup, so it
					// is not mistaken for a card whose exp has no matching level.
					if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.MST_Level_TableData.Count == 0)
					{
						return Error_CSVTable_Error();
					}

					// The current level is the row in the card's level group that matches the
					// card's exp; without it no level field can be answered.
					currentLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCurrentCardLevelDataByGroupAndExp(cardTable.GetLevelGroupID(), cardData.GetExp());
					if (currentLevel == null)
					{
						return Error_EXP_CurrentLevelData_Loss_WithGroup(cardTable.GetLevelGroupID(), cardData.GetExp());
					}

					// nextLevel is not null-checked here; it is handed to ParseLineData as is.
					nextLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetNextCardLevelDataByGroupAndExp(cardTable.GetLevelGroupID(), cardData.GetExp());

					// lastLevel is required for LevelExpToMaxLevel, but its absence fails the
					// whole query even when another field is asked for.
					lastLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetLastCardLevelDataByGroup(cardTable.GetLevelGroupID());
					if (lastLevel == null)
					{
						return Error_EXP_MAXLevelData_Loss();
					}

					// 新しい経験値計算用に追加
					MST_Level_TableLineData timeLevel = null;

					// Rarity picks a fixed level number in the card's group: 1 gives level 20, 2
					// gives 40, 3 gives 60 and 4 gives 80. Any other rarity, or a missing row,
					// leaves timeLevel null.
					switch (cardTable.GetRarity())
					{
						case 1:
							{
								timeLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(cardTable.GetLevelGroupID(), 20);
								break;
							}
						case 2:
							{
								timeLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(cardTable.GetLevelGroupID(), 40);
								break;
							}
						case 3:
							{
								timeLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(cardTable.GetLevelGroupID(), 60);
								break;
							}
						case 4:
							{
								timeLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(cardTable.GetLevelGroupID(), 80);
								break;
							}
						default:
							{
								break;
							}
					}

					DataStatusComputer thisStatus = new DataStatusComputer();
					// The status object is filled from the exp and the current and next rows
					// before the switch, so the LevelExp* fields below all read from it.
					thisStatus.ParseLineData(cardData.GetExp(), currentLevel, nextLevel);

					// A null Arg1 skips every field and ends in the null return after this block.
					if (Arg1 != null)
					{
						switch (Arg1)
						{
							case "Level":
							{
								index = currentLevel.GetLevel();
								return index.ToString();
							}
							case "LevelExpToMaxLevelBeforeClassUp":
							{
								// Exp still needed to reach the rarity's level, e.g. level-40
								// start exp 8000 and card exp 6500 give "1500"; it is null when
								// timeLevel was not found.
								return timeLevel == null ? null : (timeLevel.GetLevelStartExp() - cardData.GetExp()).ToString();
							}
							case "LevelExpToMaxLevel":
							{
								// Exp still needed to reach the group's last level, e.g. last
								// start exp 20000 and card exp 6500 give "13500".
								return (lastLevel.GetLevelStartExp() - cardData.GetExp()).ToString();
							}
							case "LevelExpStatus":
							{
								return thisStatus.GetStatus().ToString();
							}
							case "LevelExpFromStart":
							{
								return thisStatus.GetFromStart().ToString();
							}
							case "LevelExpToEnd":
							{
								// The field name LevelExpToEnd maps to GetCurrentCage; the names
								// differ, so match on the case label, not on the getter.
								return thisStatus.GetCurrentCage().ToString();
							}
							case "LevelExpRemained":
							{
								return thisStatus.GetRemained().ToString();
							}
							default:
							{
								return null;
							}
						}
					}
					
					return null;
				}
				case "CardPredictLevelInfo":
				{
					int predictExp;

					// Arg3 is the exp to evaluate; it is parsed first, so a bad exp fails before
					// the card is looked up.
					if (!int.TryParse(Arg3, out predictExp))
					{
						return Error_IntParamterFailed();
					}

					// Zero is accepted and only negative exp is refused, e.g. "0" passes and "-5"
					// gives the parse-failure result.
					if (predictExp < 0)
					{
						return Error_IntParamterFailed();
					}

					int index;
					V2Data.CardData cardData = null;

					if (!int.TryParse(Arg2, out index))
					{
						return Error_IntParamterFailed();
					}

					// The card at index Arg2 is needed only for its card row, which supplies the
					// level group and rarity; its own exp is not used in this branch.
					cardData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(index);

					if (cardData == null)
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					var cardTable = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(cardData.GetCardID());
					if (cardTable == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(cardData.GetCardID());
					}

					MST_Level_TableLineData currentLevel = null,
						nextLevel = null,
						lastLevel = null;

					if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.MST_Level_TableData.Count == 0)
					{
						return Error_CSVTable_Error();
					}

					// Unlike CardStatusLevelInfo, the level rows are chosen from predictExp, so
					// this answers what the card would show at that exp.
					currentLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCurrentCardLevelDataByGroupAndExp(cardTable.GetLevelGroupID(), predictExp);
					if (currentLevel == null)
					{
						return Error_EXP_CurrentLevelData_Loss_WithGroup(cardTable.GetLevelGroupID(), predictExp);
					}

					nextLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetNextCardLevelDataByGroupAndExp(cardTable.GetLevelGroupID(), predictExp);

					lastLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetLastCardLevelDataByGroup(cardTable.GetLevelGroupID());
					if (lastLevel == null)
					{
						return Error_EXP_MAXLevelData_Loss();
					}

					MST_Level_TableLineData timeLevel = null;

					switch (cardTable.GetRarity())
					{
						case 1:
							{
								timeLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(cardTable.GetLevelGroupID(), 20);
								break;
							}
						case 2:
							{
								timeLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(cardTable.GetLevelGroupID(), 40);
								break;
							}
						case 3:
							{
								timeLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(cardTable.GetLevelGroupID(), 60);
								break;
							}
						case 4:
							{
								timeLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(cardTable.GetLevelGroupID(), 80);
								break;
							}
						default:
							{
								break;
							}
					}

					DataStatusComputer predictStatus = new DataStatusComputer();
					// Built from predictExp, so the LevelExp* fields describe the predicted state
					// and not the stored one.
					predictStatus.ParseLineData(predictExp, currentLevel, nextLevel);

					if (Arg1 != null)
					{
						switch (Arg1)
						{
							case "Level":
							{
								index = currentLevel.GetLevel();
								return index.ToString();
							}
							case "LevelExpToMaxLevelBeforeClassUp":
							{
								// Example: rarity 3, level-60 start exp 30000 and predictExp 25000
								// give "5000".
								return timeLevel == null ? null : (timeLevel.GetLevelStartExp() - predictExp).ToString();
							}
							case "LevelExpToMaxLevel":
							{
								return (lastLevel.GetLevelStartExp() - predictExp).ToString();
							}
							case "LevelExpStatus":
							{
								return predictStatus.GetStatus().ToString();
							}
							case "LevelExpFromStart":
							{
								return predictStatus.GetFromStart().ToString();
							}
							case "LevelExpToEnd":
							{
								return predictStatus.GetCurrentCage().ToString();
							}
							case "LevelExpRemained":
							{
								return predictStatus.GetRemained().ToString();
							}
							default:
							{
								return null;
							}
						}
					}

					return null;
				}
				case "CardTableData":
				{
					MST_Character_Card_TableLineData cardData = null;
					int cardId;

					// Arg2 here is a card master ID, not a held-card index; CardTableDataByCardUID
					// converts one into the other.
					if (!int.TryParse(Arg2, out cardId))
					{
						return Error_IntParamterFailed();
					}

					cardData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(cardId);

					if (cardData == null)
					{
						return Error_DataParseFailedByIntParamter(cardId);
					}

					if (Arg1 != null)
					{
						switch (Arg1)
						{
							case "Status":
							{
								// cardId is reused to hold the status before it is formatted.
								cardId = cardData.GetStatus();
								return cardId.ToString();
							}
							case "CharaID":
							{
								return cardData.GetCharaID().ToString();
							}
							case "CardName":
							{
								return cardData.GetCardName().ToString();
							}
							case "Rarity":
							{
								return cardData.GetRarity().ToString();
							}
							case "Element":
							{
								return cardData.GetElement().ToString();
							}
							case "LevelGroupID":
							{
								return cardData.GetLevelGroupID().ToString();
							}
							case "CVLessonGroupID":
							{
								return cardData.GetCVLessonGroupID().ToString();
							}
							case "RetakeTypeCode":
							{
								return cardData.GetRetakeTypeCode().ToString();
							}
							case "LeaderSkillName":
							{
								return cardData.GetLeaderSkillName().ToString();
							}
							case "LeaderSkillTypeCode":
							{
								return cardData.GetLeaderSkillTypeCode().ToString();
							}
							case "LeaderSkillTypeParam1":
							{
								return cardData.GetLeaderSkillTypeParam1().ToString();
							}
							case "LeaderSkillTypeParam2":
							{
								return cardData.GetLeaderSkillTypeParam2().ToString();
							}
							case "LeaderSkillTypeParam3":
							{
								return cardData.GetLeaderSkillTypeParam3().ToString();
							}
							case "LeaderSkillDescription":
							{
								return cardData.GetLeaderSkillDescription().ToString();
							}
							case "SkillName":
							{
								return cardData.GetSkillName().ToString();
							}
							case "SkillTypeCode":
							{
								return cardData.GetSkillTypeCode().ToString();
							}
							case "SkillTypeParam1":
							{
								return cardData.GetSkillTypeParam1().ToString();
							}
							case "SkillDescription":
							{
								return cardData.GetSkillDescription().ToString();
							}
							case "SkillLevelGroupID":
							{
								return cardData.GetSkillLevelGroupID().ToString();
							}
							case "Param1BaseDefault":
							{
								return cardData.GetParam1BaseDefault().ToString();
							}
							case "Param2BaseDefault":
							{
								return cardData.GetParam2BaseDefault().ToString();
							}
							case "Param3BaseDefault":
							{
								return cardData.GetParam3BaseDefault().ToString();
							}
							case "Param1BaseMax":
							{
								return cardData.GetParam1BaseMax().ToString();
							}
							case "Param2BaseMax":
							{
								return cardData.GetParam2BaseMax().ToString();
							}
							case "Param3BaseMax":
							{
								return cardData.GetParam3BaseMax().ToString();
							}
							case "Param1PlusMax":
							{
								return cardData.GetParam1PlusMax().ToString();
							}
							case "Param2PlusMax":
							{
								return cardData.GetParam2PlusMax().ToString();
							}
							case "Param3PlusMax":
							{
								return cardData.GetParam3PlusMax().ToString();
							}
							case "Param1CVLessonMax":
							{
								return cardData.GetParam1CVLessonMax().ToString();
							}
							case "Param2CVLessonMax":
							{
								return cardData.GetParam2CVLessonMax().ToString();
							}
							case "Param3CVLessonMax":
							{
								return cardData.GetParam3CVLessonMax().ToString();
							}
							case "FeverRaiseDefault":
							{
								return cardData.GetFeverRaiseDefault().ToString();
							}
							case "FeverRaiseMax":
							{
								return cardData.GetFeverRaiseMax().ToString();
							}
							case "LuckyValueDefault":
							{
								return cardData.GetLuckyValueDefault().ToString();
							}
							case "LuckyValueMax":
							{
								return cardData.GetLuckyValueMax().ToString();
							}
							default:
							{
								// An unknown field breaks out of the switch and reaches the null
								// return below.
								break;
							}
						}
					}
					
					return null;
				}
				case "CardTableDataByCardUID":
				{
					V2Data.CardData card;
					int cardId;

					if (!int.TryParse(Arg2, out cardId))
					{
						return Error_IntParamterFailed();
					}

					// Arg2 is a held-card index here; the card it resolves to supplies the master
					// ID.
					card = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(cardId);

					if (card == null)
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					// The type code is switched before re-entering Take so that the recursive call
					// runs the CardTableData branch; the new code stays set after this returns.
					SetTypeCode("CardTableData");

					// Only Arg1 and the card ID are forwarded; Arg3 to Arg5 become null, which
					// CardTableData does not read anyway.
					return Take(Arg1, card.GetCardID().ToString(), null, null, null);
				}
				case "CardLevelTableData":
				{
					MST_Level_TableLineData level;
					int aId, aLevel;

					// Arg2 is the level group ID and Arg3 the level number within that group; both
					// must parse before the lookup.
					if (!int.TryParse(Arg2, out aId))
					{
						return Error_IntParamterFailed();
					}
					if (!int.TryParse(Arg3, out aLevel))
					{
						return Error_IntParamterFailed();
					}

					level = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCardLevelDataByGroupIDAndLevel(aId, aLevel);

					if (level == null)
					{
						// Both parameters are reported, but only the result for the level number
						// is returned.
						Error_DataParseFailedByIntParamter(aId);
						return Error_DataParseFailedByIntParamter(aLevel);
					}

					switch (Arg1)
					{
						case "Status":
						{
							var value = level.GetStatus();
							return value.ToString();
						}
						case "LevelStartExp":
						{
							var value = level.GetLevelStartExp();
							return value.ToString();
						}
						case "ExpToNextRank":
						{
							// The next rank is the row whose weighted ID is one higher; its start
							// exp minus this level's start exp is the gap, e.g. 1500 minus 1000
							// gives "500".
							var nextLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCurrentCardLevelDataByWeightedID(level.GetWeightedID() + 1);
							// Without a row at the next weighted ID the answer is "0" rather than
							// null.
							return (nextLevel == null) ? "0" : (nextLevel.GetLevelStartExp() - level.GetLevelStartExp()).ToString();
						}
						default:
						{
							return null;
						}
					}
				}
				// Same fields as CardLevelTableData, but the level row is found from a held card's
				// level group and current exp instead of an explicit group and level.
				case "CardLevelTableDataByCardUID":
				{
					V2Data.CardData card;
					MST_Character_Card_TableLineData cardData = null;
					MST_Level_TableLineData level;
					int aCardId;

					if (!int.TryParse(Arg2, out aCardId))
					{
						return Error_IntParamterFailed();
					}

					card = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(aCardId);
					if (card == null)
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					cardData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(card.GetCardID());
					if (cardData == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(card.GetCardID());
					}

					level = null;

					// The empty-table check comes first so that an unloaded level table is
					// reported as a table error, not as a missing level for this card.
					if (SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.MST_Level_TableData.Count == 0)
					{
						return Error_CSVTable_Error();
					}

					level = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCurrentCardLevelDataByGroupAndExp(cardData.GetLevelGroupID(), card.GetExp());

					if (level == null)
					{
						return Error_EXP_CurrentLevelData_Loss_WithGroup(cardData.GetLevelGroupID(), card.GetExp());
					}

					switch (Arg1)
					{
						case "Status":
						{
							var value = level.GetStatus();
							return value.ToString();
						}
						case "LevelStartExp":
						{
							var value = level.GetLevelStartExp();
							return value.ToString();
						}
						case "ExpToNextRank":
						{
							var nextLevel = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CardLevels.GetCurrentCardLevelDataByWeightedID(level.GetWeightedID() + 1);
							return (nextLevel == null) ? "0" : (nextLevel.GetLevelStartExp() - level.GetLevelStartExp()).ToString();
						}
						default:
						{
							return null;
						}
					}
				}
				case "CharaTableData":
				{
					MST_Character_TableLineData chara = null;
					int charaId;

					// The character ID is in Arg3; Arg2 is kept for positions in the list-valued
					// fields and Arg4 for the compatibility stage.
					if (!int.TryParse(Arg3, out charaId))
					{
						return Error_IntParamterFailed();
					}

					chara = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Characters.GetCharacterDataByID(charaId);

					if (chara == null)
					{
						return Error_DataParseFailedByIntParamter(charaId);
					}

					if (Arg1 != null)
					{
						switch (Arg1)
						{
							case "Status":
							{
								// charaId is reused for the status and later for list positions,
								// so after this point it no longer holds the character ID.
								charaId = chara.GetStatus();
								return charaId.ToString();
							}
							case "CharacterName":
							{
								return chara.GetCharacterName().ToString();
							}
							case "GroupCode":
							{
								var value = chara.GetGroupCode();
								return value.ToString();
							}
							case "GradeCode":
							{
								var value = chara.GetGradeCode();
								return value.ToString();
							}
							case "ClubCode":
							{
								var value = chara.GetClubCode();
								return value.ToString();
							}
							case "FavoriteItemIDCount":
							{
								var value = chara.GetFavoriteItemIDsCount();
								return value.ToString();
							}
							case "FavoriteItemID":
							{
								// Each ...ID field reads Arg2 as a zero-or-greater position
								// expected below the matching ...Count value; a missing entry
								// reports the position.
								if (!int.TryParse(Arg2, out charaId))
								{
									return Error_IntParamterFailed();
								}
								// The getter is called twice, once for the null test and once for
								// the value.
								return (chara.GetFavoriteItemIDByPos(charaId) == null) ? Error_DataParseFailedByIntParamter(charaId) : chara.GetFavoriteItemIDByPos(charaId).ToString();
							}
							case "UpCharaIDCount":
							{
								var value = chara.GetUpCharaIDsCount();
								return value.ToString();
							}
							case "UpCharaID":
							{
								if (!int.TryParse(Arg2, out charaId))
								{
									return Error_IntParamterFailed();
								}
								return (chara.GetUpCharaIDByPos(charaId) == null) ? Error_DataParseFailedByIntParamter(charaId) : chara.GetUpCharaIDByPos(charaId).ToString();
							}
							case "DownCharaIDCount":
							{
								var value = chara.GetDownCharaIDsCount();
								return value.ToString();
							}
							case "DownCharaID":
							{
								if (!int.TryParse(Arg2, out charaId))
								{
									return Error_IntParamterFailed();
								}
								return (chara.GetDownCharaIDByPos(charaId) == null) ? Error_DataParseFailedByIntParamter(charaId) : chara.GetDownCharaIDByPos(charaId).ToString();
							}
							case "FriendCharaIDCount":
							{
								var value = chara.GetFriendCharaIDsCount();
								return value.ToString();
							}
							case "FriendCharaID":
							{
								if (!int.TryParse(Arg2, out charaId))
								{
									return Error_IntParamterFailed();
								}
								return (chara.GetFriendCharaIDByPos(charaId) == null) ? Error_DataParseFailedByIntParamter(charaId) : chara.GetFriendCharaIDByPos(charaId).ToString();
							}
							case "UpG3StageIDCount":
							{
								var value = chara.GetUpG3StageIDsCount();
								return value.ToString();
							}
							case "UpG3StageID":
							{
								if (!int.TryParse(Arg2, out charaId))
								{
									return Error_IntParamterFailed();
								}
								return (chara.GetUpG3StageIDByPos(charaId) == null) ? Error_DataParseFailedByIntParamter(charaId) : chara.GetUpG3StageIDByPos(charaId).ToString();
							}
							case "DownG3StageIDCount":
							{
								var value = chara.GetDownG3StageIDsCount();
								return value.ToString();
							}
							case "DownG3StageID":
							{
								if (!int.TryParse(Arg2, out charaId))
								{
									return Error_IntParamterFailed();
								}
								return (chara.GetDownG3StageIDByPos(charaId) == null) ? Error_DataParseFailedByIntParamter(charaId) : chara.GetDownG3StageIDByPos(charaId).ToString();
							}
							case "SDCharaDirection":
							{
								var value = chara.GetSDCharaDirection();
								return value.ToString();
							}
							case "AnimationType":
							{
								var value = chara.GetAnimationType();
								return value.ToString();
							}
							case "BirthMonth":
							{
								var value = chara.GetBirthMonth();
								return value.ToString();
							}
							case "BirthDay":
							{
								var value = chara.GetBirthDay();
								return value.ToString();
							}
							case "Height":
							{
								var value = chara.GetHeight();
								return value.ToString();
							}
							case "ReOrderedCharaID":
							{
								// The value comes from Constant_Table, keyed by this row's own
								// character ID rather than the parsed Arg3.
								var value = Constant_Table.GetReOrderedCharaID(chara.GetCharacterID());
								return value.ToString();
							}
							case "CharaCompatibilityOnStage":
							{
								// Arg4 is the stage ID passed to GetG3StageCompatibility.
								if (!int.TryParse(Arg4, out charaId))
								{
									return Error_IntParamterFailed();
								}
								var value = chara.GetG3StageCompatibility(charaId);
								return value.ToString();
							}
							default:
							{
								break;
							}
						}
					}	

					return null;
				}
				case "CharaTableDataByCardUID":
				{
					V2Data.CardData card = null;
					int cardId;

					// Arg3 is a held-card index here, matching the slot CharaTableData reads its
					// character ID from.
					if (!int.TryParse(Arg3, out cardId))
					{
						return Error_IntParamterFailed();
					}

					card = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(cardId);

					if (card == null)
					{
						return Error_DataParseFailedByArg(Arg3);
					}

					MST_Character_Card_TableLineData cardData = null;
					cardData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(card.GetCardID());

					if (cardData == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(card.GetCardID());
					}

					// Switches the dispatch code so the recursive call runs CharaTableData; the
					// code stays changed after the call.
					SetTypeCode("CharaTableData");

					// Arguments are passed through in place except Arg3, which is swapped from the
					// card index to the card's character ID, so Arg2 positions and the Arg4 stage
					// still work.
					return Take(Arg1, Arg2, cardData.GetCharaID().ToString(), Arg4, Arg5);
				}
				case "SkillLevelTableData":
				{
					MST_Skill_Level_TableLineData skillData = null;
					int groupIdindex, levelIndex;

					// Arg2 is the skill level group and Arg3 the number within it, passed to
					// GetDataByGroupIDAndNo.
					if (!int.TryParse(Arg2, out groupIdindex))
					{
						return Error_IntParamterFailed();
					}

					if (!int.TryParse(Arg3, out levelIndex))
					{
						return Error_IntParamterFailed();
					}

					skillData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Skill_Levels.GetDataByGroupIDAndNo(groupIdindex, levelIndex);

					if (skillData == null)
					{
						// Both values are reported; the group ID's result is the one returned.
						Error_DataParseFailedByIntParamter(levelIndex);
						return Error_DataParseFailedByIntParamter(groupIdindex);
					}

					switch (Arg1)
					{
						case "ID":
						{
							return skillData.GetID().ToString();
						}
						case "GroupID":
						{
							return skillData.GetGroupID().ToString();
						}
						case "No":
						{
							return skillData.GetNo().ToString();
						}
						case "Status":
						{
							return skillData.GetStatus().ToString();
						}
						case "EffectValue":
						{
							return skillData.GetEffectValue().ToString();
						}
						default:
						{
							return null;
						}
					}
				}
				case "SkillLevelTableDataByCardUID":
				{
					V2Data.CardData card;
					int cardId;

					if (!int.TryParse(Arg2, out cardId))
					{
						return Error_IntParamterFailed();
					}

					card = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(cardId);

					if (card == null)
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					MST_Character_Card_TableLineData cardData = null;
					cardData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(card.GetCardID());

					if (cardData == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(card.GetCardID());
					}

					SetTypeCode("SkillLevelTableData");

					// The group comes from the card's master row and the number from the card's
					// own skill level, e.g. group 300 at skill level 4 looks up group 300, number
					// 4; Arg3 and Arg4 are not forwarded.
					return Take(Arg1, cardData.GetSkillLevelGroupID().ToString(), card.GetSkillLevel().ToString(), null, Arg5);
				}
				case "PartyBasicInfo":
				{
					// Arg2 is the party type and is required before any field is looked up.
					if (string.IsNullOrEmpty(Arg2))
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					switch (Arg1)
					{
						case "PartyCount":
						{
							// Returned as given by the manager; no conversion is done here.
							return SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetPartyCountByType(Arg2);
						}
						default:
						{
							break;
						}
					}
					return null;
				}
				case "PartyStatusInfo":
				{
					V2Data.PartyData partyData = null;
					int partyDataIndex;

					// Arg3 is the party number within the type given by Arg2; Arg4 is read only by
					// the fields that need a slot, a position or an episode.
					if (!int.TryParse(Arg3, out partyDataIndex))
					{
						return Error_IntParamterFailed();
					}

					if (string.IsNullOrEmpty(Arg2))
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					partyData = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetPartyByNo(partyDataIndex, Arg2);

					if (partyData == null)
					{
						Error_DataParseFailedByArg(Arg2);
						// Both the type and the number are reported, and the number's result is
						// returned.
						return Error_DataParseFailedByIntParamter(partyDataIndex);
					}

					switch (Arg1)
					{
						case "TypeCode":
						{
							// partyDataIndex is reused for the type code, since the party has
							// already been fetched.
							partyDataIndex = partyData.GetTypeCode();
							return partyDataIndex.ToString();
						}
						case "No":
						{
							return partyData.GetNo().ToString();
						}
						case "Name":
						{
							return partyData.GetName().ToString();
						}
						case "MemberCardUID":
						{
							if (!int.TryParse(Arg4, out partyDataIndex))
							{
								return Error_IntParamterFailed();
							}
							// A card ID of zero or below in that slot gives null rather than "0".
							return (partyData.GetCardID(partyDataIndex) > 0) ? partyData.GetCardID(partyDataIndex).ToString() : null;
						}
						case "SubCardUIDCount":
						{
							return partyData.GetSubCardUIDsCount().ToString();
						}
						case "SubCardUID":
						{
							if (!int.TryParse(Arg4, out partyDataIndex))
							{
								return Error_IntParamterFailed();
							}
							return (partyData.GetSubCardUIDByPos(partyDataIndex) == null) ? Error_DataParseFailedByIntParamter(partyDataIndex) : partyData.GetSubCardUIDByPos(partyDataIndex).ToString();
						}
						case "OriginalTotalParam":
						{
							int totalParam = 0;
							V2Data.CardData p = null;
							// Adds the three Prac values of every main card the cached Manager can
							// resolve; slots it cannot resolve add nothing. Example: cards with
							// 10/20/30 and 5/5/5 give "75".
							for (int i = 0; i < partyData.GetCardsCount(); i++)
							{
								int val = partyData.GetCardID(i);
								p = Manager.GetCard(val);
								if (p != null)
								{
									totalParam += p.GetParam1Prac();
									totalParam += p.GetParam2Prac();
									totalParam += p.GetParam3Prac();
								}
							}
							return totalParam.ToString();
						}
						case "AuditionTotalParam":
						{
							int totalParam = 0;
							MST_Episode_TableLineData ep = null;
							V2Data.CardData p = null;
							MST_Character_Card_TableLineData cardData = null;
							MST_Character_TableLineData charaData = null;
							// Arg4 is an episode ID, and that episode's group code decides which
							// main members get the bonus.
							if (!int.TryParse(Arg4, out partyDataIndex))
							{
								return Error_IntParamterFailed();
							}
							ep = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Episodes.GetEpisodeDataByEpisodeID(partyDataIndex);
							if (ep == null)
							{
								return Error_DataParseFailedByIntParamter(partyDataIndex);
							}
							for (int i = 0; i < partyData.GetCardsCount(); i++)
							{
								int val = partyData.GetCardID(i);
								p = Manager.GetCard(val);
								if (p != null)
								{
									cardData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(p.GetCardID());
									// A held card with no master row or no character row aborts
									// the whole total and returns the table error instead of a
									// partial sum.
									if (cardData == null)
									{
										return Error_CSVTable_Error_WithIntegerParam(p.GetCardID());
									}
									charaData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Characters.GetCharacterDataByID(cardData.GetCharaID());
									if (charaData == null)
									{
										return Error_CSVTable_Error_WithIntegerParam(cardData.GetCharaID());
									}
									if (charaData.GetGroupCode() == ep.GetGroupCode()) // MULTIPLIER_AUDITION_GROUP_MEMBER
									{
										// Members of the episode's group count at 1.2 times their
										// Prac sum, cut to an integer, e.g. 10+20+30 = 60 gives 72
										// where a non-member gives 60.
										totalParam += (int)((p.GetParam1Prac() + p.GetParam2Prac() + p.GetParam3Prac()) * 1.2f);
									}
									else
									{
										totalParam += p.GetParam1Prac();
										totalParam += p.GetParam2Prac();
										totalParam += p.GetParam3Prac();
									}
								}
							}
							for (int i = 0; i < partyData.GetSubCardUIDsCount(); i++)
							{
								// Sub card UIDs are stored as strings and parsed with int.Parse,
								// so unlike the TryParse calls elsewhere a non-numeric entry
								// throws.
								int val = int.Parse(partyData.GetSubCardUIDByPos(i));
								p = Manager.GetCard(val);
								if (p != null)
								{
									// Each sub card adds 0.3 of its Prac sum, cut per card, e.g. a
									// sum of 60 adds 18 and a sum of 7 adds 2.
									totalParam += (int)((p.GetParam1Prac() + p.GetParam2Prac() + p.GetParam3Prac()) * 0.3f); // MULTIPLIER_AUDITION_SUB_MEMBER
								}
							}

							// Main cards with 60 (in group) and 45 (not in group) plus one sub
							// card with 60 give 72 + 45 + 18 = "135".
							return totalParam.ToString();
						}
						default:
						{
							return null;
						}
					}
				}
				case "SharedCardInfo":
				{
					// The parsed Arg2 value is passed to GetHighestIntimacyByCardID on the cached
					// Manager.
					if (!int.TryParse(Arg2, out var charaId))
					{
						return Error_IntParamterFailed();
					}
					
					switch (Arg1)
					{
						case "HighestIntimacy":
						{
							return Manager.GetHighestIntimacyByCardID(charaId).ToString();
						}
						default:
						{
							return null;
						}
					}
				}
				case "CardGiftResultInfo":
				{
					// Both fields are read from the cached Manager, not from a single card, so
					// they need no card index.
					switch (Arg1)
					{
						case "OffrecoUpCount":
						{
							return Manager.GetOffrecoUpCount().ToString();
						}
						case "OffrecoUp":
						{
							// Arg2 is the entry number passed to GetOffrecoUp; a non-numeric value
							// gives the parse-failure result.
							if (!int.TryParse(Arg2, out int index))
							{
								return Error_IntParamterFailed();
							}
							return Manager.GetOffrecoUp(index).ToString();
						}
						default:
						{
							return null;
						}
					}
				}
				default:
				{
					break;
				}
			}

			// Reached only by an unknown TypeCode, since every matched case returns inside its own
			// block.
			return null;
		}
	}
}
