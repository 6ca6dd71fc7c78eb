/*
 * Loads mst_player_title.csv into MST_Player_Title_TableLineData objects keyed by ID, and answers
 * lookups by ID and a total count. ParseAllLines reads the header row, and SetupPrimitives maps
 * known columns to typed primitive names. Each data row is parsed by a fresh line object whose
 * LinkData fills fields by name. This table has no status filter, so status 0 rows are stored,
 * returned by ID and included in the count.
 */
namespace Data{
  using System.Collections.Generic;
  using UnityEngine;
  
  using System.Security.Cryptography;
  public class MST_Player_Title_Table : BaseTableData {
    /// <summary>
    /// Filled by ParseAllLines and cleared by Refresh. Every parsed row is added, so any repeated
    /// ID makes Dictionary.Add throw.
    /// </summary>
    public Dictionary <int , MST_Player_Title_TableLineData> MST_Player_Title_TableData;
    public MST_Player_Title_Table (MonoBehaviour master) : base (master) {
      FileName = "mst_player_title.csv";
      // The base constructor has run, and its CSVURL value becomes the prefix for the file name.
      CSVURL += FileName;
      MST_Player_Title_TableData = new Dictionary<int , MST_Player_Title_TableLineData>();
    }
    public void Refresh () {
      MST_Player_Title_TableData.Clear ();
    }
    
    /// <summary>
    /// Returns null only for IDs that were not parsed. A row with status 0 is still returned.
    /// </summary>
    public MST_Player_Title_TableLineData GetTitleDataByID ( int ID ) {
      MST_Player_Title_TableLineData Data;
      if ( MST_Player_Title_TableData.TryGetValue(ID, out Data) )
	return Data;
      return null;
    }
    
    /// <summary>
    /// Counts every stored row, including those with status 0. If a load stopped early, this is the
    /// number of rows read before the stop.
    /// </summary>
    public int GetTotalCount () {
      return MST_Player_Title_TableData.Count;
    }
    
    /// <summary>
    /// Adds primitives in header order for recognised columns only. Their positions tell LinkData
    /// which item feeds which field, and the string or integer type must match its Take call.
    /// </summary>
    override public void SetupPrimitives ( string[] header ) {
      ClearPrimitive ();
      for ( int i = 0 ; i < header.Length ; i ++ ) {
	switch ( header[i] ) {
	case "row_id":
	  AddPrimitive ( TableDataType.Integer, "ID" );
	  break;
	case "status_code":
	  AddPrimitive ( TableDataType.Integer, "Status" );
	  break;
	case "title_type_code":
	  AddPrimitive ( TableDataType.Integer, "TypeCode" );
	  break;
	case "title_name":
	  AddPrimitive ( TableDataType.String, "Name" );
	  break;
	case "title_desc":
	  AddPrimitive ( TableDataType.String, "Description" );
	  break;
	case "reward_id":
	  AddPrimitive ( TableDataType.Integer, "RewardID" );
	  break;
	}
      }
    }
    override public void ParseAllLines () {
      // Clearing first makes a reparse replace the table.
      MST_Player_Title_TableData.Clear ();
      MST_Player_Title_TableLineData MST_Player_Title_TableLineDataInstance;
      int ret = 0;
      // The first row supplies the header, and data starts at RowData[1].
      string [] header = GetToken ( RowData[0], 0 );
      SetupPrimitives ( header );
      for ( int i = 1 ; i < RowData.Length ; i ++ ) {
	MST_Player_Title_TableLineDataInstance = new MST_Player_Title_TableLineData(); 
	ret = MST_Player_Title_TableLineDataInstance.ParseLineAndLinkData ( Primitives, RowData[i] );
	// Returning 1 aborts the load. Titles already added stay, and later rows are skipped.
	if ( ret == 1 ) {
	  Debug.Log("<color=\"Red\">MST_Player_Title_Table.ParseAllLines Failed item count not enough </color>");
	  return;
	}
	// With no status check before this Add, every parsed row is kept. For example, three data rows
	// with one at status 0 still store three titles.
	MST_Player_Title_TableData.Add ( MST_Player_Title_TableLineDataInstance.GetID(), MST_Player_Title_TableLineDataInstance );
      }
    }
    public string[] Print () {
      string [] Output = null;
      // The row count includes the header. Because nothing is filtered, a full load logs now[n]
      // parsed,[n+1] row.
      Debug.Log( FileName + "-Total Check, now[" + MST_Player_Title_TableData.Count + "] parsed,[" + RowData.Length+ "] row :" );
      foreach ( MST_Player_Title_TableLineData MST_Player_Title_TableLineDataInstance in MST_Player_Title_TableData.Values ) {
	MST_Player_Title_TableLineDataInstance.Print ();						
      }
      return Output;
    }		
  }
  public class MST_Player_Title_TableLineData : TableLine {
    int ID;
    int Status;
    int TypeCode;
    string Name;
    string Description;
    int RewardID;
    /// <summary>
    /// Starting from zeros and empty strings lets columns absent from the header keep those
    /// defaults.
    /// </summary>
    public MST_Player_Title_TableLineData () {
      Refresh ();
    }
    public string Print () {
      string ret = string.Empty;
      ret = ">> ";
      ret += ID + ",";
      ret += Status + ",";
      ret += TypeCode + ",";
      ret += Name + ",";
      ret += Description + ",";
      ret += RewardID + ",";
      Debug.Log(ret);
      return ret;	       
    }
    public void Refresh () {
      ID = 0;
      Status = 0;
      TypeCode = 0;
      Name = string.Empty;
      Description = string.Empty;
      RewardID = 0;
    }
    /// <summary>
    /// Copies the item at each primitive's index into the field with the matching name, using
    /// Take&lt;string&gt; for the name and description and Take&lt;int&gt; for the rest. The method
    /// always returns 0.
    /// </summary>
    public override int LinkData ( List<TablePrimitive> Primitives ) {
      int PrimitiveCounts = 0;
      PrimitiveCounts = 0;
      for ( ; PrimitiveCounts < Primitives.Count ; PrimitiveCounts ++ ) {
	switch (Primitives[PrimitiveCounts].Name) {
	case "ID":
	  ID = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "Status":
	  Status = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "TypeCode":
	  TypeCode = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "Name":
	  Name = Items[PrimitiveCounts].Take<string> ();
	  break;
	case "Description":
	  Description = Items[PrimitiveCounts].Take<string> ();
	  break;
	case "RewardID":
	  RewardID = Items[PrimitiveCounts].Take<int> ();
	  break;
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
    public void SetStatus( int inStatus ) {
      Status = inStatus;
    }
    public int GetStatus() {
      return Status;
    }
    public void SetTypeCode( int inTypeCode ) {
      TypeCode = inTypeCode;
    }
    public int GetTypeCode() {
      return TypeCode;
    }
    public void SetName( string inName ) {
      Name = inName;
    }
    public string GetName() {
      return Name;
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
