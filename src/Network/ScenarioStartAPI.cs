/*
 * Handles the scenarioStartAPI response without parsing any scenario data. The callback records
 * success in ScenarioDataManager and refreshes player fields. SetDebugMessage builds the same
 * per-type summary as the list endpoint, drawn from whatever scenario data the manager already
 * holds.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

using fentaNor;
using Data;

namespace Network
{
    public class ScenarioStartAPI : ScenarioBaseAPI
    {
        public ScenarioStartAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "scenarioStartAPI";
        }

        override public void SetDebugMessage()
        {
            base.DebugMessage = "Get scenarioStartAPI Test\n";

            List<ScenarioData> newsnrlist = null;
            ScenarioData newsnr = null;

            // The same five type codes, 0 to 4, as the list summary; the output reflects stored
            // data rather than this response.
            for (int i = 0; i < 5; i++)
            {
                newsnrlist = SingletonMonoBehaviour<ScenarioDataManager>.Instance.GetScenarioListWithCertainType(SingletonMonoBehaviour<CodeDefManager>.Instance.GetScenarioTypeFromIntCode(i));
                base.DebugMessage += "Now Type[" + i + "(" + SingletonMonoBehaviour<CodeDefManager>.Instance.GetScenarioTypeFromIntCode(i).ToString() + ")]has " + newsnrlist.Count + " Scenarios >>>>";
                for (int j = 0; j < newsnrlist.Count; j++)
                {
                    newsnr = newsnrlist[j];
                    base.DebugMessage += "Scenario[" + newsnr.GetID() + "]with(" + newsnr.Stories.Count + ")Story:{";
                    foreach (StoryData pstry in newsnr.Stories.Values)
                    {
                        base.DebugMessage += pstry.GetNo() + "_" + pstry.GetStatus() + ",";
                    }
                    base.DebugMessage += "}, ";
                }
                base.DebugMessage += "\n";

            }

        }

        override public void APICallback(SimpleJSON.JSONNode data)
        {
            // The success flag is set before the player check, so it is 1 even when the response
            // has no player section.
            fentaNor.SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetFlagLastScenarioStartAPISucceed(1);

            if (CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                // Only the PRM updater runs for this endpoint.
                UpdatePlayerData_PRM(data["player"]);
            }
        }


    }
}
