/*
 * Handles the g4StartAPI response by copying its deposit, evaluation and occurrence sections into
 * the PuReDataManager singleton. APICallback reads the sections in a fixed order: depositOri, five
 * numbered depositUp entries, depositEval, occurredPuRe, occurredPuRe2, and finally player. Each
 * optional section is gated by CheckJsonDataNullOrEmpty, where a result of 0 is taken as data
 * being present. The evaluation, occurrence and launch flags are each set to 0 or 1 on every call,
 * so callers can read all three after the callback whichever sections arrived.
 */
using System;
using UnityEngine;

using fentaNor;
using Data;

namespace Network
{
    public class PuReStartAPI : BaseAPI
    {
        public PuReStartAPI(MonoBehaviour master) : base(master)
        {
            // Requests carry the UID header, and APIName identifies this endpoint.
            Header = APIHeader.UID;
            APIName = "g4StartAPI";
        }

        override public void APICallback(SimpleJSON.JSONNode data)
        {
            // depositOri is written only when present, so otherwise the manager keeps its previous
            // value.
            if (CheckJsonDataNullOrEmpty(data["depositOri"]) == 0)
            {
                PuReDataManager.Instance.SetDepositOri(TryReadSingleDataInteger((string)data["depositOri"], "depositOri"));
                Debug.LogError("depositOri is :" + PuReDataManager.Instance.GetDepositOri());
            }

            int DepositUpCount = 0;

            // DepositUps is refreshed before the loop adds its entries under keys 1 to 5.
            PuReDataManager.Instance.RefreshDepositUp();

            // UpId is reused as the TryParse output for all three ID lists below.
            int UpId;

            if (CheckJsonDataNullOrEmpty(data["depositUp"]) == 0)
            {
                DepositUp du = null;
                SimpleJSON.JSONNode CheckData = data["depositUp"];

                // When depositUp is present, exactly five entries are created, read by the string
                // keys "1" to "5"; for example i = 0 reads CheckData["1"] and stores it as
                // DepositUps[1].
                for (int i = 0; i < 5; i++)
                {
                    ++DepositUpCount;
                    PuReDataManager.Instance.DepositUps.Add(DepositUpCount, new DepositUp());

                    du = PuReDataManager.Instance.DepositUps[DepositUpCount];

                    du.SetUp_1(TryReadSingleDataInteger((string)CheckData[(i + 1).ToString()]["up_1"], "up_1"));
                    du.SetUp_2(TryReadSingleDataInteger((string)CheckData[(i + 1).ToString()]["up_2"], "up_2"));


                    // The list is emptied before it is filled, so only IDs from this response
                    // remain in it.
                    du.OccurredLinkIdsList.Clear();


                    if (CheckJsonDataNullOrEmpty(data["depositUp"][(i + 1).ToString()]["occurredLinkIds"]) == 0)
                    {
                        foreach (SimpleJSON.JSONNode iData in data["depositUp"][(i + 1).ToString()]["occurredLinkIds"].AsArray)
                        {
                            // Entries that do not parse as integers are skipped without a log.
                            if (Int32.TryParse(iData, out UpId))
                            {
                                du.OccurredLinkIdsList.Add(UpId);
                            }
                        }
                    }
                }
            }

            if (CheckJsonDataNullOrEmpty(data["depositEval"]) == 0)
            {

                SimpleJSON.JSONNode CheckData = data["depositEval"];

                // Flag 1 marks that an evaluation block arrived, and the else branch sets 0.
                PuReDataManager.Instance.SetdepositEvalFlag(1);
                PuReDataManager.Instance.SetspUpRateSum(TryReadSingleDataInteger((string)CheckData["spUpRateSum"], "spUpRateSum"));
                PuReDataManager.Instance.SetpuReBonus(TryReadSingleDataInteger((string)CheckData["puReBonus"], "puReBonus"));
                PuReDataManager.Instance.SetpuReBonusPlus(TryReadSingleDataInteger((string)CheckData["puReBonusPlus"], "puReBonusPlus"));


                // EventUpList is cleared even when eventUp is missing, so an evaluation without
                // eventUp leaves an empty list.
                PuReDataManager.Instance.EventUpList.Clear();
                if (CheckJsonDataNullOrEmpty(CheckData["eventUp"]) == 0)
                {
                    foreach (SimpleJSON.JSONNode iData in CheckData["eventUp"].AsArray)
                    {
                        if (Int32.TryParse(iData, out UpId))
                        {
                            PuReDataManager.Instance.EventUpList.Add(UpId);
                        }
                    }
                }
            }
            else
            {
                //発生したポイントPUreがないのケース
                PuReDataManager.Instance.SetdepositEvalFlag(0);
            }




            // The check is inverted here: a result of 1 means occurredPuRe is absent, and then
            // only the flag is written, while type, end time, level, deposit and hurdle keep their
            // earlier values.
            if (CheckJsonDataNullOrEmpty(data["occurredPuRe"]) == 1)
            {
                //発生したポイントPUreがないのケース
                PuReDataManager.Instance.SetPureOccuredFlag(0);
            }
            else
            {
                PuReDataManager.Instance.SetPureOccuredFlag(1);

                PuReDataManager.Instance.SetTypeCode(TryReadSingleDataInteger((string)data["occurredPuRe"]["typeCode"], "typeCode"));
                PuReDataManager.Instance.SetEndTime(TryReadSingleDataString((string)data["occurredPuRe"]["endTime"], "endTime"));
                PuReDataManager.Instance.SetLevel(TryReadSingleDataInteger((string)data["occurredPuRe"]["level"], "level"));
                PuReDataManager.Instance.SetDeposit(TryReadSingleDataInteger((string)data["occurredPuRe"]["deposit"], "deposit"));
                PuReDataManager.Instance.SetSuccessHurdle(TryReadSingleDataInteger((string)data["occurredPuRe"]["successHurdle"], "successHurdle"));
            }

            // occurredPuRe2 follows the same rule, with its own launch flag.
            if (CheckJsonDataNullOrEmpty(data["occurredPuRe2"]) == 1)
            {
                //発生したポイントPUreがないのケース
                PuReDataManager.Instance.SetLaunchOccuredFlag(0);
            }
            else
            {
                PuReDataManager.Instance.SetLaunchOccuredFlag(1);
                PuReDataManager.Instance.SetPure2Count(TryReadSingleDataInteger((string)data["occurredPuRe2"]["puRe2Count"], "puRe2Count"));

                // Pure2IDList is cleared only when occurredPuRe2 is present, so when the section
                // is absent the old IDs stay alongside a launch flag of 0.
                PuReDataManager.Instance.Pure2IDList.Clear();
                if (CheckJsonDataNullOrEmpty(data["occurredPuRe2"]["puRe2IdList"]) == 0)
                {
                    foreach (SimpleJSON.JSONNode pure2ID in data["occurredPuRe2"]["puRe2IdList"].AsArray)
                    {
                        if (Int32.TryParse(pure2ID, out UpId))
                        {
                            PuReDataManager.Instance.Pure2IDList.Add(UpId);
                        }
                    }
                }
            }



            // Player fields are updated only through the event-related updater on this endpoint.
            if (CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                UpdatePlayerData_Event(data["player"]);
            }

            // Runs after all parsing, so any debug text built from the managers sees the values
            // just stored.
            SetDebugMessage();
        }

    }
}
