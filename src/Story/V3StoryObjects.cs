/*
 * Holds references to the scene objects the story player drives, plus helpers that manage its
 * character slots, highlight colours and side menu. The constructor stores the manager and then
 * runs Link_Initial. Link_Initial looks up each object by a fixed name with GameObject.Find, wraps
 * background layers and character slots into unit objects, and sets most panels to a hidden
 * starting state. The class is not a MonoBehaviour, so every coroutine here starts its nested work
 * through master.StartCoroutine and must itself be run that way. The five character units carry
 * shared state: Flag_Used, CharaNameID and PositionID decide which slot a search, placement or
 * highlight touches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fentaNor;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Story
{
    /// <summary>
    /// A plain class with no Unity base type. Its fields are public so the manager can read and
    /// toggle these objects directly once the constructor has returned.
    /// </summary>
    public class V3StoryObjects
    {
        // 同上，为了修改方便有了这个类
        public Story.S3StoryV3Manager master;


        // 故事背景 转换到  V3StoryBackgroundUnit 同角色

        public Story.V3StoryBackgroundUnit Background_Backup;
        /// <summary>
        /// Each background layer is built in Link_Initial from a pair of named scene objects: the
        /// layer root and its image slot. Cover, CG and CGFront start inactive; Backup, Back, Mid,
        /// Front and Fade stay active.
        /// </summary>
        public Story.V3StoryBackgroundUnit Background_Back;
        public Story.V3StoryBackgroundUnit Background_Mid;
        public Story.V3StoryBackgroundUnit Background_Front;
        public Story.V3StoryBackgroundUnit Background_Fade;
        public Story.V3StoryBackgroundUnit Background_Cover;
        public Story.V3StoryBackgroundUnit Background_CG;
        public Story.V3StoryBackgroundUnit Background_CGFront;

        /// <summary>
        /// Found in Link_Initial and then hidden straight away.
        /// </summary>
        public TextController BK_Debug_Text;

        /// <summary>
        /// Bounds every slot loop in this class. Characters must hold at least this many units,
        /// because the loops index Characters[0] to Characters[CharaLimit - 1] without checking
        /// Count.
        /// </summary>
        public const int CharaLimit = 5; // 五箇所

        /// <summary>
        /// Filled in index order by Link_Initial with exactly CharaLimit units. Unit i is wired to
        /// the objects named Chara_i, Chara_Slot_i and Chara_Effect_Head_i_*, so i runs from 0 to
        /// 4.
        /// </summary>
        public List<Story.V3StoryCharacterUnit> Characters;
        /// <summary>
        /// Built with index -1 and kept outside Characters. The name and position searches,
        /// GetEmptyCharacterUnit, ResetAllCharacterUnits and all emphasis methods therefore never
        /// touch it.
        /// </summary>
        public Story.V3StoryCharacterUnit Chara_Backup;

        // 源 ChatDisplaySlot
        public GameObject ChatBox;
        /// <summary>
        /// Both chat box backgrounds are found and made visible in Link_Initial, but they only
        /// appear once ChatBox itself is activated, since ChatBox ends setup inactive.
        /// </summary>
        public ImageController ChatBox_Back;
        public ImageController ChatBox_Title_Back;

        // 源 ChatDisplaySlot_Name
        public TextController ChatBox_Title;
        // 源 ChatDisplaySlot_Message
        public TextController ChatBox_Message;
        /// <summary>
        /// The enter button, its back button and the replay button all start invisible.
        /// </summary>
        public ButtonController ChatBox_EnterButton;
        public ButtonController ChatBox_EnterButton_Back;
        public ButtonController ChatBox_ReplayButton;
        /// <summary>
        /// Cleared to null during Link_Initial, alongside hiding the replay button.
        /// </summary>
        public string ChatBox_Replay_VoiceLink;

        // 章名称系统 测试中
        public GameObject ChatTitleBox;

        /// <summary>
        /// The chapter title image, its two text lines and GlobalTitleEnterButton each have their
        /// own GameObject deactivated, in addition to ChatTitleBox.
        /// </summary>
        public ImageController ChatTitleBox_ChapterTitle;
        public TextController ChatTitleBox_ChapterTitleInfo;
        public TextController ChatTitleBox_ChapterTitleText;
        public ButtonController GlobalTitleEnterButton;
        // 上述部分为测试中

        public ImageController ChatBox_Title_AutoMode;
        /// <summary>
        /// The auto-mode and fast-mode badges start hidden via SetInvisible(true).
        /// </summary>
        public ImageController ChatBox_Title_FastMode;


        /// <summary>
        /// Root of the choice panel. Its buttons, texts and blocks are kept in the three arrays
        /// below, each sized by SelectionLimit.
        /// </summary>
        public GameObject SelectBox;
        /// <summary>
        /// Sizes all three selection arrays. Array index i maps to scene names with i + 1, so index
        /// 0 uses Select_1, Select_1_Text and Select_1_Block.
        /// </summary>
        const int SelectionLimit = 2;
        public ButtonController[] Select_Button;
        public GameObject[] Select_Block;
        public TextController[] Select_Text;

        /// <summary>
        /// The log panel root. Its content RectTransform, the single log entry template and the
        /// ScrollRect are found before the root is deactivated, because GameObject.Find skips
        /// inactive objects.
        /// </summary>
        public GameObject LogBox;
        public RectTransform LogScrollParent;
        public GameObject SingleLogComponent;
        public ScrollRect LogScrollObject;
        /// <summary>
        /// PresentBox and PresentScrollObject come from the same scene object,
        /// InformationBox_PresentScrollView. One field holds the GameObject and the other its
        /// ScrollRect.
        /// </summary>
        public GameObject PresentBox;              // 礼物清单
        public RectTransform PresentScrollParent;
        public GameObject SinglePresentComponent;
        public ScrollRect PresentScrollObject;

        /// <summary>
        /// MenuBox is found but not hidden. Only its six list buttons are made invisible, and the
        /// two stop buttons are deactivated.
        /// </summary>
        public GameObject MenuBox;
        public GameObject SideMenu_Back;

        // 源 MenuBox_Button
        public ButtonController MenuBox_Button_Skip;
        /// <summary>
        /// The six list buttons from Skip to Option are the ones OpenMenu and CloseMenu slide.
        /// MenuBack is found but not moved by them.
        /// </summary>
        public ButtonController MenuBox_Button_Auto;
        public ButtonController MenuBox_Button_Fast;
        public ButtonController MenuBox_Button_Log;
        public ButtonController MenuBox_Button_Full;
        public ButtonController MenuBox_Button_Option;
        public ButtonController MenuBox_Button_MenuBack;
        /// <summary>
        /// The auto and fast stop buttons start with their GameObjects deactivated rather than made
        /// invisible.
        /// </summary>
        public ButtonController MenuBox_Auto_Stop_Button;
        public ButtonController MenuBox_Fast_Stop_Button;


        /// <summary>
        /// The three audio slots are only looked up here. No state is set on them at startup.
        /// </summary>
        public AudioController Music_Slot_BGM;
        public AudioController Music_Slot_VO;
        public AudioController Music_Slot_SE;

        // 源 ChatDisplaySlot_TestReloadBox
        public GameObject TestLoadBox;
        /// <summary>
        /// A test loading panel. Its message text is filled with a fixed instruction string during
        /// Link_Initial, and the panel is left active.
        /// </summary>
        public InputFieldController TestLoadBox_Input;
        public TextController TestLoadBox_Message;
        public ButtonController TestLoadBox_EnterButton;

        // 背景遮罩 测试模块

        public ImageController BackgroundShader;
        /// <summary>
        /// The three background mask sub-images are made visible at startup. They show only once
        /// BackgroundShader's GameObject is activated, because it is deactivated after they are
        /// found.
        /// </summary>
        public ImageController BackgroundShader_SubImage_1;
        public ImageController BackgroundShader_SubImage_2;
        public ImageController BackgroundShader_SubImage_3;

        /// <summary>
        /// Both background weather effects start inactive.
        /// </summary>
        public GameObject BackgroundEffect_Rain_3rd;
        public GameObject BackgroundEffect_Sakura_3rd;

        // 全遮罩层 测试模块
        public ImageController GlobalShader;
        /// <summary>
        /// Deactivated on the very last line of Link_Initial. Every lookup before it can therefore
        /// still find objects that depend on it being active.
        /// </summary>
        public GameObject GlobalShader_ImageOnly;
        /// <summary>
        /// The three global mask sub-images are made visible at startup. GlobalShader itself is
        /// also left visible and active.
        /// </summary>
        public ImageController GlobalShader_SubImage_1;
        public ImageController GlobalShader_SubImage_2;
        public ImageController GlobalShader_SubImage_3;

        /// <summary>
        /// Both global weather effects start inactive.
        /// </summary>
        public GameObject GlobalEffect_Rain_3rd;
        public GameObject GlobalEffect_Sakura_3rd;

        // 聚光灯效果
        const int SpotLightLimit = 6;
        /// <summary>
        /// The spotlight container is deactivated only after all six spotlight images under the
        /// GlobalEffect_SpotLight_n names have been found.
        /// </summary>
        public GameObject GlobalEffect_Spotlight_Box;

        /// <summary>
        /// Allocated with SpotLightLimit entries, all zero. Nothing in this class writes to it.
        /// </summary>
        public float[] GlobalEffect_Spotlights_Angle;

        /// <summary>
        /// Index i holds GlobalEffect_SpotLight_{i+1}, so indices 0 to 5 map to names 1 to 6. Each
        /// is made visible while the container is still active.
        /// </summary>
        public ImageController[] GlobalEffect_Spotlights;

        // DVD 效果
        public ImageController GlobalEffect_DVD_Box;
        /// <summary>
        /// Slider found alongside the DVD box image. The box's GameObject is then deactivated.
        /// </summary>
        public UnityEngine.UI.Slider DVDBox_Slider;
        public int TotalDVDCount;
        public int CurrentDVDCount;
        // 个人情报 或者选择A团 或者选择B团 三个情报显示只会出现其一
        public StoryInformationType InformationType;
        // 全前端情报显示
        public GameObject InformationBox;
        /// <summary>
        /// The title block, texts, buttons and background are all found before InformationBox is
        /// deactivated, so none of the lookups runs against an inactive parent.
        /// </summary>
        public GameObject InformationBox_TitleBlock;
        public TextController InformationBox_Title;
        public TextController InformationBox_Text;
        public ButtonController InformationBox_EnterButton;
        public ButtonController InformationBox_CancelButton;
        public ImageController InformationBox_Background;

        /// <summary>
        /// Full_Box and Wait_Box are found and immediately deactivated.
        /// </summary>
        public GameObject Full_Box;
        // 等待画面
        public GameObject Wait_Box;
        // 设定面板
        public GameObject SettingBox;
        /// <summary>
        /// Gets the manager through ConnectObject while its SettingBox parent is still active.
        /// SettingBox is hidden right after.
        /// </summary>
        public Story.S3StoryV3SettingWindow SettingBox_Background;
        // 地帆测试用画面
        public GameObject AreaTestBox;
        /// <summary>
        /// The three search scroll views of the area test panel are only looked up. AreaTestBox is
        /// left in whatever state the scene has.
        /// </summary>
        public ScrollRect CharaSearchScrollObject;
        public ScrollRect MapSearchScrollObject;
        public ScrollRect FileNameScrollObject;



        /// <summary>
        /// Starts inactive after lookup.
        /// </summary>
        public GameObject TotalCoverImage; // 终 画面 开闭幕 电影黑条画面

        // 普通香烟消散
        public GameObject SmokeEffect;




        // 下面是这个类的构造函数 ----------------
        public V3StoryObjects(Story.S3StoryV3Manager Master)
        {
            // Must be assigned before Link_Initial, because Link_Initial passes master to every
            // character unit and to the settings window.
            master = Master;

            // Runs all scene lookups and initial hiding at construction time. The scene objects
            // must already exist and be active when the object is created, or the following
            // GetComponent calls fail on a null result from Find.
            Link_Initial();
        }

        public void RecoverObjectVisionforFull()
        {
        }

        /// <summary>
        /// Empties the two choice slots: it hides each button, clears its text and deactivates its
        /// block. SelectBox's own active state is not changed here.
        /// </summary>
        public void RefreshSelectionBox()
        {
            // GetSelectionLimit returns the same constant the arrays were sized with, so i stays
            // within Select_Button, Select_Text and Select_Block.
            for (int i = 0; i < GetSelectionLimit(); i++)
            {
                Select_Button[i].SetInvisible();
                Select_Text[i].SetText(string.Empty);
                Select_Block[i].SetActive(false);
            }
        }

        /// <summary>
        /// Exposes the private SelectionLimit constant, which is 2, to callers that lay out
        /// choices.
        /// </summary>
        public int GetSelectionLimit()
        {
            return SelectionLimit;
        }

        // cs Unity  子物体种类比较多  这个东西无法简化了
        public void Link_Initial()
        {
            //  中央隔离层
            Background_Backup = new V3StoryBackgroundUnit();
            // Same pattern for each background layer: find the root by name, take its
            // RectTransform, find the image slot's ImageController, then call Refresh on the unit.
            Background_Backup.Object_Total = GameObject.Find("Background_Backup");
            Background_Backup.Rect_Total = Background_Backup.Object_Total.GetComponent<RectTransform>();
            Background_Backup.Background_Image = GameObject.Find("Background_Slot_Backup").GetComponent<ImageController>();
            Background_Backup.Refresh();
            
            //  背景层
            Background_Back = new V3StoryBackgroundUnit();
            Background_Back.Object_Total = GameObject.Find("Background_Back");
            Background_Back.Rect_Total = Background_Back.Object_Total.GetComponent<RectTransform>();
            Background_Back.Background_Image =
            GameObject.Find("Background_Slot_Back").GetComponent<ImageController>();
            Background_Back.Refresh();

            //  远景层
            Background_Mid = new V3StoryBackgroundUnit();
            Background_Mid.Object_Total = GameObject.Find("Background_Mid");
            Background_Mid.Rect_Total = Background_Mid.Object_Total.GetComponent<RectTransform>();
            Background_Mid.Background_Image =
            GameObject.Find("Background_Slot_Mid").GetComponent<ImageController>();
            Background_Mid.Refresh();

            //  近景层
            Background_Front = new V3StoryBackgroundUnit();
            Background_Front.Object_Total = GameObject.Find("Background_Front");
            Background_Front.Rect_Total = Background_Front.Object_Total.GetComponent<RectTransform>();
            Background_Front.Background_Image =
            GameObject.Find("Background_Slot_Front").GetComponent<ImageController>();
            Background_Front.Refresh();

            //  淡入淡出层
            Background_Fade = new V3StoryBackgroundUnit();
            Background_Fade.Object_Total = GameObject.Find("Background_Fade");
            Background_Fade.Rect_Total = Background_Fade.Object_Total.GetComponent<RectTransform>();
            Background_Fade.Background_Image = GameObject.Find("Background_Slot_Fade").GetComponent<ImageController>();
            Background_Fade.Refresh();

            // 卷轴层 上下盖住
            Background_Cover = new V3StoryBackgroundUnit();
            Background_Cover.Object_Total = GameObject.Find("Background_Cover");
            Background_Cover.Rect_Total = Background_Cover.Object_Total.GetComponent<RectTransform>();
            Background_Cover.Background_Image =
            GameObject.Find("Background_Slot_Cover").GetComponent<ImageController>();
            Background_Cover.Refresh();
            // The cover layer is hidden only after Refresh has run on it.
            Background_Cover.Object_Total.SetActive(false);

            // CG层
            Background_CG = new V3StoryBackgroundUnit();
            Background_CG.Object_Total = GameObject.Find("Background_CG");
            Background_CG.Rect_Total = Background_CG.Object_Total.GetComponent<RectTransform>();
            Background_CG.Background_Image =
            GameObject.Find("Background_Slot_CG").GetComponent<ImageController>();
            Background_CG.Refresh();
            // CG is hidden only after its unit is built and refreshed.
            Background_CG.Object_Total.SetActive(false);
            
            // CG前景层
            Background_CGFront = new V3StoryBackgroundUnit();
            Background_CGFront.Object_Total = GameObject.Find("Background_CGFront");
            Background_CGFront.Rect_Total = Background_CGFront.Object_Total.GetComponent<RectTransform>();
            Background_CGFront.Background_Image =
            GameObject.Find("Background_Slot_CGFront").GetComponent<ImageController>();
            Background_CGFront.Refresh();
            // CGFront follows the same order as CG: build, refresh, then hide.
            Background_CGFront.Object_Total.SetActive(false);
            // 调试信息
            BK_Debug_Text = GameObject.Find("BK_Debug_Text").GetComponent<TextController>();
            // Hidden through the component's GameObject, so the text is off until something
            // reactivates it.
            BK_Debug_Text.gameObject.SetActive(false);

            //  角色系统
            Characters = new List<Story.V3StoryCharacterUnit>();
            // Created before the loop with index -1. It is filled in only after the five numbered
            // slots are done.
            Chara_Backup = new V3StoryCharacterUnit(master,-1);
            string objectname;
            // Builds slot units 0 to 4. Example for i = 2: Object_Total is Chara_2, the body image
            // is Chara_Slot_2, the shadow is Chara_Slot_2_Shadow, and the head effects are
            // Chara_Effect_Head_2_0, _2_0_C and _2_1.
            for (int i = 0; i < CharaLimit; i++)
            {
                Story.V3StoryCharacterUnit current =new V3StoryCharacterUnit(master,i);

                objectname = "Chara_" + i;
                current.Object_Total = GameObject.Find(objectname);
                current.Rect_Total = current.Object_Total.GetComponent<RectTransform>();                
                // Body_Mask is assigned the same scene object as Object_Total, found again by the
                // same name.
                current.Body_Mask = GameObject.Find(objectname);

                objectname = "Chara_Slot_" + i;
                current.Chara_Image_Body = GameObject.Find(objectname).GetComponent<ImageController>();
                objectname = "Chara_Slot_" + i + "_Shadow";
                current.Chara_Image_Body_Shadow = GameObject.Find(objectname).GetComponent<ImageController>();
                objectname = "Chara_Effect_Head_" + i + "_0";
                current.Chara_Image_Effect_Head_0 = GameObject.Find(objectname).GetComponent<ImageController>();
                objectname = "Chara_Effect_Head_" + i + "_0_C";
                current.Chara_Image_Effect_Head_0_C = GameObject.Find(objectname).GetComponent<ImageController>();
                objectname = "Chara_Effect_Head_" + i + "_1";
                current.Chara_Image_Effect_Head_1 = GameObject.Find(objectname).GetComponent<ImageController>();

                // Refresh runs after every image reference is set and before the unit joins the
                // list. Characters[i] therefore always holds the unit wired to index i.
                current.Refresh();
                Characters.Add(current);
            }

            string temp = "Backup";
            // The backup unit uses "Backup" in place of an index, for example
            // Chara_Slot_Backup_Shadow. It sets no Body_Mask, unlike the numbered slots.
            Chara_Backup.Object_Total = GameObject.Find("Chara_" + temp);
            Chara_Backup.Rect_Total = Chara_Backup.Object_Total.GetComponent<RectTransform>();
            Chara_Backup.Chara_Image_Body_Shadow = GameObject.Find("Chara_Slot_" + temp + "_Shadow").GetComponent<ImageController>();
            Chara_Backup.Chara_Image_Body = GameObject.Find("Chara_Slot_" + temp).GetComponent<ImageController>();
            Chara_Backup.Chara_Image_Effect_Head_0 = GameObject.Find("Chara_Effect_Head_" + temp + "_0").GetComponent<ImageController>();
            Chara_Backup.Chara_Image_Effect_Head_0_C = GameObject.Find("Chara_Effect_Head_" + temp + "_0_C").GetComponent<ImageController>();
            Chara_Backup.Chara_Image_Effect_Head_1 = GameObject.Find("Chara_Effect_Head_" + temp + "_1").GetComponent<ImageController>();
            Chara_Backup.Refresh();


            //  对话框
            ChatBox = GameObject.Find("ChatBox");
            ChatBox_Back = GameObject.Find("ChatBox_Back").GetComponent<ImageController>();
            ChatBox_Title_Back = GameObject.Find("ChatBox_Title_Back").GetComponent<ImageController>();
            ChatBox_Title = GameObject.Find("ChatBox_Title").GetComponent<TextController>();
            ChatBox_Message = GameObject.Find("ChatBox_Message").GetComponent<TextController>();
            ChatBox_EnterButton = GameObject.Find("ChatBox_EnterButton").GetComponent<ButtonController>();
            ChatBox_EnterButton_Back = GameObject.Find("ChatBox_EnterButton_Back").GetComponent<ButtonController>();
            ChatBox_ReplayButton = GameObject.Find("ChatBox_ReplayButton").GetComponent<ButtonController>();
            ChatBox_Title_AutoMode = GameObject.Find("ChatBox_Title_AutoMode").GetComponent<ImageController>();
            ChatBox_Title_FastMode = GameObject.Find("ChatBox_Title_FastMode").GetComponent<ImageController>();
            // Starts with no replay voice, matching the hidden replay button.
            ChatBox_Replay_VoiceLink = null;
            ChatBox_ReplayButton.SetInvisible();

            // The mode badges are hidden with SetInvisible(true), whereas the backgrounds below
            // use SetInvisible(false). The flag's meaning belongs to ImageController.
            ChatBox_Title_AutoMode.SetInvisible(true);
            ChatBox_Title_FastMode.SetInvisible(true);

            ChatBox_Back.SetInvisible(false);
            ChatBox_Title_Back.SetInvisible(false);
            // Title and message are emptied and hidden, so a reopened chat box does not show stale
            // text.
            ChatBox_Title.SetText("");
            ChatBox_Title.SetInvisible();
            ChatBox_Message.SetText("");
            ChatBox_Message.SetInvisible();
            ChatBox_EnterButton.SetInvisible();
            ChatBox_EnterButton_Back.SetInvisible();
            ChatBox_ReplayButton.SetInvisible();
            ChatBox.SetActive(false);


            // 章节标题
            ChatTitleBox = GameObject.Find("ChatTitleBox");
            ChatTitleBox_ChapterTitle = GameObject.Find("ChatTitleBox_ChapterTitle").GetComponent<ImageController>();
            ChatTitleBox_ChapterTitleText = GameObject.Find("ChatTitleBox_ChapterTitleText").GetComponent<TextController>();
            ChatTitleBox_ChapterTitleInfo = GameObject.Find("ChatTitleBox_ChapterTitleInfo").GetComponent<TextController>();
            // Each chapter title part is switched off at the GameObject level before the box
            // itself is hidden.
            ChatTitleBox_ChapterTitleText.gameObject.SetActive(false);
            ChatTitleBox_ChapterTitleInfo.gameObject.SetActive(false);
            ChatTitleBox_ChapterTitle.gameObject.SetActive(false);
            GlobalTitleEnterButton = GameObject.Find("GlobalTitleEnterButton").GetComponent<ButtonController>();
            GlobalTitleEnterButton.gameObject.SetActive(false);
            // Deactivated after GlobalTitleEnterButton is found, keeping every lookup in this
            // block ahead of the hide.
            ChatTitleBox.SetActive(false);
            // 以下为测试中 切换OFF 为 显示ON
            
            // 选项
            SelectBox = GameObject.Find("SelectBox");
            //---------
            Select_Block = new GameObject[SelectionLimit];
            Select_Button = new ButtonController[SelectionLimit];
            Select_Text = new TextController[SelectionLimit];
            //---------
            for (int i = 0; i < SelectionLimit; i++)
            {
                // temp is rebuilt from "Select_" + (i + 1) before the block name is made, because
                // the line before appended "_Text" to it.
                temp = "Select_" + (i + 1);
                Select_Button[i] = GameObject.Find(temp).GetComponent<ButtonController>();
                temp = temp + "_Text";
                Select_Text[i] = GameObject.Find(temp).GetComponent<TextController>();
                temp = "Select_" + (i + 1);
                temp = temp + "_Block";
                Select_Block[i] = GameObject.Find(temp);
                // Blocks start off. RefreshSelectionBox later puts them back into this state.
                Select_Block[i].SetActive(false);
            }
            // The choice panel starts hidden after all its slots are wired.
            SelectBox.SetActive(false);
            //  历史记录
            LogBox = GameObject.Find("LogBox");
            LogScrollParent = GameObject.Find("LogContentBack").GetComponent<RectTransform>();
            SingleLogComponent = GameObject.Find("SingleLogComponent");
            LogScrollObject = GameObject.Find("LogBox_ScrollView").GetComponent<ScrollRect>();
            // Hidden only after its content parent, template and scroll view are found.
            LogBox.SetActive(false);

            // 礼物清单
            PresentBox = GameObject.Find("InformationBox_PresentScrollView");
            PresentScrollParent = GameObject.Find("InformationBox_PresentContent").GetComponent<RectTransform>();
            SinglePresentComponent = GameObject.Find("SinglePresentComponent");
            PresentScrollObject = GameObject.Find("InformationBox_PresentScrollView").GetComponent<ScrollRect>();
            // Deactivates the scroll view object, the same object PresentScrollObject sits on.
            PresentBox.SetActive(false);

            //  菜单
            MenuBox = GameObject.Find("MenuBox");
            SideMenu_Back = GameObject.Find("SideMenu_Back");

            MenuBox_Button_Skip = GameObject.Find("MenuBox_Button_Skip").GetComponent<ButtonController>();
            MenuBox_Button_Auto = GameObject.Find("MenuBox_Button_Auto").GetComponent<ButtonController>();
            MenuBox_Button_Fast = GameObject.Find("MenuBox_Button_Fast").GetComponent<ButtonController>();
            MenuBox_Button_Log = GameObject.Find("MenuBox_Button_Log").GetComponent<ButtonController>();
            MenuBox_Button_Full = GameObject.Find("MenuBox_Button_Full").GetComponent<ButtonController>();
            MenuBox_Button_Option = GameObject.Find("MenuBox_Button_Option").GetComponent<ButtonController>();
            MenuBox_Button_MenuBack = GameObject.Find("MenuBox_Button_MenuBack").GetComponent<ButtonController>();

            // Only the six list buttons are hidden. OpenMenu makes them visible again before
            // sliding them.
            MenuBox_Button_Skip.SetInvisible();
            MenuBox_Button_Auto.SetInvisible();
            MenuBox_Button_Fast.SetInvisible();
            MenuBox_Button_Log.SetInvisible();
            MenuBox_Button_Full.SetInvisible();
            MenuBox_Button_Option.SetInvisible();

            MenuBox_Auto_Stop_Button = GameObject.Find("MenuBox_Auto_Stop_Button").GetComponent<ButtonController>();
            // The stop buttons are hidden by deactivating their GameObjects, not through
            // SetInvisible.
            MenuBox_Auto_Stop_Button.gameObject.SetActive(false);
            MenuBox_Fast_Stop_Button = GameObject.Find("MenuBox_Fast_Stop_Button").GetComponent<ButtonController>();
            MenuBox_Fast_Stop_Button.gameObject.SetActive(false);

            //  声音
            Music_Slot_BGM = GameObject.Find("Music_Slot_BGM").GetComponent<AudioController>();
            Music_Slot_VO = GameObject.Find("Music_Slot_VO").GetComponent<AudioController>();
            Music_Slot_SE = GameObject.Find("Music_Slot_SE").GetComponent<AudioController>();

            //  测试中用
            TestLoadBox = GameObject.Find("TestLoadBox");
            TestLoadBox_Input = GameObject.Find("TestLoadBox_Input").GetComponent<InputFieldController>();
            TestLoadBox_Message = GameObject.Find("TestLoadBox_Message").GetComponent<TextController>();
            TestLoadBox_EnterButton = GameObject.Find("TestLoadBox_EnterButton").GetComponent<ButtonController>();

            // A fixed instruction message shown in the test panel at startup.
            TestLoadBox_Message.SetText("まずはテストフォールドの中に対応のxlsファイルを置いて下さい");

            // 香烟
            SmokeEffect = GameObject.Find("SmokeEffect");
            if (SmokeEffect != null)
            {
                SmokeEffect.SetActive(false);
            }



            BackgroundShader = GameObject.Find("BackgroundShader").GetComponent<ImageController>();
            GlobalShader = GameObject.Find("GlobalShader").GetComponent<ImageController>();
            // The global mask stays active and is set through SetInvisible(false) at startup.
            GlobalShader.SetInvisible(false);

            // Kept active here so later lookups can run. It is deactivated on the final line of
            // Link_Initial.
            GlobalShader_ImageOnly = GameObject.Find("GlobalShader_ImageOnly");
            BackgroundEffect_Rain_3rd = GameObject.Find("BackgroundEffect_Rain_3rd");
            // Each weather effect is hidden immediately after it is found.
            BackgroundEffect_Rain_3rd.SetActive(false);
            BackgroundEffect_Sakura_3rd = GameObject.Find("BackgroundEffect_Sakura_3rd");
            BackgroundEffect_Sakura_3rd.SetActive(false);

            GlobalEffect_Rain_3rd = GameObject.Find("GlobalEffect_Rain_3rd");
            GlobalEffect_Rain_3rd.SetActive(false);
            GlobalEffect_Sakura_3rd = GameObject.Find("GlobalEffect_Sakura_3rd");
            GlobalEffect_Sakura_3rd.SetActive(false);

            BackgroundShader_SubImage_1 = GameObject.Find("BackgroundShader_SubImage_1").GetComponent<ImageController>();
            // Each pair finds a background sub-image and its global counterpart and makes both
            // visible. This happens before BackgroundShader is deactivated below.
            BackgroundShader_SubImage_1.SetInvisible(false);
            GlobalShader_SubImage_1 = GameObject.Find("GlobalShader_SubImage_1").GetComponent<ImageController>();
            GlobalShader_SubImage_1.SetInvisible(false);

            BackgroundShader_SubImage_2 = GameObject.Find("BackgroundShader_SubImage_2").GetComponent<ImageController>();
            BackgroundShader_SubImage_2.SetInvisible(false);
            GlobalShader_SubImage_2 = GameObject.Find("GlobalShader_SubImage_2").GetComponent<ImageController>();
            GlobalShader_SubImage_2.SetInvisible(false);

            BackgroundShader_SubImage_3 = GameObject.Find("BackgroundShader_SubImage_3").GetComponent<ImageController>();
            BackgroundShader_SubImage_3.SetInvisible(false);
            GlobalShader_SubImage_3 = GameObject.Find("GlobalShader_SubImage_3").GetComponent<ImageController>();
            GlobalShader_SubImage_3.SetInvisible(false);

            // BackgroundShader is switched off only after its three sub-images have been found and
            // set.
            BackgroundShader.gameObject.SetActive(false);


            //  聚光灯效果
            GlobalEffect_Spotlights_Angle = new float[SpotLightLimit];
            GlobalEffect_Spotlights = new ImageController[SpotLightLimit];

            for (int i = 0; i < SpotLightLimit; i++)
            {
                // Spotlight names are 1-based: i = 0 looks up GlobalEffect_SpotLight_1.
                temp = "GlobalEffect_SpotLight_" + (i + 1);
                GlobalEffect_Spotlights[i] = GameObject.Find(temp).GetComponent<ImageController>();
                GlobalEffect_Spotlights[i].SetInvisible(false);
            }

            GlobalEffect_Spotlight_Box = GameObject.Find("GlobalEffect_Spotlight_Box");
            // The container is hidden after all six spotlights are wired, so none of them is
            // visible at start.
            GlobalEffect_Spotlight_Box.SetActive(false);


            // DVD 效果
            GlobalEffect_DVD_Box = GameObject.Find("GlobalEffect_DVD_Box").GetComponent<ImageController>();
            DVDBox_Slider = GameObject.Find("DVDBox_Slider").GetComponent<UnityEngine.UI.Slider>();
            // The DVD box is switched off after its slider has been found.
            GlobalEffect_DVD_Box.gameObject.SetActive(false);

            //  情报系统由于情报类型有4种 情报数据需要用表测读取
            InformationBox = GameObject.Find("InformationBox");
            InformationBox_TitleBlock = GameObject.Find("InformationBox_TitleBlock");
            InformationBox_Title = GameObject.Find("InformationBox_Title").GetComponent<TextController>();
            InformationBox_Text = GameObject.Find("InformationBox_Text").GetComponent<TextController>();
            InformationBox_EnterButton = GameObject.Find("InformationBox_EnterButton").GetComponent<ButtonController>();
            InformationBox_CancelButton = GameObject.Find("InformationBox_CancelButton").GetComponent<ButtonController>();
            InformationBox_Background = GameObject.Find("InformationBox_Background").GetComponent<ImageController>();
            // Hidden once all seven information panel parts are linked.
            InformationBox.SetActive(false);

            Full_Box = GameObject.Find("Full_Box");
            // Full_Box starts inactive.
            Full_Box.SetActive(false);

            //  等待画面
            Wait_Box = GameObject.Find("Wait_Box");
            // The wait screen starts inactive.
            Wait_Box.SetActive(false);
            //  带前提说明的块
            SettingBox = GameObject.Find("SettingBox");
            SettingBox_Background = GameObject.Find("SettingBox_Background").GetComponent<S3StoryV3SettingWindow>();
            // The settings window is connected to the manager before its parent panel is
            // deactivated.
            SettingBox_Background.ConnectObject(master);
            SettingBox.SetActive(false);

            AreaTestBox = GameObject.Find("AreaTestBox");
            // The three search scroll views are looked up by name only.
            CharaSearchScrollObject = GameObject.Find("CharaSearchScroll").GetComponent<ScrollRect>();
            MapSearchScrollObject = GameObject.Find("MapSearchScroll").GetComponent<ScrollRect>();
            FileNameScrollObject = GameObject.Find("FileNameScroll").GetComponent<ScrollRect>();

            TotalCoverImage = GameObject.Find("TotalCoverImage");
            // The cover image starts inactive.
            TotalCoverImage.SetActive(false);


            // Deactivated last so that every earlier lookup in Link_Initial ran while it was
            // active.
            GlobalShader_ImageOnly.SetActive(false);

        }
           //----------------------------
        Color halfgrey = new Color(0.6f,0.6f,0.6f,1.0f);
        /// <summary>
        /// Returns the first slot, in index order, that is in use (Flag_Used not 0), has a
        /// non-empty CharaNameID and matches CharacterName exactly, including case. Returns null
        /// for a null or empty name or when no slot matches.
        /// </summary>
        public V3StoryCharacterUnit SearchExistingCharacterUnitByName(string CharacterName)
        {
            // Returning early on null or empty keeps an empty name from ever matching a slot.
            if ( string.IsNullOrEmpty(CharacterName) ) { return null; }

            for ( int i = 0; i < CharaLimit; i++)
            {
                // Free slots are skipped even if they still hold an old name, so a freed slot is
                // never reported as present.
                if((string.IsNullOrEmpty(Characters[i].CharaNameID) == false) && (Characters[i].Flag_Used != 0))
                {
                    if ( string.Compare(CharacterName, Characters[i].CharaNameID) == 0 )
                    {
                        return Characters[i];
                    }
                }
            }    
            return null; 
        }

        /// <summary>
        /// Calls Refresh on the five slot units only. Chara_Backup is left as it is.
        /// </summary>
        public void ResetAllCharacterUnits()
        {
            for ( int i = 0; i < CharaLimit; i++)
            {
                Characters[i].Refresh();
            }
        }

        /// <summary>
        /// Same search as by name, but on PositionID. It returns the first in-use slot standing at
        /// Position, or null when the position is free or the input is null or empty.
        /// </summary>
        public V3StoryCharacterUnit SearchExistingCharacterUnitByPosition(string Position)
        {
            if ( string.IsNullOrEmpty(Position) ) { return null; }

            for ( int i = 0; i < CharaLimit; i++)
            {
                if((string.IsNullOrEmpty(Characters[i].PositionID) == false) && (Characters[i].Flag_Used != 0))
                {
                    if ( string.Compare(Position, Characters[i].PositionID) == 0 )
                    {
                        return Characters[i];
                    }
                }
            }    
            return null; 
        }

        
        // 加载角色图片本体的函数 -------------        
        public IEnumerator ShowCharaImage(string FileName, Story.V3StoryCharacterUnit UIObject, int FlagSetVisible = 0, float VisibleTime = 0.0f, int Flag_ResetMoveFlag = 0)
        {
            // 转换为小文字            
            yield return master.StartCoroutine(
            fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.LoadImageToImage(FileName.ToLower(), UIObject.Chara_Image_Body.img, 0));
            // Only the value 1 triggers the fade to white over VisibleTime. Any other value leaves
            // the image's colour untouched after loading.
            if (FlagSetVisible == 1)
            {
                yield return master.StartCoroutine(master.Effect_ReColor(UIObject.Chara_Image_Body.img, Color.white, VisibleTime));
            }
            // The moving flag is cleared only when asked, and only after the load and any recolour
            // have finished.
            if (Flag_ResetMoveFlag == 1)
            {
                Debug.Log("<color=\"white\">" + "Flag_Is_Character_Moving -> 0" + "</color>");
                UIObject.Flag_Is_Character_Moving = 0;
            }
        }
        

        // 角色展示 ----------
        public IEnumerator ShowCharacterUnitByNameAndPosition(string CharacterName,string Position,int Direction, float MoveTime, float ColorChangeTime, int FlagContinue, int FlagMoveTimeControl)
        {
            // Places a character by table name at a table position, or moves it if it is already
            // on screen. Each rejected case logs and stops without changing any slot. FlagContinue
            // 0 waits for the final step; any other value starts the final step and returns early.
            Story.S3StoryV3TableDef_Characters TableCharacter;
            Story.S3StoryV3TableDef_Position TablePos;
            // Both lookups must succeed before anything is changed. TableCharacter supplies the
            // image file name used below.
            if ( master.Tables.Characters.TryGetValue(CharacterName, out TableCharacter) == false  )
            {
                Debug.Log("<color=\"red\">" + "ShowCharacterUnitByNameAndPosition: Error::Character Name:" + CharacterName + " Not in Chara Table" + "</color>");
                yield break;
            }
            if ( master.Tables.Positions.TryGetValue(Position, out TablePos) == false  )
            {
                Debug.Log("<color=\"red\">" + "ShowCharacterUnitByNameAndPosition: Error::Position Name:" + Position + " Not in Position Table" + "</color>");
                yield break;
            }            
            if ( (string.IsNullOrEmpty(Position) == true) || (string.IsNullOrEmpty(CharacterName) == true) )
            {
                Debug.Log("<color=\"red\">" + "ShowCharacterUnitByNameAndPosition: Error: The Position name or CharaName is null or Empty " + "</color>");
                yield break;
            }
            // Both searches only see in-use slots. Together they decide among four cases: already
            // placed, move, rejected, or new.
            Story.V3StoryCharacterUnit Unit_Name = SearchExistingCharacterUnitByName(CharacterName);
            Story.V3StoryCharacterUnit Unit_Position = SearchExistingCharacterUnitByPosition(Position);
            if ( Unit_Name != null )
            {
                if ( Unit_Position != null )
                {
                    // The name already stands at the requested position if both searches return
                    // the same slot. That case ends quietly with no work. If the slots differ, the
                    // target position belongs to someone else and the call is rejected.
                    if ( Unit_Name.UnitID != Unit_Position.UnitID )
                    {
                        Debug.Log("<color=\"red\">" + "ShowCharacterUnitByNameAndPosition: Error: The Unit is already at some position and " 
                                + " The target position is occupied " + "</color>");
                        yield break;
                    }
                    else
                    {
                        yield break;
                    }
                }
                else
                {
                    // updata chara position 
                    Unit_Name.Flag_Is_Character_Moving = 1;
                    Unit_Name.PositionID = Position;
                    Unit_Name.CharaNameID = CharacterName;
                    // FlagMoveTimeControl 0 moves with time 0 and second flag 1. Any other value
                    // moves over MoveTime with that flag 0. FlagContinue then decides only whether
                    // the caller waits.
                    if ( FlagMoveTimeControl == 0 )
                    {
                        if ( FlagContinue == 0)
                        {
                            yield return master.StartCoroutine(Unit_Name.MoveByPosition(master, 0.0f, 1, 0));                                    
                        }
                        else
                        {
                            master.StartCoroutine(Unit_Name.MoveByPosition(master, 0.0f, 1, 0));                                    
                        }
                    } else {
                        // yield 1 ,no yield 0
                        if ( FlagContinue == 0)
                        {
                            yield return master.StartCoroutine(Unit_Name.MoveByPosition(master, MoveTime, 0, 0));                                    
                        }
                        else
                        {
                            master.StartCoroutine(Unit_Name.MoveByPosition(master, MoveTime, 0, 0));                                    
                        }
                    }
                    // Ends the move case so that it never reaches the slot allocation below.
                    yield break;
                }

            }
            // new chara 
            if ( Unit_Position != null )
            {                
                Debug.Log("<color=\"red\">" + "ShowCharacterUnitByNameAndPosition: Error: The Unit is new and " 
                        + " The target position is occupied " + "</color>");
                yield break;

            }
            
            // Takes the lowest free slot. With all five in use, the call is rejected and nothing
            // changes.
            Unit_Name = GetEmptyCharacterUnit();
            if ( Unit_Name == null )
            {
                Debug.Log("<color=\"red\">" + "ShowCharacterUnitByNameAndPosition: Error: No free character slot" + "</color>");
                yield break;
            }
            // Marking the slot used and setting both IDs before any waiting means a search made
            // during the load already finds this character here.
            Unit_Name.Flag_Used = 1;
            Unit_Name.PositionID = Position;
            Unit_Name.CharaNameID = CharacterName;
            if(Util.isDebug)
                Debug.Log("<color=\"white\">Check Unit_Name PositionID:" + Unit_Name.PositionID + ";CharaNameID:" + Unit_Name.CharaNameID + " </color>");

            // 1 and 2 set a pivot before showing; their x values are 0.125 and 0.875, mirror
            // images of each other. Any other value, such as 0 or 5, takes the centre branch,
            // which keeps the current pivot.
            switch ( Direction)
            {
                case 1:
                    // position left
                    float SourceX = 0.125f;
                    float SourceY = -0.007555f;
                    Unit_Name.Rect_Total.pivot = new Vector2(SourceX,SourceY);
                    if ( FlagContinue == 0)
                    {
                        Unit_Name.Flag_Is_Character_Moving = 1;
                        // Side branches load the image, asking for the fade to white with time 0,
                        // before moving. Because 0 is passed for the reset,
                        // Flag_Is_Character_Moving stays 1 when this branch ends. With
                        // FlagContinue set, only the move runs unwaited; the image load is still
                        // waited on.
                        yield return master.StartCoroutine(ShowCharaImage(TableCharacter.FileName,Unit_Name,1, 0.0f , 0));                
                        yield return master.StartCoroutine(Unit_Name.MoveByPosition(master, MoveTime, 0, 0));                                    
                    }
                    else
                    {
                        Unit_Name.Flag_Is_Character_Moving = 1;
                        yield return master.StartCoroutine(ShowCharaImage(TableCharacter.FileName,Unit_Name,1, 0.0f , 0));                
                        master.StartCoroutine(Unit_Name.MoveByPosition(master, MoveTime, 0, 0));                                    
                    }                    
                break;
                case 2:
                    // position right
                    float SourceX1 = 0.875f;
                    float SourceY1 = -0.007555f;
                    Unit_Name.Rect_Total.pivot = new Vector2(SourceX1,SourceY1);
                    if ( FlagContinue == 0)
                    {
                        Unit_Name.Flag_Is_Character_Moving = 1;
                        yield return master.StartCoroutine(ShowCharaImage(TableCharacter.FileName,Unit_Name,1, 0.0f , 0));                
                        yield return master.StartCoroutine(Unit_Name.MoveByPosition(master, MoveTime, 0, 0));                                    
                    }
                    else
                    {
                        Unit_Name.Flag_Is_Character_Moving = 1;
                        yield return master.StartCoroutine(ShowCharaImage(TableCharacter.FileName,Unit_Name,1, 0.0f , 0));                
                        master.StartCoroutine(Unit_Name.MoveByPosition(master, MoveTime, 0, 0));                                    
                    }
                    
                break;
                case 0:
                default:
                    // center
                    if ( FlagContinue == 0)
                    {
                        // The centre branch moves first with time 0 and third flag 1, then loads
                        // the image and fades it to white over ColorChangeTime. It passes reset 1,
                        // so the moving flag drops to 0 once that fade ends.
                        Unit_Name.Flag_Is_Character_Moving = 1;
                        yield return master.StartCoroutine(Unit_Name.MoveByPosition(master, 0.0f, 0, 1));
                        yield return master.StartCoroutine(ShowCharaImage(TableCharacter.FileName,Unit_Name,1, ColorChangeTime , 1));                
                    }
                    else
                    {
                        Unit_Name.Flag_Is_Character_Moving = 1;
                        yield return master.StartCoroutine(Unit_Name.MoveByPosition(master, 0.0f, 0, 1));                    
                        // With FlagContinue set, the move is still waited on, but the image load
                        // and fade run on without the caller waiting.
                        master.StartCoroutine(ShowCharaImage(TableCharacter.FileName,Unit_Name,1, ColorChangeTime , 1));                
                    }
                    
                break;
            }
                                    
                    //    存在就移动， 新增就打开
                    // Position 要么一样，要么地方没有被占用。 出错的情况 ， 角色已经存在 ，但是重复设置 角色？ 已经存在位置D 但是重设 存在位置E， 但是E上已经有对象
        }


        // 寻找一个空闲的 角色显示栏
        public V3StoryCharacterUnit GetEmptyCharacterUnit()
        {
            for(int i=0;i<CharaLimit;i++)
            {
                if(Characters[i].Flag_Used == 0)
                {
                    return Characters[i];
                }
            }
            return null; // is_not_found;
        }


        /// <summary>
        /// Greys every in-use slot whose UnitID differs from UnitID and leaves the matching slot's
        /// colour as it is. The recolours are started without waiting, so this coroutine ends at
        /// once.
        /// </summary>
        public IEnumerator EmphaseCharacterUnitStart(int UnitID)
        {
            for(int i=0;i<CharaLimit;i++)
            {
                if(Characters[i].Flag_Used == 0) {continue;}
                if(Characters[i].UnitID!=UnitID)
                {
                    master.StartCoroutine(master.Effect_ReColor(Characters[i].Chara_Image_Body.img, halfgrey, 0.0f));
                }
            }
            yield break;
        }        
        /// <summary>
        /// Recolours every in-use slot: white if CharaNameID equals Name, halfgrey otherwise. It
        /// then waits on one extra recolour of the last white slot, or the last grey slot if no
        /// name matched. The colour in that extra step is the same one just set, so the caller can
        /// wait on it.
        /// </summary>
        public IEnumerator EmphaseCharacterUnitStartByName(string Name)
        {
            Story.V3StoryCharacterUnit Target_White = null;
            Story.V3StoryCharacterUnit Target_Gray = null;
            for(int i=0;i<CharaLimit;i++)
            {
                if(Characters[i].Flag_Used == 0) {continue;}
                if(string.Compare(Characters[i].CharaNameID , Name ) != 0 )
                {
                    Target_Gray = Characters[i];
                    master.StartCoroutine(master.Effect_ReColor(Characters[i].Chara_Image_Body.img, halfgrey, 0.0f));
                }
                else
                {
                    Target_White = Characters[i];
                    master.StartCoroutine(master.Effect_ReColor(Characters[i].Chara_Image_Body.img, Color.white, 0.0f));
                }
            }
            // With no in-use slots, both targets are null and nothing is waited on.
            if(Target_White!=null)
            {
                yield return master.StartCoroutine(master.Effect_ReColor(Target_White.Chara_Image_Body.img,Color.white,0.0f));
            }
            else if(Target_Gray!=null)
            {
                yield return master.StartCoroutine(master.Effect_ReColor(Target_Gray.Chara_Image_Body.img,halfgrey,0.0f));
            }
            yield break;
        }   


        /// <summary>
        /// Returns every in-use slot to white. Like the methods around it, it waits only on one
        /// repeat recolour of the last such slot, and it returns at once when no slot is in use.
        /// </summary>
        public IEnumerator EmphasizeCharacterUnitEnd()
        {
            Story.V3StoryCharacterUnit Target_White = null;
            for(int i=0;i<CharaLimit;i++)
            {
                if(Characters[i].Flag_Used == 0)
                {
                    continue;
                }
                Target_White = Characters[i];
                master.StartCoroutine(master.Effect_ReColor(Characters[i].Chara_Image_Body.img, Color.white, 0.0f));
            }
            if(Target_White!=null)
            {
                yield return master.StartCoroutine(master.Effect_ReColor(Target_White.Chara_Image_Body.img,Color.white,0.0f));
            }                
            yield break;
        }
        /// <summary>
        /// Greys every in-use slot with halfgrey and waits on a repeat of the last one. With no
        /// slots in use, it ends without waiting.
        /// </summary>
        public IEnumerator DeEmphasizeAllCharacter()
        {
            Story.V3StoryCharacterUnit Target_Gray = null;
            for(int i=0;i<CharaLimit;i++)
            {
                if(Characters[i].Flag_Used == 0)
                {
                    continue;
                }
                Target_Gray = Characters[i];
                master.StartCoroutine(master.Effect_ReColor(Characters[i].Chara_Image_Body.img, halfgrey, 0.0f));
            }
            if(Target_Gray!=null)
            {
                yield return master.StartCoroutine(master.Effect_ReColor(Target_Gray.Chara_Image_Body.img,halfgrey,0.0f));
            }                
            yield break;
        }
        
        /// <summary>
        /// Greys the given unit and waits for it. The unit does not have to be in use or in
        /// Characters.
        /// </summary>
        public IEnumerator DeEmphasizeOneCharacter(Story.V3StoryCharacterUnit Chara)
        {
            yield return master.StartCoroutine(master.Effect_ReColor(Chara.Chara_Image_Body.img,halfgrey,0.0f));                
            yield break;
        }
        /// <summary>
        /// Whitens only in-use slots whose name matches Name. Other slots keep their current
        /// colour, unlike EmphaseCharacterUnitStartByName, which also greys them.
        /// </summary>
        public IEnumerator LightCharacterUnitStartByName(string Name)
        {
            Story.V3StoryCharacterUnit Target_White = null;
            for(int i=0;i<CharaLimit;i++)
            {
                if(Characters[i].Flag_Used == 0) {continue;}
                if(string.Compare(Characters[i].CharaNameID , Name )==0)
                {
                    Target_White = Characters[i];
                    master.StartCoroutine(master.Effect_ReColor(Characters[i].Chara_Image_Body.img, Color.white, 0.0f));
                }
            }
            if(Target_White!=null)
            {
                yield return master.StartCoroutine(master.Effect_ReColor(Target_White.Chara_Image_Body.img,Color.white,0.0f));
            }
            yield break;
        }   
        
        /// <summary>
        /// Logs the side menu background's position values only when Util.isDebug is set; otherwise
        /// it does nothing.
        /// </summary>
        public void DebugMenu()
        {
            if(Util.isDebug)
            {
                RectTransform rect = SideMenu_Back.gameObject.GetComponent<RectTransform>();
                Debug.Log("<color=\"Red\"> Test Menu anchoredPosition:" + rect.anchoredPosition + "</color>");
                Debug.Log("<color=\"Red\"> Test Menu anchoredPosition3D:" + rect.anchoredPosition3D + "</color>");
                Debug.Log("<color=\"Red\"> Test Menu Position:" + rect.position + "</color>");
                Debug.Log("<color=\"Red\"> Test Menu Local Position:" + rect.localPosition + "</color>");
                Debug.Log("<color=\"Red\"> Test Menu rect pos:" + rect.rect.position + "</color>");
                Debug.Log("<color=\"Red\"> Test Menu rect x:" + rect.rect.x + "</color>");
                Debug.Log("<color=\"Red\"> Test Menu rect y:" + rect.rect.y + "</color>");
            }
        }
        /// <summary>
        /// Fallback used by OpenMenu and CloseMenu when they receive a negative FadeTime.
        /// </summary>
        const float DefaultMenuListFadeTime = 0.09f;

        /// <summary>
        /// Shows the six list buttons and slides them to fixed normalized positions. Each time
        /// argument is master.StoryTimingRate times FadeTime.
        /// </summary>
        public IEnumerator OpenMenu(float FadeTime = 0.09f)
        {
            // Only negative values are replaced: -1 becomes 0.09. Zero is kept and passes a time
            // of 0.
            if(FadeTime<0.0f)
            {
                FadeTime = DefaultMenuListFadeTime;
            }
            MenuBox_Button_Skip.SetVisible();
            MenuBox_Button_Auto.SetVisible();
            MenuBox_Button_Fast.SetVisible();
            MenuBox_Button_Log.SetVisible();
            MenuBox_Button_Full.SetVisible();
            MenuBox_Button_Option.SetVisible();

            // Target y values fall by 0.135 from button to button: Skip 0.705, Auto 0.57, Fast
            // 0.435, Log 0.30, Full 0.165, Option 0.03. All share x 0.5.
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Skip.gameObject,new Vector2(0.5f, 0.705f) ,master.StoryTimingRate * FadeTime));
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Auto.gameObject,new Vector2(0.5f, 0.57f) ,master.StoryTimingRate * FadeTime));
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Fast.gameObject,new Vector2(0.5f, 0.435f) ,master.StoryTimingRate * FadeTime));
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Log.gameObject,new Vector2(0.5f, 0.30f) ,master.StoryTimingRate * FadeTime));
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Full.gameObject,new Vector2(0.5f, 0.165f) ,master.StoryTimingRate * FadeTime));
            // Only the Option slide is waited on. Its time argument is 0.001 larger than the other
            // five, which were started in the same frame.
            yield return master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Option.gameObject,new Vector2(0.5f, 0.03f) ,master.StoryTimingRate*FadeTime + 0.001f));
            yield break;   
        }   

        /// <summary>
        /// Slides all six list buttons to one shared point and hides them after the waited slide
        /// ends. That point has y 0.84, which is 0.135 above Skip's open position of 0.705.
        /// </summary>
        public IEnumerator CloseMenu(float FadeTime = 0.09f)
        {
            if(FadeTime<0.0f)
            {
                FadeTime = DefaultMenuListFadeTime;
            }
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Skip.gameObject, new Vector2(0.5f, 0.84f) ,master.StoryTimingRate * FadeTime));
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Auto.gameObject, new Vector2(0.5f, 0.84f) ,master.StoryTimingRate * FadeTime));
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Fast.gameObject, new Vector2(0.5f, 0.84f) ,master.StoryTimingRate * FadeTime));
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Log.gameObject, new Vector2(0.5f, 0.84f) ,master.StoryTimingRate * FadeTime));
            master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Full.gameObject, new Vector2(0.5f, 0.84f) ,master.StoryTimingRate * FadeTime));
            // As in OpenMenu, only the Option slide, with its extra 0.001, is waited on before
            // hiding.
            yield return master.StartCoroutine(master.Effect_RePosition_SR(MenuBox_Button_Option.gameObject, new Vector2(0.5f, 0.84f) ,master.StoryTimingRate*FadeTime + 0.001f));
            // Buttons are hidden only after the awaited slide has finished, so they stay visible
            // while they move.
            MenuBox_Button_Skip.SetInvisible();
            MenuBox_Button_Auto.SetInvisible();
            MenuBox_Button_Fast.SetInvisible();
            MenuBox_Button_Log.SetInvisible();
            MenuBox_Button_Full.SetInvisible();
            MenuBox_Button_Option.SetInvisible();            
        }   
    }
}
