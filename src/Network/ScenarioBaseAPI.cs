/*
 * Parses scenario responses through ParseTotalScenarioData, which walks a three-level JSON map of
 * scenario type, scenario ID and story number into the ScenarioDataManager singleton. Scenarios
 * and stories are looked up by number and created only when missing, and then their fields are
 * overwritten from the response. The type stored on the scenario decides which type-specific
 * fields are read. Story status is adjusted so that, within one scenario, only the first status-1
 * story in iteration order keeps status 1. The method returns 1 when the response or its scenario
 * section is empty and 0 otherwise.
 */
using UnityEngine;

//读取Senario的基类
//它的继承类为ScenarioListAPI与ScenarioStartAPI

namespace Network
{
    /// <summary>
    /// 读取Senario的基类
    /// </summary>
    public class ScenarioBaseAPI : BaseAPI
    {
        public ScenarioBaseAPI(MonoBehaviour master) : base(master)
        {
            // No APIName is set here; ScenarioListAPI and ScenarioStartAPI set their own.
            Header = APIHeader.UID;
        }

        public int ParseTotalScenarioData(SimpleJSON.JSONNode data)
        {
            // Both early returns give 1 and leave the manager untouched.
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>Scenario API Error: data lost! </color>");
                return 1;
            }

            if (CheckJsonDataNullOrEmpty(data["scenario"]) != 0)
            {
                Debug.Log("<color=Red>Scenario API Error: data[scenario] lost! </color>");
                return 1;
            }

            // Refresh is reached only after both checks pass, so an empty response never triggers
            // it.
            fentaNor.SingletonMonoBehaviour<Data.ScenarioDataManager>.Instance.Refresh();
            Data.StoryData newpstry = null;
            Data.ScenarioData newsnr = null;

            SimpleJSON.JSONNode nodeLARGE = data["scenario"];

            int scenarioType = -1;
            int scenarioID = -1;
            int storyNo = -1;

            SimpleJSON.JSONNode nodeMIDDLE = null;
            SimpleJSON.JSONNode nodeSMALL = null;
            SimpleJSON.JSONNode nodeDETAIL = null;

            if (!string.IsNullOrEmpty(nodeLARGE.ToString()))
            {
                // Top-level keys are scenario type codes, and a key that is not an integer is
                // logged and skipped together with its whole subtree.
                foreach (string sIDName in nodeLARGE.KeyofChilds)
                {
                    if (!int.TryParse(sIDName, out scenarioType))
                    {
                        Debug.Log("<color=Red>Scenario API Error: Wrong TypeName!" + sIDName + "</color>");
                        continue;
                    }
                    nodeMIDDLE = nodeLARGE[sIDName];
                    // Second-level keys are scenario IDs, which also serve as keys in Scenarios.
                    foreach (string pIDName in nodeMIDDLE.KeyofChilds)
                    {
                        if (!int.TryParse(pIDName, out scenarioID))
                        {
                            Debug.Log("<color=Red>Scenario API Error: Wrong ScenarioIDName!" + pIDName + "</color>");
                            continue;
                        }
                        nodeSMALL = nodeMIDDLE[pIDName];

                        // An existing scenario is reused, and its type is set only at creation.
                        // The switch below therefore uses the stored type: a scenario already
                        // stored with type 2 that now appears under key "3" still takes the
                        // groupCode branch.
                        if (!fentaNor.SingletonMonoBehaviour<Data.ScenarioDataManager>.Instance.Scenarios.TryGetValue(scenarioID, out newsnr))
                        {
                            newsnr = new Data.ScenarioData();
                            newsnr.SetID(scenarioID);
                            newsnr.SetTypeFromServer(scenarioType);
                            fentaNor.SingletonMonoBehaviour<Data.ScenarioDataManager>.Instance.Scenarios.Add(newsnr.GetID(), newsnr);
                            newsnr = fentaNor.SingletonMonoBehaviour<Data.ScenarioDataManager>.Instance.Scenarios[newsnr.GetID()];
                        }
                        // Type 1 and unknown codes read no extra fields; 2 reads groupCode, 3
                        // reads the card and two flags, and 4 reads event, opening and ranking
                        // fields.
                        switch (newsnr.GetTypeFromServer())
                        {
                            case 1:
                                break;
                            case 2:
                                newsnr.SetGroupCode(TryReadSingleDataInteger((string)nodeSMALL["groupCode"], "groupCode"));
                                break;
                            case 3:
                                newsnr.SetCardID(TryReadSingleDataInteger((string)nodeSMALL["characterCardId"], "characterCardId"));
                                newsnr.SetObtainedFlag(TryReadSingleDataInteger((string)nodeSMALL["obtainedFlag"], "obtainedFlag"));
                                newsnr.SetClassUpFlag(TryReadSingleDataInteger((string)nodeSMALL["classUpFlag"], "classUpFlag"));
                                break;
                            case 4:
                                newsnr.SetEventID(TryReadSingleDataInteger((string)nodeSMALL["eventId"], "eventId"));
                                newsnr.SetOpenedTime(TryReadSingleDataString((string)nodeSMALL["openedTime"], "openedTime"));
                                newsnr.SetOpeningFlag(TryReadSingleDataInteger((string)nodeSMALL["openingFlag"], "openedTime"));
                                newsnr.SetRankingEndFlag(TryReadSingleDataInteger((string)nodeSMALL["rankingEndFlag"], "rankingEndFlag"));
                                break;
                            default:
                                break;
                        }
                        // FlagfirstRead is reset for each scenario, so the status-1 rule below
                        // applies to each scenario separately.
                        int FlagfirstRead = 0;
                        foreach (string storyNoIDName in nodeSMALL["story"].KeyofChilds)
                        {
                            if (!int.TryParse(storyNoIDName, out storyNo))
                            {
                                Debug.Log("<color=Red>Scenario API Error: Wrong ScenarioIDName!" + storyNoIDName + "</color>");
                                continue;
                            }

                            nodeDETAIL = nodeSMALL["story"][storyNoIDName];

                            // Stories are looked up by number within this scenario and created
                            // only when absent.
                            if (!newsnr.Stories.TryGetValue(storyNo, out newpstry))
                            {
                                newpstry = new Data.StoryData();
                                newpstry.SetNo(storyNo);
                                newsnr.Stories.Add(newpstry.GetNo(), newpstry);

                                newpstry = newsnr.Stories[newpstry.GetNo()];
                            }

                            newpstry.SetStatus(TryReadSingleDataInteger((string)nodeDETAIL["storyStatus"], "storyStatus"));
                            // The first story with status 1 keeps that status, and later ones are
                            // rewritten to 3; for example, statuses 1, 1, 1 in iteration order end
                            // as 1, 3, 3.
                            if (newpstry.GetStatus() == 1)
                            {

                                if (FlagfirstRead == 0)
                                {
                                    FlagfirstRead = 1;
                                }
                                else
                                {
                                    newpstry.SetStatus(3);
                                }
                            }

                            // sideStoryStatus is read for every story, whatever its storyStatus.
                            newpstry.SetSideStoryStatus(TryReadSingleDataInteger((string)nodeDETAIL["sideStoryStatus"], "sideStoryStatus"));

                        }
                    }
                }
            }

            return 0;
        }
    }
}
