/*
 * Runs a scripted story scene in Unity. Reader loads a story workbook and its sounds and images
 * are preloaded. The class then walks the resulting command list row by row: ordinary rows go to
 * Actor.Act, while Condition rows are handled here with a stack of If/Else blocks. The walk pauses
 * whenever Update's per-frame sum of the wait, busy and window flags is nonzero, so click
 * handlers, menus and dialogs steer the story just by setting or clearing those integer flags.
 * When the list ends or an EndScenario row is reached, EndScenarioProcess chooses between a reward
 * window, a next-story prompt and leaving the scene. EndScenario_Leave then picks which scene to
 * load. The class also builds scroll-list rows from table data, keeps volume and transparency
 * settings in PlayerPrefs, and wraps DOTween tweens as coroutines that end when the tween
 * completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using fentaNor;
using Data;

using V2Data;
using V2Load;

namespace Story{
	/// <summary>
	/// Start creates the Objects, Tables, Reader and Actor helpers with this manager passed in, so
	/// they reach the shared flags and lists through it. Awake finds the scroll-list content and
	/// row templates with GameObject.Find, which sees only active objects, so those objects must be
	/// active when the scene loads. A missing one makes the chained GetComponent call throw.
	/// </summary>
	public class S3StoryV3Manager : SingletonMonoBehaviour<S3StoryV3Manager>{


	#region System Variable

		/// <summary>
		/// window_S frames the small confirmation windows (Skip and NextStory) and window_M the
		/// larger Reward window in OpenInformationWindow.
		/// </summary>
		public Sprite window_S;
		public Sprite window_M;

		/// <summary>
		/// These four helpers are assigned in Start, so any value set on them in the Inspector is
		/// replaced when the scene starts.
		/// </summary>
		public V3StoryObjects Objects;
		public S3StoryV3Table Tables;
		public S3StoryV3Reader Reader;
		public S3StoryV3Actor Actor;

		/// <summary>
		/// CharaOn rows and CharaHeadEffect rows each get their own queue. Both queues are created
		/// in Start, before any story is loaded.
		/// </summary>
		public S3StoryCommandQueue CharaOnQueue;
		public S3StoryCommandQueue HeadMarkQueue;

		//====================
		// Story Control 
		// 
		
		public List<S3StoryV3TableDef_Commands> StoryQueue;
		/// <summary>
		/// StoryQueue holds the rows walked by StartV3Story. A row is appended to ExcutedCommands
		/// only after Actor.Act has run it, so Condition rows, rows skipped by a false condition
		/// and rows with an empty Command never appear here.
		/// </summary>
		public List<S3StoryV3TableDef_Commands> ExcutedCommands;
		[HideInInspector]public string CommandFromCharacterEffectToHeadEffect = string.Empty;

		/// <summary>
		/// Holds one entry per entered If block. An entry with Flag_ConditionHold 1 is removed by
		/// its EndIf, or by the EndElse reached after skipping an Else. An entry with 0 is removed
		/// by its EndElse, or by an EndIf that has no Else after it.
		/// </summary>
		List<S3StoryV3Condition> ConditionStack; 
		/// <summary>
		/// StartV3Story's loop advances this index and also jumps it forward when skipping
		/// Condition blocks. GetDVDChatCountFromCurrent and AddStoryQueue_AdaptivelyAddStory read
		/// it to look at the rows after the current one.
		/// </summary>
		[HideInInspector]public int Story_Iterator = 0;		// 目前執行的 Command 位置 
		/// <summary>
		/// The next and previous indexes are refreshed just before each Actor.Act call and passed
		/// to it as the neighbouring commands.
		/// </summary>
		[HideInInspector]public int Story_NextCommand_Index = 0;	
		S3StoryV3TableDef_Commands Story_NextCommand;
		[HideInInspector]public int Story_PreviousCommand_Index = 0;
		S3StoryV3TableDef_Commands Story_PreviousCommand;

		[HideInInspector] public int Flag_Low_Quality;
		/// <summary>
		/// Update rewrites this every frame as the sum of eleven flags, so a value written anywhere
		/// else lasts only until the next Update. The command loop waits while it is nonzero.
		/// </summary>
		[HideInInspector] public int Flag_Story_Stop;		// OR 運算 只要有一個不是 0 就是需要暫停Stack的處理
		[HideInInspector] public int Flag_Story_Busy;		// Flag 2-1 If Busy 則暫停下一個 Command 執行 等候Busy狀態結束 
		[HideInInspector] public int Flag_Waiting_User_Clicking_Message_Table;		// Flag 2-2 等待User按鈕觸發
		[HideInInspector] public int Flag_Waiting_User_Make_Decision;		// Flag 2-3 等待User三選一
		[HideInInspector] public int Flag_Busy_Making_Decision;
		[HideInInspector] public int Flag_Waiting_User_Click_ChapterTitle;		// Flag 2-5 等待User 按下 章節標題確認
		[HideInInspector] public int Flag_Scene_Lock; // Flag 2-6 場景換場瞬間 不接受讀標一律暫停讀標 先撐過去 因為換場時讀卡會因DontDestroy的關係導致sound接受不到消息讀不到檔案
		[HideInInspector] public int Flag_User_Click_Message_Table;		// Flag 2-0 User執行跳過連點對話窗  用Flag曬開Wait的執行
		[HideInInspector] public int Flag_is_menu_opened;//菜單介面操作旗標		// Flag 2-6 選單是否打開
		[HideInInspector] public int Flag_is_button_lock;
		[HideInInspector] public int Flag_is_BackgroundLongEffect;//執行中長效果旗標 背景系
		[HideInInspector] public int Flag_is_GlobalLongEffect;//執行中長效果旗標 全體螢幕
		[HideInInspector] public int Flag_is_BackgroundLongEffect_Busy;//執行中長效果旗標 背景系
		[HideInInspector] public int Flag_is_GlobalLongEffect_Busy;//執行中長效果旗標 全體螢幕
		[HideInInspector] public int Flag_TurnOffBgm_Work;//關閉bgm是否執行中
		[HideInInspector] public int Flag_Wait_Character_Moving; //有帶持續效果或是人物移動的command但沒wait的對應
		[HideInInspector] public int CharaMaxSiblingIndex = 100;

		/// <summary>
		/// Found by name in Start and switched off for the whole story, then switched back on at
		/// the start of EndScenarioProcess. It stays null when no such object exists.
		/// </summary>
		GameObject BGM;
		/// <summary>
		/// Click_Selection writes the chosen option number into this flag's Value. While it is
		/// null, a choice is only logged.
		/// </summary>
		public S3StoryV3TableDef_Flags CurretSelectionFlag;

	#endregion System Variable

	#region Detail Variable
		// 
		int count;
		[HideInInspector]public const float TimeClip_StoryMargin = 0.005f;
		/// <summary>
		/// Scales the WaitForSeconds delays of the story flow. InitializeStoryTimingRate sets 0.8
		/// on Android, so a 0.5 s fade wait there lasts 0.4 s.
		/// </summary>
		[HideInInspector]public float StoryTimingRate = 1;
		[HideInInspector]public int Flag_Doing_ChatEnterButtonFlash;
		[HideInInspector]public int Flag_Forcing_ChatBox_Vanish;
		/// <summary>
		/// Toggles between 0 and 1 on each flash, which alternates the enter button image.
		/// </summary>
		int ChatButtonNum;
		[HideInInspector]public int Flag_Click_ChapterTitle_Busy;
		/// <summary>
		/// Set as soon as EndScenario_Leave gets past its guard. Nothing in this class clears it,
		/// so every later call on this instance returns at once.
		/// </summary>
		int Flag_GoInto_EndScenario_Leave;

		string InputFileName = string.Empty;
		/// <summary>
		/// Remembers which of the chat, title and selection boxes Click_Menu_Full hid, so
		/// Click_Menu_Full_CloseButton shows exactly those again.
		/// </summary>
		[HideInInspector]public List<GameObject> ObjectsToHide = new List<GameObject>();

		/// <summary>
		/// Each scroll list below has three parts: a list of rows, a content RectTransform that
		/// clones are parented under, and a template object that is cloned. Awake finds the content
		/// and the template by object name.
		/// </summary>
		[HideInInspector]public List<S3StoryV3PresentRow> PresentItems;
		RectTransform PresentContent;
		[HideInInspector]public GameObject SinglePresentItem;

		[HideInInspector]public List<S3StoryV3BasicRow> CharaSearchItems;
		RectTransform CharaSearchContent;
		[HideInInspector]public GameObject SingleCharaSearchItem;

		[HideInInspector]public List<S3StoryV3BasicRow> MapSearchItems;
		RectTransform MapSearchContent;
		[HideInInspector]public GameObject SingleMapSearchItem;

		[HideInInspector]public List<S3StoryV3BasicRow> FileNameItems;
		RectTransform FileNameContent;
		[HideInInspector]public GameObject SingleFileNameItem;

		int Flag_Is_Menu_Moving;
		int Flag_ChatBox_Closed_By_InformationBox;
		int Flag_Menu_Closed_By_InformationBox;
		[HideInInspector]public int Flag_Is_Skip_Window_Open;
		[HideInInspector]public int Flag_Story_Auto_Mode;
		[HideInInspector]public int Flag_Story_Auto_Mode_Wait_Vo;
		[HideInInspector]public int Flag_Story_Fast_Mode;
		[HideInInspector]public int Flag_Is_Log_Open;
		[HideInInspector]public int Flag_Is_Full_Window_Mode;
		[HideInInspector]public int Flag_Cannot_Use_Full;
		int Flag_Is_Option_Opened;

		[HideInInspector]public List<S3StoryV3LogRow> LogItems;
		RectTransform LogContent;
		[HideInInspector]public GameObject SingleLogItem;
		// 
		public float GetVolumeBgm()
		{
			// The stored value is cut to two decimals, not rounded: 0.567 gives (int)56.7 = 56 and
			// returns 0.56. A missing key yields the 0.5 default.
			int tmp_number;
			float tmp_float = PlayerPrefs.GetFloat( "volume_BGM", 0.5f );
			tmp_number = (int)(tmp_float * 100);
			return ( tmp_number / 100.0f );
		}
		public void SetVolumeBgm(float inValue)
		{
			// Saved with the same two-decimal truncation the getter applies, and written to disk
			// at once by PlayerPrefs.Save.
			int tmp_number = (int)(inValue * 100);
			float tmp_float = tmp_number / 100.0f;
			PlayerPrefs.SetFloat("volume_BGM", tmp_float);
			PlayerPrefs.Save();
		} 
		public float GetVolumeSE()
		{
			// Same truncation and 0.5 default as GetVolumeBgm, read from the sound-effect key;
			// GetVolumeVO below does the same for the voice key.
			int tmp_number;
			float tmp_float = PlayerPrefs.GetFloat( "volume_SE", 0.5f );
			tmp_number = (int)(tmp_float * 100);
			return ( tmp_number / 100.0f );
		}
		public void SetVolumeSE(float inValue)
		{
			int tmp_number = (int)(inValue * 100);
			float tmp_float = tmp_number / 100.0f;
			PlayerPrefs.SetFloat("volume_SE", tmp_float);
			PlayerPrefs.Save();
		} 
		public float GetVolumeVO()
		{
			int tmp_number;
			float tmp_float = PlayerPrefs.GetFloat( "volume_Voice", 0.5f );
			tmp_number = (int)(tmp_float * 100);
			return ( tmp_number / 100.0f );
		}
		public void SetVolumeVO(float inValue)
		{
			int tmp_number = (int)(inValue * 100);
			float tmp_float = tmp_number / 100.0f;
			PlayerPrefs.SetFloat("volume_Voice", tmp_float);
			PlayerPrefs.Save();
		} 
		public float GetChatTransparent()
		{
			int tmp_number;
			// Defaults to 1, fully opaque, when nothing is stored; the same two-decimal truncation
			// applies.
			float tmp_float = PlayerPrefs.GetFloat( "menu_transparency", 1f );
			tmp_number = (int)(tmp_float * 100);
			return ( tmp_number / 100.0f );
		}
		public void SetChatTransparent(float inValue)
		{
			int tmp_number = (int)(inValue * 100);
			float tmp_float = tmp_number / 100.0f;
			PlayerPrefs.SetFloat("menu_transparency", tmp_float);
			PlayerPrefs.Save();
		} 

		[HideInInspector]
		public int GetScenarioPush()
		{
			// Returns 1 when the key has never been set.
			return PlayerPrefs.GetInt( "menu_notifStatus", 1 );
		}
		public void SetScenarioPush(int inValue)
		{
			// This setter does not call PlayerPrefs.Save, so the value reaches disk only when
			// Unity next saves preferences on its own.
			PlayerPrefs.SetInt("menu_notifStatus", inValue);
		} 

		void InitializeStoryTimingRate()
		{
			// Android runs the story waits at 0.8 of their nominal length; every other platform
			// runs them at full length.
			if( Util.isAndroid)
			{
				StoryTimingRate = 0.8f;
			}else{
				StoryTimingRate = 1f;
			}
		}
		// 此Coroutine 目的在於 動態準備之後的所需要手動擴充的 StoryQueue 
		public IEnumerator AddStoryQueue_AdaptivelyAddStory(int Old_CommandCount)
		{
			// Clear 沒執行過的 
			for( int index = (Story_Iterator+1); index < StoryQueue.Count; index++ )
			{
				// Rows after the current one are renamed rather than removed, so the indexes and
				// Story_Iterator stay valid. The renamed rows still go through the command loop as
				// ordinary commands under the new name. They are the same objects held in
				// Tables.Commands, so the rename shows there as well.
				StoryQueue[index].Command =  "Ignore_By_AdaptivelyAddStory";
			}
			
			// 看看從哪開始吃新的 
			for( int index = Old_CommandCount; index < Tables.Commands.Count; index ++ )
			{
				// Old_CommandCount is the length of Tables.Commands before the new rows were read;
				// only rows from that index on are appended. Example: 40 old rows, 55 now, current
				// row 12. Rows 13 to 39 are renamed, and table rows 40 to 54 are appended after
				// whatever the queue already holds.
				StoryQueue.Add( Tables.Commands[index] );
			}

			yield break;
		}

		/// <summary>
		/// Clears the story flags, sets the timing rate, and finds every scroll list's content and
		/// template by object name. It runs before Start, which relies on CharaSearchContent and
		/// MapSearchContent being set when area testing fills those lists.
		/// </summary>
		public void Awake(){
			InitializeStoryTimingRate();

			LogItems = new List<S3StoryV3LogRow>();
        	LogContent = GameObject.Find("LogContentBack").GetComponent<RectTransform>();
			SingleLogItem = GameObject.Find("SingleLogComponent");

			PresentItems = new List<S3StoryV3PresentRow>();
			PresentContent = GameObject.Find("InformationBox_PresentContent").GetComponent<RectTransform>();
			SinglePresentItem = GameObject.Find("SinglePresentComponent");

			CharaSearchItems = new List<S3StoryV3BasicRow>();
			CharaSearchContent = GameObject.Find("CharaSearchContent").GetComponent<RectTransform>();
			SingleCharaSearchItem = GameObject.Find("CharaSearchRow");
			
			MapSearchItems = new List<S3StoryV3BasicRow>();
			MapSearchContent = GameObject.Find("MapSearchContent").GetComponent<RectTransform>();
			SingleMapSearchItem = GameObject.Find("MapSearchRow");
			//
			
			FileNameItems = new List<S3StoryV3BasicRow>();
			FileNameContent = GameObject.Find("FileNameContent").GetComponent<RectTransform>();
			SingleFileNameItem = GameObject.Find("FileNameRow");
			
			// Only the file-name template is hidden here. Each other template stays active until
			// its Generate method runs and hides it at the end.
			SingleFileNameItem.SetActive( false );
			

			Flag_Story_Stop = 0;		// OR 運算 只要有一個不是 0 就是需要暫停Stack的處理
			Flag_Story_Busy = 0;		// Flag 2-1 If Busy 則暫停下一個 Command 執行 等候Busy狀態結束 
			Flag_Waiting_User_Clicking_Message_Table = 0;		// Flag 2-2 等待User按鈕觸發
			Flag_Waiting_User_Make_Decision = 0;		// Flag 2-3 等待User三選一
			Flag_User_Click_Message_Table = 0;
			Flag_Waiting_User_Click_ChapterTitle = 0;		// Flag 2-5 等待User 按下 章節標題確認
			Flag_Scene_Lock = 0;
			Flag_is_menu_opened = 0;
			Flag_is_button_lock = 0;
			CharaMaxSiblingIndex = 100;
			CurretSelectionFlag = null;
			if(Util.isDebug){
				Debug.Log("<color=yellow>System Memory is " + SystemInfo.systemMemorySize + "</color>");
			}
			// systemMemorySize is reported in megabytes, so a device under 1600 MB gets
			// Flag_Low_Quality = 1.
			if(SystemInfo.systemMemorySize < 1600)
			{
				Flag_Low_Quality = 1;
			}else{
				Flag_Low_Quality = 0;
			}
			if(Util.isDebug){
				Debug.Log("<color=yellow>Quality Level is " + QualitySettings.GetQualityLevel() + "</color>");
			}
			if(Util.isDebug){
				Debug.Log("<color=yellow>Quality textL is " + QualitySettings.masterTextureLimit + "</color>");
			}
		}
		/// <summary>
		/// FPS is estimated from the last frame only: a deltaTime of 0.02 s gives 1 / 0.02 = 50.
		/// </summary>
		public string CreateDebugMessage()
		{
			string tmp_message = string.Empty;
			tmp_message += "FPS:" + (1.0f / Time.deltaTime ) + ",QL=" + QualitySettings.GetQualityLevel() + ",MTL=" +  QualitySettings.masterTextureLimit;
			return tmp_message;
		}
		// Use this for initialization
		public void Start(){
			// 初始化 物件群
			Objects = new V3StoryObjects(this);
			Tables = new S3StoryV3Table(this);
			Reader = new S3StoryV3Reader(this);
			Actor = new S3StoryV3Actor(this);

			// Both queues exist before any story loads, so they are ready when the first command
			// runs.
			CharaOnQueue = new S3StoryCommandQueue(this, S3StoryCommandQueueType.CharaOn);
			HeadMarkQueue = new S3StoryCommandQueue(this, S3StoryCommandQueueType.CharaHeadEffect);

			// 初始化 Stack
			StoryQueue = new List<S3StoryV3TableDef_Commands>();
			StoryQueue.Clear();
			ExcutedCommands = new List<S3StoryV3TableDef_Commands>();
			ExcutedCommands.Clear();
			ConditionStack = new List<S3StoryV3Condition>();
			ConditionStack.Clear();

			count = 0;

			BGM = GameObject.Find("BGM");
			if(null != BGM){
				BGM.SetActive(false);
			}

			// Online scenarios load at once through LoadOnlineStory, whose StartV3Story lifts the
			// curtain after loading. Otherwise the curtain is lifted now and the test load box
			// waits for a typed file name or an area-search pick.
			if(ScenarioDataManager.Instance.GetFlag_LoadScenarioOnline()==1){
				StartCoroutine( LoadOnlineStory() );

			}else{


				LoadSceneDataManager.Instance.FadeCurtainOut();
			}
			// 初始化 讀取視窗 這部分 只會出現在 Editor 或者 測試環境中使用 
			if(TotalDataManager.Instance.Flag_TestStory_Online==0){

				Objects.TestLoadBox_Message.SetText("まずはテストフォールドの中に対応のxlsファイルを置いて下さい");
			}else{
				Objects.TestLoadBox_Message.SetText("まずはAWSの中に対応のファイルを置いて下さい");
			}
			// With Flag_TestStory_OnlineArea at 1, the typed-name box is hidden and the character
			// and map search lists are filled instead. Otherwise the area test box is hidden.
			if( TotalDataManager.Instance.Flag_TestStory_OnlineArea == 1 ){	// 能夠讀檔的場合 不需要讀檔介面 直接表搜尋檔 
				Objects.TestLoadBox.SetActive(false);
				GenerateCharaSearchItemByTable();
				GenerateMapSearchItemByTable();
			}else{
				Objects.AreaTestBox.SetActive(false);
			}
		}
		/// <summary>
		/// Starts a flash only if four things hold: the chat box is visible, no flash is running, a
		/// message click is awaited and the story is not busy. Update calls this once every 81
		/// frames.
		/// </summary>
		public void DoChatEnterButtonFlash()
		{
			if( Objects.ChatBox.activeSelf && Flag_Doing_ChatEnterButtonFlash == 0 && Flag_Waiting_User_Clicking_Message_Table == 1 && Flag_Story_Busy == 0)
			{
				StartCoroutine( ChatEnterButtonFlash() );	
			}
		}
		//
		public IEnumerator ChatEnterButtonFlash()
		{
			// The same gate is repeated here, so starting this coroutine directly obeys the same
			// rules.
			if( !Objects.ChatBox.activeSelf || Flag_Doing_ChatEnterButtonFlash == 1 || Flag_Waiting_User_Clicking_Message_Table == 0 || Flag_Story_Busy == 1 )
			{
				yield break;
			}
			// Alternates the image from one flash to the next: ChatButtonNum 0 uses icon_1 and 1
			// uses icon_3.
			ChatButtonNum = 1 - ChatButtonNum;
			string ImageName = (ChatButtonNum==0)?"icon_1":"icon_3";
			// Every exit below clears this flag again, so the next flash can start.
			Flag_Doing_ChatEnterButtonFlash = 1;
			ButtonController button = Objects.ChatBox_EnterButton;
			button.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/"+ImageName) );
			if( Objects.ChatBox.activeSelf )
			{
				button.SetTrans( 0 );
				// Fades in to alpha 0.8 over 30 frames' worth of the current deltaTime (about 0.5
				// s at 60 fps), then back out to 0. Flag_Forcing_ChatBox_Vanish is checked after
				// each half; if it is set, the button snaps to transparent and the flash ends
				// early.
				yield return StartCoroutine(Effect_ReColor(button.img,new Color(1,1,1,0.8f),Time.deltaTime*30f));
				if( Flag_Forcing_ChatBox_Vanish == 1 )
				{
					yield return StartCoroutine(Effect_ReColor(button.img,new Color(1,1,1,0f),0f));
					Flag_Doing_ChatEnterButtonFlash = 0;
					yield break;
				}
				yield return StartCoroutine(Effect_ReColor(button.img,new Color(1,1,1,0f),Time.deltaTime*30f));
				if( Flag_Forcing_ChatBox_Vanish == 1 )
				{
					yield return StartCoroutine(Effect_ReColor(button.img,new Color(1,1,1,0f),0f));
					Flag_Doing_ChatEnterButtonFlash = 0;
					yield break;
				}
			}
			Flag_Doing_ChatEnterButtonFlash = 0;
			yield break;
		}

		// Update is called once per frame
		public void Update(){
			// Space, keypad Enter and Return act like a tap on both the message window and the
			// chapter title. Each press starts a CloseChapterTitle coroutine even when no title is
			// shown.
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) ){
				if(Util.isDebug){
					Debug.Log("USER Press Space  ");
				}
				Click_Message_Table();
				Click_ChapterTitle();
			}
			// Counts 0, 1, …, 80 and then wraps to 0, an 81-frame cycle. The flash is requested
			// when the counter reads 79.
			count = count < 80 ? count + 1 : 0;
			if(count == 79) {
				DoChatEnterButtonFlash();
			}
			// The sum covers scene lock, busy, the three user waits, menu animation, log,
			// information window, full window, options and the auto-voice wait. It leaves out
			// Flag_is_menu_opened and Flag_is_button_lock, so a menu that is open but not moving
			// does not pause the story. With every flag at 0 or 1, a value of 1 means exactly one
			// reason is holding the loop.
			Flag_Story_Stop = Flag_Scene_Lock + Flag_Story_Busy + Flag_Waiting_User_Clicking_Message_Table + Flag_Waiting_User_Make_Decision + Flag_Waiting_User_Click_ChapterTitle;
			Flag_Story_Stop = Flag_Story_Stop + Flag_Is_Menu_Moving + Flag_Is_Log_Open + Flag_Is_Skip_Window_Open + Flag_Is_Full_Window_Mode + Flag_Is_Option_Opened + Flag_Story_Auto_Mode_Wait_Vo ;
		}
		public void Click_LoadStory_Null()
		{
			// Entry for a UI button without arguments: it loads whatever name is typed into the
			// test box.
			Click_LoadStory( 0, string.Empty );
		}
		/// <summary>
		/// FromAreaTest 0 takes the name from the input box; any other value uses FileName as
		/// given. Both paths pass a null file path to StartV3Story.
		/// </summary>
		public void Click_LoadStory( int FromAreaTest = 0, string FileName = "" )
		{
			if(Util.isDebug){
				Debug.Log("Click_LoadStory:FromAreaTest=" + FromAreaTest + ", FileName=" + FileName );
			}

			// 假如得到是 0 . 代表非讀檔 則需要先輸入

			if(FromAreaTest == 0 )
			{
				InputFileName = Objects.TestLoadBox_Input.GetInput();				
			}else{
				InputFileName = FileName;

			}
			// Online tests skip the existence check and load by name with Flag_Online 1. Offline
			// tests need Reader.readpath + name + ".xls" to exist: name ch1 becomes readpath +
			// "ch1.xls". If it is missing, a message is shown and the box stays open.
			if(TotalDataManager.Instance.Flag_TestStory_Online==1){
				Objects.TestLoadBox.SetActive( false );
				StartCoroutine(StartV3Story(null, InputFileName, 1));
			}else{
				string TestFileName = Reader.readpath + InputFileName + ".xls";
				if( File.Exists(TestFileName) )
				{
					Objects.TestLoadBox.SetActive(false);
					StartCoroutine(StartV3Story(null, InputFileName, 0 ));
				}else{
					Objects.TestLoadBox_Message.SetText("<color=\"Blue\">指定したファイルが見つからない</color>");
				}
			}

		}

		/// <summary>
		/// Takes the workbook name and path from ScenarioDataManager and runs the story with
		/// Flag_Online 1. It yields until StartV3Story's command loop has ended.
		/// </summary>
		public IEnumerator LoadOnlineStory()
		{
			Objects.TestLoadBox.SetActive( false );
			string ExcelName = ScenarioDataManager.Instance.GetTargetScenarioFileName();
			string ExcelPath = ScenarioDataManager.Instance.GetTargetScenarioFilePath();
			yield return StartCoroutine(StartV3Story(ExcelPath, ExcelName, 1));
		}

		// 頂部標題關閉事件
		public void Click_ChapterTitle()
		{
			StartCoroutine(CloseChapterTitle());
		}
		/// <summary>
		/// Fades the chapter title out over 0.5 s, hides it, and then clears the title wait so the
		/// command loop can go on. Flag_Cannot_Use_Full blocks full-window mode for the whole fade.
		/// </summary>
		public IEnumerator CloseChapterTitle()
		{
			// A second call while one is running waits 1 s (scaled). It then gives up if the first
			// call has already hidden the box; if the box is still up, it runs the fade itself.
			if( Flag_Click_ChapterTitle_Busy == 1 )
			{
				// The Situation: Touch 2 times at same time , Then we should wait. till all chatTitleBox vanish 
				yield return new WaitForSeconds(StoryTimingRate * 1.0f); // 這一句只是為了避免雙觸發以後 有一個過早地將flag改到0 先這樣做一層糊 以後如果可以根據Touch-Down,Touch-UP 時序做保障 一次一更替是更好
				if( Objects.ChatTitleBox.activeSelf == false )
				{
					yield break;
				}
			}
			Flag_Click_ChapterTitle_Busy = 1;
			Flag_Cannot_Use_Full = 1;

			if( Objects.ChatTitleBox.activeSelf == true )
			{
				float TimeFadeOut = 0.5f;
				// Only the title image and its two texts are faded. The box and the enter button
				// are hidden without a fade once the wait ends.
				if( Objects.ChatTitleBox_ChapterTitle.gameObject.activeSelf == true )
				{
					StartCoroutine(Objects.ChatTitleBox_ChapterTitleInfo.FadeOut(TimeFadeOut));
					StartCoroutine(Objects.ChatTitleBox_ChapterTitleText.FadeOut(TimeFadeOut));
					StartCoroutine(FadeOut(Objects.ChatTitleBox_ChapterTitle.img, TimeFadeOut));
				}
				yield return new WaitForSeconds(StoryTimingRate * TimeFadeOut);

				Objects.ChatTitleBox_ChapterTitleInfo.gameObject.SetActive(false);
				Objects.ChatTitleBox_ChapterTitleText.gameObject.SetActive(false);
				Objects.ChatTitleBox_ChapterTitle.gameObject.SetActive(false);
				Objects.GlobalTitleEnterButton.gameObject.SetActive(false);
				Objects.ChatTitleBox.SetActive(false);
			}

			// These flags are cleared whether or not the box was visible, so any call releases
			// Flag_Waiting_User_Click_ChapterTitle.
			Flag_Cannot_Use_Full = 0;
			Flag_Waiting_User_Click_ChapterTitle = 0;
			Flag_Click_ChapterTitle_Busy = 0;
			yield break;
		}

		//==================================
		// 重大動作前處理 與 資源讀取後轉換 
		// 
		[HideInInspector]
		public int GetDVDChatCountFromCurrent()
		{
			// Counts Chat rows whose fifth argument is DVD after the current row. It stops at the
			// first TotalEffect LongEffect row or end-of-file marker, in either spelling. Example:
			// after the current row come Chat(DVD), Chat, Chat(DVD), TotalEffect LongEffect,
			// Chat(DVD); the result is 2. Matching is case-sensitive, and the current row is never
			// counted.
			int Target_Story_Iterator = Story_Iterator;
			int DVDCount = 0;
			for( int TraceIndex = Target_Story_Iterator + 1; TraceIndex < StoryQueue.Count; TraceIndex++ )
			{
				if( !string.IsNullOrEmpty(StoryQueue[TraceIndex].Command) && String.Compare(StoryQueue[TraceIndex].Command , "TotalEffect" ) == 0 && !string.IsNullOrEmpty(StoryQueue[TraceIndex].Arg[0]) && String.Compare(StoryQueue[TraceIndex].Arg[0] , "LongEffect" ) == 0 )
				{
					break;
				}
				if( !string.IsNullOrEmpty(StoryQueue[TraceIndex].Command) && String.Compare(StoryQueue[TraceIndex].Command , "END_OF_FILE" ) == 0 )
				{
					break;
				}
				if( !string.IsNullOrEmpty(StoryQueue[TraceIndex].Command) && String.Compare(StoryQueue[TraceIndex].Command , "End_Of_File" ) == 0 )
				{
					break;
				}
				if( !string.IsNullOrEmpty(StoryQueue[TraceIndex].Command) && String.Compare(StoryQueue[TraceIndex].Command , "Chat" ) == 0 && !string.IsNullOrEmpty(StoryQueue[TraceIndex].Arg[4]) && String.Compare(StoryQueue[TraceIndex].Arg[4] , "DVD" ) == 0 )
				{
					DVDCount = DVDCount + 1;
				}
				
			}
			return DVDCount;
		}
		/// <summary>
		/// Loads a story workbook and runs it: reads the tables, preloads assets, copies
		/// Tables.Commands into StoryQueue, then walks the queue, yielding on each command's
		/// Actor.Act. The walk stops at the end of the queue, at an EndScenario row, or at a
		/// Condition row with an empty or unknown flag name. EndScenarioProcess is started in every
		/// one of these cases.
		/// </summary>
		public IEnumerator StartV3Story(string StoryFilePath, string StoryFileName, int Flag_Online )
		{
			// 如果進來時有BGM 先停掉 因為會冒出 bgm notFind 的 Exception  然後任何進來這邊的 都要
			if(null != GameObject.Find("AudioManager")){
				AudioSource bgmSource = GameObject.Find("AudioManager").GetComponent<AudioSource>();
				if(null != bgmSource){
					bgmSource.Stop();
				}
			}



			yield return StartCoroutine(Reader.ReadStoryFromExcelV2_Total( StoryFilePath, StoryFileName, Flag_Online ));

			if( Util.isDebug)
			{
				Debug.Log("<color=\"yellow\">StartV3Story: ReadStoryFromExcelV2_Total End </color>");
			}

			// Preloading has to come after the reader, because PreLoadByNameList reads the Sounds,
			// Textures and Characters tables that the reader fills.
			yield return StartCoroutine(PreLoadByNameList());

			yield return new WaitForSeconds(StoryTimingRate * 0.01f);
			// The curtain is lifted only once reading and preloading are both finished.
			LoadSceneDataManager.Instance.FadeCurtainOut();

			// The queue is rebuilt from scratch so no rows from an earlier run remain. Its rows
			// are the same objects held in Tables.Commands.
			StoryQueue.Clear();


			if(Util.isDebug){
				Debug.Log("S3 V3 Test Act Command count:" + Tables.Commands.Count);
			}

			for( int index = 0; index < Tables.Commands.Count; index ++ )
			{
				StoryQueue.Add( Tables.Commands[index] );
			}
			if(Util.isDebug){
				Debug.Log("S3 V3 Story Command Stack count:" + StoryQueue.Count);
			}
			// 先關掉 auto 
			Flag_Story_Auto_Mode = 0;
			// If the previous story ended in auto mode, the menu is opened with fade time 0 and
			// Click_Menu_Auto turns auto on again, closing the menu as it does. Auto is reset to 0
			// just before, so Click_Menu_Auto takes its enabling branch.
			if(ScenarioDataManager.Instance.GetFlag_Previous_Scenario_Auto_Mode() == 1 )
			{
				yield return OpenMenuList(0);
				Click_Menu_Auto();
			}

			// All walk state is reset here, so entries from an earlier run cannot remain in
			// ConditionStack.
			Story_Iterator = 0;
			Story_NextCommand_Index = 0;
			int FlagSpecialCommand = 0;
			ConditionStack.Clear();

			while( Story_Iterator < StoryQueue.Count )
			{
				// Checked before every row. The loop yields one frame at a time until Update's
				// flag sum is zero.
				while(Flag_Story_Stop != 0)
				{
					yield return null;
				}
				// Starts at 1 so that rows with an empty Command, and Condition rows, are never
				// handed to Actor.Act. Only other non-empty commands set it to 0.
				FlagSpecialCommand = 1;
				if( !string.IsNullOrEmpty(StoryQueue[Story_Iterator].Command) )
				{
					if (String.Compare( "EndScenario", StoryQueue[Story_Iterator].Command ) == 0) {
						if(Util.isDebug){
							Debug.Log("<color=\"Blue\">$$$$$$$$$ Touch Command [EndSenario], End The Senario System $$$$$$$$$$</color>");
						}
						break;
					}else if(String.Compare( "Condition", StoryQueue[Story_Iterator].Command  ) == 0 ){
						int TargetValue;
						S3StoryV3TableDef_Flags TargetFlag;
						string TargetFlagName = null;
						S3StoryV3Condition ConditionClassItem = null;
						// Arg[0] picks the kind of Condition row (If, EndIf, Else, EndElse) and
						// Arg[1] names a flag in Tables.Flags. An If row also reads its expected
						// value from Arg[2].
						TargetFlagName = StoryQueue[Story_Iterator].Arg[1];
						// These two breaks leave the whole command loop, not a switch. An empty or
						// unknown flag name therefore ends the story at this row.
						if( string.IsNullOrEmpty( TargetFlagName )  )
						{
							if(Util.isDebug){
								Debug.Log("<color=\"Red\">Error in Condition-Prefilter: Key Null Now  </color>");
							}
							break;
							
						}
						if (!Tables.Flags.TryGetValue(TargetFlagName, out TargetFlag))
						{
							if(Util.isDebug){
								Debug.Log("<color=\"Red\">Error in Condition-Prefilter: Cannot Get FlagTableItem by Key :" + TargetFlagName + "  </color>");
							}
							break;
						}

						// A break inside this switch only leaves the switch. The Condition row is
						// then stepped over and the story goes on with the next row.
						switch(StoryQueue[Story_Iterator].Arg[0])
						{
							case "If":
								ConditionClassItem = new S3StoryV3Condition();
								// If the expected value does not parse, no stack entry is pushed
								// and the block body runs as though the condition held.
								if( !int.TryParse(StoryQueue[Story_Iterator].Arg[2], out TargetValue) )
								{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Error in Condition-If: Cannot Parse Current Value :" + StoryQueue[Story_Iterator].Arg[2] + "  </color>");
									}
									break;
								}
								ConditionClassItem.TargetFlag = TargetFlag;
								// Exact integer equality with the flag's current Value.
								if ( TargetValue == TargetFlag.Value )
								{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Condition-If: MATCH! Add Condition Stack by Key : " + TargetFlagName + " with HOLD tag </color>");
									}
									ConditionClassItem.Flag_ConditionHold = 1;
									ConditionStack.Add( ConditionClassItem );
								}else{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Condition-If: NOT MATCH! Add Condition Stack by Key : " + TargetFlagName + " with NOT HOLD tag </color>");
									}
									ConditionClassItem.Flag_ConditionHold = 0;
									ConditionStack.Add( ConditionClassItem );
									// 不執行 If{} 內部的指令 => 執行 stack.pop 並跳過所有指令直到下一個判別符號為止 
									while( Story_Iterator < StoryQueue.Count)
									{
										// The scan starts on the If row itself and moves forward
										// until it reaches the EndIf carrying the same flag name.
										// EndIf rows of other flags are passed over, so nested
										// blocks inside the skipped body are skipped whole. If no
										// matching EndIf exists, the scan reaches the end of the
										// queue and the story ends.
										if( String.Compare(StoryQueue[Story_Iterator].Command , "Condition" ) == 0 )
										{
											
											if( String.Compare(StoryQueue[Story_Iterator].Arg[0],"EndIf")==0 && String.Compare(TargetFlagName, StoryQueue[Story_Iterator].Arg[1])==0 )
											{
												// When an Else follows, the iterator is left on the
												// Else row; the loop's own increment then enters the
												// else body, and the entry, still holding 0, waits
												// for EndElse. Otherwise the entry is popped here.
												// Example: If A 2 at row 0, body at row 1, EndIf A
												// at 2, Else A at 3, body at 4, EndElse A at 5. With
												// A's Value 3, the scan stops at row 2, moves to row
												// 3, and row 4 runs next.
												if( Story_Iterator < (StoryQueue.Count-1) )
												{
													if( String.Compare(StoryQueue[Story_Iterator+1].Command , "Condition" ) == 0  && String.Compare(StoryQueue[Story_Iterator+1].Arg[0],"Else")==0 && String.Compare(TargetFlagName, StoryQueue[Story_Iterator].Arg[1])==0 )
													{
														// 如果下一個command 是同一個 Key的 Else 就繼續讀下去 
														Story_Iterator++;
													}else{
														// 如果下一個不是同 key 的else command  或者 不是 else command 
														ConditionStack.RemoveAt(ConditionStack.Count - 1);
													}
												}else{
													// 如果是最後一行 之後不會有任何東西可以繼續discard 直接pop
													ConditionStack.RemoveAt(ConditionStack.Count - 1);
												}

												break;
											}
										}	
										Story_Iterator++;
									}
								}
								break;
							case "EndIf":
								// In the normal walk an EndIf is reached only after the body of a
								// held If has run. It must match the top entry's flag name and
								// have Flag_ConditionHold 1; otherwise it is logged and ignored.
								// An EndIf on the last row pops nothing, and the walk ends right
								// after it.
								if(  ConditionStack.Count == 0 )
								{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Error in Condition-EndIf: ConditionStack Null Now  </color>");
									}
									break;
								}
								ConditionClassItem = ConditionStack[ConditionStack.Count - 1];
								if( String.Compare(TargetFlagName , ConditionClassItem.TargetFlag.FlagName ) != 0  )
								{
									// EndIf 的對象不是堆疊最後一個期待的對象 
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Error in Condition-EndIf: InnerCondition Flag Name not matach!:" + TargetFlagName + "," + ConditionClassItem.TargetFlag.FlagName + " </color>");
									}
									break;
								}
								if( ConditionClassItem.Flag_ConditionHold != 1 )
								{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Error in Condition-EndIf: InnerCondition has wrong Flag_ConditionHold:" + ConditionClassItem.Flag_ConditionHold + ", now Single EndIF only apears at the HOLD-Condition </color>");
									}
									break;
								}
								if( Story_Iterator >= StoryQueue.Count )
								{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Warning in Condition-EndIf: No Next Story Line : Stop Condition Process</color>");
									}
									break;
								}	
								// 確認是不是有 else 看下一個是 condition就是有else 
								// 否則直接 pop 
								if( Story_Iterator < (StoryQueue.Count-1) )
								{
									// A held condition skips its Else part: the scan runs to the
									// EndElse of the same flag, pops the entry there, and the loop
									// increment steps past the EndElse. In the example above with
									// A's Value 2, rows 0 and 1 run, row 2 jumps to row 5, and row
									// 6 runs next.
									if( String.Compare(StoryQueue[Story_Iterator+1].Command , "Condition" ) == 0  && String.Compare(StoryQueue[Story_Iterator+1].Arg[0],"Else")==0 && ConditionClassItem.Flag_ConditionHold == 1 )
									{
										if(Util.isDebug){
											Debug.Log("Next is [Else] and The condition is hold => Jump the whole ELSE part until EndELSE");
										}
										// Hold = 1 就要 跳過 else 
										while( Story_Iterator < StoryQueue.Count )
										{
											if(Util.isDebug){
												Debug.Log("now EndIf skipping: " + StoryQueue[Story_Iterator].GetTotalCommand() );
											}
											if( String.Compare(StoryQueue[Story_Iterator].Command , "Condition" ) == 0 )
											{
												
												if( String.Compare(StoryQueue[Story_Iterator].Arg[0],"EndElse")==0 && String.Compare(TargetFlagName, StoryQueue[Story_Iterator].Arg[1])==0 )
												{
													ConditionStack.RemoveAt(ConditionStack.Count - 1);
													break;
												}
											}	
											Story_Iterator++;
										}
									}else{
										if(Util.isDebug){
											Debug.Log("Next is not [Else] and The condition is hold");
										}
										ConditionStack.RemoveAt(ConditionStack.Count - 1);
									}
								}
								break;
							// An Else reached directly is one that did not sit right after its
							// EndIf. It is logged and skipped, and the rows after it run.
							case "Else":
								if(Util.isDebug){
									Debug.Log("<color=\"Red\">Error in Condition-Else: Should Not have [Else] not right behind [EndIf]</color>");
								}
								break;
							case "EndElse":
								// EndElse closes a block whose If did not hold. The top entry must
								// match the flag name and hold 0 before it is popped.
								if(  ConditionStack.Count == 0 )
								{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Error in Condition-EndElse: ConditionStack Null Now  </color>");
									}
									break;
								}
								ConditionClassItem = ConditionStack[ConditionStack.Count - 1];
								if( String.Compare(TargetFlagName , ConditionClassItem.TargetFlag.FlagName ) != 0  )
								{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Error in Condition-EndIf: InnerCondition Flag Name not matach!:" + TargetFlagName + "," + ConditionClassItem.TargetFlag.FlagName + " </color>");
									}
									break;
								}
								if( ConditionClassItem.Flag_ConditionHold != 0 )
								{
									if(Util.isDebug){
										Debug.Log("<color=\"Red\">Error in Condition-EndElse: InnerCondition has wrong Flag_ConditionHold:" + ConditionClassItem.Flag_ConditionHold + ", now Single EndIF only apears at the HOLD-Condition </color>");
									}
									break;
								}
								ConditionStack.RemoveAt(ConditionStack.Count - 1);
								break;
							// A Condition row of an unknown kind is logged and skipped.
							default:
								if(Util.isDebug){
									Debug.Log("<color=\"Red\">Error: Not an Effective Condition-Command </color>");
								}
								break;
						}
					}else{
						FlagSpecialCommand = 0;
					}
				}

				if( FlagSpecialCommand == 0 )
				{
					// Story Excution Command Will Start Here 
					Story_NextCommand_Index = Story_Iterator + 1;
					// Neighbours are taken by raw queue index, so a Condition row next to a
					// command is passed as that command's neighbour. Indexes outside the queue
					// give null, and a previous index of 0 also gives null.
					Story_NextCommand = ( Story_NextCommand_Index > 0 && Story_NextCommand_Index < StoryQueue.Count )?StoryQueue[Story_NextCommand_Index]:null;
					Story_PreviousCommand_Index = Story_Iterator - 1;
					Story_PreviousCommand = ( Story_PreviousCommand_Index > 0 && Story_PreviousCommand_Index < StoryQueue.Count )?StoryQueue[Story_PreviousCommand_Index]:null;

					// Yielding on Actor.Act means the loop resumes only once that command has
					// finished.
					yield return Actor.Act(StoryQueue[Story_Iterator], Story_NextCommand, Story_PreviousCommand );
					  
					ExcutedCommands.Add(StoryQueue[Story_Iterator]);
				}
				
				// Runs after every row, Condition rows included. That is why the skip code above
				// leaves the iterator on the last row it consumed.
				Story_Iterator++;
			}

			// Started rather than yielded, so this coroutine ends here while the end-of-story flow
			// carries on by itself.
			StartCoroutine( EndScenarioProcess() );
			yield break;
		} 



		/// <summary>
		/// Chooses what follows the story. Offline play goes straight to the next-story check. The
		/// prologue (ScenarioID 0) shows one reward taken from scenario 1, story 1. Other stories
		/// show the reward window only when their status says a reward is due, calling the scenario
		/// start API first. All remaining cases go on to EndScenario_Next_Check.
		/// </summary>
		public IEnumerator EndScenario_Bonus_Check()
		{
			TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
			APICall Caller = TotalDataManager.Instance.CallAPI;

			if(ScenarioDataManager.Instance.GetFlag_LoadScenarioOnline() == 0){
				yield return StartCoroutine( EndScenario_Next_Check(0) );
				yield break;
			}

			// Get The Current Step
			int ScenarioID = ScenarioDataManager.Instance.GetTargetScenraioID();
			int StoryNo = ScenarioDataManager.Instance.GetTargetStoryNo();
			int StorySideFlag = ScenarioDataManager.Instance.GetTargetStorySideFlag();

			MST_Story_TableLineData StoryTableData = null;
			int PresentCount = 0;

			// 0 for Prologue SpecialCase 
			if( ScenarioID == 0)
			{
				// The prologue takes its reward from scenario 1, story 1, with the count fixed at
				// 1, and no API call is made. If that table row is missing, the scene is left
				// without a reward window.
				StoryTableData = TotalDataManager.Instance.Table_Stories.GetStoryDataByScenarioIDandStoryNo(1, 1);
				if( null == StoryTableData )
				{
					if(Util.isDebug){
						Debug.Log("<color=\"red\">EndScenario_Bonus_Check ERROR: Wrong ScenarioID/No=" + 1  + "," + 1  +" </color>");
					}
					yield return StartCoroutine( EndScenario_Leave() );
					yield break;
				}

				PresentCount = 1;
				Objects.InformationType = StoryInformationType.Reward;
				OpenInformationWindow();
				Objects.PresentBox.SetActive(true);
				if(Util.isDebug){
					Debug.Log("<color=\"red\">EndScenario_Bonus_Check SP ScenarioID/No=" + StoryTableData.GetScenarioID() + "," + StoryTableData.GetSequenceNo() + " reward=" + StoryTableData.GetReadRewardID() +" </color>");
				}
				GeneratePresentItemByTable(StoryTableData.GetReadRewardID(), PresentCount);
				// Returning here leaves the Reward window open. Its OK button continues with
				// EndScenario_Next_Check.
				yield break;
			}

			StoryTableData = TotalDataManager.Instance.Table_Stories.GetStoryDataByScenarioIDandStoryNo(ScenarioID, StoryNo);
			if( null == StoryTableData )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"red\">EndScenario_Bonus_Check ERROR: Wrong ScenarioID/No=" + ScenarioID  + "," + StoryNo  +" </color>");
				}
				yield return StartCoroutine( EndScenario_Next_Check(0) );
				yield break;
			}

			// Check Current PresentInfo
			if( 1 == StorySideFlag ){
				PresentCount = TakeData.TakeInt("PresentTableData", "SequenceNoCount", StoryTableData.GetSideReadRewardID().ToString(), null, null, null);				
			}else{
				PresentCount = TakeData.TakeInt("PresentTableData", "SequenceNoCount", StoryTableData.GetReadRewardID().ToString(), null, null, null);
			}
			// With no presents only the next-story check runs; the status checks below are
			// skipped.
			if( 0 >= PresentCount )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"red\">EndScenario_Bonus_Check ERROR: Wrong PresentGroupID=" + StoryTableData.GetReadRewardID() + " </color>");
				}
				yield return StartCoroutine( EndScenario_Next_Check( StorySideFlag ) );
				yield break;
			}




			// A main-story status of 1 or 3, or a side status of 1, leads to the reward. Any other
			// value skips the reward and goes to the next-story check.
			int StoryStatus = TakeData.TakeInt("StoryInfo", "StoryStatus", ScenarioID.ToString(), StoryNo.ToString(), null, null);
			if(Util.isDebug){
				Debug.Log("<color=\"yellow\">EndScenario_Bonus_Check: ScenarioID/No=" + ScenarioID + "/" + StoryNo + ", StoryStatus=" + StoryStatus + "</color>");
			}

			Debug.Log("<color=\"yellow\">StorySideFlag = " + StorySideFlag + " </color>");

			if( 1 == StorySideFlag )
			{
				int SideStoryStatus = TakeData.TakeInt("StoryInfo", "SideStoryStatus", ScenarioID.ToString(), StoryNo.ToString(), null, null);
				Debug.Log("<color=\"yellow\">SideStoryStatus = " + SideStoryStatus + " </color>");
				if( 1 == SideStoryStatus )
				{
					Objects.InformationType = StoryInformationType.Reward;
					// The API call finishes before the window opens. Its third argument is 1 on
					// the side-story branch and 0 on the main-story branch.
					yield return StartCoroutine( Caller.CallScenarioStartAPI(ScenarioID, StoryNo, 1 ) );
					OpenInformationWindow();
					Objects.PresentBox.SetActive(true);
					GeneratePresentItemByTable(StoryTableData.GetSideReadRewardID(), PresentCount);
				}else{
					yield return StartCoroutine( EndScenario_Next_Check( StorySideFlag ) );
				}
			}else if( (StoryStatus == 1) || (StoryStatus == 3) )
			{
				Objects.InformationType = StoryInformationType.Reward;
				yield return StartCoroutine( Caller.CallScenarioStartAPI(ScenarioID, StoryNo, 0 ) );
				OpenInformationWindow();
				Objects.PresentBox.SetActive(true);
				GeneratePresentItemByTable(StoryTableData.GetReadRewardID(), PresentCount);
			}else{
				yield return StartCoroutine( EndScenario_Next_Check( 0 ) );
			}

			// The StorySelect_tutorial stage moves from 2 or 3 up to 4 on every path that reaches
			// this line, whether or not a reward was shown.
			if(PlayerPrefs.HasKey("StorySelect_tutorial")){
				if(PlayerPrefs.GetInt("StorySelect_tutorial") == 2||PlayerPrefs.GetInt("StorySelect_tutorial") == 3){
					PlayerPrefs.SetInt("StorySelect_tutorial",4);
				}
			}

			yield break;
		}


		/// <summary>
		/// Offers the next story only for online play outside the prologue, and only when the next
		/// story number's status is 1, 2 or 3. SideFlag 1 forces the status to 0, so side stories
		/// leave the scene here. Example: ScenarioID 4 with StoryNo 2 looks up the status of story
		/// 3.
		/// </summary>
		public IEnumerator EndScenario_Next_Check( int SideFlag = 0 )
		{
 
			TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
			if(ScenarioDataManager.Instance.GetFlag_LoadScenarioOnline() == 0){
				yield return StartCoroutine( EndScenario_Leave() );
				yield break;
			}

			if(ScenarioDataManager.Instance.GetTargetScenraioID() == 0 )
			{
				yield return StartCoroutine( EndScenario_Leave() );
				yield break;
			}

			int ScenarioID = ScenarioDataManager.Instance.GetTargetScenraioID();
			int StoryNo = ScenarioDataManager.Instance.GetTargetStoryNo();	
			int NextStoryNo = StoryNo + 1;

			int NextStoryStatus = TakeData.TakeInt("StoryInfo", "StoryStatus", ScenarioID.ToString(), NextStoryNo.ToString(), null, null);
			if(Util.isDebug){
				Debug.Log("<color=\"yellow\">EndScenario_Next_Check: ScenarioID/No=" + ScenarioID + "/" + NextStoryNo + ", NextStoryStatus=" + NextStoryStatus + "</color>");
			}
			if( 1 == SideFlag ){
				NextStoryStatus = 0;
			}

			Debug.Log("<color=\"yellow\">SideFlag = " + SideFlag + "</color>");
			Debug.Log("<color=\"yellow\">NextStoryStatus = " + NextStoryStatus + "</color>");

			if( (NextStoryStatus == 1) || (NextStoryStatus == 2) || (NextStoryStatus == 3) ){
				Objects.InformationType = StoryInformationType.NextStory;
				OpenInformationWindow();
			}else{
				yield return StartCoroutine( EndScenario_Leave() );
			}

			yield break;
		}


		// 結束劇情後所需要進行的事項
		public IEnumerator EndScenario_Leave()
		{
			// SourceScene
			string SourceScene = ScenarioDataManager.Instance.SourceScene;

			// Only the first call gets through. The flag is set before any scene change starts, so
			// a second call arriving during loading returns at once.
			if( 1 == Flag_GoInto_EndScenario_Leave )
			{
				yield break;
			}
			Flag_GoInto_EndScenario_Leave = 1;


			// 關掉所有看得見的東西 
			Objects.TotalCoverImage.SetActive(true);

			// Unload the Resources in current scene
			V2ResourceManager.Instance.UnloadSceneResources();
			// The screen is covered and the scene's resources and asset bundles are unloaded
			// before any scene change begins.
			V2ResourceManager.Instance.UnloadAssetBundle();

			// Pick Up Caller
			APICall Caller = TotalDataManager.Instance.CallAPI;

			if(Util.isDebug){
				Debug.Log("<color=\"yellow\">TEst SourceScene= " + SourceScene + "</color>");
			}
			if( !string.IsNullOrEmpty(SourceScene) )
			{
				// Any source other than Title, Home or V3Story is mapped to Story. An empty source
				// stays empty and later sends the player to Title.
				if(  (String.Compare(SourceScene , "Title") != 0) && (String.Compare(SourceScene , "Home") != 0) && (String.Compare(SourceScene , "V3Story") != 0 ) )
				{
					SourceScene = "Story";
				}
			}
			// Title scene control
			if( TotalDataManager.Instance.Flag_TestStory == 1 )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"yellow\">*********** Flag_TestStory=1 BACK TO TITLE ******************</color>");
				}
				SourceScene = "Title";
				yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene(SourceScene));
				yield break;
			}
			// Like the test-story flag above, the PC debug flag returns to Title before the
			// tutorial handling below is reached.
			if( TotalDataManager.Instance.Flag_Debug_Story_Only_PC == 1 )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"yellow\">*********** Flag_Debug_Story_Only_PC=1 BACK TO TITLE ******************</color>");
				}
				SourceScene = "Title";
				yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene(SourceScene));
				yield break;
			}

			// Prologue stories advance the tutorial stage kept in the tutorial key. Story 1 at
			// stage 1 sets 2 and plays the Movie scene. Story 2 at stage 4 sets 5 and opens
			// prologue story 3. Story 3 at stage 5 sets 6, calls the start API for scenario 1,
			// story 1, and goes Home. Any other pairing falls through to the source-scene return
			// below.
			if( ScenarioDataManager.Instance.GetTargetScenraioID() == 0 )
			{
				ScenarioDataManager.Instance.ResetFlag_ReadScenario();

				int tutorialver=PlayerPrefs.GetInt("tutorial");
				switch(ScenarioDataManager.Instance.GetTargetStoryNo()){
				case 1:
					if(  tutorialver==1){
						PlayerPrefs.SetInt("tutorial",2);
						yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene("Movie"));
						yield break;
					}
					break;
				case 2:
					if( tutorialver == 4){
						PlayerPrefs.SetInt("tutorial",5);
						yield return StartCoroutine(ScenarioDataManager.Instance.GoToStorySceneByIDandNo(0, 3, TotalDataManager.Instance.Flag_No_Scenario_Sound, 0));
						yield break;
					}
					break;
				case 3:
					if( tutorialver == 5){
						PlayerPrefs.SetInt("tutorial",6);
						yield return StartCoroutine(Caller.CallScenarioStartAPI(1,1,0));
						yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene("Home"));
						yield break;
					}
					break;
				default:
					if(Util.isDebug){
						Debug.Log("<color=\"red\"> Tutorial ERROR! Wrong StoryNo:"+ScenarioDataManager.Instance.GetTargetStoryNo()+"</color>");
					}
					break;
				}
			}

			if( string.IsNullOrEmpty(SourceScene) )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"red\">Scenario END! SourceScene NULL!  Return To Title Now </color>");
				}

				SourceScene = "Title";
				yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene(SourceScene));
				yield break;
			}else{
				if(Util.isDebug){
					Debug.Log("<color=\"yellow\">Scenario END! Return To " + SourceScene + "</color>");
				}
				yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene(SourceScene));	
				yield break;
			}	

		}

		/// <summary>
		/// Entry point for the end of a story, reached from the command loop or a confirmed Skip.
		/// It re-enables the BGM object and leaves at once for either test flag or for ScenarioID
		/// -1; otherwise it runs EndScenario_Bonus_Check.
		/// </summary>
		public IEnumerator EndScenarioProcess()
		{
			if( null != BGM )
			{
				BGM.SetActive(true);
			}

			if( TotalDataManager.Instance.Flag_Debug_Story_Only_PC == 1 )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"yellow\">*********** Flag_Debug_Story_Only_PC=1 ******************</color>");
				}
				yield return StartCoroutine(EndScenario_Leave());
				yield break;
			}

			if( TotalDataManager.Instance.Flag_TestStory == 1 )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"yellow\">*********** Flag_TestStory=1 ******************</color>");
				}
				yield return StartCoroutine(EndScenario_Leave());
				yield break;
			}

			if( ScenarioDataManager.Instance.GetTargetScenraioID() == -1 )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"yellow\">*********** GetTargetScenraioID=-1 Area Talk! ******************</color>");
				}
				yield return StartCoroutine(EndScenario_Leave());
				yield break;
			}

			yield return StartCoroutine( EndScenario_Bonus_Check() );
			yield break;
		}

		public void PresentItemClear()
		{
			for (int index = 0; index < PresentItems.Count; index++)
			{
				// Destroy takes effect at the end of the frame, but the list is emptied at once,
				// so later code sees no rows while the objects still exist this frame.
				Destroy(PresentItems[index].gameObject);
			}
			PresentItems.Clear();
		}
		public void PresentItemRefresh()
		{
			for (int index = 0; index < PresentItems.Count; index++)
			{
				PresentItems[index].transform.SetSiblingIndex(index + 1);
				PresentItems[index].row_number = index;
			}
		}

		/// <summary>
		/// Rebuilds the reward list as PresentCount clones of the template, each filling itself
		/// from PresentGroupID. The template is switched on while cloning so the clones start
		/// active, and off again at the end. Rows are numbered 1 to PresentCount here, while
		/// PresentItemRefresh renumbers them from 0.
		/// </summary>
		public void GeneratePresentItemByTable(int PresentGroupID, int PresentCount)
		{
			PresentItemClear();
			SinglePresentItem.gameObject.SetActive(true);
			if(Util.isDebug){
				Debug.Log("<color=\"Blue\">*********** Current Presents Count:" + PresentCount + " *******************</color>");
			}
			for (int index = 1; index <= PresentCount; index++)
			{
				Debug.Log("create Present :" + index );

				S3StoryV3PresentRow singleRow;
				GameObject go_item = Instantiate(SinglePresentItem);
				go_item.transform.SetParent(PresentContent, false);

				singleRow = go_item.GetComponent<S3StoryV3PresentRow>();
				singleRow.ConnectObject(this);
				Debug.Log("create Present :" + index );

				// Each clone normally gets its 1-based position as the third argument. The
				// prologue passes the story number instead; EndScenario_Bonus_Check fixes its
				// count at 1.
				if(ScenarioDataManager.Instance.GetTargetScenraioID() == 0 )
				{
					if(Util.isDebug){
						Debug.Log("<color=\"white\">*********** GeneratePresentItemByTable SP prologue Case *******************</color>");
					}
					StartCoroutine(singleRow.SetUpPresentInformation(go_item, PresentGroupID,ScenarioDataManager.Instance.GetTargetStoryNo() ));
				}else{
					if(Util.isDebug){
						Debug.Log("<color=\"white\">*********** GeneratePresentItemByTable Normal Case *******************</color>");
					}
					// Each row fills itself in its own coroutine, so a row may still be loading
					// after this method returns.
					StartCoroutine(singleRow.SetUpPresentInformation(go_item, PresentGroupID,index ));
				}
				singleRow.transform.SetSiblingIndex(index + 1);

				singleRow.row_number = index;

				PresentItems.Add(singleRow);
			}

			// A verticalNormalizedPosition of 0 scrolls the list to its bottom. The other list
			// builders below do the same.
			Objects.PresentScrollObject.verticalNormalizedPosition = 0f;
			SinglePresentItem.gameObject.SetActive(false);
		}

		public void CharaSearchItemClear()
		{
			for (int index = 0; index < CharaSearchItems.Count; index++)
			{
				Destroy(CharaSearchItems[index].gameObject);
			}
			CharaSearchItems.Clear();
		}
		public void CharaSearchItemRefresh()
		{
			for (int index = 0; index < CharaSearchItems.Count; index++)
			{
				CharaSearchItems[index].transform.SetSiblingIndex(index + 1);
				CharaSearchItems[index].row_number = index;
			}
		}

		public void GenerateCharaSearchItemByTable()
		{
			CharaSearchItemClear();
			SingleCharaSearchItem.gameObject.SetActive(true);

			// The template's own row component is connected too, although the template is hidden
			// at the end and never added to the list.
			S3StoryV3BasicRow singleRow = SingleCharaSearchItem.GetComponent<S3StoryV3BasicRow>();
			singleRow.ConnectObject(this);

			// Lists character IDs 1 to 30. An ID without stable data still gets a row, marked ???
			// with an error label, so each call produces 30 rows.
			int CharaCount=30;
			if(Util.isDebug){
				Debug.Log("<color=\"Blue\">*********** Current CharaSearchs Count:" + CharaCount + " *******************</color>");
			}
			for (int index = 1; index <= CharaCount; index++)
			{
				GameObject go_item = Instantiate(SingleCharaSearchItem);
				go_item.transform.SetParent(CharaSearchContent, false);

				singleRow = go_item.GetComponent<S3StoryV3BasicRow>();
				singleRow.ConnectObject(this);

				// ValueData keeps the character ID, and TextData keeps the character's FileName or
				// ??? when none was found.
				V2Data.CharaStableData temp_Chara_Stable_Data = MemberDataManager.Instance.Get_CharaStableData_ByCharaID( index );
				singleRow.ValueData =index;
				if( null == temp_Chara_Stable_Data )
				{
					singleRow.TextData = "???";
					singleRow.ButtonText.SetText("ERROR[chara id=" + index + "]");
				}else{
					singleRow.TextData = temp_Chara_Stable_Data.FileName;
					singleRow.ButtonText.SetText(temp_Chara_Stable_Data.JPLastName + " "  + temp_Chara_Stable_Data.JPFirstName + "(" + index + ")");
				}

				singleRow.transform.SetSiblingIndex(index + 1);

				singleRow.row_number = index;
				CharaSearchItems.Add(singleRow);
			}

			Objects.CharaSearchScrollObject.verticalNormalizedPosition = 0f;
			SingleCharaSearchItem.gameObject.SetActive(false);
		}

		public void MapSearchItemClear()
		{
			for (int index = 0; index < MapSearchItems.Count; index++)
			{
				Destroy(MapSearchItems[index].gameObject);
			}
			MapSearchItems.Clear();
		}
		public void MapSearchItemRefresh()
		{
			for (int index = 0; index < MapSearchItems.Count; index++)
			{
				MapSearchItems[index].transform.SetSiblingIndex(index + 1);
				MapSearchItems[index].row_number = index;
			}
		}

		public void GenerateMapSearchItemByTable()
		{
			MapSearchItemClear();
			SingleMapSearchItem.gameObject.SetActive(true);

			S3StoryV3BasicRow singleRow = SingleMapSearchItem.GetComponent<S3StoryV3BasicRow>();
			singleRow.ConnectObject(this);

			// Nine fixed area IDs with hard-coded labels. Each row keeps its ID in ValueData and
			// shows it in brackets after the label.
			int AreaCount=9;
			if(Util.isDebug){
				Debug.Log("<color=\"Blue\">*********** Current MapSearchs Count:" + AreaCount + " *******************</color>");
			}
			for (int index = 1; index <= AreaCount; index++)
			{
				GameObject go_item = Instantiate(SingleMapSearchItem);
				go_item.transform.SetParent(MapSearchContent, false);

				singleRow = go_item.GetComponent<S3StoryV3BasicRow>();
				singleRow.ConnectObject(this);
				singleRow.ValueData =index;
				switch (index)
				{
				case 1:
					singleRow.ButtonText.SetText("宝石が丘学園(" + index + ")");
					break;
				case 2:
					singleRow.ButtonText.SetText("校舎内(" + index + ")");
					break;
				case 3:
					singleRow.ButtonText.SetText("たからハンバーガー(" + index + ")");
					break;
				case 4:
					singleRow.ButtonText.SetText("中等部(" + index + ")");
					break;
				case 5:
					singleRow.ButtonText.SetText("学生寮(" + index + ")");
					break;
				case 6:
					singleRow.ButtonText.SetText("学生寮内(" + index + ")");
					break;
				case 7:
					singleRow.ButtonText.SetText("都会(" + index + ")");
					break;
				case 8:
					singleRow.ButtonText.SetText("郊外(" + index + ")");
					break;
				case 9:
					singleRow.ButtonText.SetText("温泉(" + index + ")");
					break;
				default:
					singleRow.ButtonText.SetText("ERROR[area id=" + index + "]");
					break;
				}

				singleRow.transform.SetSiblingIndex(index + 1);

				singleRow.row_number = index;
				MapSearchItems.Add(singleRow);
			}

			Objects.MapSearchScrollObject.verticalNormalizedPosition = 0f;
			SingleMapSearchItem.gameObject.SetActive(false);
		}

		public void FileNameItemClear()
		{
			for (int index = 0; index < FileNameItems.Count; index++)
			{
				Destroy(FileNameItems[index].gameObject);
			}
			FileNameItems.Clear();
		}
		public void FileNameItemRefresh()
		{
			for (int index = 0; index < FileNameItems.Count; index++)
			{
				FileNameItems[index].transform.SetSiblingIndex(index + 1);
				FileNameItems[index].row_number = index;
			}
		}

		public void GenerateFileNameItemByTable(int TypeToSearch = 0, int ID = 0 )
		{
			// Only 1 (by area code) and 2 (by character ID) are accepted. Any other value returns
			// before the old rows are cleared, so the previous list stays on screen.
			if( (1 != TypeToSearch) && (2 != TypeToSearch) )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"red\">GenerateFileNameItemByTable Error Wrong TypeToSearch:" + TypeToSearch  + " *******************</color>");
				}
				return;
			}
			FileNameItemClear();
			SingleFileNameItem.gameObject.SetActive(true);

			S3StoryV3BasicRow singleRow = SingleFileNameItem.GetComponent<S3StoryV3BasicRow>();
			singleRow.ConnectObject(this);

			List<string> tempFileNames = null;
			if( 1 == TypeToSearch )
			{
				tempFileNames = TotalDataManager.Instance.Table_Spot_Talks.GetSpotTalkFileNamesByAreaCode(ID);
			}else{
				tempFileNames = TotalDataManager.Instance.Table_Spot_Talks.GetSpotTalkFileNamesByCharaID(ID);
			}

			// An empty result returns after the old rows were cleared, which leaves the list
			// empty.
			if( 0 >= tempFileNames.Count )
			{
				if(Util.isDebug){
					Debug.Log("<color=\"red\"> GenerateFileNameItemByTable Error FileName Not Found by Type and ID :" + TypeToSearch + "/" + ID + " *******************</color>");
				}
				return;				
			}

			if(Util.isDebug){
				Debug.Log("<color=\"Blue\">*********** Current FileNames Count:" + tempFileNames.Count + " *******************</color>");
			}
			for (int index = 0; index < tempFileNames.Count; index++)
			{
				GameObject go_item = Instantiate(SingleFileNameItem);
				go_item.transform.SetParent(FileNameContent, false);

				singleRow = go_item.GetComponent<S3StoryV3BasicRow>();
				singleRow.ConnectObject(this);

				singleRow.TextData = tempFileNames[index];
				singleRow.ButtonText.SetText(tempFileNames[index]);

				// Here row_number starts at 0, as in FileNameItemRefresh.
				singleRow.transform.SetSiblingIndex((index + 1));

				singleRow.row_number = index;
				FileNameItems.Add(singleRow);
			}

			Objects.FileNameScrollObject.verticalNormalizedPosition = 0f;
			SingleFileNameItem.gameObject.SetActive(false);
		}

		/// <summary>
		/// Preloads the sounds and images the loaded tables refer to before the story starts.
		/// Sounds load one at a time by type, then all image names go in a single PreLoadImageList
		/// call. Sound-effect and voice names are also collected into a #-separated string for
		/// AppendFileNeedToBEDeleted; background music names are not.
		/// </summary>
		public IEnumerator PreLoadByNameList()
		{
			List<string> NameList = new List<string>();

			string VOFileName = null;
			List<S3StoryV3TableDef_Sounds> TmpListMusic = new List<S3StoryV3TableDef_Sounds>();
			TmpListMusic = Tables.Sounds.Values.ToList();

			string need_to_be_deleted_sound=string.Empty;

			for (int i = 0; i < TmpListMusic.Count; i++)
			{
				switch (TmpListMusic[i].Type)
				{
					case "bgm":
					{
						// BGM names are lower-cased and get _bgm appended unless they already end
						// with it: Theme_01 becomes theme_01_bgm, while opening_bgm stays the
						// same. The last argument is 1 for BGM and 0 for every other sound.
						string Adjusted_Name = TmpListMusic[i].FileName.ToLower() ;
						if( Adjusted_Name.Length < 4 || String.Compare(Adjusted_Name.Substring(Adjusted_Name.Length - 4) , "_bgm" ) != 0 )
						{
							Adjusted_Name = Adjusted_Name + "_bgm";
						}

						yield return StartCoroutine(V2ResourceManager.Instance.PreLoadSoundWithoutObject(Adjusted_Name,1));
					}
						break;
					case "se":
					{
						string Adjusted_Name = TmpListMusic[i].FileName.ToLower() ;
						if( Adjusted_Name.Length < 3 || String.Compare(Adjusted_Name.Substring(Adjusted_Name.Length - 3) , "_se" ) != 0 )
						{
							Adjusted_Name = Adjusted_Name + "_se";
						}
						// Each name is followed by #, so two effects a_se and b_se give
						// a_se#b_se#.
						need_to_be_deleted_sound+=Adjusted_Name+"#";
						

						yield return StartCoroutine(V2ResourceManager.Instance.PreLoadSoundWithoutObject(Adjusted_Name,0));
					}
						break;
					case "vo":
					{
						// When scenario sound is switched off, voices are neither preloaded nor
						// listed for deletion.
						if( 1 == TotalDataManager.Instance.Flag_No_Scenario_Sound ){
							break;
						}
						// Only the part after the last slash is kept: chara01/Voice_003 becomes
						// voice_003. A name without a slash is just lower-cased.
						int SplitPos = TmpListMusic[i].FileName.LastIndexOf('/');

						if( 0 > SplitPos ){
							VOFileName = TmpListMusic[i].FileName.ToLower();
						}else{
							VOFileName = TmpListMusic[i].FileName.ToLower().Substring(SplitPos + 1);
						}
						need_to_be_deleted_sound+=VOFileName+"#";

						yield return StartCoroutine(V2ResourceManager.Instance.PreLoadSoundWithoutObject(VOFileName,0));
					}
						break;
					default:
						break;
				}
			}
			V2ResourceManager.Instance.AppendFileNeedToBEDeleted(need_to_be_deleted_sound);


			Dictionary<String,S3StoryV3TableDef_Textures>.ValueCollection valueColl = Tables.Textures.Values;

			foreach( S3StoryV3TableDef_Textures v in valueColl  )
			{
				// Textures of type bg are not added here; every other type, event included, is.
				if( (String.Compare(v.Type , "bg" ) != 0)  || (String.Compare(v.Type , "event" ) == 0) )
				{
					NameList.Add(v.FileName);
				}
			}

			// Preload ChatIcon 
			List<S3StoryV3TableDef_Characters> TmpListCH = new List<S3StoryV3TableDef_Characters>();
			TmpListCH = Tables.Characters.Values.ToList();
			for (int i = 0; i < TmpListCH.Count; i++)
			{
				NameList.Add(TmpListCH[i].FileName);
			}

			// These fixed image names are preloaded whatever the tables contain.
			NameList.Add( "concentrate_01");
			NameList.Add( "concentrate_02");
			NameList.Add( "concentrate_03");
			NameList.Add( "low_moya");
			NameList.Add( "low_yuge");
			NameList.Add("movie_bg2");
			
			yield return StartCoroutine(V2ResourceManager.Instance.PreLoadImageList(NameList));
			yield break;
		}

		/// <summary>
		/// Plays a logged voice again on the voice slot, using only the file name after the last
		/// slash. The volume is set to the saved voice volume with no fade before Play starts.
		/// </summary>
		public IEnumerator Play_Replay_Voice(string FileName)
		{
			string VOFileName = null;
			int SplitPos = FileName.LastIndexOf('/');

			if( 0 > SplitPos ){
				VOFileName = FileName;
			}else{
				VOFileName = FileName.Substring(SplitPos + 1);
			}
			yield return StartCoroutine(V2ResourceManager.Instance.LoadSoundToSound(VOFileName, Objects.Music_Slot_VO.source, 0));
			yield return StartCoroutine(Objects.Music_Slot_VO.ChangeVolume(0.0f,GetVolumeVO(),0))  ;
			Objects.Music_Slot_VO.source.Play();
			yield break;
		}

		public void Click_ChatBox_Replay_Button()
		{
			// Does nothing when the chat box holds no voice link.
			if( !string.IsNullOrEmpty(Objects.ChatBox_Replay_VoiceLink) ){
				StartCoroutine(Play_Replay_Voice(Objects.ChatBox_Replay_VoiceLink));
			}
		}

		

		//==================Click_Selection
		public void Click_Selection_1()
		{
			// Each of the four selection buttons starts Click_Selection with its own number, but
			// only while a choice is awaited and none is being processed.
			if( (Flag_Waiting_User_Make_Decision == 1) && (Flag_Busy_Making_Decision == 0) )
			{
				StartCoroutine(Click_Selection(1));
			}
			
		}
		public void Click_Selection_2()
		{
			if( (Flag_Waiting_User_Make_Decision == 1) && (Flag_Busy_Making_Decision == 0) )
			{
				StartCoroutine(Click_Selection(2));
			}
		}
		public void Click_Selection_3()
		{
			if( (Flag_Waiting_User_Make_Decision == 1) && (Flag_Busy_Making_Decision == 0) )
			{
				StartCoroutine(Click_Selection(3));
			}
		}
		public void Click_Selection_4()
		{
			if( (Flag_Waiting_User_Make_Decision == 1) && (Flag_Busy_Making_Decision == 0) )
			{
				StartCoroutine(Click_Selection(4));
			}
		}
		/// <summary>
		/// Handles a choice: loads and starts the tap sound, writes the chosen number (1 to 4) to
		/// CurretSelectionFlag.Value, then resets and hides the selection box. Clearing
		/// Flag_Waiting_User_Make_Decision lets the command loop continue. If CurretSelectionFlag
		/// is one of the Tables.Flags entries, a later Condition If row compares its value against
		/// this number.
		/// </summary>
		public IEnumerator Click_Selection(int Select)
		{
			// 防呆 避免連續多點  
			if( Flag_Busy_Making_Decision == 1 )
			{
				yield break;
			}
			// The busy flag stays set while the sound loads, so further taps during that time are
			// ignored.
			Flag_Busy_Making_Decision = 1;
			if( Flag_Waiting_User_Make_Decision == 1 )
			{
				yield return StartCoroutine(V2ResourceManager.Instance.LoadSoundToSound("tap_small_se",Objects.Music_Slot_SE.source,0));
				StartCoroutine(Objects.Music_Slot_SE.ChangeVolume(0.0f,GetVolumeSE(),0))  ;
				Objects.Music_Slot_SE.source.Play();
				if( null != CurretSelectionFlag )
				{
					CurretSelectionFlag.Value = Select;
				}else{
					if(Util.isDebug){
						Debug.Log("<color=\"red\">Click_Selection: Warn: CurretSelectionFlag NULL </color>");
					}
				}

				Objects.RefreshSelectionBox();
				Objects.SelectBox.SetActive(false);
				Flag_Waiting_User_Make_Decision = 0;
			}
			Flag_Busy_Making_Decision = 0;
			yield break;
		}

		/// <summary>
		/// Every tap sets Flag_User_Click_Message_Table unless buttons are locked. If a message
		/// click is awaited and the story is not busy, the wait is cleared 0.05 s (scaled) later
		/// rather than at once.
		/// </summary>
		public void Click_Message_Table()
		{
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			Flag_User_Click_Message_Table = 1;
			if( (Flag_Waiting_User_Clicking_Message_Table == 1) && (Flag_Story_Busy == 0) )
			{
				StartCoroutine(Delay_Unset_Flag_Waiting_User_Clicking_Message_Table());
			}
		}
		public IEnumerator Delay_Unset_Flag_Waiting_User_Clicking_Message_Table()
		{
			// Several taps inside the delay each start this coroutine; every one of them just sets
			// the flag to 0.
			yield return new WaitForSeconds(StoryTimingRate * 0.05f);
			Flag_Waiting_User_Clicking_Message_Table = 0;
		}

		public void Click_Menu_Menu()
		{
			// The click sound plays even when a menu animation is already running and the tap is
			// ignored.
			StartCoroutine(PlayClickSE());
			if( Flag_Is_Menu_Moving == 1 )
			{
				return;
			}
			if( Flag_is_menu_opened == 0 )
			{
				StartCoroutine(OpenMenuList());
			}
			else if( Flag_is_menu_opened == 1 )
			{
				StartCoroutine(CloseMenuList());
			}
		}

		/// <summary>
		/// While Flag_Is_Menu_Moving is 1, the command loop is paused and other open or close calls
		/// return at once. If buttons are already locked, the animation is skipped but the menu is
		/// still marked open.
		/// </summary>
		public IEnumerator OpenMenuList( float FadeTime = -1 )
		{
			if( Flag_Is_Menu_Moving == 1 )
			{
				yield break;
			}
			Flag_Is_Menu_Moving = 1;
			Debug.Log("menu open start");
			if( Flag_is_button_lock == 0 )
			{
				Flag_is_button_lock = 1;
				yield return StartCoroutine(Objects.OpenMenu( FadeTime ));
				Flag_is_button_lock = 0;
			}
			Debug.Log("menu open end");
			Flag_is_menu_opened = 1;
			Flag_Is_Menu_Moving = 0;
			yield break;
		}
		/// <summary>
		/// Mirrors OpenMenuList. With Flag_Close_Side_Menu 1 the side menu backing is also hidden,
		/// which auto and fast mode request when they start.
		/// </summary>
		public IEnumerator CloseMenuList( float FadeTime = -1, int Flag_Close_Side_Menu = 0 )
		{
			if( Flag_Is_Menu_Moving == 1 )
			{
				yield break;
			}
			Flag_Is_Menu_Moving = 1;
			Debug.Log("menu close");
			if( Flag_is_button_lock == 0 )
			{
				Flag_is_button_lock = 1;
				yield return StartCoroutine(Objects.CloseMenu( FadeTime ));
				Flag_is_button_lock = 0;
			}
			Debug.Log("menu close end");
			Flag_is_menu_opened = 0;
			Flag_Is_Menu_Moving = 0;
			if(Flag_Close_Side_Menu==1)
			{
				Objects.SideMenu_Back.SetActive( false );
			}
			yield break;
		}

		/// <summary>
		/// Shows the shared information box laid out for Objects.InformationType. Skip and
		/// NextStory use the small window (503 x 344) with both buttons; Reward uses the medium one
		/// (752 x 443) with only OK. Every known type sets Flag_Is_Skip_Window_Open, which pauses
		/// the command loop. An unknown type undoes that and returns.
		/// </summary>
		public void OpenInformationWindow()
		{
			StartCoroutine(PlayOpenSE());

			Objects.InformationBox.SetActive( true );
			Flag_Is_Skip_Window_Open = 1;
			switch( Objects.InformationType )
			{
				case StoryInformationType.Skip:
					
					Objects.InformationBox_Background.SetImage( window_S );
					Objects.InformationBox_Title.SetText("確認");
					RectTransform _tmp_rt_info = Objects.InformationBox_Text.gameObject.GetComponent<RectTransform>();
					_tmp_rt_info.sizeDelta = new Vector2 (503, 50);
					_tmp_rt_info = Objects.InformationBox_TitleBlock.GetComponent<RectTransform>();
					_tmp_rt_info.sizeDelta = new Vector2 (460, 100);
					RectTransform _tmp_rt_backgound = Objects.InformationBox_Background.gameObject.GetComponent<RectTransform>();
					_tmp_rt_backgound.sizeDelta = new Vector2 (503, 344);
					// The layout is rebuilt at once so the new size applies in this frame.
					LayoutRebuilder.ForceRebuildLayoutImmediate (_tmp_rt_backgound);
					Objects.InformationBox_Text.SetText("<size=28>このストーリーを\nスキップしてもよろしいですか？</size>");
					if( Objects.InformationBox_CancelButton.gameObject.activeSelf == false )
					{
						Objects.InformationBox_CancelButton.gameObject.SetActive(true);
					}
					if( Objects.InformationBox_EnterButton.gameObject.activeSelf == false )
					{
						Objects.InformationBox_EnterButton.gameObject.SetActive(true);
					}
					break;
				case StoryInformationType.Reward:
					
					Objects.InformationBox_Background.SetImage( window_M );
					Objects.InformationBox_Title.SetText("ストーリーボーナス");
					RectTransform _tmp_rt_info_= Objects.InformationBox_Text.gameObject.GetComponent<RectTransform>();
					_tmp_rt_info_.sizeDelta = new Vector2 (752, 50);
					_tmp_rt_info_ = Objects.InformationBox_TitleBlock.GetComponent<RectTransform>();
					_tmp_rt_info_.sizeDelta = new Vector2 (700, 100);
					RectTransform _tmp_rt_backgound_ = Objects.InformationBox_Background.gameObject.GetComponent<RectTransform>();
					_tmp_rt_backgound_.sizeDelta = new Vector2 (752, 443);
					LayoutRebuilder.ForceRebuildLayoutImmediate (_tmp_rt_backgound_);
					Objects.InformationBox_Text.SetText("<size=30>獲得しました！</size>");
					if( Objects.InformationBox_CancelButton.gameObject.activeSelf == true )
					{
						Objects.InformationBox_CancelButton.gameObject.SetActive(false);
					}
					if( Objects.InformationBox_EnterButton.gameObject.activeSelf == false )
					{
						Objects.InformationBox_EnterButton.gameObject.SetActive(true);
					}
					break;
				case StoryInformationType.NextStory:
					Objects.InformationBox_Background.SetImage( window_S );
					Objects.InformationBox_Title.SetText("確認");
					RectTransform _tmp_rt_info_next = Objects.InformationBox_Text.gameObject.GetComponent<RectTransform>();
					_tmp_rt_info_next.sizeDelta = new Vector2 (503, 50);
					_tmp_rt_info_next = Objects.InformationBox_TitleBlock.GetComponent<RectTransform>();
					_tmp_rt_info_next.sizeDelta = new Vector2 (460, 100);
					RectTransform _tmp_rt_backgound_next = Objects.InformationBox_Background.gameObject.GetComponent<RectTransform>();
					_tmp_rt_backgound_next.sizeDelta = new Vector2 (503, 344);
					LayoutRebuilder.ForceRebuildLayoutImmediate (_tmp_rt_backgound_next);
					Objects.InformationBox_Text.SetText("<size=28>次のストーリーを\n読みますか？</size>");
					if( Objects.InformationBox_CancelButton.gameObject.activeSelf == false )
					{
						Objects.InformationBox_CancelButton.gameObject.SetActive(true);
					}
					if( Objects.InformationBox_EnterButton.gameObject.activeSelf == false )
					{
						Objects.InformationBox_EnterButton.gameObject.SetActive(true);
					}
					break;
				default:
					if(Util.isDebug){
						Debug.Log("<color=\"Red\">OpenInformationWindow ERROR: Wrong Information Type </color>");
					}
					Flag_Is_Skip_Window_Open = 0;
					Objects.InformationBox.SetActive( false );
					return;
			}

			// The chat box and menu are hidden only if they are visible. The matching flags record
			// that, so CloseInformationWindow brings back just those.
			if( Objects.ChatBox.activeSelf == true )
			{
				Objects.ChatBox.SetActive(false);
				Flag_ChatBox_Closed_By_InformationBox = 1;
			}
			if( Objects.MenuBox.activeSelf == true )
			{
				Objects.MenuBox.SetActive(false);
				Flag_Menu_Closed_By_InformationBox = 1;
			}
			if(Util.isDebug){
				Debug.Log("<color=\"Green\">OpenInformationWindow succeed:" + Objects.InformationType + "</color>");
			}

		}

		/// <summary>
		/// Also clears Flag_Is_Skip_Window_Open, so the command loop resumes if nothing else holds
		/// it.
		/// </summary>
		public void CloseInformationWindow()
		{
			Flag_Is_Skip_Window_Open = 0;
			Objects.InformationBox.SetActive( false );
			if( Flag_ChatBox_Closed_By_InformationBox == 1 )
			{
				Objects.ChatBox.SetActive(true);
			}
			if( Flag_Menu_Closed_By_InformationBox == 1 )
			{
				Objects.MenuBox.SetActive(true);
			}
			Flag_ChatBox_Closed_By_InformationBox = 0;
			Flag_Menu_Closed_By_InformationBox = 0;
		}

		/// <summary>
		/// Each sound helper loads its clip into the shared sound-effect slot first, then starts
		/// the volume change without waiting for it and plays.
		/// </summary>
		public IEnumerator PlayOpenSE()
		{	
			yield return StartCoroutine(V2ResourceManager.Instance.LoadSoundToSound("menu_open_se",Objects.Music_Slot_SE.source,0));
			StartCoroutine(Objects.Music_Slot_SE.ChangeVolume(0.0f,GetVolumeSE(),0))  ;
			Objects.Music_Slot_SE.source.Play();
			yield break;
		}
		public IEnumerator PlayClickSE()
		{
			yield return StartCoroutine(V2ResourceManager.Instance.LoadSoundToSound("tap_small_se",Objects.Music_Slot_SE.source,0));
			StartCoroutine(Objects.Music_Slot_SE.ChangeVolume(0.0f,GetVolumeSE(),0))  ;
			Objects.Music_Slot_SE.source.Play();
			yield break;
		}
		public IEnumerator PlayCancelSE()
		{
			yield return StartCoroutine(V2ResourceManager.Instance.LoadSoundToSound("cancel_se",Objects.Music_Slot_SE.source,0));
			StartCoroutine(Objects.Music_Slot_SE.ChangeVolume(0.0f,GetVolumeSE(),0))  ;
			Objects.Music_Slot_SE.source.Play();
			yield break;
		}
		/// <summary>
		/// Cancel on Skip only closes the window; on NextStory it closes the window and leaves the
		/// scene. Reward has no cancel button shown, and any other type does nothing.
		/// </summary>
		public void Click_InformationBox_Cancel()
		{
			StartCoroutine(PlayCancelSE());
			switch( Objects.InformationType )
			{
				case StoryInformationType.Skip:
					CloseInformationWindow();
					break;
				case StoryInformationType.NextStory:
					CloseInformationWindow();
					StartCoroutine( EndScenario_Leave() );
					break;
				default:
					return;
			}
		}

		/// <summary>
		/// OK on Skip closes the window and starts the end-of-story flow. On NextStory it covers
		/// the screen, unloads resources and loads the next story number of the same scenario. On
		/// Reward it clears the presents and goes on to EndScenario_Next_Check with the current
		/// side flag.
		/// </summary>
		public void Click_InformationBox_OK()
		{
			StartCoroutine(PlayClickSE());
			switch( Objects.InformationType )
			{
				case StoryInformationType.Skip:
					CloseInformationWindow();
					StartCoroutine( EndScenarioProcess() );
					break;
				case StoryInformationType.NextStory:
					CloseInformationWindow();
					Objects.TotalCoverImage.SetActive(true);

					// Unload the Resources in current scene
					
					if(Util.isDebug){
						Debug.Log("<color=\"yellow\">*********** UnloadSceneResources *******************</color>");
					}
					V2ResourceManager.Instance.UnloadSceneResources();
					V2ResourceManager.Instance.UnloadAssetBundle();

					StartCoroutine(ScenarioDataManager.Instance.GoToStorySceneByIDandNo( ScenarioDataManager.Instance.GetTargetScenraioID(), (ScenarioDataManager.Instance.GetTargetStoryNo() + 1),TotalDataManager.Instance.Flag_No_Scenario_Sound, 0));

					
					break;
				case StoryInformationType.Reward:
					PresentItemClear();
					Objects.PresentBox.SetActive( false );
					CloseInformationWindow();
					Objects.InformationType = StoryInformationType.NextStory;
					int SideFlag = ScenarioDataManager.Instance.GetTargetStorySideFlag();
					StartCoroutine( EndScenario_Next_Check( SideFlag ));
					break;
				default:
					break;  
			}
		}
		//スキップボタンを押したとき
		public void Click_Menu_Skip()
		{
			StartCoroutine(PlayClickSE());
			// The click sound plays before the lock check, so it is heard even when the skip is
			// refused.
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			Flag_Is_Skip_Window_Open = 1;
			Objects.InformationType = StoryInformationType.Skip;
			OpenInformationWindow();
		}

		/// <summary>
		/// Used when auto mode starts while the story is already waiting. It polls every 0.1 s
		/// (scaled) until the voice slot stops, then releases the message wait. If a chapter title
		/// is pending, it waits one more second and closes it.
		/// </summary>
		public IEnumerator AutoPlayRemainingVoice()
		{
			if(Util.isDebug){
				Debug.Log("<color=\"yellow\"> AutoPlayRemainingVoice </color>");
			}
			// Wait For Vo End
			while( Objects.Music_Slot_VO.source.isPlaying )
			{
				yield return new WaitForSeconds( StoryTimingRate * 0.1f		);
			}
			yield return new WaitForSeconds( StoryTimingRate * 0.01f	);
			Flag_Waiting_User_Clicking_Message_Table = 0;
			
			if( Flag_Waiting_User_Click_ChapterTitle == 1	)
			{
				if(Util.isDebug){
					Debug.Log("Auto Mode Force CloseTitle");

				}
				yield return new WaitForSeconds( StoryTimingRate * 1.0f	);
				StartCoroutine(CloseChapterTitle());
			}
		}

		/// <summary>
		/// Toggles auto mode; it is refused while buttons are locked or fast mode is on. Turning it
		/// on stores the setting in ScenarioDataManager so the next StartV3Story turns auto on
		/// again. It also closes the menu with no fade and releases a wait that is already pending.
		/// </summary>
		public void Click_Menu_Auto()
		{
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			if( Flag_Story_Fast_Mode == 1 )
			{
				// 快轉中 不接受 過場auto
				return ;
			}
			if( Flag_Story_Auto_Mode == 0 )
			{
				Flag_Story_Auto_Mode = 1;
				StartCoroutine(PlayClickSE());
				// 記住觀看的劇情是否自動續播 給下1個劇情去抓
				ScenarioDataManager.Instance.SetFlag_Previous_Scenario_Auto_Mode(Flag_Story_Auto_Mode);

					
				StartCoroutine(CloseMenuList(0f, 1));
				Objects.MenuBox_Auto_Stop_Button.gameObject.SetActive( true );
				if( Objects.ChatBox.activeSelf == true )
				{
					Objects.ChatBox_Title_AutoMode.SetTrans( GetChatTransparent(), true );
				}
				if( (Flag_Waiting_User_Clicking_Message_Table == 1 ) && (Flag_Story_Busy == 0) )
				{
					if(Util.isDebug){
						Debug.Log("Click_Auto Type 1");

					}
					StartCoroutine(AutoPlayRemainingVoice());
				}
				
				// With flags at 0 or 1, Flag_Story_Stop equals 1 only when the chapter title is
				// the sole thing holding the loop.
				if( (Flag_Waiting_User_Click_ChapterTitle == 1 ) && (Flag_Story_Stop == 1) )
				{
					if(Util.isDebug){
						Debug.Log("Click_Auto Type 2");
					}
					StartCoroutine(AutoPlayRemainingVoice());
				}
			}else{
				// Turning auto off stores 0 as well, and shows the side menu backing again, which
				// enabling had hidden.
				Flag_Story_Auto_Mode = 0;
				StartCoroutine(PlayCancelSE());
				// 記住觀看的劇情是否自動續播
				ScenarioDataManager.Instance.SetFlag_Previous_Scenario_Auto_Mode(Flag_Story_Auto_Mode);

				if( Objects.ChatBox.activeSelf == true )
				{
					Objects.ChatBox_Title_AutoMode.SetInvisible( true );
				}
				Objects.MenuBox_Auto_Stop_Button.gameObject.SetActive( false );
				Objects.SideMenu_Back.SetActive( true );
			}
		}

		/// <summary>
		/// Toggles fast mode; it is refused while buttons are locked or auto mode is on. Turning it
		/// on closes a pending chapter title and clears a pending message wait, once, right away.
		/// Turning it off only restores the buttons and the side menu.
		/// </summary>
		public void Click_Menu_Fast()
		{
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			if( Flag_Story_Auto_Mode == 1 )
			{
				// 自動運行中 不接受 過場fast 
				return ;
			}
			if( Flag_Story_Fast_Mode == 0 )
			{
				Flag_Story_Fast_Mode = 1;
				StartCoroutine(PlayClickSE());
				StartCoroutine(CloseMenuList(0f, 1));
				Objects.MenuBox_Fast_Stop_Button.gameObject.SetActive( true );
				if( Objects.ChatBox.activeSelf == true )
				{
					Objects.ChatBox_Title_FastMode.SetTrans( GetChatTransparent(), true );
				}
				if( Flag_Waiting_User_Click_ChapterTitle == 1 )
				{
					StartCoroutine(CloseChapterTitle());
				}
				
				if( Flag_Waiting_User_Clicking_Message_Table == 1 )
				{
					Flag_Waiting_User_Clicking_Message_Table = 0;
				}
			}else{
				Flag_Story_Fast_Mode = 0;
				StartCoroutine(PlayCancelSE());
				if( Objects.ChatBox.activeSelf == true )
				{
					Objects.ChatBox_Title_FastMode.SetInvisible( true );
				}
				Objects.MenuBox_Fast_Stop_Button.gameObject.SetActive( false );
				Objects.SideMenu_Back.SetActive( true );
			}
		}

		//ログ表示
		public void Click_Menu_Log()
		{
			// Opening the log hides the menu and sets Flag_Is_Log_Open, which pauses the story
			// until Click_Log_CloseButton clears it. The rows are rebuilt from Tables.Logs on
			// every opening.
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			if( 1 == Flag_Is_Log_Open )
			{
				return;
			}
			StartCoroutine(PlayClickSE());
			Objects.MenuBox_Button_Log.SetImage(Resources.Load<Sprite>("Scenario/3_MANU/button/log_button_"));
			StartCoroutine(CloseMenuList(0f, 0));
			Objects.MenuBox_Button_Log.SetImage(Resources.Load<Sprite>("Scenario/3_MANU/button/log_button"));
			Objects.MenuBox.SetActive(false);
			Objects.LogBox.SetActive(true);
			Flag_Is_Log_Open = 1;
			GenerateLogItemByTable();
		}
		//ログ非表示
		public void Click_Log_CloseButton()
		{
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			StartCoroutine(PlayCancelSE());
			// Rows are destroyed on close and rebuilt on the next open, so each opening shows the
			// current Tables.Logs.
			LogItemClear();
			Objects.LogBox.SetActive(false);
			Objects.MenuBox.SetActive(true);
			Flag_Is_Log_Open = 0;


Objects.MenuBox_Button_Log.SetImage(Resources.Load<Sprite>("Scenario/3_MANU/button/log_button"));
		}

		/// <summary>
		/// Full-window mode is refused while buttons are locked, while it is already on, while a
		/// chapter title is closing (Flag_Cannot_Use_Full) and during auto mode. Once on,
		/// Flag_Is_Full_Window_Mode pauses the story.
		/// </summary>
		public void Click_Menu_Full()
		{
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			if( 1 == Flag_Is_Full_Window_Mode )
			{
				return;
			}
			if( 1 == Flag_Cannot_Use_Full )
			{
				return;
			}
			if( Flag_Story_Auto_Mode == 1 )
			{
				return ;
			}

			StartCoroutine(PlayClickSE());
			Flag_Is_Full_Window_Mode = 1;
			Objects.MenuBox_Button_Full.SetImage(Resources.Load<Sprite>("Scenario/3_MANU/button/full_button_"));
			StartCoroutine(CloseMenuList(0f, 0));
			Objects.MenuBox_Button_Full.SetImage(Resources.Load<Sprite>("Scenario/3_MANU/button/full_button"));
			Objects.MenuBox.SetActive(false);

			//======================
			//隱藏的時機 
			ObjectsToHide.Clear();
			if( Objects.ChatBox.activeSelf == true )
			{
				ObjectsToHide.Add(Objects.ChatBox);
			}
			if( Objects.ChatTitleBox.activeSelf == true )
			{
				ObjectsToHide.Add(Objects.ChatTitleBox);
			}
			if( Objects.SelectBox.activeSelf == true )
			{
				ObjectsToHide.Add(Objects.SelectBox);
			}
			foreach( GameObject go in ObjectsToHide )
			{
				go.SetActive(false);
			}
			Objects.Full_Box.SetActive(true);
			//======================
		}
		/// <summary>
		/// Shows the remembered boxes again, brings back the menu and ends full-window mode, which
		/// lets the command loop continue.
		/// </summary>
		public void Click_Menu_Full_CloseButton()
		{
			Debug.Log ("full button press");
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			Debug.Log ("full button press success");
			//======================
			for(int index = 0; index < ObjectsToHide.Count; index++)
			{
				ObjectsToHide[index].SetActive(true);
			}
			ObjectsToHide.Clear();

			Objects.MenuBox.SetActive(true);
			Objects.MenuBox_Button_Full.SetImage(Resources.Load<Sprite>("Scenario/3_MANU/button/full_button"));
			Objects.Full_Box.SetActive(false);
			Flag_Is_Full_Window_Mode = 0;
			//======================
		}

		/// <summary>
		/// Loads the saved values into the setting box before showing it. Flag_Is_Option_Opened
		/// pauses the story until OK or Cancel is pressed.
		/// </summary>
		public void Click_Menu_Option()
		{
			if( 1 == Flag_is_button_lock )
			{
				return;
			}
			StartCoroutine(PlayClickSE());
			Objects.SettingBox.SetActive(true);
			Objects.SettingBox_Background.GetInitialValueFromPref();
			StartCoroutine(CloseMenuList(0f, 0));
			Objects.MenuBox.SetActive(false);
			Flag_Is_Option_Opened = 1;
		}

		public void Click_Option_Default()
		{
			StartCoroutine(PlayClickSE());
			Objects.SettingBox_Background.SetToDefaultValue();
		}
		public void Click_Option_Ok()
		{
			StartCoroutine(PlayClickSE());
			// Only OK writes the edited values back to PlayerPrefs; Default merely resets the
			// values held in the box.
			Objects.SettingBox_Background.SaveValueToPref();
			Objects.SettingBox.SetActive(false);
			Objects.MenuBox.SetActive(true);
			Flag_Is_Option_Opened = 0;
		}
		public void Click_Option_Push_Button()
		{
			// 1 - value flips 0 to 1 and 1 to 0. Nothing is saved until OK.
			StartCoroutine(PlayClickSE());
			// Toggle 取反 
			Objects.SettingBox_Background.Current_Push_Value = 1 - Objects.SettingBox_Background.Current_Push_Value;
		}
		public void Click_Option_Cancel()
		{
			StartCoroutine(PlayCancelSE());
			// 把當下操作的設定 回復到原本pref的設定
			Objects.SettingBox_Background.GetInitialValueFromPref();
			// 更新gui
			Objects.SettingBox_Background.UpdateVolumeByRuntimeValue();
			Objects.SettingBox_Background.UpdateTransByRuntimeValue();

			Objects.SettingBox.SetActive(false);
			Objects.MenuBox.SetActive(true);
			Flag_Is_Option_Opened = 0;
		}

		// When open menu, screen transparent, user can click it.
		// After click this button, close Wait_Box.
		public void Click_Wait_Box(){
			Click_Message_Table();
			Objects.Wait_Box.SetActive(false);
		}

		// ログ

		public void LogItemClear()
		{
			for (int index = 0; index < LogItems.Count; index++)
			{
				Destroy(LogItems[index].gameObject);
			}
			LogItems.Clear();
		}
		public void LogItemRefresh()
		{
			for (int index = 0; index < LogItems.Count; index++)
			{
				LogItems[index].transform.SetSiblingIndex(index + 1);
				LogItems[index].row_number = index;
			}
		}

		/// <summary>
		/// Builds one row per entry in Tables.Logs, in table order, numbered from 0. A null
		/// VoiceLink hides the replay button; an empty string leaves it shown.
		/// </summary>
		public void GenerateLogItemByTable()
		{
			LogItemClear();
			SingleLogItem.gameObject.SetActive(true);
			int index;
			S3StoryV3LogRow singleRow = SingleLogItem.GetComponent<S3StoryV3LogRow>();
			singleRow.ConnectObject(this);
			index = 0;
			if(Util.isDebug){
				Debug.Log("<color=\"Blue\">*********** Current Logs Count:" + Tables.Logs.Count + " *******************</color>");
			}
			foreach (S3StoryV3TableDef_Logs log in Tables.Logs)
			{
				GameObject go_item = Instantiate(SingleLogItem);
				go_item.transform.SetParent(LogContent, false);

				singleRow = go_item.GetComponent<S3StoryV3LogRow>();
				singleRow.ConnectObject(this);
				singleRow.Title.SetText( log.Title );
				singleRow.MainMessage.SetText( log.Message );
				singleRow.VoiceLink = log.VoiceLink;
				singleRow.TargetUnitID = log.TargetUnitID;
				singleRow.SetLogTitleColor(  );

				if (null == singleRow.VoiceLink)
				{
					singleRow.ReplayButton.gameObject.SetActive(false);
				}
				singleRow.transform.SetSiblingIndex(index + 1);

				singleRow.row_number = index;

				LogItems.Add(singleRow);

				index++;
			}
			
			Objects.LogScrollObject.verticalNormalizedPosition = 0f;
			SingleLogItem.gameObject.SetActive(false);
		}
		//========================================================================================

		public IEnumerator Effect_RePosition_SR(GameObject obj, Vector2 targetPos, float Time = 0)
		{
			// This overload activates the object first, then tweens its RectTransform's pivot, not
			// its position, linearly to targetPos. Like each tween helper below, it polls every
			// frame until DOTween's OnComplete sets end.
			if( false == obj.activeSelf )
			{
				obj.SetActive(true);
			}
			RectTransform rt = obj.GetComponent<RectTransform>();

			bool end = false;
			rt.DOPivot(targetPos, Time).SetEase(Ease.Linear).OnComplete(() => end = true);

			while (!end)
			{
				yield return null;
			}
		}
		/// <summary>
		/// The same pivot tween for a RectTransform given directly; the object's active state is
		/// left unchanged.
		/// </summary>
		public IEnumerator Effect_RePosition_SR(RectTransform rt, Vector2 targetPos, float Time = 0)
		{
			bool end = false;
			rt.DOPivot(targetPos, Time).SetEase(Ease.Linear).OnComplete(() => end = true);

			while (!end)
			{
				yield return null;
			}
		}
		/// <summary>
		/// A null image ends the coroutine at once. The whole colour is tweened, alpha included, so
		/// callers that only want a fade pass the current RGB.
		/// </summary>
		public IEnumerator Effect_ReColor(Image img, Color targetColor, float Time = 0)
		{
			if( img == null ){
				yield break;
			}
			bool end = false;
			img.DOColor(targetColor, Time).SetEase(Ease.Linear).OnComplete(() => end = true);

			while (!end)
			{
				yield return null;
			}
		}		
		/// <summary>
		/// Rotates to the given Z angle in local space; RotateMode.Fast lets DOTween take the
		/// shorter way round.
		/// </summary>
		public IEnumerator Effect_Rotate(RectTransform rt, float targetAngle, float Time = 0)
		{
			Vector3 targ_rot = new Vector3(0, 0, targetAngle);
			bool end = false;
			rt.DOLocalRotate(targ_rot, Time, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(() => end = true);

			while (!end)
			{
				yield return null;
			}
		}
		/// <summary>
		/// Tweens localScale linearly to targetSize.
		/// </summary>
		public IEnumerator Effect_ReSize(RectTransform rt, Vector2 targetSize, float Time = 0)
		{
			bool end = false;
			rt.DOScale(targetSize, Time).SetEase(Ease.Linear).OnComplete(() => end = true);

			while (!end)
			{
				yield return null;
			}
		}
		/// <summary>
		/// Keeps the current RGB and tweens only alpha, for example from 0.2 up to a target of 0.6,
		/// over fadetime.
		/// </summary>
		public IEnumerator FadeInPartly( Image img, float target, float fadetime = 1.0f)
		{
			yield return StartCoroutine(Effect_ReColor(img, new Color(img.color.r, img.color.g, img.color.b, target), fadetime));
		}
		public IEnumerator FadeOutFromCurrent( Image img, float fadetime = 1.0f)
		{
			yield return StartCoroutine(Effect_ReColor(img, new Color(img.color.r, img.color.g, img.color.b, 0.0f), fadetime));
		}
		/// <summary>
		/// Snaps alpha to 0 first, then tweens it to 1. FadeOut does the reverse, so both play the
		/// full range whatever the current alpha is.
		/// </summary>
		public IEnumerator FadeIn(Image img, float fadetime=1.0f){
			if(img){
				img.color = new Color(img.color.r, img.color.g, img.color.b, 0.0f);
			}
			yield return StartCoroutine(Effect_ReColor(img,new Color(img.color.r,img.color.g,img.color.b,1.0f),fadetime));
		}
		public IEnumerator FadeOut(Image img, float fadetime=1.0f){
			if(img){
				img.color = new Color(img.color.r, img.color.g, img.color.b, 1.0f);
			}
			yield return StartCoroutine(Effect_ReColor(img,new Color(img.color.r,img.color.g,img.color.b,0.0f),fadetime));
		}



		/// <summary>
		/// Shakes a transform along world X in steps of ShakeRange / 5, each held for ShakePeriod /
		/// 10, then puts it back where it started. Example: range 10, total 1 s, period 0.25 gives
		/// 4 iterations of offsets +2, 0, -2, 0 with 0.025 s waits, 0.4 s in all. These waits are
		/// not scaled by StoryTimingRate.
		/// </summary>
		public IEnumerator Shake_X_V2( Transform trans, float ShakeRange, float TotalShakeTime, float ShakePeriod)
		{
			float HalfPeriod = ShakePeriod / 2;
			int iteration = (int)(TotalShakeTime/ShakePeriod);
			float TmpClip = HalfPeriod / 5;
			float DistClip = ShakeRange / 5;

			float Start_X = trans.position.x;
			float Start_Y = trans.position.y;
			float Start_Z = trans.position.z;
			float Current_X = Start_X;

			for( int i = 0; i < iteration; i++ )
			{
				
				Current_X += DistClip;
				trans.position = new Vector3(Current_X,Start_Y,Start_Z);
				yield return new WaitForSeconds(TmpClip);

				Current_X -= DistClip;
				trans.position = new Vector3(Current_X,Start_Y,Start_Z);
				yield return new WaitForSeconds(TmpClip);

				Current_X -= DistClip;
				trans.position = new Vector3(Current_X,Start_Y,Start_Z);
				yield return new WaitForSeconds(TmpClip);

				Current_X += DistClip;
				trans.position = new Vector3(Current_X,Start_Y,Start_Z);
				yield return new WaitForSeconds(TmpClip);
			}

			trans.position = new Vector3(Start_X,Start_Y,Start_Z);
		}


	#endregion Detail Variable

	}
}
