/*
 * Loads mst_logbo_period.csv into MST_Logbo_Period_TableLineData objects, keeps them in a
 * dictionary keyed by PeriodLogboID, and answers lookups by ID, by title ID plus sequence number,
 * and by count per title ID. ParseAllLines drives the load. It takes row 0 as the header, and
 * SetupPrimitives maps each known column to a typed primitive name. Each later row is parsed into
 * a fresh line object, whose LinkData copies items into fields by matching those names. Rows with
 * status 0 are never stored, so no lookup here can see them.
 */
namespace Data{
  using System.Collections.Generic;
  using UnityEngine;
  
  using System.Security.Cryptography;
  public class MST_Logbo_Period_Table : BaseTableData {
    /// <summary>
    /// Filled only by ParseAllLines and emptied by Refresh. Because it is keyed by PeriodLogboID,
    /// two kept rows with the same ID make Dictionary.Add throw during the load.
    /// </summary>
    public Dictionary <int , MST_Logbo_Period_TableLineData> MST_Logbo_Period_TableData;
    public MST_Logbo_Period_Table (MonoBehaviour master) : base (master) {
      FileName = "mst_logbo_period.csv";
      // The base constructor has already run, so whatever CSVURL holds at this point becomes the
      // prefix in front of the file name.
      CSVURL += FileName;
      MST_Logbo_Period_TableData = new Dictionary<int , MST_Logbo_Period_TableLineData>();
    }
    public void Refresh () {
      MST_Logbo_Period_TableData.Clear ();
    }
    
    /// <summary>
    /// Hash lookup that returns null instead of throwing when the ID is absent. This includes IDs
    /// of rows dropped for status 0.
    /// </summary>
    public MST_Logbo_Period_TableLineData GetLogboPeriodDataByID ( int ID ) {
      MST_Logbo_Period_TableLineData Data;
      if ( MST_Logbo_Period_TableData.TryGetValue(ID, out Data) )
	return Data;
      return null;
    }
    /// <summary>
    /// Linear scan over all kept rows that returns the first row whose title ID and sequence number
    /// both match, or null. If several rows share that pair, the one returned depends on dictionary
    /// enumeration order.
    /// </summary>
    public MST_Logbo_Period_TableLineData GetLogboPeriodDataByTitleIDandNo( int TitleID, int No ) {
      foreach( MST_Logbo_Period_TableLineData Data in MST_Logbo_Period_TableData.Values ) {
	if ( TitleID == Data.GetPeriodLogboTitleID() && No == Data.GetSequenceNo() ) 
	  return Data;
      }
      return null;
    }
    /// <summary>
    /// Linear count of kept rows for one title. For example, rows for title 5 with sequence numbers
    /// 1 to 7 give 7, and an unknown title gives 0.
    /// </summary>
    public int GetLogboPeriodCountByTitleID( int TitleID ) {
      int Count = 0;
      foreach( MST_Logbo_Period_TableLineData Data in MST_Logbo_Period_TableData.Values ) {
	if ( TitleID == Data.GetPeriodLogboTitleID() ) {
	  Count ++;
	}
      }
      return Count;
    }
    
