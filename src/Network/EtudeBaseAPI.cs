/*
 * Shared start-up parsing for etude APIs, built on StudioBaseAPI. One helper reads and stores the
 * stage ID under a given prefix and checks that the stage exists before reading G1 player data.
 * The other clears the possible cast IDs, then reads G1, param and event player data and the
 * last-episode levels.
 */
using LitJson;
using UnityEngine;

using fentaNor;

using Data;

namespace Network{
	public class EtudeBaseAPI : StudioBaseAPI {

		public EtudeBaseAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
		}




		//共通して stageId を読み込む
		public int EtudeBaseCatchingStartData(string prefix,SimpleJSON.JSONNode data){
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetCurrentStageID (TryReadSingleDataInteger ((string)data [prefix] ["stageId"],"stageId"));
			EtudeStage tempEs=SingletonMonoBehaviour<EtudeDataManager>.Instance.GetStageByStageID( SingletonMonoBehaviour<EtudeDataManager>.Instance.GetCurrentStageID());
			// An unknown stage ID returns 1 after the ID has already been stored and skips the
			// player update; 0 means the stage was found.
			if (tempEs == null) {
				Debug.Log ("<color=\"red\">EtudeStartAPI Fatal Error "+(string)data [prefix] ["stageId"]+" didn't get effective Stage!</color>");
				return 1;
			}
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) { //無かったら無視するようにした。//方針・サーバーから帰ってきてるかどうかで分岐する。
				UpdatePlayerData_G1 (data ["player"]);
			} //プレイヤーが取れている時
			return 0;
		} //共通して stageId を読み込む


		//prefixの無いstartAPIの開始処理
		public int EtudeBaseCatchingStartDataNoPrefix(SimpleJSON.JSONNode data){
			// PossibleCastIDs is cleared even when the player node is missing, so a reply without
			// it still leaves the list empty.
			SingletonMonoBehaviour<EtudeDataManager>.Instance.PossibleCastIDs .Clear ();

			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) { //無かったら無視するようにした。//方針・サーバーから帰ってきてるかどうかで分岐する。
				UpdatePlayerData_G1 (data ["player"]);
				UpdatePlayerData_PRM (data ["player"]);
				UpdatePlayerData_Event (data ["player"]);
				UpdateLastEpisodeData_By_G1 (); //エピソードごとの最終レベル情報を上書き
			} //プレイヤーが取れている時
			return 0;
		}//EtudeBaseCatchingStartDataNoPrefix

	}//public class EtudeBaseAPI : StudioBaseAPI

}//namespace
