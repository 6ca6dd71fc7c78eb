/*
 * Calls g4LaunchAPI and copies the "result" node's two bonus values and its eventUp ID list into
 * PuReDataManager, then updates player event data from "player" when present.
 */
using UnityEngine;
using LitJson;
using SimpleJSON;

using Data;
using fentaNor;

namespace Network
{
    public class PureLaunchAPI : BaseAPI
    {
        public PureLaunchAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "g4LaunchAPI";
        }
            
        public override void APICallback(JSONNode data)
        {
            // With no result node, the earlier bonus values and EventUpList stay as they were.
            if (CheckJsonDataNullOrEmpty(data ["result"]) == 0) {
                SingletonMonoBehaviour<PuReDataManager>.Instance.SetPure2Bonus(TryReadSingleDataInteger(data ["result"] ["puRe2Bonus"], "puRe2Bonus"));
				SingletonMonoBehaviour<PuReDataManager>.Instance.SetPure2CountBonus(TryReadSingleDataInteger(data ["result"] ["puRe2CountBonus"], "puRe2CountBonus"));
                // EventUpList is cleared whenever result is present, so a result without eventUp
                // leaves it empty; items that fail int.TryParse are dropped.
                SingletonMonoBehaviour<PuReDataManager>.Instance.EventUpList.Clear();

                if (CheckJsonDataNullOrEmpty(data ["result"] ["eventUp"]) == 0) {
                    int tValue;
                    foreach (JSONNode item in data ["result"] ["eventUp"].AsArray) {
                        if (int.TryParse(item, out tValue)) {
                            SingletonMonoBehaviour<PuReDataManager>.Instance.EventUpList.Add(tValue);
                        }
                    }
                }
            }

            if (CheckJsonDataNullOrEmpty(data ["player"]) == 0) {
                UpdatePlayerData_Event(data ["player"]);
            }
        }
    }
}
