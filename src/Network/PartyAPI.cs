/*
 * Calls partyAPI and, when a "party" node is present, stores it through
 * CardBasicAPICatchPartyDataTypeASingle; the debug message lists every party held by
 * MemberDataManager.
 */
using UnityEngine;
using LitJson;
using SimpleJSON;

using Data;
using fentaNor;
using V2Data;

namespace Network
{
	public class PartyAPI : CardBasicAPI
	{
		public PartyAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "partyAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage += "Check party API ; \n";
			foreach (V2Data.PartyData Pd in SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.Parties.Values) {
				DebugMessage = DebugMessage + "Party_no[" + Pd.GetNo () + "]name[" + Pd.GetName () + "].id/type : " + Pd.GetUID () + ", " + Pd.GetTypeCode () + "<";
				// Exactly five card slots, indices 0 to 4, are printed per party.
				for (int i = 0; i < 5; ++i) {
					DebugMessage += Pd.GetCardID (i) + ",";
				}
				DebugMessage += "> \n";
			}
		}


		public override void APICallback (JSONNode data)
		{		
			// Logs the whole raw response before parsing.
			Debug.Log ("Show Gotten Data  :" + data.ToString ());

			if (CheckJsonDataNullOrEmpty (data ["party"]) == 0) {
				CardBasicAPICatchPartyDataTypeASingle (data ["party"]);
			}			
		}
	}
}
