/*
 * Routes "SetFriend" requests from Install to the shared friend data manager, which the
 * constructor fetches from the total data manager singleton. Supported actions add to the
 * selection, clear it, or set a search ID.
 */
using fentaNor;
using UnityEngine;

namespace Data
{
	public class FriendDataSet : BasicDataTake
	{
		FriendDataManager Manager;

		public FriendDataSet()
		{
			LinkData();
		}

		public void LinkData()
		{
			Manager = SingletonMonoBehaviour<TotalDataManager>.Instance.friendDataManager.GetSelf();
		}

		override public string Install(string Input = null, string Arg1 = null, string Arg2 = null, string Arg3 = null)
		{            
			switch (TypeCode)
			{
				case "SetFriend":
					switch (Arg1)
					{
				        case "AddFriendIDSelection":
					        // A null or empty ID goes to the error helper and is not added.
					        if(string.IsNullOrEmpty(Input))
					        {
						        return Error_SetDataFailedByArg(Input);
					        }
							
					        Manager.AddSelectedFriendID(Input);
					
					        return null;
						case "ClearFriendIDSelection":
	                            Manager.Refresh_Setting();
						        return null;
						case "SetSearchID":
							    Manager.Refresh_Setting();
	                            Manager.SetSearchID(Input);
						        return null;
					}
					
					return null;
			}

			return null;
		}
	}
}
