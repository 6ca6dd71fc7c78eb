//自動生成TableBuilder
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Data {
	/// <summary>
	/// Holds the active rows of the episode CSV, keyed by EpisodeID, and offers lookup by that ID.
	/// </summary>
	public class MST_Episode_Table : BaseTableData {
        public Dictionary<int,MST_Episode_TableLineData> MST_Episode_TableData;
		public MST_Episode_Table(MonoBehaviour master) : base(master) {
			FileName = "mst_episode.csv";
			// Appends the file name to the CSVURL left by the base constructor.
			CSVURL += FileName;
			MST_Episode_TableData = new Dictionary<int,MST_Episode_TableLineData>();
		}
		public void Refresh(){
            // Empties the dictionary. Nothing is loaded again until ParseAllLines runs.
            MST_Episode_TableData.Clear();
        }

//===自定義===//
        public MST_Episode_TableLineData GetEpisodeDataByEpisodeID(int id)
        {
            // An unknown episode ID returns null instead of throwing.
            if (MST_Episode_TableData.ContainsKey(id))
                return MST_Episode_TableData[id];
            return null;
        }
//===自定義===//

		public override void SetupPrimitives(string[] header){
			ClearPrimitive();
			// Each recognised header adds one primitive in column order. A header with no case
			// adds none, so the primitive list can be shorter than the header.
			for(int i=0;i<header.Length;i++){
				switch(header[i]){
				case "row_id":
					AddPrimitive(TableDataType.Integer , "EpisodeID");
					break;	
				case "status_code":
					AddPrimitive(TableDataType.Integer , "Status");
					break;	
				// opened_time and closed_time are kept as strings, like episode_name. No date
				// parsing happens at this stage.
				case "opened_time":
					AddPrimitive(TableDataType.String , "OpenedTime");
					break;	
				case "closed_time":
					AddPrimitive(TableDataType.String , "ClosedTime");
					break;	
				case "episode_type_code":
					AddPrimitive(TableDataType.Integer , "TypeCode");
					break;	
				case "week_code":
					AddPrimitive(TableDataType.Integer , "WeekCode");
					break;	
				case "event_id":
					AddPrimitive(TableDataType.Integer , "EventID");
					break;	
				case "episode_name":
					AddPrimitive(TableDataType.String , "EpisodeName");
					break;	
				case "group_code":
					AddPrimitive(TableDataType.Integer , "GroupCode");
					break;	
				case "g2_rank_exp_up":
					AddPrimitive(TableDataType.Integer , "G2RankExpUp");
					break;	
				case "g2_u_rank_exp_up":
					AddPrimitive(TableDataType.Integer , "G2UnitRankExpUp");
					break;	
				case "g2_money1_up":
					AddPrimitive(TableDataType.Integer , "G2Money1Up");
					break;	
				case "g2_intimacy_up":
					AddPrimitive(TableDataType.Integer , "G2IntimacyUp");
					break;	
				case "g2_cp_group_id":
					AddPrimitive(TableDataType.Integer , "G2CPGroupID");
					break;	
				case "g2_result_drop_id":
					AddPrimitive(TableDataType.Integer , "G2ResultDropID");
					break;	
				// Each g2_added_result_drop_id_N column maps to G2ResultDropIDN, separate from the
				// G2ResultDropID column above.
				case "g2_added_result_drop_id_1":
					AddPrimitive(TableDataType.Integer , "G2ResultDropID1");
					break;	
				case "g2_added_result_drop_id_2":
					AddPrimitive(TableDataType.Integer , "G2ResultDropID2");
					break;	
				case "g2_added_result_drop_id_3":
					AddPrimitive(TableDataType.Integer , "G2ResultDropID3");
					break;	
				case "g2_added_result_drop_id_4":
					AddPrimitive(TableDataType.Integer , "G2ResultDropID4");
					break;	
				case "g2_result_drop_drawing_count":
					AddPrimitive(TableDataType.Integer , "G2ResultDropDrawingCount");
					break;	

				}
			}

		}

		public override void ParseAllLines(){
			MST_Episode_TableData.Clear();
			MST_Episode_TableLineData item;
			int ret=0;
			// The first row supplies the headers. An empty RowData throws
			// IndexOutOfRangeException.
			string[] tstr =GetToken(RowData [0], 0);
			SetupPrimitives(tstr);

			for(int i=1;i<RowData.Length;i++){
				item = new MST_Episode_TableLineData();
				ret = item.ParseLineAndLinkData(Primitives, RowData[i]);
				// A result of 1 stops the parse at this row. Earlier rows stay in the dictionary
				// and later rows are not read.
				if(ret==1){
					Debug.Log("<color=\"Red\">MST_Episode_Table.ParseAllLines Failed item count not enough </color>");
					return;
				}
				// Episodes with Status 0 are not stored, so GetEpisodeDataByEpisodeID returns null
				// for them.
				if(item.GetStatus() == 0)continue;
				// Keys by EpisodeID. A repeated active ID makes Dictionary.Add throw
				// ArgumentException partway through the parse.
				MST_Episode_TableData.Add(item.GetEpisodeID(),item);
			}
		}
		public string[] Print(){
			string[] allstr= null;
			// The row count includes the header and skipped rows, so it never equals the parsed
			// count.
			Debug.Log( FileName+ "-Total Check, now["+MST_Episode_TableData.Count+"] parsed,["+RowData.Length +"] row :" );
			foreach (MST_Episode_TableLineData item in MST_Episode_TableData.Values){
				item.Print();
			}

			return allstr;
		}
	}
}
