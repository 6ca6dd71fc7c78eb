/*
 * Loads mst_mission.csv into MST_Mission_TableLineData objects keyed by ID. It answers lookups by
 * ID, by mission title ID plus sequence number, and by count per mission title ID. ParseAllLines
 * reads the header row, and SetupPrimitives maps each of the twelve recognised columns to a typed
 * primitive name. Each data row is parsed into a fresh line object whose LinkData copies items
 * into fields by those names. Rows whose status is 0 are discarded before storage, so none of the
 * lookups or counts can return them.
 */
namespace Data{
  using System.Collections.Generic;
  using UnityEngine;
  
  using System.Security.Cryptography;
  public class MST_Mission_Table : BaseTableData {
    /// <summary>
    /// Populated only by ParseAllLines and emptied by Refresh. Keys come from GetID, so two kept
    /// rows sharing an ID make Dictionary.Add throw.
    /// </summary>
    public Dictionary <int , MST_Mission_TableLineData> MST_Mission_TableData;
    public MST_Mission_Table (MonoBehaviour master) : base (master) {
      FileName = "mst_mission.csv";
      // The base constructor runs first, and whatever CSVURL holds then becomes the prefix here.
      CSVURL += FileName;
      MST_Mission_TableData = new Dictionary<int , MST_Mission_TableLineData>();
    }
    public void Refresh () {
      MST_Mission_TableData.Clear ();
    }
    
    /// <summary>
    /// Hash lookup returning null for unknown IDs and for rows dropped because their status was 0.
    /// </summary>
    public MST_Mission_TableLineData GetMissionDataByID ( int ID ) {
      MST_Mission_TableLineData Data;
      if ( MST_Mission_TableData.TryGetValue(ID, out Data) )
	return Data;
      return null;
    }
    
    /// <summary>
    /// Linear count over all kept missions. For example, if title 3 has kept rows at sequence 1, 2
    /// and 4, the result is 3, because gaps in the sequence do not matter. An unknown title gives
    /// 0.
    /// </summary>
    public int GetMissionCountByTitleID ( int TitleID ) {
      int Count = 0;
      foreach ( MST_Mission_TableLineData Data in MST_Mission_TableData.Values ) {
	if ( TitleID == Data.GetMissionTitleID() ) {
	  Count ++;
	}
      }
      return Count;
    }
    
    /// <summary>
    /// Linear scan returning the first mission matching both title ID and sequence number, or null.
    /// With duplicate pairs, the row chosen follows dictionary enumeration order.
    /// </summary>
    public MST_Mission_TableLineData GetMissionDataByTitleIDAndNo( int TitleID, int No ) {
      foreach( MST_Mission_TableLineData Data in MST_Mission_TableData.Values ) {
	if ( TitleID == Data.GetMissionTitleID() && No == Data.GetSequenceNo() ) 
	  return Data;
      }
      return null;
    }
    
