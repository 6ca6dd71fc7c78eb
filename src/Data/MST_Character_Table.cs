/*
 * Loads the character master CSV into a dictionary of character rows keyed by CharacterID, with
 * GetCharacterDataByID as the lookup. ParseAllLines takes the first row as the header, and
 * SetupPrimitives maps each known column name to a typed primitive. Every later row is then parsed
 * against those primitives, and rows whose status is zero are dropped. Refresh empties the
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
public class MST_Character_Table : BaseTableData
{
    public Dictionary<int,MST_Character_TableLineData>      MST_Character_TableData;        //!< CharacterIDをKEYに

    public MST_Character_Table(MonoBehaviour master):base(master)
    {
        FileName = "mst_character.csv";
        // CSVURL comes from the base class and gets this file name appended to form the source
        // address.
        CSVURL += FileName;
        MST_Character_TableData = new Dictionary<int, MST_Character_TableLineData>();
    }
    public void Refresh()
    {
        MST_Character_TableData.Clear();
    }

    public MST_Character_TableLineData GetCharacterDataByID(int ID)
    {
        MST_Character_TableLineData Param;
        // TryGetValue leaves Param null for an unknown or filtered-out ID, so callers receive null
        // rather than an exception.
        MST_Character_TableData.TryGetValue(ID, out Param);
        return Param;
    }
    public override void SetupPrimitives(string[] header)
    {
        ClearPrimitive();
        for (int i = 0; i < header.Length; ++i)
        {
            // Each recognized header adds one primitive. Columns ending in _group use the
            // IntergerGroup type, and the row reads them as integer lists. Unknown headers add
            // nothing.
            switch (header[i])
            {
                case "row_id":
                    // The row_id column becomes CharacterID, which is the dictionary key.
                    AddPrimitive(TableDataType.Integer,"CharacterID");
                    break;
                case "status_code":
                    // status_code is stored under the name Status, which is the name LinkData and
                    // the zero-status filter read.
                    AddPrimitive(TableDataType.Integer,"Status");
                    break;
                case "character_name":
                    AddPrimitive(TableDataType.String,"CharacterName");
                    break;
                case "group_code":
                    AddPrimitive(TableDataType.Integer,"GroupCode");
                    break;
                case "grade_code":
                    AddPrimitive(TableDataType.Integer,"GradeCode");
                    break;
                case "club_code":
                    AddPrimitive(TableDataType.Integer,"ClubCode");
                    break;
                case "favorite_item_id_group":
                    AddPrimitive(TableDataType.IntergerGroup,"FavoriteItemIDs");
                    break;
                case "up_chara_id_group":
                    AddPrimitive(TableDataType.IntergerGroup,"UpCharaIDs");
                    break;
                case "down_chara_id_group":
                    AddPrimitive(TableDataType.IntergerGroup,"DownCharaIDs");
                    break;
                case "friend_chara_id_group":
                    AddPrimitive(TableDataType.IntergerGroup,"FriendCharaIDs");
                    break;
                case "up_g3_stage_id_group":
                    AddPrimitive(TableDataType.IntergerGroup,"UpG3StageIDs");
                    break;
                case "down_g3_stage_id_group":
                    AddPrimitive(TableDataType.IntergerGroup,"DownG3StageIDs");
                    break;
                case "sd_chara_direction_code":
                    AddPrimitive(TableDataType.Integer,"SDCharaDirection");
                    break;
                case "animation_type_code":
                    AddPrimitive(TableDataType.Integer,"AnimationType");
                    break;
                case "birth_month":
                    AddPrimitive(TableDataType.Integer,"BirthMonth");
                    break;
                case "birth_day":
                    AddPrimitive(TableDataType.Integer,"BirthDay");
                    break;
                case "height":
                    AddPrimitive(TableDataType.Integer,"Height");
                    break;

            }
        }
    }
    public override void ParseAllLines()
    {
        MST_Character_TableData.Clear();
        MST_Character_TableLineData Param;
        int Result;
        string[] headers = GetToken(RowData[0],0);

        //とりあえずヘッダーから変数作る
        SetupPrimitives(headers);
        for( int i = 1; i < RowData.Length; ++i)
        {
            Param = new MST_Character_TableLineData();
            // A result of 1 aborts the whole load, leaving the rows already added in the
            // dictionary.
            Result = Param.ParseLineAndLinkData(Primitives,RowData[i]);
            switch (Result)
            {
                case 1:
                    Debug.Log("<color=\"Red\">MST_Character_Table.ParseAllLines Failed item count not enough </color>");
                    return;
            }
            // Rows with status 0 are skipped, so GetCharacterDataByID returns null for them.
            if (Param.GetStatus() == 0)
                continue;
            // Dictionary.Add throws if this CharacterID is already present.
            MST_Character_TableData.Add(Param.GetCharacterID(), Param);
        }
    }

    public string[] Print()
    {
        string[] Lines = null;
        // RowData.Length includes the header row, so when every row is kept it is one more than
        // the parsed count.
        Debug.Log(FileName + "-Total Check, now[" + MST_Character_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
        foreach (MST_Character_TableLineData value in MST_Character_TableData.Values)
        {
            value.Print();
        }
        return Lines;
    }

}
}
