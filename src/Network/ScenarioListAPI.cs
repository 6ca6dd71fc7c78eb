/*
 * Requests the scenario list from scenarioListAPI and hands the whole response to the shared
 * ParseTotalScenarioData parser, ignoring its 0/1 result. SetDebugMessage then builds a per-type
 * summary of the stored scenarios that lists each scenario ID, its story count, and each story's
 * number and status.
 */
using System.Collections.Generic;
using UnityEngine;

using fentaNor;
using Data;

namespace Network
{
    public class ScenarioListAPI : ScenarioBaseAPI
    {
        public ScenarioListAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "scenarioListAPI";
        }

        override public void SetDebugMessage()
        {
            base.DebugMessage = "Get scenarioListAPI Test\n";

            List<ScenarioData> newsnrlist = null;
            ScenarioData newsnr = null;

            // Loops over int codes 0 to 4, which CodeDefManager converts to scenario types. A
            // scenario whose stories 1 and 2 have statuses 1 and 3 prints as
            // Scenario[id]with(2)Story:{1_1,2_3,}.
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
            ParseTotalScenarioData(data);

        }

    }
}
