/*
 * Requests the shop list from shopListAPI and passes the response to ParseShopData, discarding its
 * 0/1 status; the debug text shows only the player UID.
 */
using UnityEngine;
using SimpleJSON;

using fentaNor;
using Data;

namespace Network
{
    public class ShopListAPI : ShopBaseAPI
    {
        public ShopListAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "shopListAPI";
        }

        override public void SetDebugMessage()
        {
            base.DebugMessage = "Get shopListAPI infomation/ Also renew PlayerData with UID :" + SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetPlayerUID() + " \n";

        }

        override public void APICallback(SimpleJSON.JSONNode data)
        {
             ParseShopData(data);
        }

    }
}
