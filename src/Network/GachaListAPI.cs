/*
 * Requests the gacha list and loads it with ParseTotalGachaData in refresh mode, so the manager is
 * refreshed before this response's entries are added.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class GachaListAPI : GachaBaseAPI
	{
		public GachaListAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "gachaListAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get gachaListAPI Test\n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
			ParseTotalGachaData (data, 1);
		}
	}
}
