/*
 * Loads the stage master table from a CSV into a dictionary keyed by stage ID and answers lookups
 * by that ID. ParseAllLines reads the first row of RowData as the header and passes it to
 * SetupPrimitives, which builds the ordered list of typed column primitives. Each later row then
 * becomes an MST_G1_Stage_TableLineData through ParseLineAndLinkData. Rows whose status is 0 are
 * dropped, so lookups only see rows with a nonzero status. The dictionary is the shared state:
 * ParseAllLines and Refresh empty it, GetG1StageDataByID reads it and Print reports it, so lookups
 * find nothing until ParseAllLines has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data {
    public class MST_G1_Stage_Table : BaseTableData {
        /// <summary>
        /// Filled only by ParseAllLines. The key is each row's StageID, taken from the row_id
        /// column, and the value is the parsed line object itself, so every caller that looks up
        /// the same ID gets the same instance.
        /// </summary>
        public Dictionary<int, MST_G1_Stage_TableLineData> MST_G1_Stage_TableData;

        /// <summary>
        /// Appends the file name to whatever CSVURL holds once the base constructor has run. It
        /// also creates the empty dictionary, which the other methods rely on never being null.
        /// </summary>
        public MST_G1_Stage_Table(MonoBehaviour master) : base(master) {
            FileName = "mst_g1_stage.csv";
            CSVURL += FileName;

            MST_G1_Stage_TableData = new Dictionary<int, MST_G1_Stage_TableLineData>();
        }

        /// <summary>
        /// Empties only the parsed rows and leaves RowData and the primitives as they are, so a
        /// later ParseAllLines can rebuild the table from the same rows.
        /// </summary>
        public void Refresh() {
            MST_G1_Stage_TableData.Clear();
        }

        /// <summary>
        /// Returns null rather than throwing when the ID is missing. That covers rows skipped for
        /// status 0, IDs not in the file, and any lookup made before parsing.
        /// </summary>
        public MST_G1_Stage_TableLineData GetG1StageDataByID(int ID) {
            MST_G1_Stage_TableLineData Ret;
            if (MST_G1_Stage_TableData.TryGetValue(ID, out Ret))
                return Ret;
            else
                return null;
        }

#region SETUP PARSING
        /// <summary>
        /// Maps each CSV header name to a typed primitive whose name LinkData switches on, keeping
        /// header order. A header not listed here adds no primitive, so Primitives holds only the
        /// recognised columns. The opened and closed times are the only columns kept as strings;
        /// every other column is an integer.
        /// </summary>
        public override void SetupPrimitives(string[] header) {
            // Clears the previous list first, so calling this again for a new header does not
            // stack primitives left from an earlier parse.
            ClearPrimitive();
            
            for (var n = 0; n < header.Length; ++n) {
                switch (header[n]) {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "StageID");
                        break;
                    case "episode_id":
                        AddPrimitive(TableDataType.Integer, "EpisodeID");
                        break;
                    case "sequence_no":
                        AddPrimitive(TableDataType.Integer, "SequenceNo");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    case "opened_time":
                        AddPrimitive(TableDataType.String, "OpenedTime");
                        break;
                    case "closed_time":
                        AddPrimitive(TableDataType.String, "ClosedTime");
                        break;
                    case "key_scenario_id":
                        AddPrimitive(TableDataType.Integer, "KeyScenarioID");
                        break;
                    case "key_story_no":
                        AddPrimitive(TableDataType.Integer, "KeyStoryNo");
                        break;
                    case "total_count":
                        AddPrimitive(TableDataType.Integer, "TotalCount");
                        break;
                    // The CSV name clear_count is stored under the primitive name
                    // TargetClearCount, and LinkData must match that exact string or the value is
                    // lost.
                    case "clear_count":
                        AddPrimitive(TableDataType.Integer, "TargetClearCount");
                        break;
                    case "stage_chara_card_id":
                        AddPrimitive(TableDataType.Integer, "StageCharaCardID");
                        break;
                    case "stamina_down":
                        AddPrimitive(TableDataType.Integer, "StaminaDown");
                        break;
                    case "score_up":
                        AddPrimitive(TableDataType.Integer, "ScoreUp");
                        break;
                    case "score_threshold_b":
                        AddPrimitive(TableDataType.Integer, "ScoreThreshold_B");
                        break;
                    case "score_threshold_a":
                        AddPrimitive(TableDataType.Integer, "ScoreThreshold_A");
                        break;
                    case "score_threshold_s":
                        AddPrimitive(TableDataType.Integer, "ScoreThreshold_S");
                        break;
                    case "score_threshold_ss":
                        AddPrimitive(TableDataType.Integer, "ScoreThreshold_SS");
                        break;
                    case "score_threshold_sss":
                        AddPrimitive(TableDataType.Integer, "ScoreThreshold_SSS");
                        break;
                    // The _1 columns map to primitives ending in _Act and the _2 columns below map
                    // to _Clear, which is the spelling LinkData expects.
                    case "rank_exp_up_1":
                        AddPrimitive(TableDataType.Integer, "RankExpUp_Act");
                        break;
                    case "money1_up_1":
                        AddPrimitive(TableDataType.Integer, "Money1Up_Act");
                        break;
                    case "card_level_exp_up_1":
                        AddPrimitive(TableDataType.Integer, "CardLevelExpUp_Act");
                        break;
                    case "intimacy_up_1":
                        AddPrimitive(TableDataType.Integer, "CardIntimacyUp_Act");
                        break;
                    case "rank_exp_up_2":
                        AddPrimitive(TableDataType.Integer, "RankExpUp_Clear");
                        break;
                    case "money1_up_2":
                        AddPrimitive(TableDataType.Integer, "Money1Up_Clear");
                        break;
                    case "card_level_exp_up_2":
                        AddPrimitive(TableDataType.Integer, "CardLevelExpUp_Clear");
                        break;
                    case "intimacy_up_2":
                        AddPrimitive(TableDataType.Integer, "CardIntimacyUp_Clear");
                        break;
                    case "event_point_up_2":
                        AddPrimitive(TableDataType.Integer, "EventPointUp_2");
                        break;
                    case "lucky_occur_rate":
                        AddPrimitive(TableDataType.Integer, "LuckyOccurRate");
                        break;
                    case "lucky_value":
                        AddPrimitive(TableDataType.Integer, "LuckyValue");
                        break;
                    case "lucky_group_id":
                        AddPrimitive(TableDataType.Integer, "LuckyGroupID");
                        break;
                    case "fever_coefficient":
                        AddPrimitive(TableDataType.Integer, "FeverCoefficient");
                        break;
                    case "fever_raise":
                        AddPrimitive(TableDataType.Integer, "FeverRaise");
                        break;
                    case "act_drop_id":
                        AddPrimitive(TableDataType.Integer, "ActDropID");
                        break;
                    case "act_drop_drawing_count":
                        AddPrimitive(TableDataType.Integer, "ActDropDrawingCount");
                        break;
                    case "stage_drop_id":
                        AddPrimitive(TableDataType.Integer, "StageDropID");
                        break;
                    case "stage_drop_drawing_count":
                        AddPrimitive(TableDataType.Integer, "StageDropDrawingCount");
                        break;
                    case "mission_group_id":
                        AddPrimitive(TableDataType.Integer, "MissionGroupID");
                        break;
                    case "achievement_group_id":
                        AddPrimitive(TableDataType.Integer, "AchievementGroupID");
                        break;
                    case "pu_re_occur_rate_0":
                        AddPrimitive(TableDataType.Integer, "PuReOccurRate_0");
                        break;
                    case "pu_re_occur_rate_1":
                        AddPrimitive(TableDataType.Integer, "PuReOccurRate_1");
                        break;
                    case "pu_re_occur_rate_2":
                        AddPrimitive(TableDataType.Integer, "PuReOccurRate_2");
                        break;
                    case "pu_re_occur_rate_3":
                        AddPrimitive(TableDataType.Integer, "PuReOccurRate_3");
                        break;
                }
            }
        }
#endregion

#region ACCESS DATA

        /// <summary>
        /// Rebuilds the dictionary from RowData. Row 0 is the header and is never stored, and rows
        /// 1 onward are data. RowData must hold at least the header row, since RowData[0] is read
        /// unconditionally. Example: 10 rows, meaning a header and 9 data rows, with 2 of status 0
        /// leave 7 entries.
        /// </summary>
        public override void ParseAllLines() {
            MST_G1_Stage_TableData.Clear();
            MST_G1_Stage_TableLineData NewLine;

            int ret = 0;

            string[] myLine = GetToken(RowData[0], 0);
            SetupPrimitives(myLine);

            for (int n = 1; n < RowData.Length; ++n) {
                NewLine = new MST_G1_Stage_TableLineData();
                // A result of 1 is the case the log reports as too few items. Parsing stops there,
                // and the rows already added stay in the dictionary, so the table can end up
                // partly filled.
                ret = NewLine.ParseLineAndLinkData(Primitives, RowData[n]);
                if (ret == 1) {
                    Debug.Log("<color=\"Red\">MST_G1_Stage_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }

                // The status check comes after the full parse, so a status-0 row with too few
                // items still ends the loop.
                if (NewLine.GetStatus() == 0)
                    continue;

                // Dictionary.Add throws ArgumentException when a StageID repeats, which ends
                // parsing with the earlier rows kept. If the header has no row_id column, StageID
                // stays 0 for every row, so the second stored row throws.
                MST_G1_Stage_TableData.Add(NewLine.GetStageID(), NewLine);
            }
        }

        /// <summary>
        /// Logs the entry count against RowData.Length, which includes the header, so 10 rows with
        /// 7 stored print now[7] and [10]. Each stored line then logs itself. The returned array is
        /// null, so the log is the only output.
        /// </summary>
        public string[] Print() {
            string[] ResLog = null;
            Debug.LogFormat("{0}-Total Check, now[{1}] parsed,[{2}] row :", FileName, MST_G1_Stage_TableData.Count, RowData.Length);
            foreach (var res in MST_G1_Stage_TableData.Values) {
                res.Print();
            }
            return ResLog;
        }

#endregion
    }
}
