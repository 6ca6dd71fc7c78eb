/*
 * Parses gacha catalogue and draw-result responses into the GachaDataManager singleton.
 * ParseTotalGachaData walks "gacha" as title ID, then gacha ID, then counts. It records each title
 * in TotalTitleIDs and creates or updates a GachaData per gacha ID. With Flag_Fresh 1 the manager
 * is refreshed first; otherwise entries merge into what is already stored. ParseGachaResultData
 * resets only the results and fills GachaResult entries by order. Both return 1 for an empty
 * payload and 0 otherwise.
 */
using UnityEngine;
using LitJson;
using SimpleJSON;

using Data;
using fentaNor;

namespace Network
{
	public class GachaBaseAPI : BaseAPI
	{
		public GachaBaseAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
		}


		/// <summary>
		/// Flag_Fresh 1 calls Refresh before reading; any other value keeps existing entries, so a
		/// gacha ID seen again only has its counts overwritten.
		/// </summary>
		public int ParseTotalGachaData(SimpleJSON.JSONNode data, int Flag_Fresh = 0)
		{
			if (string.IsNullOrEmpty (data.ToString ())) {
				Debug.Log ("<color=Red>Scenario API Error: data lost! </color>");
				return 1;
			}

			if (Flag_Fresh == 1) {
				SingletonMonoBehaviour<GachaDataManager>.Instance.Refresh ();
			}
				

			GachaData GDtemp = null;
			int title_temp = -1;
			int ID_temp = -1;
			int Itemp = -1;
			SimpleJSON.JSONNode temp_json;
			SimpleJSON.JSONNode temp_json_second;


		
			// read Titles 
			SimpleJSON.JSONNode titles_temp = data ["gacha"];
			if (!string.IsNullOrEmpty (titles_temp.ToString ())) {
				foreach (string title_name in titles_temp.KeyofChilds) {

					if (!int.TryParse (title_name, out title_temp)) {
						Debug.Log ("<color=Red>Gacha API Error: Wrong TitleName!" + title_name + "</color>");
						continue;
					}

					// TotalTitleIDs is used as a set, with the title ID as both key and value; the
					// lookup prevents a duplicate-key exception on Add.
					if (!SingletonMonoBehaviour<GachaDataManager>.Instance.TotalTitleIDs.TryGetValue(title_temp, out Itemp)) {
						SingletonMonoBehaviour<GachaDataManager>.Instance.TotalTitleIDs.Add(title_temp, title_temp);
					}


					temp_json = titles_temp[title_name];

					// read Gachaes              
					foreach (string ID_Name in temp_json.KeyofChilds) {

						// A non-numeric gacha key is logged and skipped, and the other gachas
						// under the same title still load.
						if (!int.TryParse (ID_Name, out ID_temp)) {
							Debug.Log ("<color=Red>Gacha API Error: Wrong GachaIDName!" + ID_Name + "</color>");
							continue;
						}

						temp_json_second = temp_json[ID_Name];


						// A GachaData keeps the title ID it was created with; a later response
						// listing the same gacha under another title does not change it unless the
						// manager was refreshed first.
						if (!SingletonMonoBehaviour<GachaDataManager>.Instance.TotalGachaes.TryGetValue (ID_temp, out GDtemp)) {
							GDtemp = new GachaData (ID_temp);
							GDtemp.SetGachaTitleID (title_temp);
							SingletonMonoBehaviour<GachaDataManager>.Instance.TotalGachaes.Add (GDtemp.GetGachaID (), GDtemp);
							GDtemp = (GachaData)SingletonMonoBehaviour<GachaDataManager>.Instance.TotalGachaes [GDtemp.GetGachaID ()];
						}

						GDtemp.SetTotalGachaCount (TryReadSingleDataInteger (temp_json_second ["totalGachaCount"], "totalGachaCount"));
						// The response key is todaysGachaCount, with an s, while the setter is
						// SetTodayGachaCount.
						GDtemp.SetTodayGachaCount (TryReadSingleDataInteger (temp_json_second ["todaysGachaCount"], "todaysGachaCount"));
					}

				}
			}
				
			return 0;
		}



		/// <summary>
		/// RefreshResultOnly is called here instead of Refresh, so gacha and title entries stay for
		/// ParseTotalGachaData to merge.
		/// </summary>
		public int ParseGachaResultData(SimpleJSON.JSONNode data)
		{
			if (string.IsNullOrEmpty (data.ToString ())) {
				Debug.Log ("<color=Red>Scenario API Error: data lost! </color>");
				return 1;
			}

			SingletonMonoBehaviour<GachaDataManager>.Instance.RefreshResultOnly ();


			GachaResult GRtemp = null;
			int Itemp = -1;
			SimpleJSON.JSONNode temp_json = null;

			// read Results
			SimpleJSON.JSONNode results_temp = data ["result"];
			if (!string.IsNullOrEmpty (results_temp.ToString ())) {

				foreach (string ResultOrders in results_temp.KeyofChilds) {
					if (!int.TryParse (ResultOrders, out Itemp)) {
						Debug.Log ("<color=Red>Gacha API Error: Wrong OrderName!" + ResultOrders + "</color>");
						continue;
					}

					temp_json = results_temp [ResultOrders];

					if (!SingletonMonoBehaviour<GachaDataManager>.Instance.GachaResults.TryGetValue (Itemp, out GRtemp)) {
						GRtemp = new GachaResult (Itemp);
						SingletonMonoBehaviour<GachaDataManager>.Instance.GachaResults.Add (GRtemp.GetOrder (), GRtemp);
						GRtemp = (GachaResult)SingletonMonoBehaviour<GachaDataManager>.Instance.GachaResults [GRtemp.GetOrder ()];
					}


					GRtemp.SetCardID (TryReadSingleDataInteger (temp_json ["hitCardId"], "hitCardId"));
					GRtemp.SetNewFlag (TryReadSingleDataInteger (temp_json ["newFlag"], "newFlag"));

				}
			}


			return 0;
		}

	}
}
