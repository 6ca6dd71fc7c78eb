/*
 * Parses shop responses through ParseShopData, which reads a two-level map of shop ID to product
 * ID and stores each product's totalPurchaseCount in the ShopDataManager singleton.
 * ClearTotalShops is called once both emptiness checks pass, and the shops and products are then
 * rebuilt from the response. Keys that do not parse as integers are logged and skipped. The method
 * returns 1 on a missing response or shop section and 0 otherwise.
 */
using UnityEngine;
using SimpleJSON;

using fentaNor;
using Data;

//读取商店的基类


namespace Network
{
    /// <summary>
    /// 读取商店的基类
    /// </summary>
    public class ShopBaseAPI : BaseAPI
    {
        public ShopBaseAPI(MonoBehaviour master) : base(master)
        {
            // No APIName is set here; the list and buy subclasses set their own.
            Header = APIHeader.UID;
        }

        public int ParseShopData(SimpleJSON.JSONNode data)
        {
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>shop API Error: data lost! </color>");
                return 1;
            }

            if (CheckJsonDataNullOrEmpty(data["shop"]) != 0)
            {
                Debug.Log("<color=Red>shop API Error: data[shop] lost! </color>");
                return 1;
            }

            ShopData readshop = null;
            ShopProductData readpsp = null;

            int storeAPI = -1;
            int productAPI = -1;

            SimpleJSON.JSONNode nodeLARGE = null;
            SimpleJSON.JSONNode nodeMIDDLE = null;
            SimpleJSON.JSONNode nodeSMALL = null;

            nodeLARGE = data["shop"];
            // Reached only after both checks pass, so a response that fails them returns before
            // anything is cleared.
            SingletonMonoBehaviour<ShopDataManager>.Instance.ClearTotalShops();

            if (!string.IsNullOrEmpty(nodeLARGE.ToString()))
            {
                foreach (string sIDName in nodeLARGE.KeyofChilds)
                {
                    if (!int.TryParse(sIDName, out storeAPI))
                    {
                        Debug.Log("<color=Red>ShopAPI Error: Wrong sIDName!" + sIDName + "</color>");
                        continue;
                    }

                    nodeMIDDLE = nodeLARGE[sIDName];
                    // A shop is created the first time its ID is seen and reused afterwards, and
                    // products within a shop follow the same rule.
                    if (!SingletonMonoBehaviour<ShopDataManager>.Instance.TotalShops.TryGetValue(storeAPI, out readshop))
                    {
                        readshop = new ShopData(storeAPI);
                        SingletonMonoBehaviour<ShopDataManager>.Instance.TotalShops.Add(readshop.GetID(), readshop);

                        readshop = SingletonMonoBehaviour<ShopDataManager>.Instance.TotalShops[readshop.GetID()];
                    }

                    foreach (string pIDName in nodeMIDDLE.KeyofChilds)
                    {
                        if (!int.TryParse(pIDName, out productAPI))
                        {
                            Debug.Log("<color=Red>ShopAPI Error: Wrong pIDName!" + pIDName + "</color>");
                            continue;
                        }

                        nodeSMALL = nodeMIDDLE[pIDName];
                        if (!readshop.ShopProducts.TryGetValue(productAPI, out readpsp))
                        {
                            readpsp = new ShopProductData(productAPI);
                            readshop.ShopProducts.Add(readpsp.GetID(), readpsp);

                            readpsp = readshop.ShopProducts[readpsp.GetID()];
                        }

                        // totalPurchaseCount is the only product field read from this response.
                        readpsp.SetTotalPurchaseCount(TryReadSingleDataInteger((string)nodeSMALL["totalPurchaseCount"], "totalPurchaseCount"));
                    }
                }
            }

            return 0;

        }
    }
}
