/*
 * Answers string queries about audition state and master-table rows. The caller names a query
 * group in TypeCode and passes up to five string arguments. Take switches on TypeCode and parses
 * numeric keys with int.TryParse. It then looks the record up in the AuditionDataManager cached at
 * construction or in other singleton managers fetched on each call, switches on a field-name
 * argument and returns the value as a string. Parse failures and missing records go through the
 * inherited Error_ helpers, and an unknown group or field yields null.
 */
using UnityEngine;
using Data;

namespace Data
{
	public class AuditionDataTake : BasicDataTake
	{
		/// <summary>
		/// Set by LinkData when the object is built; several branches below fetch the
		/// AuditionDataManager singleton again directly instead of reading this field.
		/// </summary>
		private AuditionDataManager	Manager;
		
		/// <summary>
		/// Linking here lets Take be used right after construction, but it needs the
		/// AuditionDataManager singleton to be reachable at that moment.
		/// </summary>
		public AuditionDataTake()
		{
			LinkData();
		}
		
		/// <summary>
		/// Public, so it can be called again to refresh Manager from the singleton; each call
		/// simply overwrites the field.
		/// </summary>
		public void LinkData()
		{
			Manager = fentaNor.SingletonMonoBehaviour<AuditionDataManager>.Instance.GetSelf();
		}
		