    /// <summary>
    /// Adds primitives in header order, one per recognised column; the default case adds nothing
    /// for other headers. LinkData indexes Items by primitive position, so this list's order ties
    /// each item to a field. A string column such as mission_name must stay TableDataType.String to
    /// match Take&lt;string&gt;.
    /// </summary>
    override public void SetupPrimitives ( string[] header ) {
      ClearPrimitive ();
      for ( int i = 0 ; i < header.Length ; i ++ ) {
	switch ( header[i] ) {
	case "row_id":
	  AddPrimitive ( TableDataType.Integer, "ID" );
	  break;
	case "mission_title_id":
	  AddPrimitive ( TableDataType.Integer, "MissionTitleID" );
	  break;
	case "sequence_no":
	  AddPrimitive ( TableDataType.Integer, "SequenceNo" );
	  break;
	case "status_code":
	  AddPrimitive ( TableDataType.Integer, "Status" );
	  break;
	case "mission_type_code":
	  AddPrimitive ( TableDataType.Integer, "MissionType" );
	  break;
	case "mission_type_prm_1":
	  AddPrimitive ( TableDataType.Integer, "Param1" );
	  break;
	case "mission_type_prm_2":
	  AddPrimitive ( TableDataType.Integer, "Param2" );
	  break;
	case "mission_type_prm_3":
	  AddPrimitive ( TableDataType.Integer, "Param3" );
	  break;
	case "tgt_progress_param":
	  AddPrimitive ( TableDataType.Integer, "TargetProgressParam" );
	  break;
	case "mission_name":
	  AddPrimitive ( TableDataType.String, "MissionName" );
	  break;
	case "mission_desc":
	  AddPrimitive ( TableDataType.String, "Description" );
	  break;
	case "reward_id":
	  AddPrimitive ( TableDataType.Integer, "RewardID" );
	  break;
	default:
	  break;
	}
      }
    }
    override public void ParseAllLines () {
      // Clearing first makes a reparse replace the old rows instead of adding to them.
      MST_Mission_TableData.Clear ();
      MST_Mission_TableLineData MST_Mission_TableLineDataInstance;
      int ret = 0;
      // RowData[0] is the header, so the loop below starts at 1.
      string [] header = GetToken ( RowData[0], 0 );
      SetupPrimitives ( header );
      for ( int i = 1 ; i < RowData.Length ; i ++ ) {
	MST_Mission_TableLineDataInstance = new MST_Mission_TableLineData(); 
	ret = MST_Mission_TableLineDataInstance.ParseLineAndLinkData ( Primitives, RowData[i] );
	// A result of 1 aborts the load immediately. Missions parsed before it remain, and every later
	// row is lost.
	if ( ret == 1 ) {
	  Debug.Log("<color=\"Red\">MST_Mission_Table.ParseAllLines Failed item count not enough </color>");
	  return;
	}
	// Missions with status 0 are skipped here, so lookups and counts never see them.
	if ( MST_Mission_TableLineDataInstance.GetStatus() == 0 ) {
	  continue;
	}
	MST_Mission_TableData.Add ( MST_Mission_TableLineDataInstance.GetID(), MST_Mission_TableLineDataInstance );
      }
    }
    public string[] Print () {
      string [] Output = null;
      // RowData.Length counts the header row. For example, five data rows with one at status 0 log
      // now[4] parsed,[6] row.
      Debug.Log( FileName + "-Total Check, now[" + MST_Mission_TableData.Count + "] parsed,[" + RowData.Length+ "] row :" );
      foreach ( MST_Mission_TableLineData MST_Mission_TableLineDataInstance in MST_Mission_TableData.Values ) {
	MST_Mission_TableLineDataInstance.Print ();						
      }
      return Output;
    }		
  }
  public class MST_Mission_TableLineData : TableLine {
    int ID;
    int MissionTitleID;
    int SequenceNo;
    int Status;
    int MissionType;
    int Param1;
    int Param2;
    int Param3;
    int TargetProgressParam;
    string MissionName;
    string Description;
    int RewardID;
    /// <summary>
    /// Fields start at 0 or string.Empty, so any column absent from the header keeps that default
    /// after LinkData.
    /// </summary>
    public MST_Mission_TableLineData () {
      Refresh ();
    }
    /// <summary>
    /// Writes the fields in declaration order, each followed by a comma, and logs the line before
    /// returning it.
    /// </summary>
    public string Print () {
      string ret = string.Empty;
      ret = ">> ";
      ret += ID + ",";
      ret += MissionTitleID + ",";
      ret += SequenceNo + ",";
      ret += Status + ",";
      ret += MissionType + ",";
      ret += Param1 + ",";
      ret += Param2 + ",";
      ret += Param3 + ",";
      ret += TargetProgressParam + ",";
      ret += MissionName + ",";
      ret += Description + ",";
      ret += RewardID + ",";
      Debug.Log(ret);
      return ret;	       
    }
    public void Refresh () {
      ID = 0;
      MissionTitleID = 0;
      SequenceNo = 0;
      Status = 0;
      MissionType = 0;
      Param1 = 0;
      Param2 = 0;
      Param3 = 0;
      TargetProgressParam = 0;
      MissionName = string.Empty;
      Description = string.Empty;
      RewardID = 0;
    }
    /// <summary>
    /// Pairs each primitive with the item at the same index and assigns it to the field named by
    /// the primitive. Integer fields use Take&lt;int&gt;, and the name and description use
    /// Take&lt;string&gt;. The method returns 0 in every case.
    /// </summary>
    public override int LinkData ( List<TablePrimitive> Primitives ) {
      int PrimitiveCounts = 0;
      PrimitiveCounts = 0;
      for ( ; PrimitiveCounts < Primitives.Count ; PrimitiveCounts ++ ) {
	switch (Primitives[PrimitiveCounts].Name) {
	case "ID":
	  ID = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "MissionTitleID":
	  MissionTitleID = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "SequenceNo":
	  SequenceNo = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "Status":
	  Status = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "MissionType":
	  MissionType = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "Param1":
	  Param1 = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "Param2":
	  Param2 = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "Param3":
	  Param3 = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "TargetProgressParam":
	  TargetProgressParam = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "MissionName":
	  MissionName = Items[PrimitiveCounts].Take<string> ();
	  break;
	case "Description":
	  Description = Items[PrimitiveCounts].Take<string> ();
	  break;
	case "RewardID":
	  RewardID = Items[PrimitiveCounts].Take<int> ();
	  break;
	// Names not listed above are ignored, and their item is not read.
	default:
	  break;
	}
      }
      return 0;
    }
    
    
    public void SetID( int inID ) {
      ID = inID;
    }
    public int GetID() {
      return ID;
    }
    public void SetMissionTitleID( int inMissionTitleID ) {
      MissionTitleID = inMissionTitleID;
    }
    public int GetMissionTitleID() {
      return MissionTitleID;
    }
    public void SetSequenceNo( int inSequenceNo ) {
      SequenceNo = inSequenceNo;
    }
    public int GetSequenceNo() {
      return SequenceNo;
    }
    public void SetStatus( int inStatus ) {
      Status = inStatus;
    }
    public int GetStatus() {
      return Status;
    }
    public void SetMissionType( int inMissionType ) {
      MissionType = inMissionType;
    }
    public int GetMissionType() {
      return MissionType;
    }
    public void SetParam1( int inParam1 ) {
      Param1 = inParam1;
    }
    public int GetParam1() {
      return Param1;
    }
    public void SetParam2( int inParam2 ) {
      Param2 = inParam2;
    }
    public int GetParam2() {
      return Param2;
    }
    public void SetParam3( int inParam3 ) {
      Param3 = inParam3;
    }
    public int GetParam3() {
      return Param3;
    }
    public void SetTargetProgressParam( int inTargetProgressParam ) {
      TargetProgressParam = inTargetProgressParam;
    }
    public int GetTargetProgressParam() {
      return TargetProgressParam;
    }
    public void SetMissionName( string inMissionName ) {
      MissionName = inMissionName;
    }
    public string GetMissionName() {
      return MissionName;
    }
    public void SetDescription( string inDescription ) {
      Description = inDescription;
    }
    public string GetDescription() {
      return Description;
    }
    public void SetRewardID( int inRewardID ) {
      RewardID = inRewardID;
    }
    public int GetRewardID() {
      return RewardID;
    }
  }
}
