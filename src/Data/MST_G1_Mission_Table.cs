using Data;
using System.Collections.Generic;
using fentaNor;
using UnityEngine;

namespace Data
{
    //! maintable
    public class MST_G1_Mission_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by row ID. Only rows with nonzero Status are stored.
        /// </summary>
        public Dictionary<int, MST_G1_Mission_TableLineData> MST_G1_Mission_TableData;
        /// <summary>
        /// CSVURL is appended to, so it must already hold the base path set by the base
        /// constructor. Calling this twice on the same object is not possible, but changing
        /// FileName later will not update CSVURL.
        /// </summary>
        public MST_G1_Mission_Table(MonoBehaviour master) : base(master)
        {
            FileName = "mst_g1_mission.csv";
            CSVURL += FileName;

            MST_G1_Mission_TableData = new Dictionary<int, MST_G1_Mission_TableLineData>();
        }

        public void Refresh()
        {
            MST_G1_Mission_TableData.Clear();
        }

        //! ID
        public MST_G1_Mission_TableLineData GetMissionDataByID(int ID)
        {
            MST_G1_Mission_TableLineData Out;
            if (MST_G1_Mission_TableData.TryGetValue(ID, out Out)) return Out;

            return null;
        }

        /// <summary>
        /// Linear scan over all loaded missions. Skipped rows with Status 0 are not counted. It
        /// returns 0 for an unknown group.
        /// </summary>
        public int GetMissionCountByGroupID(int GroupID)
        {
            int Count = 0;
            foreach (MST_G1_Mission_TableLineData Data in MST_G1_Mission_TableData.Values)
            {
                if (GroupID == Data.GetMissionGroupID())
                {
                    Count++;
                }
            }

            return Count;
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order. If two rows share group and
        /// sequence number, which one wins is not defined.
        /// </summary>
        public MST_G1_Mission_TableLineData GetMissionDataByGroupIDAndNo(int GroupID, int No)
        {
            foreach (MST_G1_Mission_TableLineData Data in MST_G1_Mission_TableData.Values)
            {
                if (GroupID == Data.GetMissionGroupID() && No == Data.GetSequenceNo())
                {
                    return Data;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps CSV header names to the internal names LinkData switches on. Unknown columns get no
        /// primitive, which shifts the primitive indexes relative to the raw columns. Parsing
        /// therefore relies on the line parser applying the same filtering.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();

            for (int j = 0; j < header.Length; j++)
            {
                switch (header[j])
                {
                    case "row_id": AddPrimitive(TableDataType.Integer, "ID"); break;
                    case "mission_group_id": AddPrimitive(TableDataType.Integer, "MissionGroupID"); break;
                    case "sequence_no": AddPrimitive(TableDataType.Integer, "SequenceNo"); break;
                    case "status_code": AddPrimitive(TableDataType.Integer, "Status"); break;
                    case "mission_type_code": AddPrimitive(TableDataType.Integer, "MissionType"); break;
                    case "hidden_flag": AddPrimitive(TableDataType.Integer, "HiddenFlag"); break;
                    case "index_id": AddPrimitive(TableDataType.Integer, "IndexID"); break;
                    case "index_count": AddPrimitive(TableDataType.Integer, "IndexCount"); break;
                    case "index_start_time": AddPrimitive(TableDataType.String, "IndexStartTime"); break;
                    case "index_end_time": AddPrimitive(TableDataType.String, "IndexEndTime"); break;
                    case "reward_id": AddPrimitive(TableDataType.Integer, "RewardID"); break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Row 0 must be the header. The whole table is cleared first, so a failed parse leaves
        /// only the rows read before the failure.
        /// </summary>
        public override void ParseAllLines()
        {
            MST_G1_Mission_TableData.Clear();

            MST_G1_Mission_TableLineData data;
            int HeaderColumCount = 0;
            int i = 0;

            string[] Names = GetToken(RowData[0], 0);
            SetupPrimitives(Names);

            for (i = 1; i < RowData.Length; i++)
            {
                data = new MST_G1_Mission_TableLineData();

                HeaderColumCount = data.ParseLineAndLinkData(Primitives, RowData[i]);
                // A return value of 1 signals too few items. Parsing stops outright instead of
                // skipping the row, so every later row is lost.
                if (HeaderColumCount == 1)
                {
                    Debug.Log("<color=\"Red\">MST_G1_Mission_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }

                if (data.GetStatus() == 0)
                {
                    continue;
                }

                // Dictionary.Add throws on a duplicate ID, which aborts the rest of the parse.
                MST_G1_Mission_TableData.Add(data.GetID(), data);
            }
        }

        //! debug
        public string[] Print()
        {
            string[] Data = null;

            Debug.Log(FileName + "-Total Check, now[" + MST_G1_Mission_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
            foreach (MST_G1_Mission_TableLineData Row in MST_G1_Mission_TableData.Values)
            {
                Row.Print();
            }

            return Data;
        }
    }
}
