/*
 * Handles the g1ListAPI reply that lists etude episodes and stages. The callback stores the pause
 * flag from the list node, then parses league, PuRe and episode data. It updates event, G1 and G2
 * player data when the player node is present. The debug message dumps each stored episode ID, and
 * each stage with its episode, proficiency, status and achieved mission number. It ends with the
 * player's fever and happy status and the current time.
 */
using UnityEngine;

using LitJson;

using fentaNor;

using Data;



namespace Network {
	public class EtudeListAPI : EtudeBaseAPI {

		public EtudeListAPI (MonoBehaviour master) : base(master) {
			Header = APIHeader.UID;
			APIName = "g1ListAPI"; 
		}

		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage()
		{
			DebugMessage += "EtudeListAPI Check Pause Flag " + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetPauseFlag () + " \n";
			foreach (Data.EtudeEpisode tempEe in SingletonMonoBehaviour<EtudeDataManager>.Instance.TotalEpisodes.Values) {
				//拾ったエピソードIDの出力
				DebugMessage += "Episode .id : [" + tempEe.GetEpisodeID () + " \n";
			}

			foreach (Data.EtudeStage tempEt in SingletonMonoBehaviour<EtudeDataManager>.Instance.TotalEtudeStages.Values) {
				//拾ったステージ情報の出力
				DebugMessage += "Stage[" + tempEt.GetStageID () + "] from ep.(" + tempEt.GetEpisodeID () +  ") ],usrPro:["+ tempEt.GetProficiency() +"],stagestatus:["+ tempEt.GetStageStatus() ;
				DebugMessage += ",ArchievedMissionNo = "+ tempEt.GetArchievedMissionNo () ;
				DebugMessage += " \n";
			}
			DebugMessage += "Player Fever,Happy["+ SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetG1FeverStatusCode()+ ", "+SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetG1HappyStatusCode()  +"]NowTime:"+ SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetNowTime ()+ " \n";


		}

		public override void APICallback(SimpleJSON.JSONNode data)
		{
			// pauseFlag is read from under the list node, not from the top level of the reply.
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetPauseFlag (TryReadSingleDataInteger ((string)data["list"]["pauseFlag"], "pauseFlag"));

			ParseLeagueData (data);
			ParsePuReData (data);

			ParseEpisodeData (data, 0);

			// The three player updates are skipped together when the player node is missing or
			// empty.
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
				UpdatePlayerData_Event (data ["player"]);
				UpdatePlayerData_G1 (data ["player"]);
				UpdatePlayerData_G2 (data ["player"]);
			}

		}//public override void APICallback(SimpleJSON.JSONNode data)

	}//public class EtudeListAPI : EtudeBaseAPI
}
