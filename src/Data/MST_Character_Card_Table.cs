/*
 * Loads the card master CSV into a dictionary of card rows keyed by card ID. The constructor names
 * the file and appends it to the inherited CSVURL. Once RowData is filled, ParseAllLines reads row
 * 0 as the header and SetupPrimitives turns each known column name into a typed, named primitive.
 * Each later row is parsed by a fresh MST_Character_Card_TableLineData, whose LinkData copies
 * values into fields by matching primitive names. Rows with status 0 are left out, the first row
 * that fails to parse stops loading, and callers then look cards up by ID.
 */
namespace Data
{
    /// <summary>
    /// Holds the parsed card rows and the header-to-field mapping for one CSV file; RowData,
    /// Primitives, FileName and CSVURL are inherited state shared with the base class.
    /// </summary>
    public class MST_Character_Card_Table : BaseTableData
    {
        /// <summary>
        /// Card rows keyed by CardID. Only ParseAllLines fills it, and it clears the dictionary
        /// first, so a reparse replaces the contents rather than merging. The field is public, so
        /// outside code can also read or change it directly.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, MST_Character_Card_TableLineData> MST_Character_Card_TableData;

        public MST_Character_Card_Table(UnityEngine.MonoBehaviour master) : base(master)
        {
            // CSVURL is extended, not replaced, so it ends up as whatever prefix the base
            // constructor set followed by this file name.
            FileName = "mst_character_card.csv";
            CSVURL += FileName;
            // Created here so that lookups and Refresh work before any parse: a lookup returns
            // null and Refresh does nothing, instead of either one throwing.
            MST_Character_Card_TableData = new System.Collections.Generic.Dictionary<int, MST_Character_Card_TableLineData>(); ;
        }