    /// <summary>
    /// Builds the primitive list in header order, one entry per recognised column; unrecognised
    /// headers add nothing. LinkData reads Items at each primitive's index, so this order decides
    /// which item fills which field.
    /// </summary>
    override public void SetupPrimitives ( string[] header ) {
      ClearPrimitive ();
      for ( int i = 0 ; i < header.Length ; i ++ ) {
	switch ( header[i] ) {
	case "row_id":
	  AddPrimitive ( TableDataType.Integer, "PeriodLogboID" );
	  break;
	case "logbo_period_title_id":
	  AddPrimitive ( TableDataType.Integer, "PeriodLogboTitleID" );
	  break;
	case "sequence_no":
	  AddPrimitive ( TableDataType.Integer, "SequenceNo" );
	  break;
	case "status_code":
	  AddPrimitive ( TableDataType.Integer, "Status" );
	  break;
	case "reward_id":
	  AddPrimitive ( TableDataType.Integer, "RewardID" );
	  break;
	case "voice_id":
	  AddPrimitive ( TableDataType.Integer, "VoiceID" );
	  break;
	}
      }
    }
    override public void ParseAllLines () {
      // Clearing first makes a second parse replace the contents rather than add to them.
      MST_Logbo_Period_TableData.Clear ();
      MST_Logbo_Period_TableLineData MST_Logbo_Period_TableLineDataInstance;
      int ret = 0;
      // Row 0 is the header, so data rows start at index 1.
      string [] header = GetToken ( RowData[0], 0 );
      SetupPrimitives ( header );
      for ( int i = 1 ; i < RowData.Length ; i ++ ) {
	MST_Logbo_Period_TableLineDataInstance = new MST_Logbo_Period_TableLineData(); 
	ret = MST_Logbo_Period_TableLineDataInstance.ParseLineAndLinkData ( Primitives, RowData[i] );
	// A return of 1 ends the whole load. Rows added before it stay in the dictionary, and every
	// later row is dropped.
	if ( ret == 1 ) {
	  Debug.Log("<color=\"Red\">MST_Logbo_Period_Table.ParseAllLines Failed item count not enough </color>");
	  return;
	}
	// Status 0 rows are skipped, so they cannot be found by ID or counted per title.
	if ( MST_Logbo_Period_TableLineDataInstance.GetStatus() == 0 ) {
	  continue;
	}
	MST_Logbo_Period_TableData.Add ( MST_Logbo_Period_TableLineDataInstance.GetPeriodLogboID(), MST_Logbo_Period_TableLineDataInstance );
      }
    }
    public string[] Print () {
      string [] Output = null;
      // RowData.Length counts the header line too. With three data rows that are all kept, this
      // logs now[3] parsed,[4] row.
      Debug.Log( FileName + "-Total Check, now[" + MST_Logbo_Period_TableData.Count + "] parsed,[" + RowData.Length+ "] row :" );
      foreach ( MST_Logbo_Period_TableLineData MST_Logbo_Period_TableLineDataInstance in MST_Logbo_Period_TableData.Values ) {
	MST_Logbo_Period_TableLineDataInstance.Print ();						
      }
      return Output;
    }		
  }
  public class MST_Logbo_Period_TableLineData : TableLine {
    int PeriodLogboID;
    int PeriodLogboTitleID;
    int SequenceNo;
    int Status;
    int RewardID;
    int VoiceID;
    /// <summary>
    /// Starting from zero means any column absent from the header leaves its field at 0.
    /// </summary>
    public MST_Logbo_Period_TableLineData () {
      Refresh ();
    }
    public string Print () {
      string ret = string.Empty;
      ret = ">> ";
      ret += PeriodLogboID + ",";
      ret += PeriodLogboTitleID + ",";
      ret += SequenceNo + ",";
      ret += Status + ",";
      ret += RewardID + ",";
      ret += VoiceID + ",";
      Debug.Log(ret);
      return ret;	       
    }
    public void Refresh () {
      PeriodLogboID = 0;
      PeriodLogboTitleID = 0;
      SequenceNo = 0;
      Status = 0;
      RewardID = 0;
      VoiceID = 0;
    }
    /// <summary>
    /// Walks the primitives by index and copies the item at the same index into the field whose
    /// name matches. Unmatched names are ignored, and the method returns 0 in every case.
    /// </summary>
    public override int LinkData ( List<TablePrimitive> Primitives ) {
      int PrimitiveCounts = 0;
      PrimitiveCounts = 0;
      for ( ; PrimitiveCounts < Primitives.Count ; PrimitiveCounts ++ ) {
	switch (Primitives[PrimitiveCounts].Name) {
	case "PeriodLogboID":
	  PeriodLogboID = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "PeriodLogboTitleID":
	  PeriodLogboTitleID = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "SequenceNo":
	  SequenceNo = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "Status":
	  Status = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "RewardID":
	  RewardID = Items[PrimitiveCounts].Take<int> ();
	  break;
	case "VoiceID":
	  VoiceID = Items[PrimitiveCounts].Take<int> ();
	  break;
	default:
	  break;
	}
      }
      return 0;
    }
    
    
    public void SetPeriodLogboID( int inPeriodLogboID ) {
      PeriodLogboID = inPeriodLogboID;
    }
    public int GetPeriodLogboID() {
      return PeriodLogboID;
    }
    public void SetPeriodLogboTitleID( int inPeriodLogboTitleID ) {
      PeriodLogboTitleID = inPeriodLogboTitleID;
    }
    public int GetPeriodLogboTitleID() {
      return PeriodLogboTitleID;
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
    public void SetRewardID( int inRewardID ) {
      RewardID = inRewardID;
    }
    public int GetRewardID() {
      return RewardID;
    }
    public void SetVoiceID( int inVoiceID ) {
      VoiceID = inVoiceID;
    }
    public int GetVoiceID() {
      return VoiceID;
    }
  }
}
