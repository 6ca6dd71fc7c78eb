using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// Holds the active rows of mst_gacha_step.csv keyed by row_id; rows with status_code 0 are
    /// dropped while parsing, so lookups never see them.
    /// </summary>
    public class MST_Gacha_Step_Table : BaseTableData
    {
        public Dictionary<int, MST_Gacha_Step_TableLineData> MST_Gacha_Step_TableData;
        //		row_id
        //		gacha_step_group_id
        //		sequence_no
        //		status_code
        //		step_privilege_code
        //		step_privilege_prm_1
        //		step_privilege_prm_2
        //		step_privilege_prm_3
        //		added_filename


        public MST_Gacha_Step_Table(MonoBehaviour master) : base(master)
        {
            // CSVURL is appended to, so the base constructor must have set the folder part first;
            // building a second instance appends only to its own copy.
            FileName = "mst_gacha_step.csv";
            CSVURL += FileName;
            MST_Gacha_Step_TableData = new Dictionary<int, MST_Gacha_Step_TableLineData>();
        }


        public void Refresh()
        {
            MST_Gacha_Step_TableData.Clear();
        }


        public MST_Gacha_Step_TableLineData GetGachaStepDataByID(int ID)
        {
            MST_Gacha_Step_TableLineData _stepData = null;
            // Returns null both for an unknown id and for a row that was skipped because its
            // status was 0.
            if (MST_Gacha_Step_TableData.TryGetValue(ID, out _stepData))
                return _stepData;
            
            return null;
        }

        /// <summary>
        /// Linear scan over every row; with duplicate group and sequence pairs, whichever the
        /// dictionary yields first is returned, which is not guaranteed to be file order.
        /// </summary>
        public MST_Gacha_Step_TableLineData GetGachaStepDataByGroupIDandNo(int GroupID ,int No)
        {
            MST_Gacha_Step_TableLineData _stepData = null;

            foreach (MST_Gacha_Step_TableLineData _step in MST_Gacha_Step_TableData.Values)
            {
                if (GroupID == _step.GetGachaStepGroupID() && No == _step.GetSequenceNo())
                {
                    _stepData = _step;
                    return _stepData;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts only active rows, so a group whose rows are partly disabled reports fewer steps
        /// than the file holds; an unknown group gives 0.
        /// </summary>
        public int GetGachaStepDataCountByGroupID(int GroupID)
        {
            int count = 0;
            foreach (MST_Gacha_Step_TableLineData _step in MST_Gacha_Step_TableData.Values)
            {
                if (GroupID == _step.GetGachaStepGroupID())
                {
                    count += 1;
                }
            }
            return count;
        }


        /// <summary>
        /// Primitives are added in header order, one per recognised column, so each primitive's
        /// index must match that column's index in every data row for LinkData to read the right
        /// item.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {

            ClearPrimitive();

            for (int i = 0; i < header.Length; i++)
            {

                // Unrecognised headers add no primitive, which shifts the index of every later
                // column relative to the row's items.
                switch (header[i])
                {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "GachaStepID");
                        break;
                    case "gacha_step_group_id":
                        AddPrimitive(TableDataType.Integer, "GachaStepGroupID");
                        break;
                    case "sequence_no":
                        AddPrimitive(TableDataType.Integer, "SequenceNo");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    case "step_privilege_code":
                        AddPrimitive(TableDataType.Integer, "StepPrivilegeCode");
                        break;
                    case "step_privilege_prm_1":
                        AddPrimitive(TableDataType.Integer, "StepPrivilegePRM1");
                        break;
                    case "step_privilege_prm_2":
                        AddPrimitive(TableDataType.Integer, "StepPrivilegePRM2");
                        break;
                    case "step_privilege_prm_3":
                        AddPrimitive(TableDataType.Integer, "StepPrivilegePRM3");
                        break;
                    case "added_filename":
                        AddPrimitive(TableDataType.String, "AddedFilename");
                        break;

                    default: break;
                }
            }
    }

        public override void ParseAllLines()
        {
            // Clearing first lets this be called again after a reload without stale rows
            // remaining.
            MST_Gacha_Step_TableData.Clear();

            int result = 0;
            MST_Gacha_Step_TableLineData _line;
    
            // Row 0 is the header; data rows start at index 1.
            string[] tobuPrimitiveARR = GetToken(RowData[0], 0);

            SetupPrimitives(tobuPrimitiveARR);

            for (int r = 1; r < RowData.Length; ++r)
            {
                _line = new MST_Gacha_Step_TableLineData();
                result = _line.ParseLineAndLinkData(Primitives, RowData[r]);

                // A result of 1 stops the whole parse, so rows after a short row are lost while
                // rows before it stay loaded.
                if (result == 1)
                {
                    Debug.Log("<color=\"Red\">MST_Gacha_Step_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }
                else
                {
                    // Status 0 marks an inactive row; it is parsed but never stored.
                    if( _line.GetStatus() == 0 )
                    {
                        continue;
                    }

                    // Dictionary.Add throws on a repeated row_id among active rows, aborting the
                    // parse with only earlier rows loaded.
                    MST_Gacha_Step_TableData.Add(_line.GetGachaStepID(), _line);

                }
            }
        }

        /// <summary>
        /// Logs the stored count next to RowData.Length, which includes the header and inactive
        /// rows, so the two differ even on a clean load.
        /// </summary>
        public string[] Print()
        {
            string[] result = null;

            Debug.Log("" + FileName + "-Total Check, now[" + MST_Gacha_Step_TableData.Count + "] parsed,[" + RowData.Length + "] row :");

            foreach (MST_Gacha_Step_TableLineData line in MST_Gacha_Step_TableData.Values)
            {
                line.Print();
            }

            return result;
        }

    }
}
