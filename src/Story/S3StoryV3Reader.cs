/*
 * Loads a story script into the manager's Tables from one of three sources: a local .xls workbook,
 * a cached .xls downloaded from the script server, or six per-sheet CSV files downloaded one after
 * another. ReadStoryFromExcelV2_Total is the entry point. With flag 1 it takes the CSV route;
 * otherwise it runs the download step and then the read step, both with their default flag of 0,
 * so the workbook comes from readpath. Both full readers clear the tables first and set
 * Flag_Read_File_Exit to 1. They fill Commands as an ordered list, and Characters, Positions,
 * Sounds, Textures and Flags as keyed tables where the first row with a given key wins.
 * ReadStoryFromExcelV2_AdaptivelyAddStory appends more commands from a local workbook without
 * clearing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
//application
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

//about story
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Story
{
	/// <summary>
	/// Holds no parsed data of its own: every reader writes into manager.Tables, and every download
	/// runs as a coroutine started on manager.
	/// </summary>
	public class S3StoryV3Reader  
	{
        /// <summary>
		/// paths
		/// </summary>
	
		public string readpath;    

        /// <summary>
		/// cache
		/// </summary>
        public string[] Contents;

		/// <summary>
		/// reference
		/// </summary>

        private S3StoryV3Manager manager;

        /// <summary>
        /// Starts at -1 and is set to 1 at the start of each read method; nothing in this class
        /// sets it back.
        /// </summary>
        public int Flag_Read_File_Exit = -1;

        /// <summary>
        /// Local workbooks are looked up under the fixed readpath folder. The manager supplies both
        /// the tables the readers fill and the StartCoroutine used for downloads.
        /// </summary>
        public S3StoryV3Reader(S3StoryV3Manager mana)
        {
            readpath = "/applications/S3V2Story/";
            manager = mana;
           
        }

        public void CheckReaderPath()
        {

            Debug.Log("<color=\"Blue\">Check Local STORY Path :" + readpath + "</color>");

        }

        /// <summary>
        /// Each lazy pattern matches the shortest prefix ending at its marker, so Split leaves the
        /// text after the first marker in element 1. The r=" pattern has no prefix, so element 1
        /// starts right after the attribute's opening quote.
        /// </summary>
        private System.Text.RegularExpressions.Regex reg_t_Before = new System.Text.RegularExpressions.Regex(".*?t=\"");
        private System.Text.RegularExpressions.Regex reg_v_Before = new System.Text.RegularExpressions.Regex(".*?<v>");
        private System.Text.RegularExpressions.Regex reg_r_Before = new System.Text.RegularExpressions.Regex("r=\"");

        /// <summary>
        /// Extracts one cell value from XML cell markup such as &lt;c r="B2"
        /// t="s"&gt;&lt;v&gt;3&lt;/v&gt;&lt;/c&gt;. The text between the first &lt;v&gt; and the
        /// following &lt;/v&gt; is taken. When t="s", that text is an index into reference, so with
        /// reference {"x","y","z","Hi"} the result is "Hi". Returns an empty string when no
        /// &lt;v&gt; is present.
        /// </summary>
        public string GetResult(string input , string[] reference)
        {
            string[] reg_v_result = reg_v_Before.Split(input);//<v>"
            // A single element means the split found no <v>, as for a cell written without a
            // value.
            if (reg_v_result.Length <= 1) {
                return string.Empty;
            }
            string output = reg_v_result[1].Split(new string[] { "</v>" }, StringSplitOptions.None)[0];

            string[] reg_t_result = reg_t_Before.Split(input);
            // Without a t=" attribute the value is kept as written, except that everything from
            // the first ".0" on is dropped: "5.0" becomes "5", and "2.05" becomes "2".
            if (reg_t_result.Length <= 1) {

                output = output.Split(new string[] { ".0" }, StringSplitOptions.None)[0];
                return output;

            }
            else {
                
                // The type is the text up to the first ">, so t="s"> yields s.
                string t_flag = reg_t_result[1].Split(new string[] { "\">" }, StringSplitOptions.None)[0];
                switch (t_flag)
                {
                    case "s":
						// Shared-string case: int.Parse throws on non-integer text, and the lookup
						// throws when the index falls outside reference.
						output = reference[int.Parse(output)];						
                        output = output.Split(new string[] { ".0" }, StringSplitOptions.None)[0];
                        break;

                    default:
                        // Any other type, for example n or b, keeps the raw value with the same
                        // ".0" trimming.
                        output = output.Split(new string[] { ".0" }, StringSplitOptions.None)[0];
                        break;
                }

                return output;

            }

        }

        /// <summary>
        /// Compares the first character after r=" (the column letter of a cell reference) with
        /// range by char code. For r="C5" and range 'D' it returns 0; for r="E5" it returns 1. A
        /// two-letter column such as AA is judged by its first letter only. Input with no r="
        /// throws IndexOutOfRangeException.
        /// </summary>
        public int CheckEffectiveToken(string input, char range )
        {
            char output;
            output = reg_r_Before.Split(input)[1][0];
            if(output <= range) {
                return 0;
            }
            else {
                return 1;
            }
        }

        /// <summary>
        /// Turns a missing cell into null and any other cell into NPOI's text form. The readers can
        /// then test emptiness with string.IsNullOrEmpty; a null passed on to float.Parse or
        /// int.Parse throws ArgumentNullException.
        /// </summary>
        public string DealCell(ICell Cell) {
            if(Cell==null) {
                return null;
            }
            else {
                return Cell.ToString();
            }
        }

        /// <summary>
        /// With flag 0 it only builds the local path and ends without waiting on anything. With any
        /// other value it downloads &lt;ExcelName&gt;.xls into the network cache folder, where
        /// ReadPart called with the same flag opens it.
        /// </summary>
        public System.Collections.IEnumerator ReadStoryFromExcelV2_DownloadPart(string ExcelName, int Flag_FromOnline = 0)
        {

            string singlepath = string.Empty;

            if (Flag_FromOnline == 0) {

                Debug.Log("<color=Green>Check ReadStoryFromExcelV2 Flag_FromOnline 0</color>");

                singlepath = readpath + ExcelName + ".xls";



            }

            else {

                Debug.Log("<color=Green>Check ReadStoryFromExcelV2 Flag_FromOnline 1</color>");

                int ScenarioID = -1;

                // The scenario ID picks the server folder, so ID 12 gives
                // scenario_script/ID12/<ExcelName>.xls, unless the test-story flag below chooses
                // scenario_script/test/ instead.
                ScenarioID = Data.ScenarioDataManager.Instance.GetTargetScenraioID();

	            string cachepath =  Network.NetworkManager.Instance.pathmanager.NetworkGetCachePath();


                string ScriptURL = null;

                if(Data.ScenarioDataManager.Instance.GetFlag_TestOnlineStory()==1) {
                    ScriptURL = Util.ScriptUrl + "scenario_script/test/" + ExcelName + ".xls";
                    singlepath = cachepath + ExcelName + ".xls";
                }
                else {
                    ScriptURL = Util.ScriptUrl + "scenario_script/ID" + ScenarioID + "/" + ExcelName + ".xls";
                    singlepath = cachepath + ExcelName + ".xls";
                }

                Data.ScenarioDataManager.Instance.ResetStoryFlag();

                Debug.Log("<color=Green>Check ReadStoryFromExcelV2 online:" + ScriptURL + "</color>");

                // The cache folder is created on demand so WriteAllBytes below has a directory to
                // write into.
                if (!System.IO.Directory.Exists(cachepath)) {
                    System.IO.Directory.CreateDirectory(cachepath);

                }

                // Deleting the previous copy first means that, if the download or write fails,
                // ReadPart finds no file rather than an older script.
                if (System.IO.File.Exists(singlepath)) {
                    Debug.Log("<color=blue>Check ReadStoryFromExcelV2 2: delete existing file:" + singlepath + "</color>");
                    System.IO.File.Delete(singlepath);

                }


                V2Load.StreamPackage package = new V2Load.StreamPackage();
                IEnumerator loadbytes = V2Load.OnlineFileSupport.ReadFileStreambyWWW(ScriptURL, package);
                // Runs the download on the manager and waits for it to finish. The bytes arrive in
                // package.FileStream, which is dropped once written to disk.
                yield return manager.StartCoroutine(loadbytes);
                System.IO.File.WriteAllBytes(singlepath, package.FileStream);
                package.FileStream = null;
            }

        }

        /// <summary>
        /// Parses the .xls synchronously: all work happens before the final yield break, so the
        /// coroutine completes in the frame it starts. The flag picks readpath (0) or the network
        /// cache folder (any other value), matching where DownloadPart wrote.
        /// </summary>
        public System.Collections.IEnumerator ReadStoryFromExcelV2_ReadPart(string ExcelName , int Flag_FromOnline = 0)
        {
            string path = string.Empty;

            if (Flag_FromOnline == 0){

                Debug.Log("<color=Green>Check ReadStoryFromExcelV2 Flag_FromOnline 0</color>");

                path = readpath + ExcelName + ".xls";

            }

            else {

                Debug.Log("<color=Green>Check ReadStoryFromExcelV2 Flag_FromOnline 1</color>");

                path = Network.NetworkManager.Instance.pathmanager.NetworkGetCachePath() + ExcelName + ".xls";

            }

            Flag_Read_File_Exit = 1;


            // Tables are cleared before the file is opened. If opening or parsing throws, the
            // manager is left with empty or partly filled tables.
            manager.Tables.ClearTables();


            // Existence is only logged; File.Open below throws FileNotFoundException when the file
            // is missing.
            if (File.Exists(path)) { Debug.Log("<color=blue>Check CORRECT Exist!:" + path + "</color>"); }
            else { Debug.Log("<color=red>Check ERROR CACHE NOT Exist!:" + path + "</color>"); }


            using (FileStream fs = File.Open(path, FileMode.Open,
                FileAccess.Read))
            { //读取XLS文件


                Debug.Log("ReadXLS:" + path);

                if(fs==null) {
                    Debug.Log("<color=red> FS is NULL .....</color>");
                }
                else {
                    Debug.Log("<color=red> FS is not-null ....</color>");
                }

                // HSSFWorkbook reads the binary .xls format, not .xlsx.
                IWorkbook wb = new HSSFWorkbook(fs);
                Debug.Log("__after_book");

                // Sheets are fetched by index 0 to 5 and dispatched by name, so their order in the
                // workbook is free but the names must match exactly. Sheets with other names are
                // ignored, and sheets after the sixth are never read.
                for (int count = 0; count < 6; count++) {

                    
                    ISheet sheet = wb.GetSheetAt(count);


                    int rownum = sheet.LastRowNum;

                    Debug.Log("Story SheetName:" + sheet.SheetName + "," + rownum);

                    switch (sheet.SheetName) {

                        case "Story":
                            // Row FirstRowNum is the header and is skipped, and LastRowNum is
                            // inclusive. Null rows are skipped, an END_OF_FILE text in a row's
                            // first cell ends this sheet, and rows whose column 0 is empty are
                            // skipped. Every sheet below follows the same three rules.
                            for (int j = sheet.FirstRowNum + 1; j <= rownum; j++) {

                                IRow row = sheet.GetRow(j);

                                if (row == null) continue;

                                ICell Cell_temp = row.GetCell(row.FirstCellNum);

                                if (Cell_temp != null && Cell_temp.CellType == CellType.String && string.Compare(Cell_temp.StringCellValue, "END_OF_FILE") == 0)
                                { Debug.Log("************SUCCEED TO END THE READ of the sheet*****************"); break; }

                                if (string.IsNullOrEmpty(DealCell(row.GetCell(0)))) continue;

                                // C# evaluates arguments left to right, so the tempCOUNT++ calls
                                // read columns 0 to 7 in order. Column 0 is the command, columns 1
                                // to 6 form the parameter array, and column 7 is the content.
                                // Commands is a list, so repeated rows are all kept in sheet
                                // order.
                                int tempCOUNT = 0;

                                //[1]Command,[2]ParsedCommand,[3]TargetID,[4]PARAM-1,[5]PARAM-2,[6]PARAM-3,[7]PARAM-4,[8]PARAM-5,[9]PARAM-6,[10]Content
                                manager.Tables.Commands.Add(new S3StoryV3TableDef_Commands(
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    new string[] {
                                        DealCell(row.GetCell(tempCOUNT++)),DealCell(row.GetCell(tempCOUNT++)),DealCell(row.GetCell(tempCOUNT++)),
                                        DealCell(row.GetCell(tempCOUNT++)),DealCell(row.GetCell(tempCOUNT++)),DealCell(row.GetCell(tempCOUNT++))
                                    },
                                    DealCell(row.GetCell(tempCOUNT++))
                                    ));

                            }
                            break;

                        case "Character":
                            for (int j = sheet.FirstRowNum + 1; j <= rownum; j++) {

                                IRow row = sheet.GetRow(j);

                                if (row == null) continue;

                                ICell Cell_temp = row.GetCell(row.FirstCellNum);

                                if (Cell_temp != null && Cell_temp.CellType == CellType.String && string.Compare(Cell_temp.StringCellValue, "END_OF_FILE") == 0)
                                { Debug.Log("************SUCCEED TO END THE READ of the sheet*****************"); break; }

                                if (string.IsNullOrEmpty(DealCell(row.GetCell(0)))) continue;

                                // The key check and the key argument both read column 0 before any
                                // increment, so the first column is the key and a later row with
                                // the same key is skipped. Column 3 goes through float.Parse,
                                // which throws on empty or non-numeric text and follows the
                                // current culture's decimal separator.
                                int tempCOUNT = 0;


                                //[1]Character,[2]Status,[3]Name,[4]Size,[5]Structure,[6]InitPos
                                if (manager.Tables.Characters.ContainsKey(DealCell(row.GetCell(tempCOUNT))) == true) continue;
                                manager.Tables.Characters.Add(DealCell(row.GetCell(tempCOUNT)), new S3StoryV3TableDef_Characters(
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    float.Parse(DealCell(row.GetCell(tempCOUNT++))),
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    DealCell(row.GetCell(tempCOUNT++))
                                    ));

                            }
                            break;

                        case "Position":
                            for (int j = sheet.FirstRowNum + 1; j <= rownum; j++) {

                                IRow row = sheet.GetRow(j);

                                if (row == null) continue;

                                ICell Cell_temp = row.GetCell(row.FirstCellNum);

                                if (Cell_temp != null && Cell_temp.CellType == CellType.String && string.Compare(Cell_temp.StringCellValue, "END_OF_FILE") == 0)
                                { Debug.Log("************SUCCEED TO END THE READ of the sheet*****************"); break; }

                                if (string.IsNullOrEmpty(DealCell(row.GetCell(0)))) continue;
                                // Columns 2 and 3 are parsed as floats and column 4 as an int.
                                // int.Parse rejects text such as "2.5", so the layer cell must
                                // read as a whole number.
                                int tempCOUNT = 0;

                                //[1]Position,[2]Entity Name,[3]X Scale,[4]Y Scale,[5]Layer

                                if (manager.Tables.Positions.ContainsKey(DealCell(row.GetCell(tempCOUNT))) == true) continue;
                                manager.Tables.Positions.Add(DealCell(row.GetCell(tempCOUNT)), new S3StoryV3TableDef_Position(
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    float.Parse(DealCell(row.GetCell(tempCOUNT++))),
                                    float.Parse(DealCell(row.GetCell(tempCOUNT++))),
                                    int.Parse(DealCell(row.GetCell(tempCOUNT++)))
                                    ));
                            }
                            break;

                        case "Sound":
                            for (int j = sheet.FirstRowNum + 1; j <= rownum; j++) {

                                IRow row = sheet.GetRow(j);

                                if (row == null) continue;

                                ICell Cell_temp = row.GetCell(row.FirstCellNum);

                                if (Cell_temp != null && Cell_temp.CellType == CellType.String && string.Compare(Cell_temp.StringCellValue, "END_OF_FILE") == 0)
                                { Debug.Log("************SUCCEED TO END THE READ of the sheet*****************"); break; }

                                if (string.IsNullOrEmpty(DealCell(row.GetCell(0)))) continue;
                                // All four columns are kept as text; a repeated key is skipped, as
                                // in the Character sheet.
                                int tempCOUNT = 0;

                                //[1]Sound,[2]STYLE,[3]Effect,[4]BGM
                                if (manager.Tables.Sounds.ContainsKey(DealCell(row.GetCell(tempCOUNT))) == true) continue;
                                manager.Tables.Sounds.Add(DealCell(row.GetCell(tempCOUNT)), new S3StoryV3TableDef_Sounds(
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    DealCell(row.GetCell(tempCOUNT++))
                                    ));
                            }
                            break;

                        case "Texture":
                            for (int j = sheet.FirstRowNum + 1; j <= rownum; j++) {

                                IRow row = sheet.GetRow(j);

                                if (row == null) continue;

                                ICell Cell_temp = row.GetCell(row.FirstCellNum);

                                if (Cell_temp != null && Cell_temp.CellType == CellType.String && string.Compare(Cell_temp.StringCellValue, "END_OF_FILE") == 0)
                                { Debug.Log("************SUCCEED TO END THE READ of the sheet*****************"); break; }

                                if (string.IsNullOrEmpty(DealCell(row.GetCell(0)))) continue;

                                int tempCOUNT = 0;

                                //[1]Texture,[2]TYPE,[3]CONTENT,[4]XScale,[5]YScale,[6]OPACITY,[7]InitEffect
                                if (manager.Tables.Textures.ContainsKey(DealCell(row.GetCell(tempCOUNT))) == true) continue;
                                // Column 0 is both key and name, and column 1 is the type. The
                                // constructor takes them in a different order from the sheet:
                                // name, column 2 as a float, columns 3 and 4, then the type last.
                                string textureKey = DealCell(row.GetCell(tempCOUNT));
                                string textureName = DealCell(row.GetCell(tempCOUNT++));
                                string textureType = DealCell(row.GetCell(tempCOUNT++));
                                manager.Tables.Textures.Add(textureKey, new S3StoryV3TableDef_Textures(
                                    textureName,
                                    float.Parse(DealCell(row.GetCell(tempCOUNT++))),
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    textureType
                                    ));
                            }
                            break;

                        case "Flag":
                            for (int j = sheet.FirstRowNum + 1; j <= rownum; j++) {

                                IRow row = sheet.GetRow(j);

                                if (row == null) continue;


                                ICell Cell_temp=row.GetCell(row.FirstCellNum);
                            
                                if(Cell_temp!=null && Cell_temp.CellType==CellType.String && string.Compare(Cell_temp.StringCellValue, "END_OF_FILE")==0)
                                { Debug.Log("************SUCCEED TO END THE READ of the sheet*****************"); break; }

                                if (string.IsNullOrEmpty(DealCell(row.GetCell(0)))) continue;

                                // Column 1 must parse as an int, or int.Parse throws and the
                                // remaining sheets are not read.
                                int tempCOUNT = 0;

                                //[1]Flag,[2]Explanation
                                if (manager.Tables.Flags.ContainsKey(DealCell(row.GetCell(tempCOUNT))) == true) continue;
                                manager.Tables.Flags.Add(DealCell(row.GetCell(tempCOUNT)), new S3StoryV3TableDef_Flags(
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    int.Parse(DealCell(row.GetCell(tempCOUNT++)))
                                    ));
                            }
                            break;

                        default:
                            break;
                           

                    }

                }

                fs.Close();


            }

            yield break;


        }


		/// <summary>
		/// get data from the excel
		/// </summary>
		public IEnumerator ReadStoryFromExcelV2_Total(string ExcelPath,string ExcelName, int Flag_FromOnline = 0) {

           


            // Flag 1 takes the CSV route, which uses ExcelPath as a server folder. Any other value
            // reads <ExcelName>.xls from readpath, because both steps below are called with their
            // default flag 0, under which the download step fetches nothing.
            if (Flag_FromOnline==1) {
                yield return ReadStoryFromExcelV2_OnlineCSV(ExcelPath, ExcelName);
                Debug.Log("ReadStoryFromExcelV2_Total End");
                yield break;
            }
            
                //download
                yield return ReadStoryFromExcelV2_DownloadPart(ExcelName);

                //read
                yield return ReadStoryFromExcelV2_ReadPart(ExcelName);
           
        }

        /// <summary>
        /// Appends story commands from a local workbook without clearing the tables, so the new
        /// rows follow the commands already loaded. Only the first sheet is read, and only if it is
        /// named Story; the other tables are untouched. FileShare.ReadWrite lets the file open
        /// while another handle has it open for writing.
        /// </summary>
        public IEnumerator ReadStoryFromExcelV2_AdaptivelyAddStory(string ExcelName)
        {
            string path = readpath + ExcelName + ".xls";
            Flag_Read_File_Exit = 1;

            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            { //读取XLS文件
              
                Debug.Log("ReadXLS:" + path);
                IWorkbook wb = new HSSFWorkbook(fs);

                for (int count = 0; count < 1; count++) {


                    ISheet sheet = wb.GetSheetAt(count);
                    int rownum = sheet.LastRowNum;

                    Debug.Log("Story SheetName:" + sheet.SheetName + "," + rownum);

                    switch (sheet.SheetName) {

                        case "Story":
                            for (int j = sheet.FirstRowNum + 1; j <= rownum; j++) {

                                IRow row = sheet.GetRow(j);

                                if (row == null) continue;

                                ICell Cell_temp = row.GetCell(row.FirstCellNum);

                                if (Cell_temp != null && Cell_temp.CellType == CellType.String && string.Compare(Cell_temp.StringCellValue, "END_OF_FILE") == 0)
                                { Debug.Log("************SUCCEED TO END THE READ of the sheet*****************"); break; }

                                if (string.IsNullOrEmpty(DealCell(row.GetCell(0)))) continue;

                                int tempCOUNT = 0;

                                //[1]Command,[2]ParsedCommand,[3]TargetID,[4]PARAM-1,[5]PARAM-2,[6]PARAM-3,[7]PARAM-4,[8]PARAM-5,[9]PARAM-6,[10]Content
                                manager.Tables.Commands.Add(new S3StoryV3TableDef_Commands(
                                    DealCell(row.GetCell(tempCOUNT++)),
                                    new string[] {
                                        DealCell(row.GetCell(tempCOUNT++)),DealCell(row.GetCell(tempCOUNT++)),DealCell(row.GetCell(tempCOUNT++)),
                                        DealCell(row.GetCell(tempCOUNT++)),DealCell(row.GetCell(tempCOUNT++)),DealCell(row.GetCell(tempCOUNT++))
                                    },
                                    DealCell(row.GetCell(tempCOUNT++))
                                    ));

                            }
                            break;

                        default:
                            break;

                    }

                }
            }

            yield break;
        }


        /// <summary>
        /// Downloads and parses one CSV per sheet name in the order Story, Character, Position,
        /// Sound, Texture, Flag. Each file is awaited before the next is fetched, so the tables
        /// fill page by page across frames. Files are named &lt;ExcelName&gt;_CSV_&lt;page&gt;.csv
        /// both on the server and in the cache folder.
        /// </summary>
        public System.Collections.IEnumerator ReadStoryFromExcelV2_OnlineCSV(string ExcelPath, string ExcelName) {

            string singlepath = string.Empty;


            string ScriptURL = null;

            string[] CSVPage = new string[] { "Story", "Character", "Position", "Sound", "Texture", "Flag" };

            Debug.Log("<color=yellow>Check ReadStoryFromExcelV2_OnlineCSV Flag_FromOnline 1</color>");

            string cachepath = Network.NetworkManager.Instance.pathmanager.NetworkGetCachePath();

            // This test switch comes from TotalDataManager, not from the ScenarioDataManager flag
            // used by the .xls download. The base URL set here is only logged, because the loop
            // rebuilds each file's full URL.
            if(Data.TotalDataManager.Instance.Flag_TestStory_Online==0) {
                ScriptURL = Util.ScriptUrl + "scenario/" + ExcelPath + "/";
            }
            else {
                ScriptURL = Util.ScriptUrl + "Test/";
            }
            


            Debug.Log("<color=Green>Check ReadStoryFromExcelV2 online:" + ScriptURL + "</color>");

            if (!System.IO.Directory.Exists(cachepath)) {
                System.IO.Directory.CreateDirectory(cachepath);

            }


            this.Flag_Read_File_Exit = 1;
            // Tables are cleared once, before the first download, so an exception part-way through
            // leaves the earlier pages loaded.
            this.manager.Tables.ClearTables();

            for (int count=0;count< CSVPage.Length; count++) {

                if (Data.TotalDataManager.Instance.Flag_TestStory_Online == 0) {
                    ScriptURL = Util.ScriptUrl + "scenario/" + ExcelPath + "/" + ExcelName +"_CSV_"+ CSVPage[count] + ".csv";
                }
                else {
                    ScriptURL = Util.ScriptUrl + "Test/" + ExcelName + "_CSV_" + CSVPage[count] + ".csv";
                }
                singlepath = cachepath + ExcelName + "_CSV_" + CSVPage[count] + ".csv";

                // A stale cached copy is removed so the file read back below is always the one
                // just downloaded.
                if (System.IO.File.Exists(singlepath)) {
                    Debug.Log("<color=blue>Check ReadStoryFromExcelV2_OnlineCSV 2: delete existing file:" + singlepath + "</color>");
                    System.IO.File.Delete(singlepath);

                }




                Debug.Log("<color=yellow>Check ReadStoryFromExcelV2_OnlineCSV 2: check ScriptURL:" + ScriptURL + "</color>");
                Debug.Log("<color=yellow>Check ReadStoryFromExcelV2_OnlineCSV 2: check singlepath:" + singlepath + "</color>");

                V2Load.StreamPackage package = new V2Load.StreamPackage();
                IEnumerator loadbytes = V2Load.OnlineFileSupport.ReadFileStreambyWWW(ScriptURL, package);
                yield return manager.StartCoroutine(loadbytes);
                System.IO.File.WriteAllBytes(singlepath, package.FileStream);
                package.FileStream = null;


                string[] Contents;
                Contents = System.IO.File.ReadAllLines(singlepath);

                for (int i = 1; i < Contents.Length; i++) {

                    // Fields are expected to be fully quoted and separated by ",. The line
                    // "a","b","c" splits into "a, "b and "c"; the loop below drops each leading
                    // quote, giving a, b and c"; the next step drops the final quote, giving a, b,
                    // c. A comma inside a field survives unless it directly follows a quote.
                    string[] tokens = Contents[i].Split(new string[] { "\"," }, StringSplitOptions.None);
                    if (tokens.Length == 0) break;

                    for (int j = 0; j < tokens.Length; j++) {
                        // Substring(1, Length - 1) keeps everything after the first character.
                        if (tokens[j].Length > 0) { tokens[j] = tokens[j].Substring(1, (tokens[j].Length - 1)); }
                    }

                    if (tokens[tokens.Length - 1].Length > 0) {
                        tokens[tokens.Length - 1] = tokens[tokens.Length - 1].Substring(0, (tokens[tokens.Length - 1].Length - 1));
                    }

                    // END_OF_FILE in the first field stops this page only; the outer loop moves on
                    // to the next file.
                    if (string.Compare("END_OF_FILE", tokens[0]) == 0) break;

                    // Lines with an empty first column are skipped, as in the .xls reader.
                    if (string.IsNullOrEmpty(tokens[0])) continue;

                    int xx;

                    // Inside this switch, break leaves only the switch, so a repeated key skips
                    // the row and the loop continues, like continue in the .xls reader. A line
                    // with fewer fields than its page reads throws IndexOutOfRangeException: Story
                    // needs 8, Character 6, Position 5, Texture 5, Sound 4 and Flag 2.
                    switch (CSVPage[count]) {

                        case "Story":

                            // Same layout as the .xls Story sheet: field 0 is the command, fields
                            // 1 to 6 the parameter array, field 7 the content.
                            xx = 0;
                            this.manager.Tables.Commands.Add(new S3StoryV3TableDef_Commands(
                                tokens[xx++],
                                new string[] {
                                        tokens[xx++] ,tokens[xx++] ,tokens[xx++] ,
                                        tokens[xx++] ,tokens[xx++] ,tokens[xx++]
                                },
                                tokens[xx++]
                                ));

                            break;

                        case "Character":

                            xx = 0;
                            if (manager.Tables.Characters.ContainsKey(tokens[xx]) == true) break;
                            manager.Tables.Characters.Add(tokens[xx], new S3StoryV3TableDef_Characters(
                                tokens[xx++],
                                tokens[xx++],
                                tokens[xx++],
                                float.Parse(tokens[xx++]),
                                tokens[xx++],
                                tokens[xx++]
                                ));

                            break;

                        case "Position":

                            xx = 0;
                            if (manager.Tables.Positions.ContainsKey(tokens[xx]) == true) break;
                            manager.Tables.Positions.Add(tokens[xx], new S3StoryV3TableDef_Position(
                                tokens[xx++],
                                tokens[xx++],
                                float.Parse(tokens[xx++]),
                                float.Parse(tokens[xx++]),
                                int.Parse(tokens[xx++])
                                ));
                            break;

                        case "Sound":

                            xx = 0;
                            if (manager.Tables.Sounds.ContainsKey(tokens[xx]) == true) break;
                            manager.Tables.Sounds.Add(tokens[xx], new S3StoryV3TableDef_Sounds(
                                tokens[xx++],
                                tokens[xx++],
                                tokens[xx++],
                                tokens[xx++]
                                ));
                            break;

                        case "Texture":

                            xx = 0;
                            if (manager.Tables.Textures.ContainsKey(tokens[xx]) == true) break;
                            // Same reordering as the .xls Texture sheet: field 0 is key and name,
                            // field 1 is the type and is passed to the constructor last.
                            string textureKey = tokens[xx];
                            string textureName = tokens[xx++];
                            string textureType = tokens[xx++];
                            manager.Tables.Textures.Add(textureKey, new S3StoryV3TableDef_Textures(
                                textureName,
                                float.Parse(tokens[xx++]),
                                tokens[xx++],
                                tokens[xx++],
                                textureType
                                ));
                            break;

                        case "Flag":

                            xx = 0;
                            if (manager.Tables.Flags.ContainsKey(tokens[xx]) == true) break;

                            // Field 1 must parse as an int, or int.Parse throws and the remaining
                            // lines of the page are not read.
                            manager.Tables.Flags.Add(tokens[xx], new S3StoryV3TableDef_Flags(
                                tokens[xx++],
                                int.Parse(tokens[xx++])
                                ));
                            break;
                    }
                }
                Debug.Log("End:" + CSVPage[count]);

            }


            Debug.Log("End: ");


            yield break;
        }
       
    }
}