		/// <summary>
		/// Reads TypeCode but never sets it, so the caller must set it first. Argument order
		/// depends on the group: rival and match groups put the numeric index in Arg1, while most
		/// master-table groups put the field name in Arg1 and the key in Arg2 (and Arg3). Returns
		/// null for an unknown group or field, for a query that only updates state, and when a
		/// record has no link list.
		/// </summary>
		public override string Take
			(
				string	Arg1 = null,
				string	Arg2 = null,
				string	Arg3 = null,
				string	Arg4 = null,
				string	Arg5 = null
			)
		{
			// Shared scratch integers: each first holds a parsed key and is then reused for the
			// field value being returned.
			int				work;
			int				worki;

			switch( TypeCode )
			{
				// Only the league-closed flag is exposed here; any other Arg1 returns null at
				// once.
				case "AuditionReadyBasicInfo":
					switch( Arg1 )
					{
						case "FlagLeagueClosed":
							work = Manager.GetFlagLeagueClosed();
							return work.ToString();
						default:
							return null;
					}

				case "AuditionReadyRivalInfo":
					// Locals declared in one switch section are in scope for the whole switch
					// block. That is why later sections use distinct names such as RivalData2,
					// RivalData3, Params2 and worki3.
					RivalData		RivalData = null;
					RivalCardData	RivalCardData = null;
					// Arg1 is the rival number; a null or non-numeric Arg1 fails TryParse and
					// returns the parse error before any lookup.
					if( int.TryParse( Arg1, out work ) == false )
					{	return Error_IntParamterFailed();	}
					RivalData = Manager.GetRivalByNo( work );
					if( RivalData == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					// Arg2 picks the rival field; unmatched names break out to the final return
					// null.
					switch( Arg2 )
					{
						case "RivalUserName":
							return RivalData.GetRivalUserName();

						case "RivalUserRank":
							work = RivalData.GetRivalUserRank();
							return work.ToString();

						case "RivalLeagueClass":
							work = RivalData.GetRivalLeagueClass();
							return work.ToString();

						case "CardInfo":
							// Arg3 is the card number within this rival, and Arg4 names the card
							// field; an unknown Arg4 breaks out to null.
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							RivalCardData = RivalData.GetRivalCardInfoByNo( worki );
							if( RivalCardData == null )
							{	return Error_DataParseFailedByIntParamter( worki );	}
							switch( Arg4 )
							{
								case "CardID":
									work = RivalCardData.GetCardID();
									return work.ToString();

								case "SkillLevel":
									work = RivalCardData.GetSkillLevel();
									return work.ToString();

								case "Param1Prac":
									work = RivalCardData.GetParam1Prac();
									return work.ToString();

								case "Param2Prac":
									work = RivalCardData.GetParam2Prac();
									return work.ToString();

								case "Param3Prac":
									work = RivalCardData.GetParam3Prac();
									return work.ToString();

								case "CVLessonCount":
									work = RivalCardData.GetCVLessonCount();
									return work.ToString();

								default:
									break;
							}

							break;

						// Adds all three practice params over every card the rival holds. For
						// example, cards (10,20,30) and (5,5,5) give "75", and a rival with no
						// cards gives "0". The total is accumulated in a plain int.
						case "RivalTotalParam":
							work = 0;
							foreach( RivalCardData rcd in RivalData.Cards.Values )
							{
								work += rcd.GetParam1Prac();
								work += rcd.GetParam2Prac();
								work += rcd.GetParam3Prac();
							}
							return work.ToString();

						default:
							break;
					}

					break;

				case "G2LeagueTableData":
					MST_G2_League_TableLineData	G2LeagueTableLineData = null;
					// The key comes second here: Arg1 names the field and Arg2 is the league ID
					// looked up in the master league table.
					if( int.TryParse( Arg2, out work ) == false )
					{	return Error_IntParamterFailed();
					}
					// Master tables live on the TotalDataManager singleton, which is fetched on
					// each call rather than cached.
					G2LeagueTableLineData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2Leagues.GetG2LeagueDataByID( work );
					if( G2LeagueTableLineData == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					switch( Arg1 )
					{
						case "Status":
							worki = G2LeagueTableLineData.GetStatus();
							return worki.ToString();

						case "OpenedTime":
							return G2LeagueTableLineData.GetOpenedTime();

						case "ClosedTime":
							return G2LeagueTableLineData.GetClosedTime();

						case "LeagueName":
							return G2LeagueTableLineData.GetLeagueName();

						case "ClassGroupID":
							worki = G2LeagueTableLineData.GetClassGroupID();
							return worki.ToString();

						case "LastLeagueID":
							worki = G2LeagueTableLineData.GetLastLeagueID();
							return worki.ToString();

						default:
							break;
					}

					break;

				case "G2LeagueClassTableData":
					MST_G2_League_Class_TableLineData	G2LeagueClassTableLineData = null;
					// Class rows are keyed by two integers: the class group ID from Arg2 and the
					// class from Arg3, both of which must parse before the lookup.
					if( int.TryParse( Arg2, out work ) == false )
					{	return Error_IntParamterFailed();
					}
					if( int.TryParse( Arg3, out worki ) == false )
					{	return Error_IntParamterFailed();
					}
					G2LeagueClassTableLineData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.GetClassDataByGroupIDAndClass( work, worki );
					if( G2LeagueClassTableLineData == null )
					{
						// The error helper is called with the class key first and then with the
						// group key, and the second call's result is what is returned.
						Error_DataParseFailedByIntParamter( worki );
						return Error_DataParseFailedByIntParamter( work );
					}
					switch( Arg1 )
					{
						case "ClassGroupID":
							work = G2LeagueClassTableLineData.GetClassGroupID();
							return work.ToString();

						case "Class":
							work = G2LeagueClassTableLineData.GetClass();
							return work.ToString();

						case "Status":
							work = G2LeagueClassTableLineData.GetStatus();
							return work.ToString();

						case "ClassStartPoint":
							work = G2LeagueClassTableLineData.GetClassStartPoint();
							return work.ToString();

						case "ClassUpRewardID":
							work = G2LeagueClassTableLineData.GetClassUpRewardID();
							return work.ToString();

						case "LastClassRewardID":
							work = G2LeagueClassTableLineData.GetLastClassRewardID();
							return work.ToString();

						default:
							break;
					}

					break;

				case "G2CPTableData":
					MST_G2_CP_TableLineData	G2CPTableLineData = null;
					if( int.TryParse( Arg2, out work ) == false )
					{	return Error_IntParamterFailed();	}
					if( int.TryParse( Arg3, out worki ) == false )
					{	return Error_IntParamterFailed();	}
					// Arg2 and Arg3 are the group ID and number for the check-point table lookup;
					// a missing row goes through the error helper for both, returning the group
					// key's result.
					G2CPTableLineData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2CP.GetG2LuckyDataByGroupIDAndNo( work, worki );
					if( G2CPTableLineData == null )
					{
						Error_DataParseFailedByIntParamter( worki );
						return Error_DataParseFailedByIntParamter( work );
					}
					switch( Arg1 )
					{
						case "Status":
							work = G2CPTableLineData.GetStatus();
							return work.ToString();

						case "ParamCode":
							work = G2CPTableLineData.GetParamCode();
							return work.ToString();

						case "CPRateTypeCode":
							work = G2CPTableLineData.GetCPRateTypeCode();
							return work.ToString();

						case "AppearanceRate":
							work = G2CPTableLineData.GetAppearanceRate();
							return work.ToString();

						default:
							break;
					}

					break;

				case "CharacterLinkTableData":
					MST_Character_Link_TableLineData	CharacterLinkTableLineData = null;
					if( int.TryParse( Arg2, out work ) == false )
					{	return Error_IntParamterFailed();	}
					// Arg2 is the ID of the character-link row; Arg1 names the field.
					CharacterLinkTableLineData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Character_Links.GetDataByID( work );
					if( CharacterLinkTableLineData == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					switch( Arg1 )
					{
						case "Status":
							work = CharacterLinkTableLineData.GetStatus();
							return work.ToString();

						case "LinkSkillName":
							return CharacterLinkTableLineData.GetLinkSkillName();

						case "ParamCode":
							work = CharacterLinkTableLineData.GetParamCode();
							return work.ToString();

						case "EffectValue":
							work = CharacterLinkTableLineData.GetEffectValue();
							return work.ToString();

						case "CharaCount":
							work = CharacterLinkTableLineData.GetCharaCount();
							return work.ToString();

						case "CharaID":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							// Arg3 is a position within the link row, and the character ID for it
							// is returned exactly as GetCharaIDByPos gives it.
							worki = CharacterLinkTableLineData.GetCharaIDByPos( worki );
							return worki.ToString();

						default:
							break;
					}

					break;

				case "PartyLinkInfo":
					V2Data.PartyData PartyData = null;
					if( int.TryParse( Arg2, out work ) == false )
					{	return Error_IntParamterFailed();	}
					// Arg2 is the audition party number, resolved through the member data
					// singleton.
					PartyData = fentaNor.SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetAuditionParty( work );
					if( PartyData == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					// LinkIDs is filled lazily: if the party has none yet they are computed once.
					// If the list is still null after that, the query returns null rather than an
					// error.
					if( PartyData.LinkIDs == null )
					{	PartyData.UpdateLinkID();	}
					if( PartyData.LinkIDs == null )
					{	return null;	}
					switch( Arg1 )
					{
						// Update recomputes the link IDs as a side effect and then breaks, so the
						// caller gets null back. Any Arg1 not listed also ends in null, since this
						// switch has no default.
						case "Update":
							PartyData.UpdateLinkID();
							break;

						case "LinkSkillCount":
							work = PartyData.GetLinkIDCount();
							return work.ToString();

						case "LinkID":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							worki = PartyData.GetLinkID( worki );
							return worki.ToString();
					}

					break;

				case "RivalLinkInfo":
					RivalData RivalData2 = null;
					if( int.TryParse( Arg2, out work ) == false )
					{	return Error_IntParamterFailed();	}
					// Reads the AuditionDataManager singleton directly rather than the cached
					// Manager field.
					RivalData2 = fentaNor.SingletonMonoBehaviour<AuditionDataManager>.Instance.GetRivalByNo( work );
					if( RivalData2 == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					// Same lazy fill, refresh and null rules as PartyLinkInfo, applied to the
					// rival's link list.
					if( RivalData2.LinkIDs == null )
					{	RivalData2.UpdateLinkID();	}
					if( RivalData2.LinkIDs == null )
					{	return null;	}
					switch( Arg1 )
					{
						case "Update":
							RivalData2.UpdateLinkID();
							break;

						case "LinkSkillCount":
							work = RivalData2.GetLinkIDCount();
							return work.ToString();

						case "LinkID":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							worki = RivalData2.GetLinkID( worki );
							return worki.ToString();
					}

					break;

				// Returns the league, episode, party and rival numbers the manager currently holds
				// as its settings.
				case "AuditionSettingInfo":
					switch( Arg1 )
					{
						case "LeagueIDSetting":
							work = Manager.GetLeagueIDSetting();
							return work.ToString();

						case "EpisodeIDSetting":
							work = Manager.GetEpisodeIDSetting();
							return work.ToString();

						case "PartyNoSetting":
							work = Manager.GetPartyNoSetting();
							return work.ToString();

						case "RivalNoSetting":
							work = Manager.GetRivalNoSetting();
							return work.ToString();

						default:
							break;
					}

					break;

				case "AuditionStartInfo":
					switch( Arg1 )
					{
						case "FlagLeagueClosed":
							work = Manager.GetFlagLeagueClosed();
							return work.ToString();

						case "FlagNoStamina":
							work = Manager.GetFlagNoStamina();
							return work.ToString();

						default:
							break;
					}

					break;

				case "AuditionSubPartyBonusInfo":
					Params	Params = null;
					// Starts at -1 and is overwritten by TryParse on Arg3. Because switch sections
					// share one scope, the MyParam_Friendship query reuses this variable.
					int		worki2 = -1;
					// Arg1 picks whose sub-party bonus to read and Arg2 its index; any other Arg1
					// returns null before Arg2 is parsed, which also keeps work assigned on every
					// path that reaches the null check.
					switch( Arg1 )
					{
						case "MyParams":
							if( int.TryParse( Arg2, out work ) == false )
							{	return Error_IntParamterFailed();	}
							Params = Manager.GetMySubParams( work );
							break;

						case "RivalParams":
							if( int.TryParse( Arg2, out work ) == false )
							{	return Error_IntParamterFailed();	}
							Params = Manager.GetRivalSubParams( work );
							break;

						default:
							return null;
					}
					// When the manager has no params for that index, the index parsed from Arg2 is
					// what gets reported.
					if( Params == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					if( int.TryParse( Arg3, out worki2 ) == false )
					{	return Error_IntParamterFailed();	}
					// Arg3 selects param 1, 2 or 3; any other number breaks out to null.
					switch( worki2 )
					{
						case 1:
							work = Params.GetParam1();
							return work.ToString();

						case 2:
							work = Params.GetParam2();
							return work.ToString();

						case 3:
							work = Params.GetParam3();
							return work.ToString();

						default:
							break;
					}

					break;

				// Same argument layout and rules as the sub-party bonus query, reading the
				// link-skill bonus params instead.
				case "AuditionLinkBonusInfo":
					Params		Params2 = null;
					int			worki3 = -1;
					switch( Arg1 )
					{
						case "MyParams":
							if( int.TryParse( Arg2, out work ) == false )
							{	return Error_IntParamterFailed();	}
							Params2 = Manager.GetMyLinkParams( work );
							break;

						case "RivalParams":
							if( int.TryParse( Arg2, out work ) == false )
							{	return Error_IntParamterFailed();	}
							Params2 = Manager.GetRivalLinkParams( work );
							break;

						default:
							return null;
					}
					if( Params2 == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					if( int.TryParse( Arg3, out worki3 ) == false )
					{	return Error_IntParamterFailed();	}
					switch( worki3 )
					{
						case 1:
							work = Params2.GetParam1();
							return work.ToString();

						case 2:
							work = Params2.GetParam2();
							return work.ToString();

						case 3:
							work = Params2.GetParam3();
							return work.ToString();

						default:
							break;
					}

					break;

				case "AuditionLinkSkillInfo":
					switch( Arg1 )
					{
						case "MyLinkCount":
							work = Manager.GetMyLinkIDCount();
							return work.ToString();

						case "MyLinkID":
							if( int.TryParse( Arg2, out work ) == false )
							{	return Error_IntParamterFailed();	}
							// The manager already returns the link ID as a string, so it is passed
							// back without conversion.
							return Manager.GetMyLinkID( work );

						case "RivalLinkCount":
							work = Manager.GetRivalLinkIDCount();
							return work.ToString();

						case "RivalLinkID":
							if( int.TryParse( Arg2, out work ) == false )
							{	return Error_IntParamterFailed();	}
							return Manager.GetRivalLinkID( work );

						default:
							break;
					}

					break;

				case "AuditionMatchInfo":
					AuditionMatchData	AuditionMatchData = null;
					// Arg1 is the match index into the manager's match data and Arg2 the field;
					// field-specific arguments follow in Arg3 and Arg4.
					if( int.TryParse( Arg1, out work ) == false )
					{	return Error_IntParamterFailed();	}
					AuditionMatchData = Manager.GetMatchData( work );
					if( AuditionMatchData == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					switch( Arg2 )
					{
						case "MyUID":
							work = AuditionMatchData.GetMyUID();
							return work.ToString();

						case "MyCardID":
							work = AuditionMatchData.GetMyCardID();
							return work.ToString();

						case "MyCharaID":
							work = AuditionMatchData.GetMyCharaID();
							return work.ToString();

						case "RivalCardID":
							work = AuditionMatchData.GetRivalCardID();
							return work.ToString();

						case "RivalCharaID":
							work = AuditionMatchData.GetRivalCharaID();
							return work.ToString();

						case "MyParam_Basic":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							V2Data.CardData CardData = null;
							// The player's card is found in the member data by the match's MyUID.
							// Arg3 picks the practice param, and a number outside 1 to 3 returns
							// the lookup error rather than null.
							CardData = fentaNor.SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard( AuditionMatchData.GetMyUID() );
							if( CardData == null )
							{	return Error_DataParseFailedByIntParamter( AuditionMatchData.GetMyUID() );	}
							// Every branch of this inner switch returns, so the case needs no
							// break after it; a new branch that breaks would need one added.
							switch( worki )
							{
								case 1:
									work = CardData.GetParam1Prac();
									return work.ToString();

								case 2:
									work = CardData.GetParam2Prac();
									return work.ToString();

								case 3:
									work = CardData.GetParam3Prac();
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "RivalParam_Basic":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							RivalData RivalData3 = null;
							// The rival is the manager's current rival regardless of Arg1, and the
							// card number is the match index plus one. Match 0 reads rival card 1
							// and match 2 reads card 3. work still holds the match index here
							// because nothing since parsing Arg1 has overwritten it.
							RivalData3 = Manager.GetRivalByNo( Manager.GetCurrentRivalNo() );
							if( RivalData3 == null )
							{	return Error_DataParseFailedByIntParamter( Manager.GetCurrentRivalNo() );	}
							RivalCardData RivalCardData2 = null;
							RivalCardData2 = RivalData3.GetRivalCardInfoByNo( work + 1 );
							if( RivalCardData2 == null )
							{	return Error_DataParseFailedByIntParamter( (work + 1) );	}
							switch( worki )
							{
								case 1:
									work = RivalCardData2.GetParam1Prac();
									return work.ToString();

								case 2:
									work = RivalCardData2.GetParam2Prac();
									return work.ToString();

								case 3:
									work = RivalCardData2.GetParam3Prac();
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "MyUpDown":
							work = AuditionMatchData.GetMyUpDown();
							return work.ToString();

						case "RivalUpDown":
							work = AuditionMatchData.GetRivalUpDown();
							return work.ToString();

						case "CheckPointID":
							work = AuditionMatchData.GetCheckPointID();
							return work.ToString();

						case "CheckPointInfo":
							MST_G2_CP_TableLineData G2CPTableLineData2 = null;
							// Resolves the match's check-point ID to its row in the check-point
							// master table; Arg3 then names the field, and unknown names break out
							// to null.
							G2CPTableLineData2 = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2CP.GetG2CPDataByID( AuditionMatchData.GetCheckPointID() );
							if( G2CPTableLineData2 == null )
							{	return Error_DataParseFailedByIntParamter( AuditionMatchData.GetCheckPointID() );	}
							switch( Arg3 )
							{
								case "Status":
									work = G2CPTableLineData2.GetStatus();
									return work.ToString();

								case "ParamCode":
									work = G2CPTableLineData2.GetParamCode();
									return work.ToString();

								case "CPRateTypeCode":
									work = G2CPTableLineData2.GetCPRateTypeCode();
									return work.ToString();

								case "AppearanceRate":
									work = G2CPTableLineData2.GetAppearanceRate();
									return work.ToString();

								default:
									break;
							}

							break;

						// UD, CP and Skill params are read per match through separate getters for
						// each of the three params, so the same 1-to-3 selector on Arg3 repeats.
						// Out-of-range selectors return the lookup error.
						case "MyParam_UD":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							switch( worki )
							{
								case 1:
									work = AuditionMatchData.GetMyParam_UD_Param1();
									return work.ToString();

								case 2:
									work = AuditionMatchData.GetMyParam_UD_Param2();
									return work.ToString();

								case 3:
									work = AuditionMatchData.GetMyParam_UD_Param3();
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "RivalParam_UD":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							switch( worki )
							{
								case 1:
									work = AuditionMatchData.GetRivalParam_UD_Param1();
									return work.ToString();

								case 2:
									work = AuditionMatchData.GetRivalParam_UD_Param2();
									return work.ToString();

								case 3:
									work = AuditionMatchData.GetRivalParam_UD_Param3();
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "MyParam_CP":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							switch( worki )
							{
								case 1:
									work = AuditionMatchData.GetMyParam_CP_Param1();
									return work.ToString();

								case 2:
									work = AuditionMatchData.GetMyParam_CP_Param2();
									return work.ToString();

								case 3:
									work = AuditionMatchData.GetMyParam_CP_Param3();
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "RivalParam_CP":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							switch( worki )
							{
								case 1:
									work = AuditionMatchData.GetRivalParam_CP_Param1();
									return work.ToString();

								case 2:
									work = AuditionMatchData.GetRivalParam_CP_Param2();
									return work.ToString();

								case 3:
									work = AuditionMatchData.GetRivalParam_CP_Param3();
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "SkillMyCardID":
							work = AuditionMatchData.GetSkillMyCardID();
							return work.ToString();

						case "SkillMySkillLevel":
							work = AuditionMatchData.GetSkillMySkillLevel();
							return work.ToString();

						case "SkillRivalCardID":
							work = AuditionMatchData.GetSkillRivalCardID();
							return work.ToString();

						case "SkillRivalLevel":
							work = AuditionMatchData.GetSkillRivalLevel();
							return work.ToString();

						case "MyParam_Skill":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							switch( worki )
							{
								case 1:
									work = AuditionMatchData.GetMyParam_Skill_Param1();
									return work.ToString();

								case 2:
									work = AuditionMatchData.GetMyParam_Skill_Param2();
									return work.ToString();

								case 3:
									work = AuditionMatchData.GetMyParam_Skill_Param3();
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "RivalParam_Skill":
							if( int.TryParse( Arg3, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							switch( worki )
							{
								case 1:
									work = AuditionMatchData.GetRivalParam_Skill_Param1();
									return work.ToString();

								case 2:
									work = AuditionMatchData.GetRivalParam_Skill_Param2();
									return work.ToString();

								case 3:
									work = AuditionMatchData.GetRivalParam_Skill_Param3();
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "FriendshipCastCount":
							work = AuditionMatchData.GetFriendshipCastCount();
							return work.ToString();

						case "FriendshipCastCount2":
							work = AuditionMatchData.GetFriendshipCastCount2();
							return work.ToString();

						case "FriendshipCastUID":
							// Friendship queries take the cast index from Arg4, not Arg3; the UID
							// is returned as the string the match data holds.
							if( int.TryParse( Arg4, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							return AuditionMatchData.GetFriendshipCastUID( worki );

						case "MyParam_Friendship":
							if( int.TryParse( Arg4, out worki ) == false )
							{	return Error_IntParamterFailed();	}
							// A null UID means no cast at that index, so the index is rejected
							// before Arg3, the param number, is parsed into worki2.
							if( AuditionMatchData.GetFriendshipCastUID( worki ) == null )
							{	return Error_DataParseFailedByIntParamter( worki );	}
							if( int.TryParse( Arg3, out worki2 ) == false )
							{	return Error_IntParamterFailed();	}
							switch( worki2 )
							{
								case 1:
									work = AuditionMatchData.GetMyParam_Friendship_Param1( worki );
									return work.ToString();

								case 2:
									work = AuditionMatchData.GetMyParam_Friendship_Param2( worki );
									return work.ToString();

								case 3:
									work = AuditionMatchData.GetMyParam_Friendship_Param3( worki );
									return work.ToString();

								default:
									return Error_DataParseFailedByIntParamter( worki );
							}

						case "MatchEvalCode":
							work = AuditionMatchData.GetMatchEvalCode();
							return work.ToString();

						default:
							break;
					}

					break;

				// Results after an audition ends. Every inner branch returns, which is why this
				// section has no break.
				case "AuditionEndInfo":
					switch( Arg1 )
					{
						case "FlagUnplayable":
							work = Manager.GetFlagUnplayable();
							return work.ToString();

						case "LevelExpUp":
							return Manager.GetLevelExpUp().ToString();

						case "PlayerRankUpCount":
							work = Manager.GetPlayerRankUpCount();
							return work.ToString();

						case "PlayerRankUp":
							// Arg2 is parsed as the index handed to GetPlayerRankUp; the unit and
							// episode level-up queries below take their index the same way.
							if( int.TryParse( Arg2, out work ) == false )
							{
								return Error_IntParamterFailed();
							}
							return Manager.GetPlayerRankUp( work ).ToString();

						case "PlayerUnitRankUpCount":
							work = Manager.GetPlayerUnitRankUpCount();
							return work.ToString();

						case "PlayerUnitRankUp":
							if( int.TryParse( Arg2, out work ) == false )
							{
								return Error_IntParamterFailed();
							}
							return Manager.GetPlayerUnitRankUp( work ).ToString();

						case "PlayerUnitExpUp":
							work = Manager.GetUnitExpUp();
							return work.ToString();

						case "Money1Up":
							work = Manager.GetMoney1Up();
							return work.ToString();

						case "EpisodeLevelExpUp":
							work = Manager.GetEpisodeExpUp();
							return work.ToString();

						case "EpisodeLevelUpCount":
							work = Manager.GetEpisodeLevelUpCount();
							return work.ToString();

						case "EpisodeLevelUp":
							if( int.TryParse( Arg2, out work ) == false )
							{
								return Error_IntParamterFailed();
							}
							return Manager.GetEpisodeLevelUp( work ).ToString();

						case "OccurredFeverStatusCode":
							work = Manager.GetOccurredFeverStatusCode();
							return work.ToString();

						case "LeagueIDOld":
							work = Manager.GetLeagueIDOld();
							return work.ToString();

						case "LeaguePointOld":
							work = Manager.GetLeaguePointOld();
							return work.ToString();

						// Class details for the old league state: the league ID and point the
						// manager stores as old values drive every lookup below.
						case "OldClassInfo":
							MST_G2_League_TableLineData MST_G2_League_TableLineData = null;
							MST_G2_League_TableLineData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2Leagues.GetG2LeagueDataByID( Manager.GetLeagueIDOld() );
							if( MST_G2_League_TableLineData == null )
							{
								return Error_CSVTable_Error_WithIntegerParam( Manager.GetLeagueIDOld() );
							}

							MST_G2_League_Class_TableLineData	CurrentClassDataByClassGroupAndPoint;
							MST_G2_League_Class_TableLineData	NextClassDataByClassGroupAndPoint;
							MST_G2_League_Class_TableLineData	LastClassDataByClassGroupAndPoint;
							// An empty class table is reported as a table error before any class
							// lookup is tried.
							if( fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.MST_G2_League_Class_TableData.Count == 0 )
							{
								return Error_CSVTable_Error();
							}
							
							// Finds the class in this league's class group that the old point
							// falls into; without it, nothing below can be computed.
							CurrentClassDataByClassGroupAndPoint = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.GetCurrentClassDataByGroupAndPoint( MST_G2_League_TableLineData.GetClassGroupID(), Manager.GetLeaguePointOld() );
							if( CurrentClassDataByClassGroupAndPoint == null )
							{
								return Error_EXP_CurrentLevelData_Loss_WithGroup( MST_G2_League_TableLineData.GetClassGroupID(), Manager.GetLeaguePointOld() );
							}
							
							// The next class row goes into ParseLineData as returned, while the
							// last class in the group must exist because ClassPointToMaxClass uses
							// its start point.
							NextClassDataByClassGroupAndPoint = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.GetNextClassDataByGroupAndPoint( MST_G2_League_TableLineData.GetClassGroupID(), Manager.GetLeaguePointOld() );
							LastClassDataByClassGroupAndPoint = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.GetLastClassDataByGroup( MST_G2_League_TableLineData.GetClassGroupID() );
							if( LastClassDataByClassGroupAndPoint == null )
							{
								return Error_EXP_MAXLevelData_Loss();
							}
							
							// Built fresh on each call, it derives the status, from-start, to-end
							// and remaining values from the point and the current and next class
							// rows.
							DataStatusComputer DataStatusComputer = new DataStatusComputer();
							DataStatusComputer.ParseLineData( Manager.GetLeaguePointOld(), CurrentClassDataByClassGroupAndPoint, NextClassDataByClassGroupAndPoint );
							
							switch( Arg2 )
							{
								case "Class":
									return CurrentClassDataByClassGroupAndPoint.GetClass().ToString();

								case "ClassPointToMaxClass":
									// Points still needed to reach the group's top class. With a
									// last class starting at 1000 and an old point of 750 this
									// returns 250, and it becomes zero or negative once the point
									// reaches that start.
									return ( LastClassDataByClassGroupAndPoint.GetClassStartPoint() - Manager.GetLeaguePointOld() ).ToString();

								case "ClassPointStatus":
									return DataStatusComputer.GetStatus().ToString();

								case "ClassPointFromStart":
									return DataStatusComputer.GetFromStart().ToString();

								case "ClassPointToEnd":
									return DataStatusComputer.GetCurrentCage().ToString();

								case "ClassPointRemained":
									return DataStatusComputer.GetRemained().ToString();

								default:
									return null;
							}						
							
						// New values come from EtudeDataManager rather than from the old values
						// the audition manager stores.
						case "LeagueIDNew":
							return fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeagueID().ToString();

						case "LeaguePointNew":
							return fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeaguePoint().ToString();

						case "NewClassInfo":
							MST_G2_League_TableLineData MST_G2_League_TableLineData2 = null;
							// Repeats the OldClassInfo steps, reading the league ID and point from
							// EtudeDataManager each time they are used.
							MST_G2_League_TableLineData2 = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2Leagues.GetG2LeagueDataByID( fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeagueID() );
							if( MST_G2_League_TableLineData2 == null )
							{
								return Error_CSVTable_Error_WithIntegerParam( fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeagueID() );
							}
							
							MST_G2_League_Class_TableLineData	CurrentClassDataByClassGroupAndPoint2;
							MST_G2_League_Class_TableLineData	NextClassDataByClassGroupAndPoint2;
							MST_G2_League_Class_TableLineData	LastClassDataByClassGroupAndPoint2;
							if( fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.MST_G2_League_Class_TableData.Count == 0 )
							{
								return Error_CSVTable_Error();
							}
							
							CurrentClassDataByClassGroupAndPoint2 = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.GetCurrentClassDataByGroupAndPoint( MST_G2_League_TableLineData2.GetClassGroupID(), fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeaguePoint() );
							if( CurrentClassDataByClassGroupAndPoint2 == null )
							{
								return Error_EXP_CurrentLevelData_Loss_WithGroup( MST_G2_League_TableLineData2.GetClassGroupID(), fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeaguePoint() );
							}
							
							NextClassDataByClassGroupAndPoint2 = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.GetNextClassDataByGroupAndPoint( MST_G2_League_TableLineData2.GetClassGroupID(), fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeaguePoint() );
							LastClassDataByClassGroupAndPoint2 = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G2LeagueClass.GetLastClassDataByGroup( MST_G2_League_TableLineData2.GetClassGroupID() );
							if( LastClassDataByClassGroupAndPoint2 == null )
							{
								return Error_EXP_MAXLevelData_Loss();
							}
							
							DataStatusComputer DataStatusComputer2 = new DataStatusComputer();
							DataStatusComputer2.ParseLineData( fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeaguePoint(), CurrentClassDataByClassGroupAndPoint2, NextClassDataByClassGroupAndPoint2 );
							
							switch( Arg2 )
							{
								case "Class":
									return CurrentClassDataByClassGroupAndPoint2.GetClass().ToString();

								case "ClassPointToMaxClass":
									return ( LastClassDataByClassGroupAndPoint2.GetClassStartPoint() - fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeaguePoint() ).ToString();

								case "ClassPointStatus":
									return DataStatusComputer2.GetStatus().ToString();

								case "ClassPointFromStart":
									return DataStatusComputer2.GetFromStart().ToString();

								case "ClassPointToEnd":
									return DataStatusComputer2.GetCurrentCage().ToString();

								case "ClassPointRemained":
									return DataStatusComputer2.GetRemained().ToString();

								default:
									return null;
							}						
							
						case "EpisodeIDOld":
							// The old episode data can be absent; that case is reported through
							// the argument-name error rather than an integer one.
							if( Manager.EpisodeDataOld == null )
							{
								return Error_DataParseFailedByArg( "EpisodeDataOld" );
							}
							return Manager.EpisodeDataOld.GetEpisodeID().ToString();

						case "EpisodeIDNew":
							EtudeEpisode EtudeEpisode = null;
							// The final episode ID from the audition manager is resolved through
							// EtudeDataManager, so an ID is returned only if that episode exists
							// there.
							EtudeEpisode = fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance.GetEpisodeByEpisodeID( fentaNor.SingletonMonoBehaviour<AuditionDataManager>.Instance.GetFinalEpisodeID() );
							if( EtudeEpisode == null )
							{	return Error_DataParseFailedByIntParamter( fentaNor.SingletonMonoBehaviour<AuditionDataManager>.Instance.GetFinalEpisodeID() );	}
							return EtudeEpisode.GetEpisodeID().ToString();

						default:
							return null;

					}

				case "AuditionEndMatchInfo":
					AuditionMatchData AuditionMatchData2 = null;
					// Arg1 is the match index as in AuditionMatchInfo, and Arg2 the result field;
					// every branch returns, null for unknown names.
					if( int.TryParse( Arg1, out work ) == false )
					{
						return Error_IntParamterFailed();
					}
					AuditionMatchData2 = Manager.GetMatchData( work );
					if( AuditionMatchData2 == null )
					{	return Error_DataParseFailedByIntParamter( work );	}
					
					switch( Arg2 )
					{
						case "MatchEvalCode":
							worki = AuditionMatchData2.GetMatchEvalCode();
							return worki.ToString();

						case "LeaguePointUp":
							return AuditionMatchData2.GetLeaguePointUp().ToString();

						case "LeagueClassUpCount":
							return AuditionMatchData2.GetLeagueClassUpCount().ToString();

						case "LeagueClassUp":
							// Arg3 is the index passed to GetLeagueClassUp; OffrecoUp below takes
							// its index the same way.
							if( int.TryParse( Arg3, out worki ) == false )
							{
								return Error_IntParamterFailed();
							}
							return AuditionMatchData2.GetLeagueClassUp( worki ).ToString();

						case "IntimacyUp":
							return AuditionMatchData2.GetIntimacyUp().ToString();

						case "OffrecoUpCount":
							return AuditionMatchData2.GetOffrecoUpCount().ToString();

						case "OffrecoUp":
							if( int.TryParse( Arg3, out worki ) == false )
							{
								return Error_IntParamterFailed();
							}
							return AuditionMatchData2.GetOffrecoUp( worki ).ToString();

						default:
							return null;
					}

				default:
					break;
			}

			// Reached for an unknown TypeCode and for every section or field name that breaks
			// instead of returning.
			return null;
		}
	}
}
