/*
 * Loads the character link CSV into a dictionary keyed by link ID and finds which links are
 * currently active for a party. It follows the same order as the card table. The constructor
 * appends the file name to CSVURL, ParseAllLines maps the header from row 0 and parses each later
 * row into a fresh line object, dropping status-0 rows and stopping at the first short row.
 * GetLinkIDsByCharaIDs then filters stored rows by their open and close times and by a per-row
 * party check.
 */
namespace Data
{
    public class MST_Character_Link_Table : BaseTableData
    {
        public System.Collections.Generic.Dictionary<int, MST_Character_Link_TableLineData> MST_Character_Link_TableData;

        public MST_Character_Link_Table(UnityEngine.MonoBehaviour master) : base(master)
        {
            FileName = "mst_character_link.csv";
            CSVURL += FileName;
            MST_Character_Link_TableData = new System.Collections.Generic.Dictionary<int, MST_Character_Link_TableLineData>(); ;
        }

        public void Refresh()
        {
            MST_Character_Link_TableData.Clear();
        }

        public MST_Character_Link_TableLineData GetDataByID(int ID)
        {
            MST_Character_Link_TableLineData data;
            return MST_Character_Link_TableData.TryGetValue(ID, out data) ? data : null;
        }
        
        public override void SetupPrimitives( string[] header )
        {
            ClearPrimitive();

            for (int loop = 0; loop < header.Length; ++loop)
            {
                switch (header[loop])
                {
                    // row_id becomes ID, the dictionary key; a repeated ID among stored rows makes
                    // Dictionary.Add throw.
                    case "row_id": AddPrimitive(TableDataType.Integer, "ID"); break;
                    case "character_id_1": AddPrimitive(TableDataType.Integer, "CharaID1"); break;
                    case "character_id_2": AddPrimitive(TableDataType.Integer, "CharaID2"); break;
                    case "character_id_3": AddPrimitive(TableDataType.Integer, "CharaID3"); break;
                    case "character_id_4": AddPrimitive(TableDataType.Integer, "CharaID4"); break;
                    case "character_id_5": AddPrimitive(TableDataType.Integer, "CharaID5"); break;
                    case "status_code": AddPrimitive(TableDataType.Integer, "Status"); break;
                    // Open and close times are read as text here; GetOpenedTime and GetClosedTime
                    // supply the values that GetLinkIDsByCharaIDs compares.
                    case "opened_time": AddPrimitive(TableDataType.String, "OpenedTime"); break;
                    case "closed_time": AddPrimitive(TableDataType.String, "ClosedTime"); break;
                    case "link_skill_name": AddPrimitive(TableDataType.String, "LinkSkillName"); break;
                    case "param_code": AddPrimitive(TableDataType.Integer, "ParamCode"); break;
                    case "effect_value": AddPrimitive(TableDataType.Integer, "EffectValue"); break;
                }
            }
        }

        public override void ParseAllLines()
        {
            MST_Character_Link_TableData.Clear();
            MST_Character_Link_TableLineData lt_line;

            int parsed;
            string[] token;

            parsed = 0;

            token = GetToken(RowData[0], 0);
            SetupPrimitives(token);

            for (int loop_parse_data = 1; loop_parse_data < RowData.Length; loop_parse_data++)
            {
                lt_line = new MST_Character_Link_TableLineData();
                parsed = lt_line.ParseLineAndLinkData(Primitives, RowData[loop_parse_data]);
                if (parsed == 1)
                {
                    UnityEngine.Debug.Log("<color=\"Red\">MST_Character_Link_Table.ParseAllLines Failed item count not enough </color>");
                    break;
                }

                // Status 0 rows never reach the dictionary, so GetDataByID returns null for them
                // and GetLinkIDsByCharaIDs never sees them.
                if (lt_line.GetStatus() == 0)
                    continue;

                MST_Character_Link_TableData.Add(lt_line.GetID(), lt_line);
            }
        }

        public string[] Print()
        {
            string[] token = null;

            UnityEngine.Debug.Log(FileName + "-Total Check, now[" + MST_Character_Link_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
            foreach (MST_Character_Link_TableLineData data in MST_Character_Link_TableData.Values)
            {

                data.Print();
            }
            return token;
        }

        /// <summary>
        /// Returns the IDs of stored links whose time window contains now and whose row reports a
        /// match for CharaIDs. If none qualify, it returns an empty list, never null.
        /// </summary>
        public System.Collections.Generic.List<int> GetLinkIDsByCharaIDs( int[] CharaIDs )
        {
            System.Collections.Generic.List<int> linkIDs = new System.Collections.Generic.List<int>();
            // Read once, from the local clock, so every row is tested against the same instant.
            System.DateTime now = System.DateTime.Now;

            foreach ( MST_Character_Link_TableLineData data in MST_Character_Link_TableData.Values )
            {
                // Both bounds are inclusive. With opened 10:00 and closed 12:00, a check at 11:00
                // gives -3600 and -3600 seconds, both at most 0, so the link is active. At
                // 12:00:01 the second value is +1, so the link is rejected.
                bool isOpen = (data.GetOpenedTime() - now).TotalSeconds <= 0;
                bool isClose = (now - data.GetClosedTime()).TotalSeconds <= 0;
                if (isOpen && isClose)
                {
                    // Only a return of exactly 1 counts as a match.
                    if (data.IsPartyHasLink(CharaIDs) == 1)
                    {
                        linkIDs.Add(data.GetID());
                    }
                }
                else
                {
                    // Rows outside the window are only logged, each line showing the signed
                    // distance to one bound. A positive first value means the link is not yet
                    // open; a negative second value means it has already closed.
                    UnityEngine.Debug.Log("isOver：" + isOpen + ", ( data.GetOpenedTime() - now ).TotalSeconds:" + (data.GetOpenedTime() - now).TotalSeconds);
                    UnityEngine.Debug.Log("isUnder：" + isClose + ", ( data.GetClosedTime() - now ).TotalSeconds:" + (data.GetClosedTime() - now).TotalSeconds);
                }

            }

            return linkIDs;
        }
    }
}
