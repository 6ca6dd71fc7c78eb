/*
 * Answers string queries about shops and payments. The caller sets a type code and passes up to
 * five string arguments. Take branches first on TypeCode, then on Arg1 as the field key. Where a
 * lookup needs them, it parses Arg2 and Arg3 as integers, then returns the requested value as
 * text. Runtime shop and payment entries come from the ShopDataManager held in Manager, which the
 * constructor fills; master table rows come from TotalDataManager.Instance. Unknown type codes or
 * keys yield null, while failed parses and failed lookups return the results of the base class
 * error helpers.
 */
using fentaNor;

namespace Data
{
	public class ShopDataTake : BasicDataTake
	{
		/// <summary>
		/// Set by LinkData in the constructor. The ShopListInfo, ShopProductListInfo and both
		/// payment branches of Take read it, so they depend on the ShopDataManager singleton being
		/// reachable when this object is built.
		/// </summary>
		private ShopDataManager Manager;
		
		public ShopDataTake()
		{
			LinkData();
		}
		
		public void LinkData()
		{
			Manager = SingletonMonoBehaviour<ShopDataManager>.Instance.GetSelf();
		}
		
		/// <summary>
		/// Arg1 is the field key in every branch; Arg2 and Arg3 carry integer ids or positions as
		/// text. A null or non-numeric argument makes int.TryParse return false, so the branch
		/// returns Error_IntParamterFailed before any lookup.
		/// </summary>
		public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
		{
			var typeCode = TypeCode;
			if (typeCode == "ShopListInfo")
			{
				var key = Arg1;
				if (key == "ShopCount")
				{
					int i = Manager.GetShopCount();
					return i.ToString();
				}
				else if (key == "ShopID")
				{
					ShopData dat = null;
					int pos = 0;
					if (!int.TryParse(Arg2, out pos)) 
					{
						return Error_IntParamterFailed();
					}
					// Arg2 is a position in the manager's shop list, not an ID. For example, Arg2
					// "2" looks up the shop at position 2 and returns its ID as text; a position
					// with no shop returns the lookup error built from that number.
					dat = Manager.GetShopbyPos(pos);
					if (dat == null)
					{
						return Error_DataParseFailedByIntParamter(pos);
					}
					
					int ret = dat.GetID();
					return ret.ToString();
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "ShopProductListInfo")
			{
				ShopData dat = null;
				int ShopID = -1;
				if (!int.TryParse(Arg2, out ShopID)) 
				{
					return Error_IntParamterFailed();
				}
				// The shop is resolved from Arg2 before Arg1 is examined. So even an unrecognised
				// key returns an error instead of null when the shop ID is non-numeric or unknown.
				dat = Manager.GetShopByID(ShopID);
				if (dat == null)
				{
					return Error_DataParseFailedByIntParamter(ShopID);
				}
				
				var key = Arg1;
				if (key == "ShopProductCount")
				{
					int ShopProductCount = dat.GetShopProductCount();
					return ShopProductCount.ToString();
				}
				else if (key == "ShopProductID")
				{
					ShopProductData shopproductData = null;
					int pos = 0;
					if (!int.TryParse(Arg3, out pos)) 
					{
						return Error_IntParamterFailed();
					}
					// Example: Arg2 "5" and Arg3 "1" find the shop with ID 5 and return the ID of
					// its product at position 1.
					shopproductData = dat.GetShopProductByPos(pos);
					if (shopproductData == null)
					{
						return Error_DataParseFailedByIntParamter(pos);
					}
					
					int ret = shopproductData.GetID();
					return ret.ToString();
				}
				else if (key == "TotalPurchaseCount")
				{
					ShopProductData purchaseData = null;
					int productID = 0;
					if (!int.TryParse(Arg3, out productID)) 
					{
						return Error_IntParamterFailed();
					}
					// Here Arg3 is a product ID, not a position, unlike the ShopProductID key
					// above.
					purchaseData = dat.GetShopProductByID(productID);
					if (purchaseData == null)
					{
						return Error_DataParseFailedByIntParamter(productID);
					}
					
					int total = purchaseData.GetTotalPurchaseCount();
					return total.ToString();
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "ShopTableData")
			{
				MST_Shop_TableLineData dat = null;
				int id = -1;
				if (!int.TryParse(Arg2, out id)) 
				{
					return Error_IntParamterFailed();
				}
				// Reads a master table row rather than Manager, keyed by the shop ID in Arg2; each
				// case converts its field to text.
				dat = TotalDataManager.Instance.Table_Shops.GetShopDataByID(id);
				if (dat == null)
				{
					return Error_DataParseFailedByIntParamter(id);
				}
				
				var key = Arg1;
				switch (key)
				{
					case "ID":
						int ret = dat.GetID();
						return ret.ToString();
					case "Status":
						int status = dat.GetStatus();
						return status.ToString();
					case "OpenedTime":
						string openedTime = dat.GetOpenedTime().ToString();
						return openedTime.ToString();
					case "ClosedTime":
						string closedTime = dat.GetClosedTime().ToString();
						return closedTime.ToString();
					case "ShopName":
						string ShopName = dat.GetShopName().ToString();
						return ShopName.ToString();
					case "CostType":
						int CostType = dat.GetCostType();
						return CostType.ToString();
					case "CostID":
						int CostID = dat.GetCostID();
						return CostID.ToString();
				}
				// Reached only when Arg1 matches no case; the row lookup has already succeeded, so
				// this null means an unknown key.
				return default(string);
			}
			else if (typeCode == "ShopProductTableData")
			{
				MST_Shop_Product_TableLineData dat = null;
				int id = -1;
				if (!int.TryParse(Arg2, out id)) 
				{
					return Error_IntParamterFailed();
				}
				dat = TotalDataManager.Instance.Table_Shop_Products.GetShopProductDataByID(id);
				if (dat == null)
				{
					return Error_DataParseFailedByIntParamter(id);
				}
				
				var key = Arg1;
				switch (key)
				{
					case "ID":
						int ret = dat.GetID();
						return ret.ToString();
					case "Status":
						int status = dat.GetStatus();
						return status.ToString();
					case "OpenedTime":
						string openedTime = dat.GetOpenedTime().ToString();
						return openedTime.ToString();
					case "ClosedTime":
						string closedTime = dat.GetClosedTime().ToString();
						return closedTime.ToString();
					case "ShopID":
						int ShopID = dat.GetShopID();
						return ShopID.ToString();
					case "ProductName":
						string ProductName = dat.GetProductName().ToString();
						return ProductName.ToString();
					case "ProductDesc":
						string ProductDesc = dat.GetProductDesc().ToString();
						return ProductDesc.ToString();
					case "IconFileName":
						string IconFileName = dat.GetIconFileName().ToString();
						return IconFileName.ToString();
					case "IconFrameFileName":
						string IconFrameFileName = dat.GetIconFrameFileName().ToString();
						return IconFrameFileName.ToString();
					case "CostCount":
						int CostCount = dat.GetCostCount();
						return CostCount.ToString();
					case "PurchaseLimitCount":
						int PurchaseLimitCount = dat.GetPurchaseLimitCount();
						return PurchaseLimitCount.ToString();
					case "RewardID":
						int RewardID = dat.GetRewardID();
						return RewardID.ToString();
				}
				return default(string);
			}
			else if (typeCode == "PaymentListTotalInfo")
			{
				var key = Arg1;
				if (key == "PaymentCount")
				{
					int count = Manager.GetPaymentCount();
					return count.ToString();
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "PaymentListPaymentInfo")
			{
				int pos = -1;
				if (!int.TryParse(Arg2, out pos)) 
				{
					return Error_IntParamterFailed();
				}
				PaymentData redat = null;
				// Payments are addressed by list position in Arg2, and the entry is fetched before
				// the key is checked.
				redat = Manager.GetPaymentWithPos(pos);
				if (redat == null)
				{
					return Error_DataParseFailedByIntParamter(pos);
				}
				
				var key = Arg1;
				if (key == "PaymentID")
				{
					return redat.GetPaymentID().ToString();
				}
				else if (key == "PaymentPrice")
				{
					return redat.GetPaymentPrice().ToString();
				}
				else if (key == "CountPayment")
				{
					return redat.GetCountPayment().ToString();
				}
				else if (key == "CountFree")
				{
					return redat.GetCountFree().ToString();
				}
				else if (key == "IconFileName")
				{
					return redat.GetIconFileName().ToString();
				}
				else
				{
					return default(string);
				}
			}
			return default(string);
		}
	}
}
