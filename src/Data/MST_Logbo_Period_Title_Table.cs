/*
 * Loads mst_logbo_period_title.csv into MST_Logbo_Period_Title_TableLineData objects kept in a
 * dictionary keyed by PeriodLogboTitleID, and answers lookups by that ID. ParseAllLines reads row
 * 0 as the header and calls SetupPrimitives to turn known columns into typed primitive names. Each
 * data row then goes to a fresh line object whose LinkData fills fields by name. Rows with status
 * 0 are left out. The opened and closed times and the two file names are stored as strings, and
 * nothing here parses or checks them.
 */
namespace Data{
  using System.Collections.Generic;
  using UnityEngine;
  
  using System.Security.Cryptography;
  public class MST_Logbo_Period_Title_Table : BaseTableData {
    /// <summary>
    /// Filled by ParseAllLines and emptied by Refresh. A repeated PeriodLogboTitleID among kept
    /// rows makes Dictionary.Add throw.
    /// </summary>
    public Dictionary <int , MST_Logbo_Period_Title_TableLineData> MST_Logbo_Period_Title_TableData;
    public MST_Logbo_Period_Title_Table (MonoBehaviour master) : base (master) {
      FileName = "mst_logbo_period_title.csv";
      // Appends the file name to the CSVURL value that the base constructor left in place.
      CSVURL += FileName;
      MST_Logbo_Period_Title_TableData = new Dictionary<int , MST_Logbo_Period_Title_TableLineData>();
    }
    public void Refresh () {
      MST_Logbo_Period_Title_TableData.Clear ();
    }
    
    /// <summary>
    /// Returns null for IDs that were never loaded or were dropped for status 0.
    /// </summary>
    public MST_Logbo_Period_Title_TableLineData GetLogboPeriodTitleDataByID ( int ID ) {
      MST_Logbo_Period_Title_TableLineData Data;
      if ( MST_Logbo_Period_Title_TableData.TryGetValue(ID, out Data) )
	return Data;
      return null;
    }
    
    /// <summary>
    /// Adds one primitive per recognised header, in header order; unrecognised headers add nothing.
    /// Integer columns and string columns are typed here, and LinkData must use the matching Take
    /// type for each name.
    /// </summary>
    override public void SetupPrimitives ( string[] header ) {
      ClearPrimitive ();
      for ( int i = 0 ; i < header.Length ; i ++ ) {
	switch ( header[i] ) {
	case "row_id":
	  AddPrimitive ( TableDataType.Integer, "PeriodLogboTitleID" );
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
	case "title_filename":
	  AddPrimitive ( TableDataType.String, "TitleFileName" );
	  break;
	case "bg_filename":
	  AddPrimitive ( TableDataType.String, "BGFileName" );
	  break;
	}
      }
    }
    override public void ParseAllLines () {
      // Clearing first makes a reparse replace the previous contents.
      MST_Logbo_Period_Title_TableData.Clear ();
      MST_Logbo_Period_Title_TableLineData MST_Logbo_Period_Title_TableLineDataInstance;
      int ret = 0;
      // The first row is the header, and data begins at RowData[1].
      string [] header = GetToken ( RowData[0], 0 );
      SetupPrimitives ( header );
      for ( int i = 1 ; i < RowData.Length ; i ++ ) {
	MST_Logbo_Period_Title_TableLineDataInstance = new MST_Logbo_Period_Title_TableLineData(); 
	ret = MST_Logbo_Period_Title_TableLineDataInstance.ParseLineAndLinkData ( Primitives, RowData[i] );
	// Stops at the first row that returns 1. Earlier rows stay loaded, and everything after is
	// skipped.
	if ( ret == 1 ) {
	  Debug.Log("<color=\"Red\">MST_Logbo_Period_Title_Table.ParseAllLines Failed item count not enough </color>");
	  return;
	}
	// Status 0 rows are never stored.
	if ( MST_Logbo_Period_Title_TableLineDataInstance.GetStatus() == 0 ) {
	  continue;
	}
	MST_Logbo_Period_Title_TableData.Add ( MST_Logbo_Period_Title_TableLineDataInstance.GetPeriodLogboTitleID(), MST_Logbo_Period_Title_TableLineDataInstance );
      }
    }
    public string[] Print () {
      string [] Output = null;
      // The row figure includes the header. For example, two kept rows out of two data lines log
      // now[2] parsed,[3] row.
      Debug.Log( FileName + "-Total Check, now[" + MST_Logbo_Period_Title_TableData.Count + "] parsed,[" + RowData.Length+ "] row :" );
      foreach ( MST_Logbo_Period_Title_TableLineData MST_Logbo_Period_Title_TableLineDataInstance in MST_Logbo_Period_Title_TableData.Values ) {
	MST_Logbo_Period_Title_TableLineDataInstance.Print ();						
      }
      return Output;
    }		
  }
  public class MST_Logbo_Period_Title_TableLineData : TableLine {
    int PeriodLogboTitleID;
    int Status;
    string OpenedTime;
    string ClosedTime;
    string TitleFileName;
    string BGFileName;
    /// <summary>
    /// Refresh sets the strings to string.Empty, so a column missing from the header reads as empty
    /// rather than null.
    /// </summary>
    public MST_Logbo_Period_Title_TableLineData () {
      Refresh ();
    }
    public string Print () {
      string ret = string.Empty;
      ret = ">> ";
      ret += PeriodLogboTitleID + ",";
      ret += Status + ",";
      ret += OpenedTime + ",";
      ret += ClosedTime + ",";
      ret += TitleFileName + ",";
      ret += BGFileName + ",";
      Debug.Log(ret);
      return ret;	       
    }
    public void Refresh () {
      PeriodLogboTitleID = 0;
      Status = 0;
      OpenedTime = string.Empty;
      ClosedTime = string.Empty;
      TitleFileName = string.Empty;
      BGFileName = string.Empty;
    }
    /// <summary>
    /// Each primitive's index selects the item, and its name selects the field. For example, if the
    /// header order is row_id, status_code, then Items[0] becomes PeriodLogboTitleID and Items[1]
    /// becomes Status. The method always returns 0.
    /// </summary>
    public override int LinkData ( List<TablePrimitive> Primitives ) {
      int PrimitiveCounts = 0;
      PrimitiveCounts = 0;
      for ( ; PrimitiveCounts < Primitives.Count ; PrimitiveCounts ++ ) {
	switch (Primitives[PrimitiveCounts].Name) {
	case "PeriodLogboTitleID":
	  PeriodLogboTitleID = Items[PrimitiveCounts].Take<int> ();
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
	case "TitleFileName":
	  TitleFileName = Items[PrimitiveCounts].Take<string> ();
	  break;
	case "BGFileName":
	  BGFileName = Items[PrimitiveCounts].Take<string> ();
	  break;
	default:
	  break;
	}
      }
      return 0;
    }
    
    
    public void SetPeriodLogboTitleID( int inPeriodLogboTitleID ) {
      PeriodLogboTitleID = inPeriodLogboTitleID;
    }
    public int GetPeriodLogboTitleID() {
      return PeriodLogboTitleID;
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
    public void SetTitleFileName( string inTitleFileName ) {
      TitleFileName = inTitleFileName;
    }
    public string GetTitleFileName() {
      return TitleFileName;
    }
    public void SetBGFileName( string inBGFileName ) {
      BGFileName = inBGFileName;
    }
    public string GetBGFileName() {
      return BGFileName;
    }
  }
}