        /// <summary>
        /// Empties the card dictionary without touching RowData or Primitives, so ParseAllLines can
        /// rebuild it later from the same rows.
        /// </summary>
        public void Refresh()
        {
            MST_Character_Card_TableData.Clear();
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown ID. That includes every ID whose row
        /// had status 0 or came after a failed row, so callers must null-check the result.
        /// </summary>
        public MST_Character_Card_TableLineData GetCardDataByCardID(int id)
        {
            MST_Character_Card_TableLineData data;
            return MST_Character_Card_TableData.TryGetValue(id, out data) ? data : null;
        }

        /// <summary>
        /// Builds the ordered primitive list from the header. Each recognised column name adds one
        /// primitive, holding a value type and the field name that LinkData matches on. The list is
        /// cleared first, so repeated calls don't accumulate. Columns not listed here add nothing,
        /// and a listed column missing from the header leaves its field unset by LinkData. Renaming
        /// a field name here needs the same change in LinkData's switch, or that value is silently
        /// dropped.
        /// </summary>
        public override void SetupPrimitives( string[] header )
        {
            ClearPrimitive();

            for (int loop = 0; loop < header.Length; ++loop)
            {
                switch (header[loop])
                {
                    // row_id becomes CardID, the key ParseAllLines uses for the dictionary.
                    case "row_id": AddPrimitive(TableDataType.Integer, "CardID"); break;
                    // status_code feeds Status; ParseAllLines drops rows where it is 0.
                    case "status_code": AddPrimitive(TableDataType.Integer, "Status"); break;
                    case "character_id": AddPrimitive(TableDataType.Integer, "CharaID"); break;
                    // Name and description columns are read as strings; every other column mapped
                    // here is an integer.
                    case "card_name": AddPrimitive(TableDataType.String, "CardName"); break;
                    case "rarity_code": AddPrimitive(TableDataType.Integer, "Rarity"); break;
                    case "element_code": AddPrimitive(TableDataType.Integer, "Element"); break;
                    case "level_group_id": AddPrimitive(TableDataType.Integer, "LevelGroupID"); break;
                    case "cv_lesson_group_id": AddPrimitive(TableDataType.Integer, "CVLessonGroupID"); break;
                    case "retake_type_code": AddPrimitive(TableDataType.Integer, "RetakeTypeCode"); break;
                    // The leader skill carries three integer parameters, while the regular skill
                    // below carries one.
                    case "l_skill_name": AddPrimitive(TableDataType.String, "LeaderSkillName"); break;
                    case "l_skill_type_code": AddPrimitive(TableDataType.Integer, "LeaderSkillTypeCode"); break;
                    case "l_skill_type_prm_1": AddPrimitive(TableDataType.Integer, "LeaderSkillTypeParam1"); break;
                    case "l_skill_type_prm_2": AddPrimitive(TableDataType.Integer, "LeaderSkillTypeParam2"); break;
                    case "l_skill_type_prm_3": AddPrimitive(TableDataType.Integer, "LeaderSkillTypeParam3"); break;
                    case "l_skill_desc": AddPrimitive(TableDataType.String, "LeaderSkillDescription"); break;
                    case "skill_name": AddPrimitive(TableDataType.String, "SkillName"); break;
                    case "skill_type_code": AddPrimitive(TableDataType.Integer, "SkillTypeCode"); break;
                    case "skill_type_prm_1": AddPrimitive(TableDataType.Integer, "SkillTypeParam1"); break;
                    case "skill_desc": AddPrimitive(TableDataType.String, "SkillDescription"); break;
                    case "skill_level_group_id": AddPrimitive(TableDataType.Integer, "SkillLevelGroupID"); break;
                    // Each stat group (base default, base max, plus max, lesson max) has three
                    // columns, mapped to fields numbered 1 to 3.
                    case "param_base_default_1": AddPrimitive(TableDataType.Integer, "Param1BaseDefault"); break;
                    case "param_base_default_2": AddPrimitive(TableDataType.Integer, "Param2BaseDefault"); break;
                    case "param_base_default_3": AddPrimitive(TableDataType.Integer, "Param3BaseDefault"); break;
                    case "param_base_max_1": AddPrimitive(TableDataType.Integer, "Param1BaseMax"); break;
                    case "param_base_max_2": AddPrimitive(TableDataType.Integer, "Param2BaseMax"); break;
                    case "param_base_max_3": AddPrimitive(TableDataType.Integer, "Param3BaseMax"); break;
                    case "param_plus_max_1": AddPrimitive(TableDataType.Integer, "Param1PlusMax"); break;
                    case "param_plus_max_2": AddPrimitive(TableDataType.Integer, "Param2PlusMax"); break;
                    case "param_plus_max_3": AddPrimitive(TableDataType.Integer, "Param3PlusMax"); break;
                    case "param_cv_lesson_max_1": AddPrimitive(TableDataType.Integer, "Param1CVLessonMax"); break;
                    case "param_cv_lesson_max_2": AddPrimitive(TableDataType.Integer, "Param2CVLessonMax"); break;
                    case "param_cv_lesson_max_3": AddPrimitive(TableDataType.Integer, "Param3CVLessonMax"); break;
                    case "fever_raise_default": AddPrimitive(TableDataType.Integer, "FeverRaiseDefault"); break;
                    case "fever_raise_max": AddPrimitive(TableDataType.Integer, "FeverRaiseMax"); break;
                    case "lucky_value_default": AddPrimitive(TableDataType.Integer, "LuckyValueDefault"); break;
                    case "lucky_value_max": AddPrimitive(TableDataType.Integer, "LuckyValueMax"); break;
                    // Reward columns are mapped only for skill levels 7 through 10.
                    case "reward_id_skill_level_7": AddPrimitive(TableDataType.Integer, "SkillReward7"); break;
                    case "reward_id_skill_level_8": AddPrimitive(TableDataType.Integer, "SkillReward8"); break;
                    case "reward_id_skill_level_9": AddPrimitive(TableDataType.Integer, "SkillReward9"); break;
                    case "reward_id_skill_level_10": AddPrimitive(TableDataType.Integer, "SkillReward10"); break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the dictionary from RowData. Row 0 must be the header, and at least that row
        /// must exist, because RowData[0] is read unconditionally. Each data row gets its own line
        /// object, so stored entries never share state.
        /// </summary>
        public override void ParseAllLines()
        {
            MST_Character_Card_TableData.Clear();
            MST_Character_Card_TableLineData lt_line;

            int parsed;
            string[] token;

            parsed = 0;

            // The header is tokenised and mapped before any data row, because every row's LinkData
            // depends on the primitive list built here.
            token = GetToken(RowData[0], 0);
            SetupPrimitives(token);

            // Starts at 1 to skip the header row.
            for (int loop_parse_data = 1; loop_parse_data < RowData.Length; loop_parse_data++)
            {
                lt_line = new MST_Character_Card_TableLineData();
                parsed = lt_line.ParseLineAndLinkData(Primitives, RowData[loop_parse_data]);
                // A result of 1 means the row had too few items. The loop breaks instead of
                // skipping, so this row and all later ones are lost, while earlier accepted rows
                // stay in the dictionary. For example, if data row 5 of 10 fails, only rows 1 to 4
                // can appear.
                if (parsed == 1)
                {
                    // The colour tags are Unity rich text, so the message shows in red in the
                    // Console.
                    UnityEngine.Debug.Log("<color=\"Red\">MST_Character_Card_Table.ParseAllLines Failed item count not enough </color>");
                    break;
                }

                // Status 0 rows are parsed but not stored, so GetCardDataByCardID returns null for
                // them.
                if (lt_line.GetStatus() == 0)
                    continue;

                // Dictionary.Add throws ArgumentException if two stored rows share a CardID, which
                // aborts the rest of the parse. Rows skipped for status 0 don't count toward this.
                MST_Character_Card_TableData.Add(lt_line.GetCardID(), lt_line);
            }
        }

        /// <summary>
        /// Logs the stored count beside RowData.Length, then each stored row. RowData.Length
        /// includes the header row. With 10 rows, 2 of them status 0, it shows 7 parsed against 10,
        /// so the gap is not only failures.
        /// </summary>
        public string[] Print()
        {
            string[] token = null;

            UnityEngine.Debug.Log(FileName + "-Total Check, now[" + MST_Character_Card_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
            // Rows are logged in dictionary enumeration order, which is not guaranteed to be
            // CardID order.
            foreach (MST_Character_Card_TableLineData data in MST_Character_Card_TableData.Values)
            {

                data.Print();
            }
            return token;
        }
    }

    /// <summary>
    /// One card row. Every column the table knows has a private field, filled by LinkData during
    /// parsing and read through the Get methods. The Set methods let code change a row after it has
    /// been stored in the table.
    /// </summary>
    public class MST_Character_Card_TableLineData : TableLine
    {
        /// <summary>
        /// Dictionary key in MST_Character_Card_Table, taken from the row_id column.
        /// </summary>
        private int CardID;
        /// <summary>
        /// Zero means ParseAllLines leaves the row out of the table.
        /// </summary>
        private int Status;
        private int CharaID;
        private string CardName;
        private int Rarity;
        private int Element;
        private int LevelGroupID;
        private int CVLessonGroupID;
        private int RetakeTypeCode;
        private string LeaderSkillName;
        private int LeaderSkillTypeCode;
        private int LeaderSkillTypeParam1;
        private int LeaderSkillTypeParam2;
        private int LeaderSkillTypeParam3;
        private string LeaderSkillDescription;
        private string SkillName;
        private int SkillTypeCode;
        private int SkillTypeParam1;
        private string SkillDescription;
        private int SkillLevelGroupID;
        private int Param1BaseDefault;
        private int Param2BaseDefault;
        private int Param3BaseDefault;
        private int Param1BaseMax;
        private int Param2BaseMax;
        private int Param3BaseMax;
        private int Param1PlusMax;
        private int Param2PlusMax;
        private int Param3PlusMax;
        private int Param1CVLessonMax;
        private int Param2CVLessonMax;
        private int Param3CVLessonMax;
        private int FeverRaiseDefault;
        private int FeverRaiseMax;
        private int LuckyValueDefault;
        private int LuckyValueMax;
        private int SkillReward7;
        private int SkillReward8;
        private int SkillReward9;
        private int SkillReward10;

        /// <summary>
        /// Builds one comma-separated line in field order, with a leading marker and a trailing
        /// comma after the last value, then logs it and returns it. String fields are concatenated
        /// as they are, so a null name prints as nothing.
        /// </summary>
        public string Print()
        {
            string dataLine = ">> ";
            dataLine += CardID + ",";
            dataLine += Status + ",";
            dataLine += CharaID + ",";
            dataLine += CardName + ",";
            dataLine += Rarity + ",";
            dataLine += Element + ",";
            dataLine += LevelGroupID + ",";
            dataLine += CVLessonGroupID + ",";
            dataLine += RetakeTypeCode + ",";
            dataLine += LeaderSkillName + ",";
            dataLine += LeaderSkillTypeCode + ",";
            dataLine += LeaderSkillTypeParam1 + ",";
            dataLine += LeaderSkillTypeParam2 + ",";
            dataLine += LeaderSkillTypeParam3 + ",";
            dataLine += LeaderSkillDescription + ",";
            dataLine += SkillName + ",";
            dataLine += SkillTypeCode + ",";
            dataLine += SkillTypeParam1 + ",";
            dataLine += SkillDescription + ",";
            dataLine += SkillLevelGroupID + ",";
            dataLine += Param1BaseDefault + ",";
            dataLine += Param2BaseDefault + ",";
            dataLine += Param3BaseDefault + ",";
            dataLine += Param1BaseMax + ",";
            dataLine += Param2BaseMax + ",";
            dataLine += Param3BaseMax + ",";
            dataLine += Param1PlusMax + ",";
            dataLine += Param2PlusMax + ",";
            dataLine += Param3PlusMax + ",";
            dataLine += Param1CVLessonMax + ",";
            dataLine += Param2CVLessonMax + ",";
            dataLine += Param3CVLessonMax + ",";
            dataLine += FeverRaiseDefault + ",";
            dataLine += FeverRaiseMax + ",";
            dataLine += LuckyValueDefault + ",";
            dataLine += LuckyValueMax + ",";
            dataLine += SkillReward7 + ",";
            dataLine += SkillReward8 + ",";
            dataLine += SkillReward9 + ",";
            dataLine += SkillReward10 + ",";

            UnityEngine.Debug.Log(dataLine);

            return dataLine;
        }

        /// <summary>
        /// Resets every field to zero or the empty string, so a reused object shows no values from
        /// an earlier row. Strings become empty, not null.
        /// </summary>
        public void Refresh()
        {
            CardID = 0;
            Status = 0;
            CharaID = 0;
            CardName = string.Empty;
            Rarity = 0;
            Element = 0;
            LevelGroupID = 0;
            CVLessonGroupID = 0;
            RetakeTypeCode = 0;
            LeaderSkillName = string.Empty;
            LeaderSkillTypeCode = 0;
            LeaderSkillTypeParam1 = 0;
            LeaderSkillTypeParam2 = 0;
            LeaderSkillTypeParam3 = 0;
            LeaderSkillDescription = string.Empty;
            SkillName = string.Empty;
            SkillTypeCode = 0;
            SkillTypeParam1 = 0;
            SkillDescription = string.Empty;
            SkillLevelGroupID = 0;
            Param1BaseDefault = 0;
            Param2BaseDefault = 0;
            Param3BaseDefault = 0;
            Param1BaseMax = 0;
            Param2BaseMax = 0;
            Param3BaseMax = 0;
            Param1PlusMax = 0;
            Param2PlusMax = 0;
            Param3PlusMax = 0;
            Param1CVLessonMax = 0;
            Param2CVLessonMax = 0;
            Param3CVLessonMax = 0;
            FeverRaiseDefault = 0;
            FeverRaiseMax = 0;
            LuckyValueDefault = 0;
            LuckyValueMax = 0;
            SkillReward7 = 0;
            SkillReward8 = 0;
            SkillReward9 = 0;
            SkillReward10 = 0;
        }

        /// <summary>
        /// Copies parsed values into fields by matching each primitive's name. Items[i] is taken as
        /// the value for Primitives[i], so both lists must be in the same order. Take&lt;T&gt; must
        /// match the type declared in SetupPrimitives: int for Integer, string for String. Unknown
        /// names are ignored, fields with no primitive keep their prior values, and the method
        /// always returns 0.
        /// </summary>
        public override int LinkData(System.Collections.Generic.List<TablePrimitive> Primitives)
        {
            int loop = 0;

            loop = 0;
            // The loop runs over Primitives, not Items, so Items needs at least Primitives.Count
            // entries.
            for (loop = 0; loop < Primitives.Count; ++loop)
            {
                switch (Primitives[loop].Name)
                {
                    // Each case label must equal the second argument of the matching AddPrimitive
                    // call exactly, including letter case.
                    case "CardID": CardID = Items[loop].Take<int>(); break;
                    case "Status": Status = Items[loop].Take<int>(); break;
                    case "CharaID": CharaID = Items[loop].Take<int>(); break;
                    case "CardName": CardName = Items[loop].Take<string>(); break;
                    case "Rarity": Rarity = Items[loop].Take<int>(); break;
                    case "Element": Element = Items[loop].Take<int>(); break;
                    case "LevelGroupID": LevelGroupID = Items[loop].Take<int>(); break;
                    case "CVLessonGroupID": CVLessonGroupID = Items[loop].Take<int>(); break;
                    case "RetakeTypeCode": RetakeTypeCode = Items[loop].Take<int>(); break;
                    case "LeaderSkillName": LeaderSkillName = Items[loop].Take<string>(); break;
                    case "LeaderSkillTypeCode": LeaderSkillTypeCode = Items[loop].Take<int>(); break;
                    case "LeaderSkillTypeParam1": LeaderSkillTypeParam1 = Items[loop].Take<int>(); break;
                    case "LeaderSkillTypeParam2": LeaderSkillTypeParam2 = Items[loop].Take<int>(); break;
                    case "LeaderSkillTypeParam3": LeaderSkillTypeParam3 = Items[loop].Take<int>(); break;
                    case "LeaderSkillDescription": LeaderSkillDescription = Items[loop].Take<string>(); break;
                    case "SkillName": SkillName = Items[loop].Take<string>(); break;
                    case "SkillTypeCode": SkillTypeCode = Items[loop].Take<int>(); break;
                    case "SkillTypeParam1": SkillTypeParam1 = Items[loop].Take<int>(); break;
                    case "SkillDescription": SkillDescription = Items[loop].Take<string>(); break;
                    case "SkillLevelGroupID": SkillLevelGroupID = Items[loop].Take<int>(); break;
                    case "Param1BaseDefault": Param1BaseDefault = Items[loop].Take<int>(); break;
                    case "Param2BaseDefault": Param2BaseDefault = Items[loop].Take<int>(); break;
                    case "Param3BaseDefault": Param3BaseDefault = Items[loop].Take<int>(); break;
                    case "Param1BaseMax": Param1BaseMax = Items[loop].Take<int>(); break;
                    case "Param2BaseMax": Param2BaseMax = Items[loop].Take<int>(); break;
                    case "Param3BaseMax": Param3BaseMax = Items[loop].Take<int>(); break;
                    case "Param1PlusMax": Param1PlusMax = Items[loop].Take<int>(); break;
                    case "Param2PlusMax": Param2PlusMax = Items[loop].Take<int>(); break;
                    case "Param3PlusMax": Param3PlusMax = Items[loop].Take<int>(); break;
                    case "Param1CVLessonMax": Param1CVLessonMax = Items[loop].Take<int>(); break;
                    case "Param2CVLessonMax": Param2CVLessonMax = Items[loop].Take<int>(); break;
                    case "Param3CVLessonMax": Param3CVLessonMax = Items[loop].Take<int>(); break;
                    case "FeverRaiseDefault": FeverRaiseDefault = Items[loop].Take<int>(); break;
                    case "FeverRaiseMax": FeverRaiseMax = Items[loop].Take<int>(); break;
                    case "LuckyValueDefault": LuckyValueDefault = Items[loop].Take<int>(); break;
                    case "LuckyValueMax": LuckyValueMax = Items[loop].Take<int>(); break;
                    case "SkillReward7": SkillReward7 = Items[loop].Take<int>(); break;
                    case "SkillReward8": SkillReward8 = Items[loop].Take<int>(); break;
                    case "SkillReward9": SkillReward9 = Items[loop].Take<int>(); break;
                    case "SkillReward10": SkillReward10 = Items[loop].Take<int>(); break;
                }
            }
            return (0);
        }

        /// <summary>
        /// Plain accessors with no checks. Changing CardID on a stored row does not re-key it in
        /// the table's dictionary.
        /// </summary>
        public void SetCardID( int inCardID ) { CardID = inCardID; }
        public int GetCardID() { return CardID; }
        /// <summary>
        /// Setting Status to 0 after loading does not remove the row; the status filter applies
        /// only while ParseAllLines runs.
        /// </summary>
        public void SetStatus( int inStatus ) { Status = inStatus; }
        public int GetStatus() { return Status; }
        public void SetCharaID( int inCharaID ) { CharaID = inCharaID; }
        public int GetCharaID() { return CharaID; }
        public void SetCardName( string inCardName ) { CardName = inCardName; }
        public string GetCardName() { return CardName; }
        public void SetRarity( int inRarity ) { Rarity = inRarity; }
        public int GetRarity() { return Rarity; }
        public void SetElement( int inElement ) { Element = inElement; }
        public int GetElement() { return Element; }
        public void SetLevelGroupID( int inLevelGroupID ) { LevelGroupID = inLevelGroupID; }
        public int GetLevelGroupID() { return LevelGroupID; }
        public void SetCVLessonGroupID( int inCVLessonGroupID ) { CVLessonGroupID = inCVLessonGroupID; }
        public int GetCVLessonGroupID() { return CVLessonGroupID; }
        public void SetRetakeTypeCode( int inRetakeTypeCode ) { RetakeTypeCode = inRetakeTypeCode; }
        public int GetRetakeTypeCode() { return RetakeTypeCode; }
        public void SetLeaderSkillName( string inLeaderSkillName ) { LeaderSkillName = inLeaderSkillName; }
        public string GetLeaderSkillName() { return LeaderSkillName; }
        public void SetLeaderSkillTypeCode( int inLeaderSkillTypeCode ) { LeaderSkillTypeCode = inLeaderSkillTypeCode; }
        public int GetLeaderSkillTypeCode() { return LeaderSkillTypeCode; }
        public void SetLeaderSkillTypeParam1( int inLeaderSkillTypeParam1 ) { LeaderSkillTypeParam1 = inLeaderSkillTypeParam1; }
        public int GetLeaderSkillTypeParam1() { return LeaderSkillTypeParam1; }
        public void SetLeaderSkillTypeParam2( int inLeaderSkillTypeParam2 ) { LeaderSkillTypeParam2 = inLeaderSkillTypeParam2; }
        public int GetLeaderSkillTypeParam2() { return LeaderSkillTypeParam2; }
        public void SetLeaderSkillTypeParam3( int inLeaderSkillTypeParam3 ) { LeaderSkillTypeParam3 = inLeaderSkillTypeParam3; }
        public int GetLeaderSkillTypeParam3() { return LeaderSkillTypeParam3; }
        public void SetLeaderSkillDescription( string inLeaderSkillDescription ) { LeaderSkillDescription = inLeaderSkillDescription; }
        public string GetLeaderSkillDescription() { return LeaderSkillDescription; }
        public void SetSkillName( string inSkillName ) { SkillName = inSkillName; }
        public string GetSkillName() { return SkillName; }
        public void SetSkillTypeCode( int inSkillTypeCode ) { SkillTypeCode = inSkillTypeCode; }
        public int GetSkillTypeCode() { return SkillTypeCode; }
        public void SetSkillTypeParam1( int inSkillTypeParam1 ) { SkillTypeParam1 = inSkillTypeParam1; }
        public int GetSkillTypeParam1() { return SkillTypeParam1; }
        public void SetSkillDescription( string inSkillDescription ) { SkillDescription = inSkillDescription; }
        public string GetSkillDescription() { return SkillDescription; }
        public void SetSkillLevelGroupID( int inSkillLevelGroupID ) { SkillLevelGroupID = inSkillLevelGroupID; }
        public int GetSkillLevelGroupID() { return SkillLevelGroupID; }
        public void SetParam1BaseDefault( int inParam1BaseDefault ) { Param1BaseDefault = inParam1BaseDefault; }
        public int GetParam1BaseDefault() { return Param1BaseDefault; }
        public void SetParam2BaseDefault( int inParam2BaseDefault ) { Param2BaseDefault = inParam2BaseDefault; }
        public int GetParam2BaseDefault() { return Param2BaseDefault; }
        public void SetParam3BaseDefault( int inParam3BaseDefault ) { Param3BaseDefault = inParam3BaseDefault; }
        public int GetParam3BaseDefault() { return Param3BaseDefault; }
        public void SetParam1BaseMax( int inParam1BaseMax ) { Param1BaseMax = inParam1BaseMax; }
        public int GetParam1BaseMax() { return Param1BaseMax; }
        public void SetParam2BaseMax( int inParam2BaseMax ) { Param2BaseMax = inParam2BaseMax; }
        public int GetParam2BaseMax() { return Param2BaseMax; }
        public void SetParam3BaseMax( int inParam3BaseMax ) { Param3BaseMax = inParam3BaseMax; }
        public int GetParam3BaseMax() { return Param3BaseMax; }
        public void SetParam1PlusMax( int inParam1PlusMax ) { Param1PlusMax = inParam1PlusMax; }
        public int GetParam1PlusMax() { return Param1PlusMax; }
        public void SetParam2PlusMax( int inParam2PlusMax ) { Param2PlusMax = inParam2PlusMax; }
        public int GetParam2PlusMax() { return Param2PlusMax; }
        public void SetParam3PlusMax( int inParam3PlusMax ) { Param3PlusMax = inParam3PlusMax; }
        public int GetParam3PlusMax() { return Param3PlusMax; }
        public void SetParam1CVLessonMax( int inParam1CVLessonMax ) { Param1CVLessonMax = inParam1CVLessonMax; }
        public int GetParam1CVLessonMax() { return Param1CVLessonMax; }
        public void SetParam2CVLessonMax( int inParam2CVLessonMax ) { Param2CVLessonMax = inParam2CVLessonMax; }
        public int GetParam2CVLessonMax() { return Param2CVLessonMax; }
        public void SetParam3CVLessonMax( int inParam3CVLessonMax ) { Param3CVLessonMax = inParam3CVLessonMax; }
        public int GetParam3CVLessonMax() { return Param3CVLessonMax; }
        public void SetFeverRaiseDefault( int inFeverRaiseDefault ) { FeverRaiseDefault = inFeverRaiseDefault; }
        public int GetFeverRaiseDefault() { return FeverRaiseDefault; }
        public void SetFeverRaiseMax( int inFeverRaiseMax ) { FeverRaiseMax = inFeverRaiseMax; }
        public int GetFeverRaiseMax() { return FeverRaiseMax; }
        public void SetLuckyValueDefault( int inLuckyValueDefault ) { LuckyValueDefault = inLuckyValueDefault; }
        public int GetLuckyValueDefault() { return LuckyValueDefault; }
        public void SetLuckyValueMax( int inLuckyValueMax ) { LuckyValueMax = inLuckyValueMax; }
        public int GetLuckyValueMax() { return LuckyValueMax; }
        public void SetSkillReward7( int inSkillReward7 ) { SkillReward7 = inSkillReward7; }
        public int GetSkillReward7() { return SkillReward7; }
        public void SetSkillReward8( int inSkillReward8 ) { SkillReward8 = inSkillReward8; }
        public int GetSkillReward8() { return SkillReward8; }
        public void SetSkillReward9( int inSkillReward9 ) { SkillReward9 = inSkillReward9; }
        public int GetSkillReward9() { return SkillReward9; }
        public void SetSkillReward10( int inSkillReward10 ) { SkillReward10 = inSkillReward10; }
        public int GetSkillReward10() { return SkillReward10; }

    }
}
