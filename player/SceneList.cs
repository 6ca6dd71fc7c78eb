// The start's scene list: what each scene of the game holds at its root (its manager classes), and the prefabs
// that the code loads from Resources. There are no scene files: the engine stand-in builds these objects and
// fills what the scene would have held (stubs/Engine/Placeholders.cs).
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace Player
{
    public static partial class SceneList
    {
        // The over-scene managers: one object that keeps itself across scenes, with a child a manager.
        static ObjectSpec OverScenes()
        {
            // The scene change's curtain (LoadSceneDataManager.visualizer) is a child of its manager.
            var loadScene = ObjectSpec.Of("Data.LoadSceneDataManager");
            loadScene.Children = new[] { ObjectSpec.Of("KyaraLoadVisualizer") };
            return new ObjectSpec("OverScenes", "OverScenes")
            {
                Children = new[]
                {
                    "Data.TotalDataManager", "Data.LoadSceneDataManager", "V2Load.V2ResourceManager", "Network.NetworkManager",
                    "Network.APIManagerNormal", "ErrorManager", "KyaraOverSceneDialogueController", "SlideWinController",
                    "V2Data.MemberDataManager", "Data.EtudeDataManager", "Data.AuditionDataManager", "Data.ScenarioDataManager",
                    "Data.PuReDataManager", "Data.EventDataManager", "Data.WalkDataManager", "Data.GachaDataManager",
                    "Data.ShopDataManager", "Data.CodeDefManager", "Data.TwiineDataManager", "LocalNotificationController",
                    "ShopManager", "AudioSystem.AudioManager", "MenuOptionManager", "SortInfoDepository", "Purchaser",
                }.Select(c => c == loadScene.Components[0] ? loadScene : c == "ShopManager" ? Shop() : c == "KyaraOverSceneDialogueController" ? Dialogue()
                    : ObjectSpec.Of(c)).ToArray(),
            };
        }

        static ObjectSpec[] Roots(params string[] classes) { return classes.Select(ObjectSpec.Of).ToArray(); }

        // An audition window whose skip button also skips the running animations (AuditionUISkip).
        static ObjectSpec SkipWindow(string className)
        {
            return new ObjectSpec(className, className)
            {
                Children = new[] { new ObjectSpec("skipBtn", "UnityEngine.UI.Button", "AuditionUISkip") },
                Fields = { ["skipBtn"] = ObjectSpec.At("Canvas/" + className + "/skipBtn") },
            };
        }

        // The crown star shop: the age question, then the store with its packs, both closed until the shop opens them.
        static ObjectSpec Shop()
        {
            const string S = "OverScenes/ShopManager/";
            var age = new ObjectSpec("ageCheckWindow", "StoreAgeConfirmation") { Active = false };
            age.Fields["_storeObject"] = ObjectSpec.At(S + "shopWindow_crownStar");
            var store = new ObjectSpec("shopWindow_crownStar", "StorePhysical") { Active = false };
            store.Children = Enumerable.Range(0, 3).Select(i => new ObjectSpec("_storeItems" + i, "StoreItem")).ToArray();
            store.Fields["_ageScreen"] = ObjectSpec.At(S + "ageCheckWindow");
            var shop = ObjectSpec.Of("ShopManager");
            shop.Children = new[] { age, store };
            shop.Fields["ageCheckWindow"] = ObjectSpec.At(S + "ageCheckWindow");
            shop.Fields["shopWindow_crownStar"] = ObjectSpec.At(S + "shopWindow_crownStar");
            shop.Fields["_storeItems"] = Enumerable.Range(0, 3).Select(i => (object)ObjectSpec.At(S + "shopWindow_crownStar/_storeItems" + i)).ToArray();
            return shop;
        }

        // Scout: the scout manager, its confirmation window (with the way to the shop), the result window (ten cards, each
        // with its rarity frame and NEW crown), and the tab prefab.
        static ObjectSpec Scout()
        {
            const string W = "ScoutSceneManager/GachaResultWindow/kyara_images";
            var result = new ObjectSpec("GachaResultWindow", "ScoutGachaResultDisplayer") { Active = false };
            result.Children = Enumerable.Range(0, 10).Select(i => new ObjectSpec("kyara_images" + i, "UnityEngine.UI.Image")
            {
                Active = false,
                Children = new[] { new ObjectSpec("frame", "UnityEngine.UI.Image") { Active = false }, new ObjectSpec("new", "UnityEngine.UI.Image") { Active = false } },
            }).ToArray();
            result.Fields["kyara_images"] = Enumerable.Range(0, 10).Select(i => (object)ObjectSpec.At(W + i)).ToArray();
            var scout = ObjectSpec.Of("ScoutSceneManager");
            scout.Children = new[]
            {
                new ObjectSpec("window", "ScoutPopUpWindow", "ShopManagerOpener") { Active = false }, result,
                new ObjectSpec("Prefabs") { Active = false, Children = new[] { new ObjectSpec("GachaTabPrefab", "ScoutTab") } },
            };
            scout.Fields["GachaTabPrefab"] = ObjectSpec.At("ScoutSceneManager/Prefabs/GachaTabPrefab");
            return scout;
        }

        // GachaEffect: the draw's effect, whose camera holds its background.
        static ObjectSpec GachaEffect()
        {
            var fall = new ObjectSpec("gachaFallManager", "Effect.GachaFallManager")
            {
                Children = new[] { new ObjectSpec("gachaCamera", "UnityEngine.Camera") { Children = new[] { new ObjectSpec("bg") } } },
            };
            fall.Fields["gachaCamera"] = ObjectSpec.At("GachaEffectSceneManager/gachaFallManager/gachaCamera");
            var root = ObjectSpec.Of("GachaEffectSceneManager");
            root.Children = new[] { fall };
            return root;
        }

        // The footer of Home and Menu: a button a scene, named "<Scene>Button", which loads its scene (SceneChangeCtrl).
        static ObjectSpec Footer()
        {
            return new ObjectSpec("Footer", "HomeButtonCtrl")
            {
                Children = new[] { "Home", "Studio", "Stroll", "Story", "NewDorm", "Scout", "Menu" }
                    .Select(s => new ObjectSpec(s + "Button", "UnityEngine.UI.Button", "SceneChangeCtrl")).ToArray(),
            };
        }

        // Scene name -> its root objects. Build order follows the game's scene names.
        public static Dictionary<string, ObjectSpec[]> Scenes()
        {
            return new Dictionary<string, ObjectSpec[]>
            {
                ["SplashScreen"] = Roots("SplashScreenManager"),
                ["Title"] = new[] { OverScenes() }.Concat(Roots("Title.TitleSceneManager", "Title.NewUserWindowController",
                    "Title.CacheClearWindowController", "Title.MailCheckWindowController", "Title.TranferCheckWindowController")).ToArray(),
                ["Movie"] = Roots("MovieSceneManager"),
                ["Download"] = Roots("DownloadSceneManager"),
                ["Home"] = new[] { new ObjectSpec("APICallerHome", "APICallerHome", "PlayerRankController"),
                    new ObjectSpec("TwiineManager", "TwiineManager", "TwiSEController"), Footer() },
                ["Menu"] = Roots("MenuSceneManager", "APIControllerInMenu").Concat(new[] { Footer() }).ToArray(),
                ["Studio"] = StudioScene(),
                // The audition's windows animate in a canvas drawn by a camera (S3UIChild's moves read its view).
                ["Audition"] = new[]
                {
                    new ObjectSpec("Main Camera", "UnityEngine.Camera"),
                    new ObjectSpec("Canvas", "UnityEngine.Canvas")
                    {
                        Fields = { ["renderMode"] = (int)UnityEngine.RenderMode.ScreenSpaceCamera, ["worldCamera"] = ObjectSpec.At("Main Camera") },
                        Children = Roots("AuditionSceneManager", "AuditionOptionWindow")
                            .Concat(new[] { SkipWindow("AuditionButtleWindow"), SkipWindow("AuditionSkillWindow"), SkipWindow("AuditionWinOrLoseWindow") }).ToArray(),
                    },
                },
                ["Improvisation"] = Roots("ImproSceneManager"),
                ["Recording"] = Roots("PuReController"),
                ["Scout"] = new[] { Scout() },
                ["GachaEffect"] = new[] { GachaEffect() },
                ["Story"] = StoryScene(),
                ["StoryV3"] = StoryV3Scene(),
                ["Story_PrologueX"] = StoryPrologueXScene(),
                ["Stroll"] = Roots("WalkAPIController", "PlayerRankController", "WalkStartController", "WalkController", "StrollAudioController"),
                ["NewDorm"] = DormScene(),
                ["Transfer"] = Roots("TransferManager"),
                ["Cheat"] = Roots("CheatManager"),
            };
        }

        // The card list where its code looks first ("Canvas/SafeArea/CardList/..."): the list, the unit editor, the order
        // button and the sort window (a button a sort type and a box a narrow condition, each with its number), and what
        // the scene holds beside them.
        static ObjectSpec CardListCanvas(ObjectSpec unitEditor, params ObjectSpec[] beside) { return CardListCanvas(unitEditor, new ObjectSpec[0], beside); }

        static ObjectSpec CardListCanvas(ObjectSpec unitEditor, ObjectSpec[] inList, params ObjectSpec[] beside)
        {
            const string window = "Canvas/SafeArea/CardList/SortWindow/";
            var sort = new ObjectSpec("SortWindow", "SortButtonDirector")
            {
                Children = Enumerable.Range(0, 15).Select(i => new ObjectSpec("Sort" + i, "SortButton") { Fields = { ["thisID"] = i } })
                    .Concat(Enumerable.Range(0, 15).Select(i => new ObjectSpec("Narrow" + i, "NarrowCheckbox") { Fields = { ["boxID"] = i } })).ToArray(),
            };
            sort.Fields["_SortButtons"] = Enumerable.Range(0, 15).Select(i => ObjectSpec.At(window + "Sort" + i)).ToArray();
            sort.Fields["_NarrowCheckboxes"] = Enumerable.Range(0, 15).Select(i => ObjectSpec.At(window + "Narrow" + i)).ToArray();
            var cardList = new ObjectSpec("CardList") { Children = new[] { ObjectSpec.Of("CardListDirector"), unitEditor, ObjectSpec.Of("OrderButton"), sort }.Concat(inList).ToArray() };
            return new ObjectSpec("Canvas") { Children = new[] { new ObjectSpec("SafeArea") { Children = new[] { cardList }.Concat(beside).ToArray() } } };
        }

        // The unit editor with its OK button (the select-all screen's: UnitSelectOKButton), and the name field.
        static ObjectSpec UnitOKButton() { return new ObjectSpec("OKButton", "UnityEngine.UI.Button", "UnitSelectOKButton"); }

        static ObjectSpec UnitEditor(bool inDorm, string okButton)
        {
            var unitEditor = new ObjectSpec("UnitEditor", "UnitEditor")
            {
                Children = new[] { new ObjectSpec("UnitNameInput", "UnitNameInput", "UnityEngine.UI.InputField") }
                    .Concat(inDorm ? new ObjectSpec[0] : new[] { UnitOKButton() }).ToArray(),
            };
            unitEditor.Fields["inDorm"] = inDorm;
            unitEditor.Fields["OKButton"] = ObjectSpec.At(okButton);
            unitEditor.Fields["_UnitNameInput"] = ObjectSpec.At("Canvas/SafeArea/CardList/UnitEditor/UnitNameInput");
            return unitEditor;
        }

        // Studio: its manager with the rank header and the producer race deck, the event top, its sounds, and the unit
        // editor of the party change (not the dorm's) with its select-all button.
        static ObjectSpec[] StudioScene()
        {
            var selectAll = ObjectSpec.Of("StudioUnitSelectButton");
            selectAll.Fields["SelectAllOKButton"] = ObjectSpec.At("Canvas/SafeArea/CardList/UnitEditor/OKButton");
            return new[]
            {
                // The producer race deck reads the rank header's stamina from its own object, as the manager does. The
                // audition's rival panel and the lesson's stage list hold their first visit's tutorial (closed until opened).
                new ObjectSpec("StudioAPIController", "StudioAPIController", "PlayerRankController", "PuReDeckController")
                {
                    Children = new[] { new ObjectSpec("StudioPVP", "RivalTutorial") { Active = false }, new ObjectSpec("EtudeList1", "DeckTutorial") { Active = false } },
                    Fields = { ["StudioPVP"] = ObjectSpec.At("StudioAPIController/StudioPVP"), ["EtudeList1"] = ObjectSpec.At("StudioAPIController/EtudeList1") },
                },
                ObjectSpec.Of("EventController"), ObjectSpec.Of("StudioAudioController"),
                CardListCanvas(UnitEditor(false, "Canvas/SafeArea/CardList/UnitEditor/OKButton"), selectAll), Footer(),
            };
        }

        // NewDorm: its manager with the rank header, the items, the music, the curtain's lift; under SafeArea the screens
        // that the code finds by name (the card list's detail and large frame; the retake, lesson, unit, voice lesson and
        // gift screens and their confirm panels, closed), the image and detail managers, the dorm expansion, and the top's
        // buttons: each opens its screen (its appear list) and shows the card list for it.
        static ObjectSpec[] DormScene()
        {
            const string area = "Canvas/SafeArea/";
            var menus = new[] { ("CardListMenu", "CardList/List/LargeFrame", 1), ("UnitMenu", "Unit", 4), ("LessonMenu", "Lesson", 2),
                ("CVLessonMenu", "CVLesson", 6), ("RetakeMenu", "Retake", 0), ("PresentMenu", "Present", 7) };
            var top = new ObjectSpec("DormTop")
            {
                Children = menus.Select(m => new ObjectSpec(m.Item1, "DormTopButton") { Fields = { ["appear"] = new[] { ObjectSpec.At(area + m.Item2) } } })
                    .Concat(new[] { ObjectSpec.Of("DormExpansion") }).ToArray(),
            };
            var list = new ObjectSpec("List") { Children = new[] { new ObjectSpec("Detail") { Children = new[] { ObjectSpec.Of("CardDetailManager") } }, Hidden("LargeFrame") } };
            // The lesson's button is the one ListCard names.
            var lesson = new ObjectSpec("Lesson", "LessonManager")
            {
                Active = false,
                Children = new[] { new ObjectSpec("LargeFrame", "LessonCardSelect"), Hidden("PartnerFrame"),
                    new ObjectSpec("Button") { Children = new[] { new ObjectSpec("LessonButton", "UnityEngine.UI.Button") } } },
                Fields = { ["LessonButton"] = ObjectSpec.At(area + "Lesson/Button/LessonButton") },
            };
            // The gift's item list: its content, and the item icon that the list copies (a tap picking its item), kept
            // closed where the scene keeps its templates.
            var present = new ObjectSpec("Present", "PresentManager")
            {
                Active = false,
                Children = new[] { new ObjectSpec("LargeFrame"), Hidden("ItemSelect"), new ObjectSpec("ItemContent"),
                    new ObjectSpec("Templates") { Active = false, Children = new[] { new ObjectSpec("ItemIcon", "UnityEngine.UI.Button", "PresentItemIcon") } } },
            };
            var items = ObjectSpec.Of("DormItemManager");
            items.Fields["ItemIconPrefab"] = ObjectSpec.At(area + "Present/Templates/ItemIcon");
            items.Fields["PresentItemContent"] = ObjectSpec.At(area + "Present/ItemContent");
            return new[]
            {
                new ObjectSpec("APIControllerInDorm", "APIControllerInDorm", "PlayerRankController"), items,
                ObjectSpec.Of("DormBGMManager"), ObjectSpec.Of("SceneChangeImage"),
                // The studio's manager is not in this scene: a closed one answers the unit cards' field of it.
                Hidden("StudioAPIController", "StudioAPIController"), Footer(),
                CardListCanvas(UnitEditor(true, area + "Unit/SelectFrame/OKButton"), new[] { list },
                    Hidden("Retake", "RetakeManager"), new ObjectSpec("RetakeConfirm") { Children = new[] { Hidden("Panel") } },
                    lesson, new ObjectSpec("LessonConfirm") { Children = new[] { Hidden("Panel") } },
                    new ObjectSpec("Unit")
                    {
                        Active = false,
                        Children = new[] { new ObjectSpec("UnitScrollView"), new ObjectSpec("SelectFrame") { Active = false, Children = new[] { UnitOKButton() } },
                            new ObjectSpec("UnitSelect", "UnitSelectButton")
                            {
                                Fields = { ["SelectFrame"] = ObjectSpec.At(area + "Unit/SelectFrame"), ["SelectAllOKButton"] = ObjectSpec.At(area + "Unit/SelectFrame/OKButton") },
                            } },
                    },
                    Hidden("CVLesson", "CVLessonManager"), present,
                    ObjectSpec.Of("ImageChange"), ObjectSpec.Of("DetailPositionChange"), top,
                    // What the screens share: the help line, the curtain, the effects and the character.
                    ObjectSpec.Of("ExpTextChange"), ObjectSpec.Of("TmpCurtain"), ObjectSpec.Of("Effect.DormitoryEffectManager"), ObjectSpec.Of("CharaMove")),
            };
        }

        public static Dictionary<string, ObjectSpec> Prefabs()
        {
            return new Dictionary<string, ObjectSpec>
            {
                ["OverScenes"] = OverScenes(),
                // The audition's opening and closing effects (asset bundles that hold the effect's prefab).
                ["audition_effect_start"] = new ObjectSpec("audition_effect_start", "Effect.OpeningStartEffect"),
                ["audition_effect_end"] = new ObjectSpec("audition_effect_end", "Effect.OpeningStartEffect"),
            };
        }

        public static string[] Order()
        {
            return Scenes().Keys.ToArray();
        }

        // What each scene's inspector wired: buttons (and input fields' end of edit) calling the code's methods, and
        // the windows that the scene holds closed until the code opens them (Placeholders.JoinWiring).
        public static Dictionary<string, Wire[]> Wiring()
        {
            return new Dictionary<string, Wire[]>
            {
                // The over-scene managers' error and notice window (its template is a prefab, closed; three buttons with
                // their texts), and the resource manager's load window.
                ["OverScenes"] = new[]
                {
                    new Wire("ErrorManager.errorWindowprefab", null) { Inactive = true }, new Wire("ErrorWindow.buttons[0]", "ErrorWindow.Button1"),
                    new Wire("ErrorWindow.buttons[1]", "ErrorWindow.Button2"), new Wire("ErrorWindow.buttons[2]", "ErrorWindow.Button3"),
                    new Wire("ErrorWindow.ButtonsTexts[0]", null, "ErrorWindow.buttons[0]"), new Wire("ErrorWindow.ButtonsTexts[1]", null, "ErrorWindow.buttons[1]"),
                    new Wire("ErrorWindow.ButtonsTexts[2]", null, "ErrorWindow.buttons[2]"),
                    // The load window's bars; the single file's bar and text are a group that the code shows and hides.
                    new Wire("V2Load.V2ResourceManager.total_bar", null, "V2Load.V2ResourceManager.LoadWindow"),
                    new Wire("V2Load.V2ResourceManager.total_bar_text", null, "V2Load.V2ResourceManager.LoadWindow"),
                    new Wire("V2Load.V2ResourceManager.single_bar", null, "V2Load.V2ResourceManager.LoadWindow/single"),
                    new Wire("V2Load.V2ResourceManager.single_bar_text", null, "V2Load.V2ResourceManager.LoadWindow/single"),
                    // The characters' dialogue over the scenes: a tap on its curtain shows the next line; closed until a
                    // dialogue starts. The slides: the arrows turn the pages, the close button ends them.
                    new Wire("KyaraOverSceneDialogueController.black_cur", "KyaraOverSceneDialogueController.SwipeIndex") { Inactive = true },
                    new Wire("KyaraOverSceneDialogueController.kyara_img", null) { Inactive = true },
                    new Wire("KyaraOverSceneDialogueController.serifu_img", null) { Inactive = true },
                    new Wire("SlideWinController.rigth_butt", "SlideWinController.SwipeIndex(1)") { Inactive = true },
                    new Wire("SlideWinController.left_butt", "SlideWinController.SwipeIndex(-1)") { Inactive = true },
                    new Wire("SlideWinController.close_button", "SlideWinController.CloseWin") { Inactive = true },
                    new Wire("SlideWinController.main_win", null) { Inactive = true }, new Wire("SlideWinController.black_cur", null) { Inactive = true },
                }.Concat(ShopWiring()).ToArray(),
                ["Title"] = TitleWiring(),
                ["Studio"] = StudioWiring(),
                ["NewDorm"] = DormWiring(),
                ["Audition"] = AuditionWiring(),
                ["StoryV3"] = StoryV3Wiring(),
                // The beginner missions' tile: a closed row that the window copies nine times (Element.transform.parent).
                ["Home"] = new[]
                {
                    new Wire("BeginnerMissionWindow.Element", null, "BeginnerMissionWindow/Tiles/Tile"),
                    new Wire("BeginnerMissionWindow/Tiles/Tile", null) { Inactive = true },
                    // An unfinished audition: go on or give up, then give up for sure or go back (closed until asked).
                    new Wire("GoToAudition", "CheckStartAudition.GoToAudition", "CheckStartAudition/CheckAudition"),
                    new Wire("GoToStopAudition", "CheckStartAudition.GoToStopAudition", "CheckStartAudition/CheckAudition"),
                    new Wire("StopAudition", "CheckStartAudition.StopAudition", "CheckStartAudition/CheckAuditionSub"),
                    new Wire("ReturnToAudition", "CheckStartAudition.ReturnToAudition", "CheckStartAudition/CheckAuditionSub"),
                    new Wire("CheckStartAudition/CheckAudition", null) { Inactive = true },
                    new Wire("CheckStartAudition/CheckAuditionSub", null) { Inactive = true },
                },
                ["Scout"] = ScoutWiring(),
                ["GachaEffect"] = new[] { new Wire("Effect.GachaFallManager.skip_button", "Effect.GachaFallManager.SkipGacha") },
                ["Menu"] = ExchangeShopWiring(),
                ["Movie"] = new[] { new Wire("Skip", "MovieSceneManager.OnMovieEndBtnTap") },
                ["Download"] = new[] { new Wire("Left", "DownloadSceneManager.OnTapLeft"), new Wire("Right", "DownloadSceneManager.OnTapRight") },
                ["Cheat"] = new[]
                {
                    new Wire("CheatCard", "CheatManager.ClickCheatCardButton"), new Wire("CheatUser", "CheatManager.ClickCheatUserButton"),
                    new Wire("BackToTitle", "CheatManager.BacktoTitle"),
                },
                // A button a test, named after its coroutine.
                ["Transfer"] = ("StaminaRecovery G1Archieve Cache Scenario2 Scenario Audition2 Audition CVLesson Gift Retake FlagSwitch Lesson_MyItem "
                    + "Lesson_ItemOnly Lesson_CardOnly Lesson Party Card_Offreco CardSimple Etude LogBo FilterCardList Gacha Shop Item Mission Friend "
                    + "Scenario3 ScenarioCard SpotTalk2 Card UserRank NowTime Walk2 Walk APIErrorType1 APIErrorType2 EtudeDropCheck EtudeTimeCheck EtudeProgress")
                    .Split(' ').Select(t => new Wire("Test_" + t + "_Progress", "TransferManager.StartTest(Test_" + t + "_Progress)")).ToArray(),
            };
        }

        // Studio: a studio's and a stage's buttons and the start; the party change (select all, OK, clear, the name).
        static Wire[] StudioWiring()
        {
            const string S = "StudioAPIController", U = "UnitEditor";
            var wires = new List<Wire>();
            for (int i = 0; i < 6; i++) wires.Add(new Wire("Studio" + (i + 1), S + ".G1PlayingConfirm(" + i + ")", S + ".StudioList"));
            for (int i = 0; i < 4; i++) wires.Add(new Wire("Stage" + (i + 1) + "Detail", S + ".StageDetailOnclick(" + i + ")", S + ".EtudeList1"));
            wires.Add(new Wire(S + ".G1StartBtn", S + ".G1Start"));
            for (int i = 0; i < 6; i++) wires.Add(new Wire("Audition" + (i + 1), S + ".CallAuditionReadyAPI(" + i + ")", S + ".StudioList"));
            for (int i = 1; i <= 3; i++) wires.Add(new Wire("Rival" + i, S + ".SetRivalConfirm(" + i + ")", S + ".StudioPVP"));
            wires.Add(new Wire("AuditionStart", S + ".AuditionStartDetect", S + ".RivalConfirm"));
            wires.Add(new Wire("EventTop", S + ".ToeventTop", S + ".StudioList"));
            wires.Add(new Wire("EventRanking", "EventController.EventButton1", S + ".EventGameobject"));
            wires.Add(new Wire("EventReward", "EventController.EventButton2", S + ".EventGameobject"));
            wires.Add(new Wire("PuReDeckController.PuReButton", "PuReDeckController.ToPuReDeck"));
            wires.Add(new Wire("PuReDeckController.PuReStartButton", "PuReDeckController.PureStart"));
            wires.Add(new Wire(U + ".selectAllButton", "StudioUnitSelectButton.onClick"));
            wires.Add(new Wire(U + ".OKButton", "UnitSelectOKButton.OnClick"));
            wires.Add(new Wire(U + ".ClearButton", U + ".ClearAllButtonOnClick"));
            wires.Add(new Wire(U + "._UnitNameInput", "UnitNameInput.EndEdit"));
            return wires.Concat(SortWiring()).ToArray();
        }

        // NewDorm: the top's buttons (each opens its screen and shows the card list for it); the card detail (lock, close,
        // an off-record story with voice); the lesson (confirm, start), the voice lesson (confirm, start), the retake
        // (confirm, start), the gift (an item, start), the dorm expansion (open, ten more, expand); the unit screen's
        // select-all, OK, clear and name; the sort window.
        static Wire[] DormWiring()
        {
            const string area = "Canvas/SafeArea/", C = "CardDetailManager", L = "LessonManager", V = "CVLessonManager", R = "RetakeManager";
            const string P = "PresentManager", E = "DormExpansion", U = "UnitEditor";
            var wires = new List<Wire>();
            foreach (var menu in new[] { ("CardListMenu", 1), ("UnitMenu", 4), ("LessonMenu", 2), ("CVLessonMenu", 6), ("RetakeMenu", 0), ("PresentMenu", 7) })
            {
                wires.Add(new Wire(area + "DormTop/" + menu.Item1, "DormTopButton.OnClick(false)"));
                wires.Add(new Wire(area + "DormTop/" + menu.Item1, "CardListDirector.CardListUpdate(" + menu.Item2 + ")"));
            }
            wires.Add(new Wire(C + ".LockButton", C + ".ChangeLockFlag"));
            wires.Add(new Wire("CloseDetail", C + ".CloseDetailWindow", C + ".CardDetail"));
            wires.Add(new Wire(C + ".OffrecoButtons[0]", C + ".OnClickOffrecoButton(0)"));
            wires.Add(new Wire("OffrecoWithVoice", C + ".StartOffrecoStory(1)", C + ".CardDetail"));
            wires.Add(new Wire(L + ".OKButton", L + ".LessonButtonOnClick"));
            wires.Add(new Wire(L + ".LessonButton", L + ".AlertOKButtonOnClick"));
            wires.Add(new Wire(V + ".OKButton", V + ".EndSelect"));
            wires.Add(new Wire("CVLessonStart", V + ".StartCVLesson", "ImageChange.CVLessonConfirm"));
            wires.Add(new Wire(R + ".OKButton", R + ".RetakeButtonOnClick"));
            wires.Add(new Wire(R + ".RetakeButton", R + ".RetakeConfirmButtonOnClick"));
            wires.Add(new Wire(area + "Present/Templates/ItemIcon", "PresentItemIcon.OnClick"));
            wires.Add(new Wire(P + ".OKButton", P + ".StartPresent"));
            wires.Add(new Wire("ExpandOpen", E + ".OpenWindow", area + "DormTop"));
            wires.Add(new Wire("ExpandPlus", E + ".Plus", area + "DormTop"));
            wires.Add(new Wire("ExpandOK", E + ".Expand", area + "DormTop"));
            wires.Add(new Wire(U + ".selectAllButton", "UnitSelectButton.OnClick"));
            wires.Add(new Wire(U + ".OKButton", "UnitSelectOKButton.OnClick"));
            wires.Add(new Wire(U + ".ClearButton", U + ".ClearAllButtonOnClick"));
            wires.Add(new Wire(U + "._UnitNameInput", "UnitNameInput.EndEdit"));
            return wires.Concat(SortWiring()).ToArray();
        }

        // The card list's sort window (open, a sort type, a narrow box, confirm, cancel) and order button.
        static IEnumerable<Wire> SortWiring()
        {
            const string D = "SortButtonDirector", window = "Canvas/SafeArea/CardList/SortWindow/";
            yield return new Wire("SortOpen", D + ".SortWindowOpen");
            for (int i = 0; i < 15; i++) yield return new Wire(window + "Sort" + i, "SortButton.OnClick");
            for (int i = 0; i < 15; i++) yield return new Wire(window + "Narrow" + i, "NarrowCheckbox.Onclick");
            yield return new Wire("SortOK", D + ".ChangeSort");
            yield return new Wire("SortCancel", D + ".SortCansel");
            yield return new Wire("Canvas/SafeArea/CardList/OrderButton", "OrderButton.OnClick");
        }

        // The crown star shop's age buttons (0 closes, 1 under 15, 2 from 16 to 19, 3 the rest): each tells its id first.
        static Wire[] ShopWiring()
        {
            return Enumerable.Range(0, 4).Select(i => new Wire("StoreAgeConfirmation._activeButtons[" + i + "]", "StoreAgeConfirmation.SetID(" + i + ")")).ToArray();
        }

        static Wire[] ScoutWiring()
        {
            const string S = "ScoutSceneManager", P = "ScoutPopUpWindow", R = "ScoutGachaResultDisplayer";
            var wires = new List<Wire>
            {
                new Wire(S + ".GachaTabPrefab", "ScoutTab.OnBtnTap"),
                new Wire(S + ".shousai_button", S + ".OpenWebView"), new Wire("HomeButton", S + ".SceneChange_GoHome"),
                new Wire(P + ".btn_Yes", P + ".Close(false)"), new Wire(P + ".btn_Yes", S + ".OnOk_GachaConfirm"),
                new Wire(P + ".btn_No", P + ".Close(true)"), new Wire(P + ".btn_cancel", P + ".Close(true)"),
                new Wire(P + ".btn_goto_shop", P + ".Close(false)"), new Wire(P + ".btn_goto_shop", "ShopManagerOpener.OpenShop"),
                // The result: closed by its button, or in the tutorial (no button) by a tap on it; a card's detail is closed.
                new Wire(R + ".close_button", R + ".CloseWin"), new Wire(R + ".displayer_bg", R + ".CloseWin"),
                new Wire(R + ".card_detail", null) { Inactive = true },
                // The tutorial's unit choice: the unit shown, the next and the previous ones.
                new Wire("SelectUnitButton", S + ".SelectTutorialUnit", S + ".tutorial_unit_select_win"),
                new Wire("NextUnitButton", S + ".SlideKyara(1)", S + ".tutorial_unit_select_win"),
                new Wire("PreviousUnitButton", S + ".SlideKyara(-1)", S + ".tutorial_unit_select_win"),
                new Wire(S + ".tutorial_unit_select_win", null) { Inactive = true },
            };
            for (int i = 0; i < 3; i++)
                foreach (var holder in new[] { S, R })
                    wires.Add(new Wire(holder + ".scout_gacha_buttons[" + i + "]/this_button", "ScoutButton.OnBtnTap"));
            return wires.ToArray();
        }

        // Menu's exchange shop: its opener, a tab a shop, a product's purchase (the product prefab is kept closed), the
        // purchase window's OK.
        static Wire[] ExchangeShopWiring()
        {
            const string I = "ItemShopManager";
            return new[]
            {
                new Wire("ExchangeShopButton", I + ".OpenWindow"),
                new Wire(I + "._shopItemPrefab", null, I + "/Prefabs"), new Wire(I + "/Prefabs", null) { Inactive = true },
                new Wire("ShopItem._purchaseButton", "ShopItem.OnClickPurchaseButton"),
                new Wire(I + "._purchaseWindowOKButton", I + ".OnClickPurchaseOKButton"), new Wire(I + "._purchaseObject", null) { Inactive = true },
            }.Concat(Enumerable.Range(0, 3).Select(i => new Wire(I + "._shopTabButton[" + i + "]", I + ".OnClickShopTabButton(" + i + ")"))).ToArray();
        }

        static Wire[] AuditionWiring()
        {
            const string M = "AuditionSceneManager", B = "AuditionButtleWindow", S = "AuditionSkillWindow", W = "AuditionWinOrLoseWindow";
            const string R = "AuditionResult";
            return new[]
            {
                // Each match window's skip: the animations end and the window goes on.
                new Wire(B + ".skipBtn", "AuditionUISkip.SkipAnimation"), new Wire(B + ".skipBtn", B + ".set_isSkipButtleWin(true)"),
                new Wire(S + ".skipBtn", "AuditionUISkip.SkipAnimation"), new Wire(S + ".skipBtn", S + ".set_isSkipSkillWin(true)"),
                new Wire(W + ".skipBtn", "AuditionUISkip.SkipAnimation"), new Wire(W + ".skipBtn", W + ".set_isSkipWinWin(true)"),
                // The result's two pages each wait for a tap.
                new Wire(R + ".skipBtn_Member", R + ".set_skip_Member(true)") { Inactive = true },
                new Wire(R + ".skipBtn_Result2", R + ".set_skip_Result2(true)") { Inactive = true },
                // The option window: its arrow opens the panel, whose own arrow closes it.
                new Wire("AuditionOptionWindow.dispChangeBtn", "AuditionOptionWindow.OnArrowBtnTap"),
                new Wire("closeArrow", "AuditionOptionWindow.OnArrowBtnTap", "AuditionOptionWindow.mainWindow"),
                // The stamina lack window and its OK.
                new Wire("OnOk_StaminaLackWin", M + ".OnOk_StaminaLackWin", M + ".staminaLackWindow"),
                new Wire(M + ".staminaLackWindow", null) { Inactive = true },
                // The windows are closed until the scene's flow opens them.
                new Wire(M + ".linkSkillWindow", null) { Inactive = true }, new Wire(M + ".buttleWindow", null) { Inactive = true },
                new Wire(M + ".skillWindow", null) { Inactive = true }, new Wire(M + ".friendWindow", null) { Inactive = true },
                new Wire(M + ".winOrLoseWindow", null) { Inactive = true }, new Wire(M + ".windowPerfect", null) { Inactive = true },
                new Wire(M + ".windowResult", null) { Inactive = true },
            };
        }

        static Wire[] TitleWiring()
        {
            const string T = "Title.TitleSceneManager", N = "Title.NewUserWindowController", C = "Title.CacheClearWindowController";
            const string M = "Title.MailCheckWindowController", X = "Title.TranferCheckWindowController";
            var wires = new List<Wire>
            {
                new Wire(T + ".tap_to_start", T + ".OnWindowBtnTap"), new Wire(T + ".DownloadCheckWin", null) { Inactive = true },
                new Wire("AcceptDownload", T + ".AcceptDownload", T + ".DownloadCheckWin"),
                new Wire("ClearCache", T + ".ClearCache"), new Wire("OpenMailWin", T + ".OpenMailWin"),
                new Wire("OpenTransferWindow", T + ".OpenTransferWindow"), new Wire(T + ".Dev_button", T + ".OpenDevWindow"),
                // The new user's window: terms, then names and birthday, then the check.
                new Wire("AcceptKiyaku", N + ".AcceptKiyaku", N + ".kiyaku_win"), new Wire("CancelKiyaku", N + ".CancelKiyaku", N + ".kiyaku_win"),
                new Wire(N + ".new_user_appact_button", N + ".AcceptNewUser", N + ".new_user_win"),
                new Wire(N + ".error_message", null, N + ".new_user_win"),
                new Wire("CancelCheckUser", N + ".CancelCheckUser", N + ".new_user_check"),
                new Wire("ConfirmNewUser", N + ".ConfirmNewUser", N + ".new_user_check"),
                // The cache window.
                new Wire("AcceptClearCache", C + ".AcceptClearCache", C + ".check_win"), new Wire("CloseWin", C + ".CloseWin", C + ".check_win"),
                new Wire("CloseWin", C + ".CloseWin", C + ".end_win"),
                // The contact mail window: one button an address.
                new Wire("CallMail1", M + ".CallMail(1)", M + ".main_win"), new Wire("CallMail2", M + ".CallMail(2)", M + ".main_win"),
                new Wire("CallMail3", M + ".CallMail(3)", M + ".main_win"), new Wire("CloseWin", M + ".CloseWin", M + ".main_win"),
                // The account transfer window.
                new Wire(X + ".transfer_id_input", null, X + ".check_win"), new Wire(X + ".transfer_password_input", null, X + ".check_win"),
                new Wire("TryTestTransferIDAndPassword", X + ".TryTestTransferIDAndPassword", X + ".check_win"),
                new Wire("CloseWin", X + ".CloseWin", X + ".check_win"), new Wire("ReturnToCheckWin", X + ".ReturnToCheckWin", X + ".error_win"),
                new Wire("CloseWin", X + ".CloseWin", X + ".end_win"),
            };
            foreach (var field in new[] { "game_last_name", "game_first_name", "game_username" })
                wires.Add(new Wire(N + "." + field, N + ".CheckEditInput", N + ".new_user_win"));
            foreach (var field in new[] { "month_input", "day_input" })
                wires.Add(new Wire(N + "." + field, N + ".ChangeMonth", N + ".new_user_win"));
            foreach (var field in new[] { "check_name", "check_username", "check_birthday" })
                wires.Add(new Wire(N + "." + field, null, N + ".new_user_check"));
            // The developer window (shown by Dev_button when Util.isDebug).
            foreach (var call in new[] { "Click_DebugButton_Cheat", "GoTransferButton", "LoginFakeIDButton", "TestNewLoadSceneByGoToHome", "StartPrologue1",
                "OnOK_DeleteAll", "SkipDownload", "SetAllTutorialDone", "ClickGotoStorySceneV3_Online", "ClickGotoStorySceneV3_Local", "Click_to_story" })
                wires.Add(new Wire(call, T + "." + call, T + ".dev_win"));
            // Each window's pages are inside it; the windows are closed until the code opens them.
            foreach (var page in new[] { N + ".kiyaku_win", N + ".new_user_win", N + ".new_user_check", C + ".check_win", C + ".deleting_win",
                C + ".end_win", X + ".check_win", X + ".end_win", X + ".error_win" })
                wires.Add(new Wire(page, null, page.Substring(0, page.LastIndexOf('.')) + ".main_win"));
            foreach (var win in new[] { T + ".dev_win", N + ".main_win", C + ".main_win", M + ".main_win", X + ".main_win" })
                wires.Add(new Wire(win, null) { Inactive = true });
            return wires.ToArray();
        }

        // Arrays and lists that the code indexes without filling them first: "Namespace.Class.field" -> length.
        public static Dictionary<string, int> Lengths()
        {
            return new Dictionary<string, int>
            {
                ["KyaraLoadVisualizer.mini_kyara"] = 5,   // five mini characters a group
                ["ErrorWindow.buttons"] = 3,              // three buttons a window
                ["ErrorWindow.ButtonsTexts"] = 3,
                ["ErrorWindow.ButtonSprite"] = 2,         // normal and pink
                // Scout: a tab's three draws, the cost icons (types 1 to 6, tickets 40001 to 40003), a button's digits (two
                // for the scouts, four for the cost) and colours, the paid and free stars; the effect's rarity dots (one
                // for N, two for R).
                ["ScoutSceneManager.scout_gacha_buttons"] = 3, ["ScoutGachaResultDisplayer.scout_gacha_buttons"] = 3,
                ["ScoutSceneManager.item_spr"] = 8, ["ScoutButton.top_num_img"] = 2, ["ScoutButton.bot_num"] = 4,
                ["ScoutButton.button_images"] = 2, ["ScoutButton.hito_sprites"] = 2, ["ScoutButton.purple_num"] = 10,
                ["ScoutButton.blue_num"] = 10, ["ScoutPopUpWindow.star_type_sprite"] = 2, ["Effect.GachaFallManager.N_R_dot_img_tr"] = 3,
                // The crown star shop: the age buttons (close, under 15, 16 to 19, the rest), the store's back button, the
                // purchase's OK and its stars before and after; the exchange shop's three shops (pieces, rare pieces, event).
                ["StoreAgeConfirmation._activeButtons"] = 4, ["StorePhysical._activeButtons"] = 1,
                ["StoreConfirmation._interactiveButtons"] = 1, ["StoreConfirmation._interactiveText"] = 2,
                ["ItemShopManager._shopTabButton"] = 3, ["ItemShopManager._shopTabButtonSprite"] = 3,
                ["ItemShopManager._shopTabSelectedButtonSprite"] = 3, ["ItemShopManager._productScrollView"] = 3,
                ["ItemShopManager._productScrollViewContent"] = 3,
                // The audition: five matches (a take number and a crystal each), three parameters (Vo, Ac, Se), fever
                // codes 1-3, extra wins 2-4, a treasure box a rival group.
                ["AuditionButtleWindow.spTakeNum"] = 5, ["AuditionButtleWindow.imgClystal"] = 5,
                ["AuditionButtleWindow.ourParam"] = 3, ["AuditionButtleWindow.rivParam"] = 3,
                ["AuditionButtleWindow.ourParamFader"] = 3, ["AuditionButtleWindow.rivParamFader"] = 3,
                ["AuditionButtleWindow.ourParams"] = 3, ["AuditionButtleWindow.rivParams"] = 3, ["AuditionButtleWindow.sprFeverType"] = 3,
                ["AuditionButtlesPrefab.sprCP_Juushi"] = 3, ["AuditionButtlesPrefab.sprCP_TyouJuushi"] = 3, ["AuditionButtlesPrefab.sprCP_Only"] = 3,
                ["AuditionResult.sprTakeN_win"] = 5, ["AuditionResult.sprTakeN_lose"] = 5, ["AuditionResult.sprExtraWin"] = 3,
                ["AuditionResult.sprTakara"] = 8, ["AuditionResult.member"] = 5,
                // The card list and the units: a tile's five hearts and jewels; the unit editor's five selected cards,
                // pages and tabs, its 55 unit places (5 studio and 5 audition units, the favourite), ten sub-unit cards,
                // the four rarities and elements and seven units' sprites.
                ["ListCard.Hearts"] = 5, ["ListCard.Hearts_m"] = 5, ["ListCard.HeartImages"] = 5, ["ListCard.Jewels"] = 5,
                ["CardListDirector.ElementSprites"] = 4, ["CardListDirector.GroupSprites"] = 7,
                ["UnitEditor.SelectedCardImages"] = 5, ["UnitEditor._SelectedCardIcon"] = 5, ["UnitEditor.ColoredFrames"] = 5,
                ["UnitEditor.PlayingTabs"] = 5, ["UnitEditor._UnitCards"] = 55, ["UnitEditor.SubUnitImages"] = 10,
                ["UnitEditor._SubUnitCards"] = 10, ["UnitEditor.FrameSprites"] = 4, ["UnitEditor.ElementSprites"] = 4,
                ["UnitEditor.GroupSprites"] = 7, ["UnitEditor.SkillLinkRaritySprite"] = 4,
                ["UnitCard.Hearts"] = 5, ["UnitCard.HeartImages"] = 5, ["UnitCard.Stars"] = 4, ["SelectedCardIcon.RarityFrames"] = 4,
                ["PageChange.page"] = 5, ["PageChange.point"] = 5,
                // The studio's names and bases of its 14 studios (the event's the last).
                ["StudioAPIController.NameSprite"] = 14, ["StudioAPIController.BaseSprite"] = 14, ["StudioAPIController.BestScore"] = 7,
                ["EventController.Base"] = 3, ["EventController.Off"] = 3, ["EventController.RankPage"] = 3, ["EventController.RankBanner"] = 3,
                ["ItemOrderButton.OrderButtonImages"] = 2, ["DormItemManager.RarityFrames"] = 4, ["DormExpansion.ExpansionWindows"] = 3,
                // The dorm's card screens: hearts and jewels (five), rarities and elements (four), units (seven), the
                // off-record stories (three), the profile's panels (eight), the lesson items (three).
                ["CardDetailManager.UnitButtonImage"] = 7, ["CardDetailManager.UnitDetailImage"] = 7, ["CardDetailManager.ElementIcons"] = 4,
                ["CardDetailManager.NameFrames"] = 4, ["CardDetailManager.HeartFrames"] = 5, ["CardDetailManager.Hearts_m"] = 5,
                ["CardDetailManager.Jewels"] = 5, ["CardDetailManager.HeartImages"] = 5, ["CardDetailManager.OffrecoButtons"] = 3,
                ["CardDetailManager.OffrecoButtonsOff"] = 3, ["CardDetailManager.ProfileHidePanels"] = 8, ["CardDetailManager.HidePanelTexts"] = 8,
                ["LessonManager.OuterFrames"] = 3, ["BaseCard.RarityFrames"] = 4, ["BaseCard.RarityStars"] = 4, ["BaseCard.Elements"] = 4,
                ["ChosenCard.RarityFrames"] = 4, ["ChosenCard.RarityStars"] = 4, ["ChosenCard.ElementImages"] = 4, ["ChosenCard.GroupImages"] = 7,
                ["CVLessonManager.HeartFrames"] = 5, ["CVLessonManager.Jewels"] = 5, ["CVLessonManager.Hearts_max"] = 5, ["CVLessonManager.Hearts"] = 5,
                ["CVLessonManager.HeartFrameImages"] = 5, ["CVLessonManager.JewelImages"] = 5, ["CVLessonManager.ClassupRarityStars"] = 4,
                ["CVLessonManager.rarityFrames"] = 4, ["CVLessonManager.RarityStars"] = 4, ["CVLessonManager.ResultHeartFrames"] = 5,
                ["CVLessonManager.ResultJewels"] = 5, ["CVLessonManager.ResultHearts_max"] = 5, ["CVLessonManager.ResultHearts"] = 5,
                ["CVLessonManager.itemIcon"] = 3, ["CVLessonManager.ItemRarityFrames"] = 3, ["CVLessonManager.ItemImages"] = 3, ["CVLessonManager.ItemRaritySprite"] = 4,
                ["PresentManager.HeartFrames"] = 5, ["PresentManager.HeartsMax"] = 5, ["PresentManager.Hearts"] = 5, ["PresentManager.HeartsPlus"] = 5,
                ["PresentManager.HeartsPlusMax"] = 5, ["PresentManager.ResultHeartFrames"] = 5, ["PresentManager.ResultHearts"] = 5, ["PresentManager.ResultHeartsMax"] = 5,
                ["CVLessonResultAnimation.HeartFrames"] = 5, ["CVLessonResultAnimation.Jewels"] = 5, ["PresentResultAnimation.HeartGage"] = 5,
                ["PresentResultAnimation.HeartGageMax"] = 5, ["PresentResultAnimation.Heart"] = 5,
                ["UnitTab1.ImproUnits"] = 5, ["UnitTab1.AuditionUnits"] = 5, ["UnitTab2.ButtonSelected"] = 5, ["ArrowButton.ButtonSelected"] = 5,
                ["APICallerStory.News"] = 4,              // a "new" mark a story kind
            };
        }
    }
}
