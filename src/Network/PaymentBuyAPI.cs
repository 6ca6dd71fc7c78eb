/*
 * After a purchase, updates only the PRM data from the "player" node; no other response field is
 * read.
 */
using UnityEngine;
using LitJson;
using Data;
using fentaNor;

namespace Network
{
	public class PaymentBuyAPI : BaseAPI
	{
		public PaymentBuyAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "paymentBuyAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get PaymentBuyAPI infomation/ Also renew PlayerData with UID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerUID () + " \n";


		}
		public override void APICallback (SimpleJSON.JSONNode data)
		{
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
				UpdatePlayerData_PRM (data ["player"]);
			}

		}
	}
}
