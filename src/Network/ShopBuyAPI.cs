/*
 * Handles the shopBuyAPI response, which updates one product's purchase count and then refreshes a
 * range of player fields. The product is found through the LastBuyShopID and LastButProductID
 * values that ShopDataManager holds, so these must name the purchased item before the response
 * arrives for the count to land on the right product.
 */
using UnityEngine;
using SimpleJSON;

using fentaNor;
using Data;

namespace Network
{
    public class ShopBuyAPI : ShopBaseAPI
    {
        public ShopBuyAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "shopBuyAPI";
        }

        override public void SetDebugMessage()
        {
            base.DebugMessage = "Get shopListAPI infomation/ Also renew PlayerData with UID :" + SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetPlayerUID() + " \n";

        }

        override public void APICallback(SimpleJSON.JSONNode data)
        {
            //Renew player shop

            ShopData pshop = SingletonMonoBehaviour<ShopDataManager>.Instance.GetShopByID(SingletonMonoBehaviour<ShopDataManager>.Instance.LastBuyShopID);
            // Here shop is a single object whose totalPurchaseCount belongs to the last bought
            // product, and nothing changes if that shop or product is not found.
            if (!string.IsNullOrEmpty(data["shop"].ToString()) && pshop != null)
            {
                ShopProductData psproduct = pshop.GetShopProductByID(SingletonMonoBehaviour<ShopDataManager>.Instance.LastButProductID);

                if (psproduct != null)
                {
                    psproduct.SetTotalPurchaseCount(TryReadSingleDataInteger((string)data["shop"]["totalPurchaseCount"], "totalPurchaseCount"));
                }

            }

            // The player section is checked by string emptiness instead of
            // CheckJsonDataNullOrEmpty. The item updater gets 0 as its second argument, where the
            // stamina endpoint passes 1.
            if (!string.IsNullOrEmpty(data["player"].ToString()))
            {
                UpdatePlayerData_Event(data["player"]);
                UpdatePlayerData_PRM(data["player"]);
                UpdatePlayerData_BG(data["player"]);
                UpdatePlayerData_BGM(data["player"]);
                UpdatePlayerData_Title(data["player"]);
                UpdatePlayerData_Item(data["player"], 0);
            }

        }

    }
}
