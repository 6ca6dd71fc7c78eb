/*
 * Loads mst_mission_title.csv into MST_Mission_Title_TableLineData objects keyed by ID, and
 * answers lookups by that ID. ParseAllLines treats the first row as the header, and
 * SetupPrimitives builds typed primitive names from the known columns. Each later row is parsed by
 * a fresh line object whose LinkData fills fields by name. Rows with status 0 are discarded. The
 * opened, closed and end times are held as strings, and no time parsing happens here.
 */
namespace Data{
  using System.Collections.Generic;
  using UnityEngine;
  
  using System.Security.Cryptography;
  public class MST_Mission_Title_Table : BaseTableData {
    /// <summary>
    /// Written only by ParseAllLines and cleared by Refresh. A repeated ID among kept rows makes
    /// Dictionary.Add throw.
    /// </summary>
    public Dictionary <int , MST_Mission_Title_TableLineData> MST_Mission_Title_TableData;
    public MST_Mission_Title_Table (MonoBehaviour master) : base (master) {
      FileName = "mst_mission_title.csv";
      // Appends the file name to the CSVURL value left by the base constructor.
      CSVURL += FileName;
      MST_Mission_Title_TableData = new Dictionary<int , MST_Mission_Title_TableLineData>();
    }
    public void Refresh () {
      MST_Mission_Title_TableData.Clear ();
    }
    
    /// <summary>
    /// Returns null for IDs not loaded, including those dropped for status 0.
    /// </summary>
    public MST_Mission_Title_TableLineData GetMissionTitleDataByID ( int ID ) {
      MST_Mission_Title_TableLineData Data;
      if ( MST_Mission_Title_TableData.TryGetValue(ID, out Data) )
	return Data;
      return null;
    }
    
    /// <summary>
    /// Adds one primitive per recognised header, in header order, and the default case skips the
    /// rest. Three columns are typed as strings and three as integers, and LinkData's Take calls
    /// must match those types.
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
	case "opened_time":
	  AddPrimitive ( TableDataType.String, "OpenedTime" );
	  break;
	case "closed_time":
	  AddPrimitive ( TableDataType.String, "ClosedTime" );
	  break;
	case "mission_category_code":
	  AddPrimitive ( TableDataType.Integer, "Category" );
	  break;
	case "mission_end_time":
	  AddPrimitive ( TableDataType.String, "EndTime" );
	  break;
	default:
	  break;
	}
      }
    }
    override public void ParseAllLines () {
      // Clearing first makes each parse start from an empty table.
      MST_Mission_Title_TableData.Clear ();
      MST_Mission_Title_TableLineData MST_Mission_Title_TableLineDataInstance;
      int ret = 0;
      // Header row at index 0, data from index 1.
      string [] header = GetToken ( RowData[0], 0 );
      SetupPrimitives ( header );
      for ( int i = 1 ; i < RowData.Length ; i ++ ) {
	MST_Mission_Title_TableLineDataInstance = new MST_Mission_Title_TableLineData(); 
	ret = MST_Mission_Title_TableLineDataInstance.ParseLineAndLinkData ( Primitives, RowData[i] );
	// A result of 1 ends the load at once. Titles added before it stay, and later rows are not
	// read.
	if ( ret == 1 ) {
	  Debug.Log("<color=\"Red\">MST_Mission_Title_Table.ParseAllLines Failed item count not enough </color>");
	  return;
	}
	// Status 0 rows are not stored.
	if ( MST_Mission_Title_TableLineDataInstance.GetStatus() == 0 ) {
	  continue;
	}
	MST_Mission_Title_TableData.Add ( MST_Mission_Title_TableLineDataInstance.GetID(), MST_Mission_Title_TableLineDataInstance );
      }
    }
    public string[] Print () {
      string [] Output = null;
      // The row count includes the header. For example, four kept rows from four data lines log
      // now[4] parsed,[5] row.
      Debug.Log( FileName + "-Total Check, now[" + MST_Mission_Title_TableData.Count + "] parsed,[" + RowData.Length+ "] row :" );
      foreach ( MST_Mission_Title_TableLineData MST_Mission_Title_TableLineDataInstance in MST_Mission_Title_TableData.Values ) {
	MST_Mission_Title_TableLineDataInstance.Print ();						
      }
      return Output;
    }		
  }
  public class MST_Mission_Title_TableLineData : TableLine {
    int ID;
    int Status;
    string OpenedTime;
    string ClosedTime;
    int Category;
    string EndTime;
    /// <summary>
    /// Refresh gives zeros and empty strings, so columns missing from the header leave those values
    /// in place.
    /// </summary>
    public MST_Mission_Title_TableLineData () {
      Refresh ();
    }
    public string Print () {
      string ret = string.Empty;
      ret = ">> ";
      ret += ID + ",";
      ret += Status + ",";
      ret += OpenedTime + ",";
      ret += ClosedTime + ",";
      ret += Category + ",";
      ret += EndTime + ",";
      Debug.Log(ret);
      return ret;	       
    }
    public void Refresh () {
      ID = 0;
      Status = 0;
      OpenedTime = string.Empty;
      ClosedTime = string.Empty;
      Category = 0;
      EndTime = string.Empty;
    }
    /// <summary>
    /// The item at each primitive's index goes to the field that primitive names. For example, with
    /// the header order row_id, status_code, opened_time, Items[2] becomes OpenedTime. Unknown
    /// names fall to the default case, and the method returns 0 in every case.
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
	case "OpenedTime":
	  OpenedTime = Items[PrimitiveCounts].Take<string> ();
	  break;
	case "ClosedTime":
	  ClosedTime = Items[PrimitiveCounts].Take<string> ();
	  break;
	case "Category":
	  Category = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "EndTime":
	  EndTime = Items[PrimitiveCounts].Take<string> ();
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
    public void SetOpenedTime( string inOpenedTime ) {
      OpenedTime = inOpenedTime;
    }
    public string GetOpenedTime() {
      return OpenedTime;
    }
    public void SetClosedTime( string inClosedTime ) {
      ClosedTime = inClosedTime;
    }
    public string GetClosedTime() {
      return ClosedTime;
    }
    public void SetCategory( int inCategory ) {
      Category = inCategory;
    }
    public int GetCategory() {
      return Category;
    }
    public void SetEndTime( string inEndTime ) {
      EndTime = inEndTime;
    }
    public string GetEndTime() {
      return EndTime;
    }
  }
}
