/*
 * Parses friend-list and gacha-result responses into the client's data managers, for use by the
 * friend endpoint classes. ParseFriendListData runs the FriendDataManager refreshes first. It then
 * walks the "friend" object, which is keyed by friend ID, and builds one FriendData per entry from
 * its profile fields, six uRank values and party cards keyed by order number, passing each to
 * AddFriend. ParseGachaResultData resets only the gacha results, then creates or updates one
 * GachaResult per numeric order key. Both return 1 when the payload serializes to an empty string
 * and 0 otherwise, even when entries were skipped.
 */
using UnityEngine;
using LitJson;
using SimpleJSON;

using Data;
using fentaNor;

namespace Network
{
	/// <summary>
	/// Shared parsing for the friend endpoints; the UID header is set here and again by each
	/// subclass shown.
	/// </summary>
	public class FriendBaseAPI : BaseAPI
	{
		public FriendBaseAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
		}


		public int ParseFriendListData(SimpleJSON.JSONNode data)
		{
			// An empty serialized payload counts as lost data: the caller gets 1 and no manager is
			// touched.
			if (string.IsNullOrEmpty (data.ToString ())) {
				Debug.Log ("<color=Red>FriendBaseAPI Error: data lost! </color>");
				return 1;
			}

			FriendData FriendData_sample = null;
			string FriendID_Temp = string.Empty;
			SimpleJSON.JSONNode temp_json = null;

			FriendCardData FCDtemp = null;
			int Itemp = -1;
			SimpleJSON.JSONNode temp_json_second = null;


			// Both refreshes run before any entry is read, so they take effect even when the
			// "friend" node turns out to be empty.
			FriendDataManager FDM = TotalDataManager.Instance.friendDataManager.GetSelf ();
			FDM.Refresh ();
			FDM.Refresh_Setting ();



			SimpleJSON.JSONNode friendlist_temp = data ["friend"];
			if (!string.IsNullOrEmpty (friendlist_temp.ToString ())) 
			{
				// Each child key is taken as a friend ID, and its value holds that friend's
				// fields.
				foreach (string ID_NAME in friendlist_temp.KeyofChilds) {
					FriendData_sample = new FriendData ();
					FriendID_Temp = ID_NAME;



					// An empty key is logged and skipped, so no FriendData is added for it.
					if (string.IsNullOrEmpty (FriendID_Temp)) {
						Debug.Log ("<color=Red>FriendBaseAPI Error: Wrong FriendIDName!" + ID_NAME + "</color>");
						continue;
					}

					FriendData_sample.SetFriendID (FriendID_Temp);
					temp_json = friendlist_temp [ID_NAME];

					FriendData_sample.SetFriendDispStatus (TryReadSingleDataInteger (temp_json ["friendDispStatus"], "friendDispStatus"));
					FriendData_sample.SetFriendApplyTime (TryReadSingleDataString (temp_json ["friendApplyTime"], "friendApplyTime"));
					FriendData_sample.SetFriendOKTime (TryReadSingleDataString (temp_json ["friendOkTime"], "friendOkTime"));


					FriendData_sample.SetIPSentFlag (TryReadSingleDataInteger (temp_json ["ipSentFlag"], "ipSentFlag"));
					FriendData_sample.SetLoginTime (TryReadSingleDataString (temp_json ["loginTime"], "loginTime"));
					FriendData_sample.SetNickName (TryReadSingleDataString (temp_json ["nickname"], "nickname"));
					FriendData_sample.SetComment (TryReadSingleDataString (temp_json ["comment"], "comment"));

					FriendData_sample.SetTitle (TryReadSingleDataInteger (temp_json ["title"], "title"));
					FriendData_sample.SetRank (TryReadSingleDataInteger (temp_json ["rank"], "rank"));

					// Reads uRank_1 through uRank_6 and passes the index 1 to 6 to SetURank, so
					// index 0 is never set here.
					for (int i = 1; i <= 6; i++) {
						string temp = "uRank_" + i.ToString ();
						FriendData_sample.SetURank (i, TryReadSingleDataInteger (temp_json [temp], temp));
					}



					// A friend whose party node fails CheckJsonDataNullOrEmpty is skipped
					// entirely: the fields already read are dropped and AddFriend is not called.
					if (CheckJsonDataNullOrEmpty (temp_json ["party"]) != 0) {
						Debug.Log ("<color=Red>FriendBaseAPI Error: NULL party! </color>");
						continue;
					}
					if (!string.IsNullOrEmpty (temp_json ["party"].ToString ())) {
					
						foreach (string Orders in temp_json ["party"].KeyofChilds) {
							FCDtemp = new FriendCardData ();

							// A non-numeric card key skips only that card; the rest of the party
							// is still read.
							if (!int.TryParse (Orders, out Itemp)) {
								Debug.Log ("<color=Red>FriendBaseAPI Error: Wrong FriendCardOrderName!" + Orders + "</color>");
								continue;
							}

							temp_json_second = temp_json ["party"] [Orders];

							FCDtemp.SetCardID (TryReadSingleDataInteger (temp_json_second ["characterCardId"], "characterCardId"));
							FCDtemp.SetCVLessonCount (TryReadSingleDataInteger (temp_json_second ["cvLessonCount"], "cvLessonCount"));


							FriendData_sample.AddCard (FCDtemp);
						}
					}



					// Only reached when the party node passed the check, so every added friend has
					// had its party read.
					FDM.AddFriend (FriendData_sample);
				}
			}

			return 0;
		}



		/// <summary>
		/// Results are keyed by order number; an existing GachaResult for that order is reused and
		/// overwritten rather than duplicated.
		/// </summary>
		public int ParseGachaResultData(SimpleJSON.JSONNode data)
		{
			if (string.IsNullOrEmpty (data.ToString ())) {
				Debug.Log ("<color=Red>Scenario API Error: data lost! </color>");
				return 1;
			}

			// RefreshResultOnly runs after the empty-data check, so a rejected payload keeps the
			// previous results.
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

					// For a new order, a GachaResult is created, stored under GetOrder() and read
					// back from the dictionary, so the setters below act on the stored instance.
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
