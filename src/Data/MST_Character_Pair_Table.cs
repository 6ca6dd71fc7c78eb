/*
 * Loads the character pair master CSV into a dictionary of pair rows keyed by PairID, and offers
 * lookups by ID or by two character IDs. ParseAllLines reads the header row and has
 * SetupPrimitives turn each known column name into a typed primitive. It then parses every later
 * row against those primitives and keeps only rows whose status code is non-zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
public class MST_Character_Pair_Table : BaseTableData
{
    public Dictionary<int,MST_Character_Pair_TableLineData>      MST_Character_Pair_TableData;        //!< PairIDをKEYに

    public MST_Character_Pair_Table(MonoBehaviour master):base(master)
    {
        FileName = "mst_character_pair.csv";
        // CSVURL comes from the base class and gets this file name appended, so the table loads
        // from that base address plus the name.
        CSVURL += FileName;
        MST_Character_Pair_TableData = new Dictionary<int, MST_Character_Pair_TableLineData>();
    }
    public void Refresh()
    {
        MST_Character_Pair_TableData.Clear();
    }

    public MST_Character_Pair_TableLineData GetPairDataByID(int ID)
    {
        MST_Character_Pair_TableLineData Param;
        // TryGetValue leaves Param null when the ID is missing, so callers get null rather than an
        // exception.
        MST_Character_Pair_TableData.TryGetValue(ID, out Param);
        return Param;
    }
    public MST_Character_Pair_TableLineData GetPairDataByPairCharaIDs(int ID1,int ID2)
    {
        MST_Character_Pair_TableLineData Param = null;
        // A linear scan over all kept rows, and the match is order-sensitive: asking for (2, 1)
        // won't find a row stored as (1, 2). Returns the first match in dictionary order, or null
        // if there is none.
        foreach(MST_Character_Pair_TableLineData value in MST_Character_Pair_TableData.Values)
        {
            if (ID1 == value.GetCharacterID1() && ID2 == value.GetCharacterID2())
            {
                Param = value;
                break;
            }
                
        }
        return Param;
    }
    public override void SetupPrimitives(string[] header)
    {
        ClearPrimitive();
        for (int i = 0; i < header.Length; ++i)
        {
            // Columns with an unrecognized header get no primitive. The CSV column row_id becomes
            // PairID, the dictionary key.
            switch (header[i])
            {
                case "row_id":
                    AddPrimitive(TableDataType.Integer,"PairID");
                    break;
                case "character_id_1":
                    AddPrimitive(TableDataType.Integer,"CharacterID1");
                    break;
                case "character_id_2":
                    AddPrimitive(TableDataType.Integer,"CharacterID2");
                    break;
                case "status_code":
                    AddPrimitive(TableDataType.Integer,"StatusCode");
                    break;
                case "pair_name":
                    AddPrimitive(TableDataType.String,"PairName");
                    break;
                case "compatibility":
                    AddPrimitive(TableDataType.Integer,"Compatibility");
                    break;

            }
        }
    }
    public override void ParseAllLines()
    {
        MST_Character_Pair_TableData.Clear();
        MST_Character_Pair_TableLineData Param;
        int Result;
        string[] headers = GetToken(RowData[0],0);

        //とりあえずヘッダーから変数作る
        SetupPrimitives(headers);
        for( int i = 1; i < RowData.Length; ++i)
        {
            Param = new MST_Character_Pair_TableLineData();
            // A result of 1 aborts the whole load, leaving the rows already added in the
            // dictionary.
            Result = Param.ParseLineAndLinkData(Primitives,RowData[i]);
            switch (Result)
            {
                case 1:
                    Debug.Log("<color=\"Red\">MST_Character_Pair_Table.ParseAllLines Failed item count not enough </color>");
                    return;
            }
            // Rows with status code 0 are left out, so neither lookup can return them.
            if (Param.GetStatusCode() == 0)
                continue;
            // Dictionary.Add throws if this PairID is already present.
            MST_Character_Pair_TableData.Add(Param.GetPairID(), Param);
        }
    }

    public string[] Print()
    {
        string[] Lines = null;
        // RowData.Length counts the header row too, so when every row is kept it is one more than
        // the parsed count.
        Debug.Log(FileName + "-Total Check, now[" + MST_Character_Pair_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
        foreach (MST_Character_Pair_TableLineData value in MST_Character_Pair_TableData.Values)
        {
            value.Print();
        }
        return Lines;
    }

}
}
