/*
 * Rebuilds the shop's payment list. ClearTotalPayments runs first. Then each numeric key under
 * "payment" becomes a PaymentData holding price, paid count, free count and icon file name.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class PaymentListAPI : BaseAPI
	{
		public PaymentListAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "paymentListAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get paymentListAPI infomation/ Also renew PlayerData with UID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerUID () + " \n";


		}
		public override void APICallback (SimpleJSON.JSONNode data)
		{
			int ItemIDTemp = -1;

			PaymentData PDtemp = null;

			SimpleJSON.JSONNode temp_json = null;
			SimpleJSON.JSONNode temp2_json = null;


			temp_json = data ["payment"];

			// The clear runs before the empty check, so it applies even when the response has no
			// payment entries.
			SingletonMonoBehaviour<ShopDataManager>.Instance.ClearTotalPayments ();



			if (!string.IsNullOrEmpty (temp_json.ToString ())) {

				foreach (string ID_Name in temp_json.KeyofChilds) {

					// Non-numeric IDs are logged and skipped; other payments still load.
					if (!int.TryParse (ID_Name, out ItemIDTemp)) {
						Debug.Log ("<color=Red>paymentListAPI Error: Wrong IDName!" + ID_Name + "</color>");
						continue;
					}


					temp2_json = temp_json [ID_Name];

					// A payment ID met twice in one response reuses the stored PaymentData, so the
					// later entry's fields win. The read-back after Add makes the setters act on
					// the stored instance.
					if (!SingletonMonoBehaviour<ShopDataManager>.Instance.TotalPayments.TryGetValue (ItemIDTemp, out PDtemp)) {
						PDtemp = new PaymentData (ItemIDTemp);
						SingletonMonoBehaviour<ShopDataManager>.Instance.TotalPayments.Add (PDtemp.GetPaymentID (), PDtemp);
						PDtemp = (PaymentData)SingletonMonoBehaviour<ShopDataManager>.Instance.TotalPayments [PDtemp.GetPaymentID ()];
					}


					PDtemp.SetPaymentPrice (TryReadSingleDataInteger (temp2_json ["paymentPrice"], "paymentPrice"));
					PDtemp.SetCountPayment (TryReadSingleDataInteger (temp2_json ["countPayment"], "countPayment"));
					PDtemp.SetCountFree (TryReadSingleDataInteger (temp2_json ["countFree"], "countFree"));
					PDtemp.SetIconFileName (TryReadSingleDataString (temp2_json ["iconFilename"], "iconFilename"));

				}

			}

		}

	}
}
