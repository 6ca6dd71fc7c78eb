/*
 * Answers friend-related text queries for a caller that sets a type code and passes up to five
 * string arguments, returning every value as a string. The constructor binds the friend manager
 * once through LinkData. Take then branches first on TypeCode (friend list, a single friend, or
 * one of a friend's cards) and then on Arg1, which names the field wanted. Bad or missing
 * arguments return the string from one of the inherited error helpers, while an unrecognised field
 * name or type code returns null.
 */
using System.Collections.Generic;

namespace Data
{
	public class FriendDataTake : BasicDataTake
	{
		/// <summary>
		/// Friend manager bound in LinkData; all three query groups in Take read through it.
		/// </summary>
		FriendDataManager Manager;

		public FriendDataTake()
		{
			LinkData ();
		}

		/// <summary>
		/// Reads the friend manager off the TotalDataManager singleton at the moment of the call,
		/// so the stored reference is whatever that singleton holds then; the constructor calls it
		/// once.
		/// </summary>
		public void LinkData()
		{
			Manager = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.friendDataManager.GetSelf ();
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
			switch (TypeCode)
			{
				case "FriendListInfo":
				{
					// Arg2 is parsed into this as a zero-based position in the sorted friend list.
					int intArg2;
					switch (Arg1)
					{
						case "FriendCount":
						{
							return Manager.GetFriendsCount ().ToString ();
						}
						case "FriendID":
						{
							// 잘못된 오버로드시 정상적인 정보 없으므로 문자열 리턴

							FriendData friendData = null;
							List<FriendData> sortedFriendList = null;

							// An empty friend list is rejected before Arg2 is even parsed, and the
							// error reports the count 0.
							if (Manager.GetFriendsCount() == 0)
							{
								return Error_DataParseFailedByIntParamter(Manager.GetFriendsCount());
							}

							if (!int.TryParse(Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}
							// Range check against the total count: with 3 friends, "0" to "2"
							// pass, while "3" or "-1" return the error carrying that number.
							if ((intArg2 < 0) || (intArg2 >= Manager.GetFriendsCount()))
							{
								return Error_DataParseFailedByIntParamter(intArg2);
							}

							// Arg3 chooses the sort order; an empty key and any key not listed
							// below both fall back to login time.
							if(false == string.IsNullOrEmpty(Arg3))
							{
								switch (Arg3)
								{
									case "FriendID":
									{
										sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.FriendID);
										break;
									}
									case "FriendOKTime":
									{
										sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.FriendOKTime);
										break;
									}
									case "LoginTime":
									{
										sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.LoginTime);
										break;
									}
									case "Rank":
									{
										sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.Rank);
										break;
									}
									case "CardID":
									{
										sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.CardID);
										break;
									}
									case "CharaID":
									{
										sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.CharaID);
										break;
									}
									case "Rarity":
									{
										sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.Rarity);
										break;
									}
									default:
									{
										sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.LoginTime);
										break;
									}
								}
							}
							else
							{
								sortedFriendList = Manager.GetSortedFriendList(FriendDataSortType.LoginTime);
							}

							if (sortedFriendList == null)
							{
								return Error_DataParseFailedByArg(Arg3);
							}
							// Second bound check uses the sorted list's own Count, which covers a
							// sorted list shorter than the count from GetFriendsCount.
							if ((intArg2 < 0) || (intArg2 >= sortedFriendList.Count))
							{
								friendData = null;
							}
							else
							{
								friendData = sortedFriendList[intArg2];
							}

							if (friendData == null)
							{
								return Error_CSVTable_Error_WithIntegerParam(intArg2);
							}
							// The friend ID found at that sorted position can be passed as Arg2 to
							// the FriendInfo and FriendCardInfo queries, which look friends up by
							// ID.
							return friendData.GetFriendID().ToString();
						}

						default: return null;
					}
				}

				// Arg2 is the friend ID as text, handed straight to GetFriendByID; an empty ID and
				// an unknown ID both return the parse error with Arg2.
				case "FriendInfo":
				{
					FriendData friendData = null;
					if (string.IsNullOrEmpty(Arg2))
					{
						return Error_DataParseFailedByArg(Arg2);
					}
					friendData = Manager.GetFriendByID(Arg2);
					if (friendData == null)
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					switch (Arg1)
					{
						case "FriendID":
						{
							return friendData.GetFriendID().ToString();
						}
						case "FriendDispStatus":
						{
							int friendDispStatus = (int)(friendData.GetFriendDispStatus());
							return friendDispStatus.ToString();
						}
						case "FriendApplyTime":
						{
							return friendData.GetFriendApplyTime().ToString();
						}
						case "FriendOKTime":
						{
							return friendData.GetFriendOKTime().ToString();
						}
						case "IPSentFlag":
						{
							return friendData.GetIPSentFlag().ToString();
						}
						case "LoginTime":
						{
							return friendData.GetLoginTime().ToString();
						}
						case "NickName":
						{
							return friendData.GetNickName().ToString();
						}
						case "Comment":
						{
							return friendData.GetComment().ToString();
						}
						case "Title":
						{
							return friendData.GetTitle().ToString();
						}
						case "Rank":
						{
							return friendData.GetRank().ToString();
						}
						// Arg3 must parse as an integer; GetURank already yields a string, so it
						// is returned unchanged.
						case "URank":
						{
							int intArg3 = -1;
							if (!int.TryParse(Arg3, out intArg3))
							{
								return Error_IntParamterFailed();
							}
							return friendData.GetURank(intArg3);
						}
						case "CardsCount":
						{
							// 카드 수
							return friendData.GetCardCount().ToString();
						}

						default: return null;
					}
				}

				case "FriendCardInfo":
				{
					FriendData friendData = null;
					if (string.IsNullOrEmpty(Arg2))
					{
						return Error_DataParseFailedByArg(Arg2);
					}
					friendData = Manager.GetFriendByID(Arg2);
					if (friendData == null)
					{
						return Error_DataParseFailedByArg(Arg2);
					}

					// Arg3 is parsed and passed to GetCard; a null card returns the error with
					// that integer, checked before Arg1 picks the field.
					FriendCardData cardData = null;
					int intArg3 = -1;
					if (!int.TryParse(Arg3, out intArg3))
					{
						return Error_IntParamterFailed();
					}

					cardData = friendData.GetCard(intArg3);
					if (cardData == null)
					{
						return Error_DataParseFailedByIntParamter(intArg3);
					}
					switch (Arg1)
					{
						case "CardID":
						{
							return cardData.GetCardID().ToString();
						}

						case "CVLessonCount":
						{
							return cardData.GetCVLessonCount().ToString();
						}

						default: return null;
					}
				}
			}
			// Reached only when TypeCode matches none of the three cases.
			return null;
		}
	}
}
