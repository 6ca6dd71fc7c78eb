/*
 * Two small request classes: FakeAPI sends with FlagUseLoadingCover set to 0 and ignores its
 * reply, while FriendAPI parses a friend list and, when present, the player block.
 */
using fentaNor;
using Data;
using SimpleJSON;
using UnityEngine;
using LitJson;

namespace Network
{
    public class FakeAPI : BaseAPI
    {
        public FakeAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "fakeAPI";
            FlagUseLoadingCover = 0;
        }
        public override void SetDebugMessage()
        {
            DebugMessage += "GetHome infomation with UID :"
                + SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetPlayerUID() + " \n";

            DebugMessage += "Get Nickname : " + SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetNickName() +" \n";
        }
        /// <summary>
        /// Empty, so the reply is discarded.
        /// </summary>
        public override void APICallback(JSONNode data)
        {
            
        }
    }

    public class FriendAPI : FriendBaseAPI
    {
        public FriendAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "friendAPI";
        }
        public override void SetDebugMessage()
        {
            DebugMessage = "Get friendAPI Test\n";
        }
        public override void APICallback(JSONNode data)
        {
            // The friend list is parsed first; the player block is applied afterwards, and only
            // when its string form is non-empty.
            ParseFriendListData(data);

            if (!string.IsNullOrEmpty(data["player"].ToString()))
            {
                UpdatePlayerData_Friend1(data["player"]);
            }

        }
    }


}
