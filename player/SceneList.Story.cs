// The start's scene list, the story scenes: Story (the story select screens), StoryV3 (the story player) and
// Story_PrologueX. What the code finds by name, or shows and hides, is named as the code names it; what the scene's
// inspector wired to a method is in StoryV3Wiring.
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace Player
{
    public static partial class SceneList
    {
        static ObjectSpec Obj(string name, params string[] components) { return new ObjectSpec(name, components); }

        static ObjectSpec Hidden(string name, params string[] components) { return new ObjectSpec(name, components) { Active = false }; }

        // A popup that asks whether to read a story with voice or without.
        static ObjectSpec ReadStoryWindow() { return new ObjectSpec("ReadStoryWindow") { Active = false, Children = new[] { Obj("VoiceOn", "UnityEngine.UI.Button"), Obj("VoiceOff", "UnityEngine.UI.Button") } }; }

        // The characters' dialogue over the scenes: its speech bubble (serifu_img) fades as a group (serifu_canvas) with
        // the text inside it.
        static ObjectSpec Dialogue()
        {
            const string bubble = "OverScenes/KyaraOverSceneDialogueController/serifu_img";
            var dialogue = ObjectSpec.Of("KyaraOverSceneDialogueController");
            dialogue.Children = new[] { new ObjectSpec("serifu_img", "UnityEngine.UI.Image", "UnityEngine.CanvasGroup") { Children = new[] { Obj("serifu_text", "UnityEngine.UI.Text") } } };
            dialogue.Fields["serifu_img"] = ObjectSpec.At(bubble);
            dialogue.Fields["serifu_canvas"] = ObjectSpec.At(bubble);
            dialogue.Fields["serifu_text"] = ObjectSpec.At(bubble + "/serifu_text");
            return dialogue;
        }

        // The manager object (APICallerStory with the rank, the resume and the tutorial), the story data of the four
        // kinds (APIGetterStory, main, unit, off-record, event), and under SafeArea the screens that StoryStartController
        // finds by name: the select screen with a tab button a kind, the main story list, the unit choice and its list,
        // the off-record units, cards and stories, the events and an event's list. The off-record screen holds a row a
        // unit with a button a character, as many as the character table of the server stand-in has (two of two). Each
        // screen has its back button (StoryWiring); the unit screen's is the one the tutorial's unit step holds
        // (Tutorial2Close). The tutorial's guide over the unit tab (Tutorial1) holds its button; the footer is in the
        // public parts, which the tutorial hides.
        static ObjectSpec[] StoryScene()
        {
            var kinds = new[] { "MainStoryAPI", "UnitStoryAPI", "OffRecordStoryAPI", "EventStoryAPI" };
            var api = kinds.Select(k => ObjectSpec.At("StoryAPIs/" + k)).ToArray();
            var manager = Obj("APICallerStory", "PlayerRankController", "APICallerStory", "StoryStartController", "StorySelectTutorial");
            manager.Fields["StoryAPIs"] = api;
            manager.Fields["StoryStartAPI"] = ObjectSpec.At("APICallerStory");
            manager.Fields["StoryMain"] = ObjectSpec.At("SafeArea/MainStory");
            manager.Fields["StoryUnit"] = ObjectSpec.At("SafeArea/UnitStorySub");
            manager.Fields["StoryOffRecord"] = ObjectSpec.At("SafeArea/StorySelect/OffRecordStoryButton");
            manager.Fields["StoryEvent"] = ObjectSpec.At("SafeArea/EventStorySub");
            manager.Fields["StoryAPI"] = api;
            manager.Fields["SafeAreaObject"] = ObjectSpec.At("SafeArea");
            manager.Fields["Tutorial1"] = ObjectSpec.At("SafeArea/Tutorial1");
            manager.Fields["Tutorial2Close"] = ObjectSpec.At("SafeArea/UnitStory/Back");
            manager.Fields["PublicParts"] = ObjectSpec.At("PublicParts");
            manager.Fields["Rank"] = new[] { ObjectSpec.At("APICallerStory/Rank") };
            // The rank header: its money counts read the text inside them.
            var rank = Obj("Rank");
            rank.Children = new[] { "Money1", "Money2" }.Select(m => new ObjectSpec(m) { Children = new[] { Obj("Text", "UnityEngine.UI.Text") } }).ToArray();
            manager.Children = new[] { rank };

            var apis = Obj("StoryAPIs");
            apis.Children = kinds.Select((k, i) => new ObjectSpec(k, "APIGetterStory") { Fields = { ["ScenarioTypeCode"] = i + 1 } }).ToArray();

            var select = Obj("StorySelect");
            select.Children = new[] { "MainStoryButton", "UnitStoryButton", "OffRecordStoryButton", "EventStoryButton" }
                .Select(b => Obj(b, "UnityEngine.UI.Button")).ToArray();
            var offRecordTab = select.Children[2];
            offRecordTab.Components = new[] { "UnityEngine.UI.Button", "OpenStory" };
            offRecordTab.Fields["StoryAPI"] = api[2];
            offRecordTab.Fields["TabButton"] = ObjectSpec.At("SafeArea/StorySelect/OffRecordStoryButton");
            offRecordTab.Fields["StorySelect"] = ObjectSpec.At("SafeArea/StorySelect");
            offRecordTab.Fields["StoryScene"] = ObjectSpec.At("SafeArea/OffRecordStory");

            ObjectSpec StoryList(string name, int kind, string tab, string scene)
            {
                var list = Hidden(name, "OpenStory");
                list.Fields["StoryAPI"] = api[kind];
                list.Fields["TabButton"] = ObjectSpec.At("SafeArea/StorySelect/" + tab);
                list.Fields["StorySelect"] = ObjectSpec.At("SafeArea/StorySelect");
                list.Fields["StoryScene"] = ObjectSpec.At("SafeArea/" + scene);
                list.Fields["ReadStoryWindow"] = ObjectSpec.At("SafeArea/" + name + "/ReadStoryWindow");
                list.Children = new[] { ReadStoryWindow() };
                return list;
            }
            var unitList = StoryList("UnitStorySub", 1, "UnitStoryButton", "UnitStory");
            unitList.Fields["ScenarioContenter"] = ObjectSpec.At("SafeArea/UnitStory/ScenarioContenter");

            var offRecord = Hidden("OffRecordStory", "APICtrlStoryOffRecord");
            offRecord.Fields["OffRecordStoryScene"] = ObjectSpec.At("SafeArea/OffRecordStory");
            offRecord.Fields["OffRecordStorySubScene"] = ObjectSpec.At("SafeArea/OffRecordStorySub");
            offRecord.Fields["OffRecordStoryAPI"] = api[2];
            var units = new[] { new[] { 1, 2 }, new[] { 3, 4 } };
            offRecord.Children = new[]
            {
                new ObjectSpec("Units") { Children = units.Select((charas, u) => new ObjectSpec("Unit" + (u + 1))
                {
                    Children = charas.Select(c => new ObjectSpec("Chara" + c, "UnityEngine.UI.Image", "UnityEngine.UI.Button")
                    { Children = new[] { Hidden("New") } }).ToArray(),
                }).ToArray() },
                new ObjectSpec("UnitBacks") { Children = units.Select((charas, u) => new ObjectSpec("UnitBack" + (u + 1), "UnityEngine.UI.Image")
                    { Children = new[] { Obj("Logo", "UnityEngine.UI.Image") } }).ToArray() },
            };
            offRecord.Fields["OffRecordStoryContenter"] = ObjectSpec.At("SafeArea/OffRecordStory/Units");
            offRecord.Fields["OffRecordStoryBackContenter"] = ObjectSpec.At("SafeArea/OffRecordStory/UnitBacks");

            var offRecordSub = Hidden("OffRecordStorySub", "APICtrlStoryOffSub");
            offRecordSub.Fields["OffRecordStoryScene"] = ObjectSpec.At("SafeArea/OffRecordStory");
            offRecordSub.Fields["OffRecordStorySubScene"] = ObjectSpec.At("SafeArea/OffRecordStorySub");
            offRecordSub.Fields["OffRecordStorySubStorySelectScene"] = ObjectSpec.At("SafeArea/OffRecordStorySubStory");
            offRecordSub.Fields["OffRecordStoryAPI"] = api[2];
            // The sort buttons: date or rarity (each a chosen face and a button), then the order's two faces.
            offRecordSub.Children = new[] { new ObjectSpec("Buttons") { Children = Enumerable.Range(1, 6).Select(i => Obj("Sort" + i, "UnityEngine.UI.Button")).ToArray() } };
            offRecordSub.Fields["Buttons"] = ObjectSpec.At("SafeArea/OffRecordStorySub/Buttons");

            var offRecordStories = Hidden("OffRecordStorySubStory", "APICtrlStoryOffSubStory");
            offRecordStories.Fields["OffRecordStorySubStorySelectScene"] = ObjectSpec.At("SafeArea/OffRecordStorySubStory");
            offRecordStories.Fields["OffRecordStoryAPI"] = api[2];
            offRecordStories.Fields["ReadStoryWindow"] = ObjectSpec.At("SafeArea/OffRecordStorySubStory/ReadStoryWindow");
            offRecordStories.Children = new[] { ReadStoryWindow() };

            var events = Hidden("EventStory", "APICtrlStoryEvent");
            events.Fields["EventStoryScene"] = ObjectSpec.At("SafeArea/EventStory");
            events.Fields["EventStorySubScene"] = ObjectSpec.At("SafeArea/EventStorySub");
            events.Fields["EventStoryAPI"] = api[3];

            var safeArea = Obj("SafeArea");
            safeArea.Children = new[]
            {
                select,
                StoryList("MainStory", 0, "MainStoryButton", "MainStory"),
                new ObjectSpec("UnitStory") { Active = false, Children = new[] { Obj("ScenarioContenter"), Obj("Back", "UnityEngine.UI.Button") } },
                unitList,
                offRecord,
                offRecordSub,
                offRecordStories,
                events,
                StoryList("EventStorySub", 3, "EventStoryButton", "EventStory"),
                new ObjectSpec("Tutorial1") { Active = false, Children = new[] { Obj("StorySelectTutorial2", "UnityEngine.UI.Button") } },
            };
            return new[] { manager, apis, safeArea, new ObjectSpec("PublicParts") { Children = new[] { Footer() } } };
        }

        // The Story scene's buttons: each screen's back button closes it and opens the one it came from (a unit's list
        // opens the unit tab again; the card's stories only close); the story tutorial's guide over the unit tab
        // closes, opens the unit tab and runs the tutorial's unit step.
        static Wire[] StoryWiring()
        {
            const string A = "SafeArea/";
            var back = new[] { ("MainStory", "StorySelect"), ("UnitStory", "StorySelect"), ("OffRecordStory", "StorySelect"), ("OffRecordStorySub", "OffRecordStory"),
                ("OffRecordStorySubStory", null), ("EventStory", "StorySelect"), ("EventStorySub", "EventStory"), ("UnitStorySub", null) };
            var wires = back.Select(b => new Wire(A + b.Item1 + "/Back", A + b.Item1 + ".SetActive(false)"))
                .Concat(back.Where(b => b.Item2 != null).Select(b => new Wire(A + b.Item1 + "/Back", A + b.Item2 + ".SetActive(true)"))).ToList();
            wires.Add(new Wire(A + "UnitStorySub/Back", A + "UnitStorySub.OpenTab"));
            const string T = A + "Tutorial1/StorySelectTutorial2";
            wires.Add(new Wire(T, A + "Tutorial1.SetActive(false)"));
            wires.Add(new Wire(T, A + "UnitStorySub.OpenTab"));
            wires.Add(new Wire(T, "StorySelectTutorial.StorySelectTutorial2"));
            return wires.ToArray();
        }

        // The story player: its manager, and under StoryUI the boxes it finds by name that hold buttons the inspector
        // wired to it (StoryV3Wiring). The rest it finds by name the stand-in builds blank.
        static ObjectSpec[] StoryV3Scene()
        {
            ObjectSpec Box(string name, params ObjectSpec[] children) { return new ObjectSpec(name) { Children = children }; }
            ObjectSpec Button(string name, params ObjectSpec[] children) { return new ObjectSpec(name, "UnityEngine.UI.Button") { Children = children }; }
            // The area test's list of a kind: its scroll, its content and the row that the code copies.
            ObjectSpec AreaTestList(string kind) { return Box(kind + "Scroll", Box(kind + "Content", Obj(kind + "Row", "Story.S3StoryV3BasicRow"))); }
            return new[]
            {
                Obj("S3StoryV3Manager", "Story.S3StoryV3Manager"),
                Box("StoryUI",
                    Button("ChatBox", Obj("ChatBox_Back"), Obj("ChatBox_Title_Back"), Obj("ChatBox_Title"), Obj("ChatBox_Message"),
                        Obj("ChatBox_EnterButton"), Obj("ChatBox_EnterButton_Back"), Button("ChatBox_ReplayButton"), Obj("ChatBox_Title_AutoMode"),
                        Obj("ChatBox_Title_FastMode")),
                    Button("ChatTitleBox", Obj("ChatTitleBox_ChapterTitle"), Obj("ChatTitleBox_ChapterTitleText"), Obj("ChatTitleBox_ChapterTitleInfo"),
                        Button("GlobalTitleEnterButton")),
                    Box("SelectBox", Enumerable.Range(1, 2).Select(i => Box("Select_" + i + "_Block", Button("Select_" + i, Obj("Select_" + i + "_Text")))).ToArray()),
                    Box("MenuBox", StoryV3Menu.Select(b => Button(b.Key)).ToArray()),
                    Box("InformationBox", Obj("InformationBox_Background"), Box("InformationBox_TitleBlock", Obj("InformationBox_Title")),
                        Obj("InformationBox_Text"), Button("InformationBox_EnterButton"), Button("InformationBox_CancelButton"),
                        Box("InformationBox_PresentScrollView", Box("InformationBox_PresentContent", Obj("SinglePresentComponent")))),
                    Box("LogBox", Button("LogBox_CloseButton"), Box("LogBox_ScrollView", Box("LogContentBack", Obj("SingleLogComponent", "Story.S3StoryV3LogRow")))),
                    Button("Full_Box"),
                    Button("Wait_Box"),
                    Box("TestLoadBox", new ObjectSpec("TestLoadBox_Input", "UnityEngine.UI.InputField", "InputFieldController") { Fields = { ["infd"] = ObjectSpec.At("StoryUI/TestLoadBox/TestLoadBox_Input") } },
                        Obj("TestLoadBox_Message"), Button("TestLoadBox_EnterButton")),
                    Box("AreaTestBox", AreaTestList("CharaSearch"), AreaTestList("MapSearch"), AreaTestList("FileName")),
                    Box("SettingBox", new[] { Obj("SettingBox_Background", "Story.S3StoryV3SettingWindow"), Button("SettingBox_Ok"), Button("SettingBox_Cancel"),
                        Button("SettingBox_Default"), Button("SettingBox_Push_Button") }.Concat(new[] { "Bgm", "VO", "SE", "Tran" }.SelectMany(v => new[]
                        { Obj("SettingBox_" + v + "_Slider", "UnityEngine.UI.Slider"), Obj("SettingBox_" + v + "_Value") })).Concat(new[] { "On", "OnBar", "Off", "OffBar", "Base" }
                        .Select(v => Obj("SettingBox_Push_" + v))).ToArray())),
            };
        }

        // The menu's buttons and the method each calls.
        static readonly KeyValuePair<string, string>[] StoryV3Menu =
        {
            new KeyValuePair<string, string>("MenuBox_Button_MenuBack", "Click_Menu_Menu"), new KeyValuePair<string, string>("MenuBox_Button_Skip", "Click_Menu_Skip"),
            new KeyValuePair<string, string>("MenuBox_Button_Auto", "Click_Menu_Auto"), new KeyValuePair<string, string>("MenuBox_Button_Fast", "Click_Menu_Fast"),
            new KeyValuePair<string, string>("MenuBox_Button_Log", "Click_Menu_Log"), new KeyValuePair<string, string>("MenuBox_Button_Full", "Click_Menu_Full"),
            new KeyValuePair<string, string>("MenuBox_Button_Option", "Click_Menu_Option"), new KeyValuePair<string, string>("MenuBox_Auto_Stop_Button", "Click_Menu_Auto"),
            new KeyValuePair<string, string>("MenuBox_Fast_Stop_Button", "Click_Menu_Fast"),
        };

        // The story player's buttons: the message box moves the story on; the chapter title, the choices, the menu,
        // the information window (skip, reward, next story), the log, the full view, the wait box, the test box's load
        // (a test story's name typed in) and the settings.
        static Wire[] StoryV3Wiring()
        {
            const string M = "Story.S3StoryV3Manager.", U = "StoryUI/";
            var wires = new List<Wire>
            {
                new Wire(U + "ChatBox", M + "Click_Message_Table"), new Wire(U + "ChatBox/ChatBox_ReplayButton", M + "Click_ChatBox_Replay_Button"),
                new Wire(U + "ChatTitleBox", M + "Click_ChapterTitle"), new Wire(U + "ChatTitleBox/GlobalTitleEnterButton", M + "Click_ChapterTitle"),
                new Wire(U + "InformationBox/InformationBox_EnterButton", M + "Click_InformationBox_OK"),
                new Wire(U + "InformationBox/InformationBox_CancelButton", M + "Click_InformationBox_Cancel"),
                new Wire(U + "LogBox/LogBox_CloseButton", M + "Click_Log_CloseButton"), new Wire(U + "Full_Box", M + "Click_Menu_Full_CloseButton"),
                new Wire(U + "Wait_Box", M + "Click_Wait_Box"), new Wire(U + "TestLoadBox/TestLoadBox_EnterButton", M + "Click_LoadStory_Null"),
                new Wire(U + "SettingBox/SettingBox_Ok", M + "Click_Option_Ok"),
                new Wire(U + "SettingBox/SettingBox_Cancel", M + "Click_Option_Cancel"), new Wire(U + "SettingBox/SettingBox_Default", M + "Click_Option_Default"),
                new Wire(U + "SettingBox/SettingBox_Push_Button", M + "Click_Option_Push_Button"),
            };
            for (int i = 1; i <= 2; i++) wires.Add(new Wire(U + "SelectBox/Select_" + i + "_Block/Select_" + i, M + "Click_Selection_" + i));
            // A log row's voice replay; the area test's rows: a character's or a place's lists its files, a file's plays it.
            wires.Add(new Wire(U + "LogBox/LogBox_ScrollView/LogContentBack/SingleLogComponent/ReplayButton", "Story.S3StoryV3LogRow.Click_Replay"));
            foreach (var row in new[] { ("CharaSearch", "CharaPart"), ("MapSearch", "AreaPart"), ("FileName", "FileNamePart") })
                wires.Add(new Wire(U + "AreaTestBox/" + row.Item1 + "Scroll/" + row.Item1 + "Content/" + row.Item1 + "Row/BasicButton", "Story.S3StoryV3BasicRow.Click_AreaTest_" + row.Item2));
            wires.AddRange(StoryV3Menu.Select(b => new Wire(U + "MenuBox/" + b.Key, M + b.Value)));
            return wires.ToArray();
        }

        // The prologue mock: its reward window, hidden until a step ends, holds the OK button.
        static ObjectSpec[] StoryPrologueXScene()
        {
            var manager = Obj("StoryPrologueXmanager", "StoryPrologueXmanager");
            manager.Fields["rewardWindow"] = ObjectSpec.At("StoryPrologueXmanager/RewardWindow");
            manager.Fields["btn_OK"] = ObjectSpec.At("StoryPrologueXmanager/RewardWindow/OK");
            manager.Children = new[] { new ObjectSpec("RewardWindow") { Active = false, Children = new[] { Obj("OK", "UnityEngine.UI.Button") } } };
            return new[] { manager };
        }
    }
}
