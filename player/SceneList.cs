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

        // Home: its manager (the rank header first: the manager's load reads it at once); the home block (the banners,
        // the sub buttons, the options) and the public block (the footer) that the full windows hide; the notices (with
        // a banner carousel), presents, friends and missions, closed until opened; the SNS.
        static ObjectSpec[] HomeScene()
        {
            var home = ObjectSpec.At("HomeMainBlock");
            var @public = ObjectSpec.At("PublicBlock");
            var banners = Carousel("BannerCtrl", "Controller", "HomeMainBlock/");
            banners.Fields["Notification"] = ObjectSpec.At("NotificationListCtrl");   // a notice's banner opens the notices
            return new[]
            {
                new ObjectSpec("APICallerHome", "PlayerRankController", "APICallerHome"),
                new ObjectSpec("HomeMainBlock")
                {
                    Children = new[]
                    {
                        banners,
                        new ObjectSpec("SubButtons", "SubButtonCtrl")
                        {
                            Children = new[]
                            {
                                new ObjectSpec("NewsButton", "UnityEngine.UI.Button"), new ObjectSpec("PresentButton", "UnityEngine.UI.Button"),
                                new ObjectSpec("MissionButton", "UnityEngine.UI.Button", "MissionWindowOpen") { Fields = { ["HomeMainBlock"] = home, ["PublicBlock"] = @public } },
                                new ObjectSpec("FriendButton", "UnityEngine.UI.Button"), new ObjectSpec("TwiineButton", "UnityEngine.UI.Button"),
                            },
                        },
                        new ObjectSpec("Option", "MenuOptionOpener"),
                    },
                },
                new ObjectSpec("PublicBlock") { Children = new[] { Footer() } },
                Closed(Carousel("NotificationListCtrl", "BannerController", "")),
                Closed(ObjectSpec.Of("PresentListCtrl")),
                Closed(new ObjectSpec("FriendWindow", "FriendWindow")
                {
                    Fields = { ["ToOpenObjects"] = new object[] { home, @public }, ["ToCloseObjects"] = new object[] { ObjectSpec.At("FriendWindow") } },
                }),
                Closed(new ObjectSpec("MissionWindowController", "MissionWindowController")
                {
                    Fields =
                    {
                        ["HomeMainBlock"] = home, ["PublicBlock"] = @public, ["Freind"] = ObjectSpec.At("FriendWindow"),
                        ["NormalWindow"] = ObjectSpec.At("MissionWindowController/Normal"), ["BeginnerWindow"] = ObjectSpec.At("MissionWindowController/Beginner"),
                    },
                    Children = new[]
                    {
                        // The daily, weekly and event missions: a tab each, with the count to receive in a badge.
                        // The reward window, closed: the reward rows are copies of ItemFrame, which it keeps.
                        Closed(new ObjectSpec("Award", "MissionAward")
                        {
                            Fields = { ["ItemElement"] = ObjectSpec.At("MissionWindowController/Award/Items/ItemFrame") },
                            Children = new[] { new ObjectSpec("Items") { Children = new[] { new ObjectSpec("ItemFrame", "MissionAwardItem") } } },
                        }),
                        Closed(new ObjectSpec("Normal", "NormalMissionWindow")
                        {
                            Fields =
                            {
                                ["tabBTN"] = new[] { "Daily", "Weekly", "Event" }.Select(t => (object)ObjectSpec.At("MissionWindowController/Normal/" + t)).ToArray(),
                                ["RecieveWindow"] = ObjectSpec.At("MissionWindowController/Award"),
                            },
                            Children = new[] { "Daily", "Weekly", "Event" }.Select(t => new ObjectSpec(t, "UnityEngine.UI.Button", "NormalMissionTabButton")
                            {
                                Fields = { ["MissionCount"] = ObjectSpec.At("MissionWindowController/Normal/" + t + "/Badge/Count") },
                                Children = new[] { new ObjectSpec("Badge") { Children = new[] { new ObjectSpec("Count", "UnityEngine.UI.Text") } } },
                            }).ToArray(),
                        }),
                        // The beginner missions, with a mission's detail: its reward rows are copies of its own ItemFrame.
                        Closed(new ObjectSpec("Beginner", "BeginnerMissionWindow")
                        {
                            Fields = { ["RecieveWindow"] = ObjectSpec.At("MissionWindowController/Award"), ["MissionDetailWin"] = ObjectSpec.At("MissionWindowController/Beginner/Detail") },
                            Children = new[] { new ObjectSpec("Detail", "MissionDetail")
                            {
                                Fields = { ["ItemElement"] = ObjectSpec.At("MissionWindowController/Beginner/Detail/Items/ItemFrame") },
                                Children = new[] { new ObjectSpec("Items") { Children = new[] { new ObjectSpec("ItemFrame", "MissionAwardItem") } } },
                            } },
                        }),
                    },
                }),
                Twiine(),
                AreaMap(),
            };
        }

        // The area map: its spots (buttons) and their name plates, which its Awake collects (so not inside the closed
        // area talk); the area talk, closed until opened (its tutorial shows on its first opening), with the rank gains
        // shown on the return from a talk.
        static ObjectSpec AreaMap()
        {
            const string A = "SpotTalkAPI/AreaTalk";
            var spots = Enumerable.Range(1, 9).Select(i => new ObjectSpec("Spot" + i, "UnityEngine.UI.Button")).ToArray();
            var names = Enumerable.Range(1, 9).Select(i => new ObjectSpec("Spot" + i)).ToArray();
            return new ObjectSpec("SpotTalkAPI", "SpotTalkAPI")
            {
                Fields =
                {
                    ["AreaTalk"] = ObjectSpec.At(A), ["BGMap"] = ObjectSpec.At("SpotTalkAPI/Map"), ["HomeMapParent"] = ObjectSpec.At("SpotTalkAPI/Map/Spots"),
                    ["NameNewParent"] = ObjectSpec.At("SpotTalkAPI/Map/Names"), ["UnitRankTemp"] = ObjectSpec.At(A + "/Ranks/UnitRank"),
                },
                Children = new[]
                {
                    new ObjectSpec("Map") { Children = new[] { new ObjectSpec("Spots") { Children = spots }, new ObjectSpec("Names") { Children = names } } },
                    Closed(new ObjectSpec("AreaTalk", "AreaTalkTutorial")
                    {
                        Children = new[] { new ObjectSpec("Talk"), new ObjectSpec("Ranks") { Children = new[] { new ObjectSpec("Rank"), new ObjectSpec("UnitRank") } } },
                    }),
                },
            };
        }

        // The SNS: its window closed, with the timeline (a row a post; in its buttons' group five characters' accounts, each a
        // ProfileButton that opens its character's profile: the profile's CharaButtons, which its opening animates), a post's
        // detail and a profile (which switches back to where it was opened from).
        static ObjectSpec Twiine()
        {
            const string W = "TwiineManager/Window";
            var accounts = Enumerable.Range(1, 5).ToArray();
            var panels = new Dictionary<string, object>
            {
                ["PostList"] = ObjectSpec.At(W + "/PostList"), ["Detail"] = ObjectSpec.At(W + "/Detail"), ["Profile"] = ObjectSpec.At(W + "/Profile"),
            };
            var manager = new ObjectSpec("TwiineManager", "TwiineManager", "TwiSEController")
            {
                Children = new[]
                {
                    Closed(new ObjectSpec("Window")
                    {
                        Children = new[]
                        {
                            new ObjectSpec("PostList") { Children = new[] { new ObjectSpec("Post", "UnityEngine.UI.Button"), new ObjectSpec("Buttons", "UnityEngine.CanvasGroup")
                            {
                                Children = accounts.Select(i => new ObjectSpec("Account" + i, "UnityEngine.UI.Button", "UnityEngine.CanvasGroup", "ProfileButton") { Fields = { ["charaID"] = i } }).ToArray(),
                            } } },
                            new ObjectSpec("Detail"),
                            new ObjectSpec("Profile", "ProfileBackButton", "ProfileAnimation") { Fields = new Dictionary<string, object>(panels)
                            {
                                ["CharaButtons"] = accounts.Select(i => (object)ObjectSpec.At(W + "/PostList/Buttons/Account" + i)).ToArray(),
                            } },
                        },
                    }),
                },
            };
            foreach (var pair in panels) manager.Fields[pair.Key] = pair.Value;
            manager.Fields["TwiineWindow"] = ObjectSpec.At(W);
            manager.Fields["PostRow"] = ObjectSpec.At(W + "/PostList/Post");
            manager.Fields["ProfileSwitcher"] = ObjectSpec.At(W + "/Profile");
            manager.Fields["ProfileAnimator"] = ObjectSpec.At(W + "/Profile");
            return manager;
        }

        // Menu: its manager (with the rank header, the item list's caller and the options' opener), the item list (rows
        // copied from a kept prefab) and its use window, the profile (its four fields, the input window, the titles' list,
        // detail and completion), the home backgrounds (buttons copied from a kept prefab), the transfer password and the
        // help; a system window each.
        static ObjectSpec[] MenuScene()
        {
            var P = "ProfileManager";
            var fields = new[] { ("NickName", 0, "_nickNameChange"), ("FamilyName", 1, "_familyNameChange"), ("FirstName", 2, "_firstNameChange"), ("Comment", 3, "_commentChange") };
            var profile = Closed(new ObjectSpec(P, P)
            {
                Fields = { ["_inputWindow"] = ObjectSpec.At(P + "/Input"), ["WorningNGWordWidnow"] = ObjectSpec.At(P + "/NGWord") },
                Children = fields.Select(f => new ObjectSpec(f.Item1, "UnityEngine.UI.Button", "ProfileChange")
                {
                    Fields = { ["_type"] = f.Item2, ["_profileManager"] = ObjectSpec.At(P) },
                }).Concat(new[]
                {
                    new ObjectSpec("Input", "ProfileInputWindow")
                    {
                        Fields = { ["_inputWindow"] = ObjectSpec.At(P + "/Input/Window"), ["_inputField"] = ObjectSpec.At(P + "/Input/Window/NameInput"), ["_okButton"] = ObjectSpec.At(P + "/Input/Window/OK"), ["_profileManager"] = ObjectSpec.At(P) },
                        Children = new[] { Window("Window", TextField("NameInput"), new ObjectSpec("OK", "UnityEngine.UI.Button")) },
                    },
                    Window("NGWord"),
                    new ObjectSpec("Titles", "ProfileTitleWindow")
                    {
                        Fields = { ["_titelListWindow"] = ObjectSpec.At(P + "/Titles/List"), ["_titleDetailWindow"] = ObjectSpec.At(P + "/Titles/Detail"), ["_completeWindow"] = ObjectSpec.At(P + "/Titles/Complete") },
                        Children = new[] { Window("List"), Window("Detail"), Window("Complete") },
                    },
                }).ToArray(),
            });
            foreach (var f in fields) profile.Fields[f.Item3] = ObjectSpec.At(P + "/" + f.Item1);
            const string I = "ItemUseWindow", B = "BackUpWindow";
            return new[]
            {
                new ObjectSpec("MenuSceneManager", "PlayerRankController", "MenuSceneManager", "APIControllerInMenu", "MenuOptionOpener")
                {
                    Fields = { ["_ItemManager"] = ObjectSpec.At("ItemManager") },
                },
                new ObjectSpec("ItemManager", "ItemManager")
                {
                    Fields = { ["_possessItemPrefab"] = ObjectSpec.At("ItemManager/Prefabs/Item"), ["_itemUseWindow"] = ObjectSpec.At(I), ["_detailWindow"] = ObjectSpec.At("ItemManager/Detail") },
                    Children = new[] { Closed(new ObjectSpec("Prefabs") { Children = new[] { new ObjectSpec("Item", "UnityEngine.UI.Button", "ItemSelect") } }), Window("Detail") },
                },
                new ObjectSpec(I, I)
                {
                    Fields =
                    {
                        ["_detailWindow"] = ObjectSpec.At(I + "/Detail"), ["_confirmWindow"] = ObjectSpec.At(I + "/Confirm"),
                        ["_completeWindow"] = ObjectSpec.At(I + "/Complete"), ["_failureWindow"] = ObjectSpec.At(I + "/Failure"),
                    },
                    Children = new[] { Window("Detail"), Window("Confirm"), Window("Complete"), Window("Failure") },
                },
                profile,
                new ObjectSpec("BackGroundSetup", "BackGroundSetup")
                {
                    Active = false,
                    Fields = { ["_bgButtonPrefab"] = ObjectSpec.At("BackGroundSetup/Prefabs/Background") },
                    Children = new[] { Closed(new ObjectSpec("Prefabs") { Children = new[] { new ObjectSpec("Background", "UnityEngine.UI.Button", "UnityEngine.UI.Image", "BackGroundButton") } }) },
                },
                // The transfer password: typed into its input field, shown in the text that the window reads.
                new ObjectSpec(B, B)
                {
                    Fields =
                    {
                        ["_inputFrame"] = ObjectSpec.At(B + "/Input"), ["txtTransferPass"] = ObjectSpec.At(B + "/Input/Password/textComponent"),
                        ["OkBtn"] = ObjectSpec.At(B + "/Input/PasswordOK"), ["error_win"] = ObjectSpec.At(B + "/Error"), ["completeWindow"] = ObjectSpec.At(B + "/Complete"),
                    },
                    Children = new[] { Window("Input", TextField("Password"), new ObjectSpec("PasswordOK", "UnityEngine.UI.Button")), Window("Error"), Window("Complete") },
                },
                new ObjectSpec("HelpWebView", "HelpWebView") { Fields = { ["_window"] = ObjectSpec.At("HelpWebView/Window") }, Children = new[] { Window("Window") } },
                Footer(),
            };
        }

        // A system window (closed until opened), holding what is given.
        static ObjectSpec Window(string name, params ObjectSpec[] children)
        {
            return new ObjectSpec(name, "UnityEngine.CanvasGroup", "SystemWindow") { Active = false, Children = children };
        }

        // An input field whose typed text shows in its child "textComponent".
        static ObjectSpec TextField(string name)
        {
            return new ObjectSpec(name, "UnityEngine.UI.InputField") { Children = new[] { new ObjectSpec("textComponent", "UnityEngine.UI.Text") } };
        }

        static ObjectSpec Closed(ObjectSpec spec)
        {
            spec.Active = false;
            return spec;
        }

        // An object of the class whose carousel field holds a BannerSnapCtrlNew, and whose BannerContenter is the
        // carousel's content (path: the object's parents in the scene, "" at the root).
        static ObjectSpec Carousel(string owner, string field, string path)
        {
            var at = path + owner + "/Carousel";
            return new ObjectSpec(owner, owner)
            {
                Fields = { [field] = ObjectSpec.At(at), ["BannerContenter"] = ObjectSpec.At(at + "/ScrollView/content") },
                Children = new[]
                {
                    new ObjectSpec("Carousel", "BannerSnapCtrlNew")
                    {
                        Fields = { ["ItemScrollView"] = ObjectSpec.At(at + "/ScrollView"), ["ItemPrefab"] = ObjectSpec.At(at + "/ScrollView/content/Banner") },
                        Children = new[] { new ObjectSpec("ScrollView", "UnityEngine.UI.ScrollRect")
                        {
                            Children = new[] { new ObjectSpec("content") { Children = new[] { new ObjectSpec("Banner", "UnityEngine.UI.Image", "UnityEngine.UI.Button") } } },
                        } },
                    },
                },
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
                ["Home"] = HomeScene(),
                ["Menu"] = MenuScene().Concat(new[] { ExchangeShop() }).ToArray(),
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
                ["Improvisation"] = ImproScene(),
                ["Recording"] = RecordingScene(),
                ["Scout"] = new[] { Scout() },
                ["GachaEffect"] = new[] { GachaEffect() },
                ["Story"] = StoryScene(),
                ["StoryV3"] = StoryV3Scene(),
                ["Story_PrologueX"] = StoryPrologueXScene(),
                ["Stroll"] = StrollScene(),
                ["NewDorm"] = DormScene(),
                ["Transfer"] = Roots("TransferManager"),
                ["Cheat"] = Roots("CheatManager"),
            };
        }

        // The card list where its code looks first ("Canvas/SafeArea/CardList/..."): the list, the unit editor, the order
        // button and the sort window (closed until opened: a button a sort type and a box a narrow condition, each with its
        // number), and what the scene holds beside them.
        static ObjectSpec CardListCanvas(ObjectSpec unitEditor, params ObjectSpec[] beside) { return CardListCanvas(unitEditor, new ObjectSpec[0], beside); }

        static ObjectSpec CardListCanvas(ObjectSpec unitEditor, ObjectSpec[] inList, params ObjectSpec[] beside)
        {
            const string window = "Canvas/SafeArea/CardList/SortWindow/Sort/";
            var sort = new ObjectSpec("SortWindow", "SortButtonDirector")
            {
                Children = new[] { Closed(new ObjectSpec("Sort") { Children = Enumerable.Range(0, 15).Select(i => new ObjectSpec("Sort" + i, "SortButton") { Fields = { ["thisID"] = i } })
                    .Concat(Enumerable.Range(0, 15).Select(i => new ObjectSpec("Narrow" + i, "NarrowCheckbox") { Fields = { ["boxID"] = i } })).ToArray() }) },
            };
            sort.Fields["Sort"] = ObjectSpec.At("Canvas/SafeArea/CardList/SortWindow/Sort");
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
            // In the dorm the name field is the unit screen's, hidden while cards are chosen.
            if (inDorm) unitEditor.Fields["UnitNameInput"] = ObjectSpec.At("Canvas/SafeArea/CardList/UnitEditor/UnitNameInput");
            return unitEditor;
        }

        // Studio: its manager with the rank header and the producer race deck, the event top, its sounds, and the unit
        // editor of the party change (not the dorm's) with its select-all button, which opens the card list to choose
        // from (closed until then), and its auto button, which opens the popup's auto confirm (closed until then).
        static ObjectSpec[] StudioScene()
        {
            var selectAll = ObjectSpec.Of("StudioUnitSelectButton");
            selectAll.Fields["SelectAllOKButton"] = ObjectSpec.At("Canvas/SafeArea/CardList/UnitEditor/OKButton");
            selectAll.Fields["appear"] = new[] { ObjectSpec.At("Canvas/SafeArea/CardList/List") };
            var unitEditor = UnitEditor(false, "Canvas/SafeArea/CardList/UnitEditor/OKButton");
            unitEditor.Children = unitEditor.Children.Concat(new[] { new ObjectSpec("autoButton", "UnityEngine.UI.Button", "UnitAutoButton")
                { Fields = { ["AutoConfirmFrame"] = ObjectSpec.At("StudioAPIController/Popup/RecomondImpro") } } }).ToArray();
            unitEditor.Fields["autoButton"] = ObjectSpec.At("Canvas/SafeArea/CardList/UnitEditor/autoButton");
            return new[]
            {
                // The producer race deck reads the rank header's stamina from its own object, as the manager does. The
                // audition's rival panel and the lesson's stage list hold their first visit's tutorial (closed until opened).
                // The stamina refill window that a start without enough IP copies, kept closed. The producer race deck's
                // button is off until a race runs (the deck turns it on); the list that the race deck hides and shows again
                // is the studio list. The popup: the unit pages (their page is the party that a start plays), the deck
                // (closed by its wiring) with its arrows and unit tabs, the auto confirm (closed).
                new ObjectSpec("StudioAPIController", "StudioAPIController", "PlayerRankController", "PuReDeckController")
                {
                    Children = new[] { new ObjectSpec("StudioPVP", "RivalTutorial") { Active = false }, new ObjectSpec("EtudeList1", "DeckTutorial") { Active = false },
                        Closed(new ObjectSpec("Prefabs") { Children = new[] { RefillWindow("StudioAPIController/Prefabs/IPAPWindow") } }),
                        new ObjectSpec("PuReButton", "UnityEngine.UI.Button") { Fields = { ["enabled"] = false } }, new ObjectSpec("StudioList"),
                        new ObjectSpec("Popup") { Children = new[] { new ObjectSpec("UnitPages", "PageChange") { Fields = { ["contentType"] = 1 } },
                            new ObjectSpec("Deck") { Children = Roots("ArrowButton", "UnitTab2") }, Hidden("RecomondImpro") } } },
                    Fields = { ["StudioPVP"] = ObjectSpec.At("StudioAPIController/StudioPVP"), ["EtudeList1"] = ObjectSpec.At("StudioAPIController/EtudeList1"),
                        ["ipap_lack_win_prefab"] = ObjectSpec.At("StudioAPIController/Prefabs/IPAPWindow"), ["PuReButton"] = ObjectSpec.At("StudioAPIController/PuReButton"),
                        ["StudioList"] = ObjectSpec.At("StudioAPIController/StudioList"), ["Listobj"] = ObjectSpec.At("StudioAPIController/StudioList"),
                        ["Popup"] = ObjectSpec.At("StudioAPIController/Popup"), ["Deck"] = ObjectSpec.At("StudioAPIController/Popup/Deck") },
                },
                ObjectSpec.Of("EventController"), ObjectSpec.Of("StudioAudioController"),
                CardListCanvas(unitEditor, new[] { Hidden("List") }, selectAll), Footer(),
            };
        }

        // NewDorm: its manager with the rank header, the items, the music, the curtain's lift; under SafeArea the screens
        // that the code finds by name (the card list's detail and large frame; the retake, lesson, unit, voice lesson and
        // gift screens and their confirm panels, closed), the image and detail managers (the detail's return reopens the
        // confirm panel that it closed), the dorm expansion, and the top's buttons: each closes the top and the screens (its
        // disappear list), opens its screen (its appear list) and shows the card list for it; each screen's way back to the top.
        static ObjectSpec[] DormScene()
        {
            const string area = "Canvas/SafeArea/";
            var menus = new[] { ("CardListMenu", "CardList/List/LargeFrame", 1), ("UnitMenu", "Unit", 4), ("LessonMenu", "Lesson", 2),
                ("CVLessonMenu", "CVLesson", 6), ("RetakeMenu", "Retake", 0), ("PresentMenu", "Present", 7) };
            var top = new ObjectSpec("DormTop")
            {
                Children = menus.Select(m => new ObjectSpec(m.Item1, "DormTopButton")
                {
                    Fields = { ["disappear"] = new[] { ObjectSpec.At(area + "DormTop") }.Concat(menus.Select(o => ObjectSpec.At(area + o.Item2))).ToArray(),
                        ["appear"] = new[] { ObjectSpec.At(area + m.Item2) } },
                }).Concat(new[] { ObjectSpec.Of("DormExpansion") }).ToArray(),
            };
            var list = new ObjectSpec("List") { Children = new[] { new ObjectSpec("Detail") { Children = new[] { ObjectSpec.Of("CardDetailManager") } },
                Closed(new ObjectSpec("LargeFrame") { Children = new[] { BackToTop("CardList/List/LargeFrame") } }) } };
            // The lesson's button is the one ListCard names. Its tabs (partners or notes, each tab's button shown while the
            // other is open) and the notes' frame, closed until a card is chosen; its clear (the partners, or on the notes'
            // tab the notes' counts), auto select (partners or notes, as the tab), the back to its card choice; its result
            // (closed until the lesson ends), whose OK goes back to the card choice and whose again keeps the card.
            const string L = area + "Lesson/";
            // The select-all screen's OK goes back to the unit screen: its frame and its back close, the list, the name field
            // and the way back to the top open.
            const string U = area + "Unit/";
            var dormOK = UnitOKButton();
            var selectFrame = new[] { ObjectSpec.At(U + "SelectFrame"), ObjectSpec.At(U + "UnitBack") };
            var back = new[] { ObjectSpec.At(U + "UnitScrollView"), ObjectSpec.At(area + "CardList/UnitEditor/UnitNameInput"), ObjectSpec.At(U + "BackToTop") };
            dormOK.Fields["disappear"] = selectFrame;
            dormOK.Fields["disappearMax"] = 2;
            dormOK.Fields["appear"] = back;
            dormOK.Fields["appearMax"] = 3;
            // The unit screen's back, shown with the select-all frame (UnitBackController: a layer a tap; the frame's back
            // clears the choice and sets the list's content 4), the way back to the top, the auto select (its confirm
            // closed until asked) and the link skills' list (closed until asked).
            var unitEditor = UnitEditor(true, U + "SelectFrame/OKButton");
            unitEditor.Fields["autoButton"] = ObjectSpec.At(U + "autoButton");
            unitEditor.Fields["inputButton"] = ObjectSpec.At(U + "inputButton");
            unitEditor.Fields["selectAllButton"] = ObjectSpec.At(U + "selectAllButton");
            unitEditor.Fields["BackButton1"] = ObjectSpec.At(U + "BackToTop");
            unitEditor.Fields["BackButton2"] = ObjectSpec.At(U + "UnitBack");
            var unitBack = new ObjectSpec("UnitBack", "UnityEngine.UI.Button", "UnitBackController")
            {
                Active = false,
                Fields =
                {
                    ["UnitSelectAllDisappear"] = selectFrame, ["UnitSelectAllAppear"] = back,
                    ["UnitSelectDisappear"] = new[] { ObjectSpec.At(area + "CardList/List/LargeFrame"), ObjectSpec.At(U + "UnitBack") }, ["UnitSelectAppear"] = back,
                    ["UnitEditor"] = ObjectSpec.At(area + "CardList/UnitEditor"), ["SelectFrame"] = ObjectSpec.At(U + "SelectFrame"), ["Unit"] = ObjectSpec.At(area + "Unit"),
                    ["LargeFrame"] = ObjectSpec.At(area + "CardList/List/LargeFrame"), ["CardListDirector"] = ObjectSpec.At(area + "CardList/CardListDirector"),
                },
            };
            // The unit screen's pages (PageChange on its scroll view, a page a unit), turned by its arrows (ArrowButton) and
            // its tabs (UnitTab2, a button a unit, each with its highlight); the unit types' tabs (UnitTab1, which branches
            // on its button's name: Button1 studio, Button2 audition, Button3 favourite, each with its highlight, which the
            // auto select reads).
            var tab2 = Enumerable.Range(0, 5).Select(i => (object)ObjectSpec.At(U + "Tab2/UnitPage" + (i + 1) + "/Selected")).ToArray();
            var pages = new ObjectSpec("UnitScrollView", "PageChange") { Fields = { ["contentType"] = 1 } };
            var arrows = new ObjectSpec("ArrowButtons", "ArrowButton")
            {
                Children = new[] { new ObjectSpec("LeftArrow", "UnityEngine.UI.Button"), new ObjectSpec("RightArrow", "UnityEngine.UI.Button") },
                Fields = { ["_pageChange"] = ObjectSpec.At(U + "UnitScrollView"), ["ButtonSelected"] = tab2 },
            };
            var pageTabs = new ObjectSpec("Tab2", "UnitTab2")
            {
                Children = Enumerable.Range(1, 5).Select(i => new ObjectSpec("UnitPage" + i, "UnityEngine.UI.Button") { Children = new[] { new ObjectSpec("Selected") } }).ToArray(),
                Fields = { ["_pageChange"] = ObjectSpec.At(U + "UnitScrollView"), ["ButtonSelected"] = tab2, ["AutoButton"] = ObjectSpec.At(U + "autoButton") },
            };
            var types = new ObjectSpec("UnitTypes")
            {
                Children = Enumerable.Range(1, 3).Select(i => new ObjectSpec("Button" + i, "UnityEngine.UI.Button", "UnitTab1")
                {
                    Children = new[] { new ObjectSpec("Selected") },
                    Fields = Enumerable.Range(1, 3).ToDictionary(b => "Button" + b + "Selected", b => (object)ObjectSpec.At(U + "UnitTypes/Button" + b + "/Selected")),
                }).ToArray(),
            };
            foreach (var type in types.Children)
            {
                type.Fields["UnitScrollView"] = ObjectSpec.At(U + "UnitScrollView");
                type.Fields["ArrowButtons"] = ObjectSpec.At(U + "ArrowButtons");
                type.Fields["Tab2"] = ObjectSpec.At(U + "Tab2");
                type.Fields["AutoButton"] = ObjectSpec.At(U + "autoButton");
                type.Fields["InputButton"] = ObjectSpec.At(U + "inputButton");
                type.Fields["SelectButton"] = ObjectSpec.At(U + "selectAllButton");
            }
            var tab = new ObjectSpec("LessonTab", "LessonTab")
            {
                Children = new[] { Hidden("PartnerButton", "UnityEngine.UI.Button"), Hidden("ItemButton", "UnityEngine.UI.Button") },
                Fields =
                {
                    ["PartnerButton"] = ObjectSpec.At(L + "LessonTab/PartnerButton"), ["ItemButton"] = ObjectSpec.At(L + "LessonTab/ItemButton"),
                    ["PartnerFrame"] = ObjectSpec.At(L + "PartnerFrame"), ["ItemFrame"] = ObjectSpec.At(L + "ItemFrame"),
                },
            };
            var lesson = new ObjectSpec("Lesson", "LessonManager")
            {
                Active = false,
                Children = new[] { new ObjectSpec("LargeFrame", "LessonCardSelect") { Fields = { ["_LessonTab"] = ObjectSpec.At(L + "LessonTab") } }, Hidden("PartnerFrame"),
                    // The button that a lesson card's choice turns off (ListCard finds it by this path): not the start, which
                    // waits in the confirmation; its click held off, it is neither shown nor tapped.
                    new ObjectSpec("Button") { Children = new[] { new ObjectSpec("LessonButton", "UnityEngine.UI.Button") { Fields = { ["enabled"] = false } } } },
                    tab, Hidden("ItemFrame"),
                    new ObjectSpec("ClearButton", "UnityEngine.UI.Button", "LessonClearButton") { Fields = { ["PartnerFrame"] = ObjectSpec.At(L + "PartnerFrame") } },
                    new ObjectSpec("LessonAuto", "UnityEngine.UI.Button", "LessonAutoButton") { Fields = { ["PartnerFrame"] = ObjectSpec.At(L + "PartnerFrame") } },
                    new ObjectSpec("LessonBack", "UnityEngine.UI.Button", "LessonBackButton"), BackToTop("Lesson"),
                    new ObjectSpec("AnimationFrame", "LessonResultButton")
                    {
                        Active = false,
                        Fields = { ["Panel"] = ObjectSpec.At(area + "LessonConfirm/Panel"), ["LessonLargeFrame"] = ObjectSpec.At(L + "LargeFrame"),
                            ["PartnerFrame"] = ObjectSpec.At(L + "PartnerFrame"), ["ItemFrame"] = ObjectSpec.At(L + "ItemFrame"), ["AnimationFrame"] = ObjectSpec.At(L + "AnimationFrame") },
                    } },
                Fields = { ["LessonButton"] = ObjectSpec.At(area + "LessonConfirm/Panel/Button/LessonButton"), ["ItemTab"] = ObjectSpec.At(L + "LessonTab/ItemButton"),
                    ["ClearButton"] = ObjectSpec.At(L + "ClearButton"), ["AnimationFrame"] = ObjectSpec.At(L + "AnimationFrame") },
            };
            // The gift's item list: its content, and the item icon that the list copies (a tap picking its item), kept
            // closed where the scene keeps its templates; its OK and clear, off until an item is chosen; the list's sort (its window
            // closed until opened: a button a sort type 1 to 8) and order; its result, closed until the gift is given.
            const string G = area + "Present/";
            var present = new ObjectSpec("Present", "PresentManager")
            {
                Active = false,
                Children = new[] { new ObjectSpec("LargeFrame"), Hidden("ItemSelect"), new ObjectSpec("ItemContent"),
                    new ObjectSpec("Templates") { Active = false, Children = new[] { new ObjectSpec("ItemIcon", "UnityEngine.UI.Button", "PresentItemIcon") } },
                    new ObjectSpec("OKButton", "UnityEngine.UI.Button") { Fields = { ["interactable"] = false } },
                    new ObjectSpec("ClearButton", "UnityEngine.UI.Button") { Fields = { ["interactable"] = false } },
                    new ObjectSpec("ItemSort", "ItemSortManager")
                    {
                        Children = new[] { new ObjectSpec("ItemSortOpen", "UnityEngine.UI.Button"), Closed(new ObjectSpec("SortWindow")
                        {
                            Children = Enumerable.Range(1, 8).Select(i => new ObjectSpec("ItemSort" + i, "UnityEngine.UI.Button", "ItemSortButton") { Fields = { ["thisID"] = i } })
                                .Concat(new[] { new ObjectSpec("ItemSortOK", "UnityEngine.UI.Button"), new ObjectSpec("ItemSortCancel", "UnityEngine.UI.Button") }).ToArray(),
                        }) },
                        Fields = { ["SortWindow"] = ObjectSpec.At(G + "ItemSort/SortWindow"), ["ContentTransform"] = ObjectSpec.At(G + "ItemContent"),
                            ["_ItemSortButtons"] = Enumerable.Range(1, 8).Select(i => ObjectSpec.At(G + "ItemSort/SortWindow/ItemSort" + i)).ToArray() },
                    },
                    new ObjectSpec("ItemOrderButton", "UnityEngine.UI.Button", "ItemOrderButton"), BackToTop("Present"),
                    new ObjectSpec("AnimationFrame", "PresentResultButton") { Active = false, Fields = { ["disappears"] = new[] { ObjectSpec.At(G + "AnimationFrame") } } } },
                Fields = { ["OKButton"] = ObjectSpec.At(G + "OKButton"), ["ClearButton"] = ObjectSpec.At(G + "ClearButton"), ["AnimationFrame"] = ObjectSpec.At(G + "AnimationFrame") },
            };
            // The lesson's and the retake's confirmations, closed until their OK opens them: each start button in "Button"
            // (the retake's result hides it, with the chosen cards' copies in "Image"), and the alerts.
            var lessonConfirm = Hidden("Panel");
            lessonConfirm.Children = new[] { new ObjectSpec("Button") { Children = new[] { new ObjectSpec("LessonButton", "UnityEngine.UI.Button") } } };
            var retakeConfirm = Hidden("Panel");
            retakeConfirm.Children = new[] { new ObjectSpec("Image"), new ObjectSpec("Button") { Children = new[] { new ObjectSpec("RetakeButton", "UnityEngine.UI.Button") } } };
            const string RC = area + "RetakeConfirm/Panel/";
            var retake = new ObjectSpec("Retake", "RetakeManager")
            {
                Active = false, Children = new[] { BackToTop("Retake") },
                Fields = { ["Image"] = ObjectSpec.At(RC + "Image"), ["Button"] = ObjectSpec.At(RC + "Button"), ["RetakeButton"] = ObjectSpec.At(RC + "Button/RetakeButton") },
            };
            var confirms = ObjectSpec.Of("DetailPositionChange");
            confirms.Fields["LessonConfPanel"] = ObjectSpec.At(area + "LessonConfirm/Panel");
            confirms.Fields["RetakeConfPanel"] = ObjectSpec.At(area + "RetakeConfirm/Panel");
            var items = ObjectSpec.Of("DormItemManager");
            items.Fields["ItemIconPrefab"] = ObjectSpec.At(area + "Present/Templates/ItemIcon");
            items.Fields["PresentItemContent"] = ObjectSpec.At(area + "Present/ItemContent");
            items.Fields["_ItemSortManager"] = ObjectSpec.At(G + "ItemSort");
            items.Fields["_ItemOrderButton"] = ObjectSpec.At(G + "ItemOrderButton");
            return new[]
            {
                new ObjectSpec("APIControllerInDorm", "APIControllerInDorm", "PlayerRankController"), items,
                ObjectSpec.Of("DormBGMManager"), ObjectSpec.Of("SceneChangeImage"),
                // The studio's manager is not in this scene: a closed one answers the unit cards' field of it.
                Hidden("StudioAPIController", "StudioAPIController"), Footer(),
                CardListCanvas(unitEditor, new[] { list },
                    Alerts(retake, retakeConfirm, area + "RetakeConfirm/Panel", "InRetakeConfirm", "CheckSR", "CheckRaised", "CheckBonus"),
                    new ObjectSpec("RetakeConfirm") { Children = new[] { retakeConfirm } },
                    Alerts(lesson, lessonConfirm, area + "LessonConfirm/Panel", "InLessonConfirm", "CheckSR", "CheckRaised", "CheckOver"),
                    new ObjectSpec("LessonConfirm") { Children = new[] { lessonConfirm } },
                    new ObjectSpec("Unit")
                    {
                        Active = false,
                        Children = new[] { pages, new ObjectSpec("SelectFrame") { Active = false, Children = new[] { dormOK } },
                            new ObjectSpec("UnitSelect", "UnitSelectButton")
                            {
                                Fields = { ["SelectFrame"] = ObjectSpec.At(area + "Unit/SelectFrame"), ["SelectAllOKButton"] = ObjectSpec.At(area + "Unit/SelectFrame/OKButton"),
                                    ["UnitNameInput"] = ObjectSpec.At(area + "CardList/UnitEditor/UnitNameInput"), ["BackButton1"] = ObjectSpec.At(U + "BackToTop"),
                                    ["BackButton3"] = ObjectSpec.At(U + "UnitBack") },
                            },
                            unitBack, BackToTop("Unit"), arrows, pageTabs, types, new ObjectSpec("inputButton", "UnityEngine.UI.Button"),
                            new ObjectSpec("selectAllButton", "UnityEngine.UI.Button"),
                            new ObjectSpec("autoButton", "UnityEngine.UI.Button", "UnitAutoButton")
                            {
                                Fields = { ["T1B1Selected"] = ObjectSpec.At(U + "UnitTypes/Button1/Selected"), ["T1B2Selected"] = ObjectSpec.At(U + "UnitTypes/Button2/Selected") },
                            },
                            new ObjectSpec("SkillListButton", "UnityEngine.UI.Button", "SkillListButton") },
                    },
                    new ObjectSpec("CVLesson", "CVLessonManager") { Active = false, Children = new[] { BackToTop("CVLesson") } }, present,
                    ObjectSpec.Of("ImageChange"), confirms, top,
                    // What the screens share: the help line, the curtain, the effects and the character.
                    ObjectSpec.Of("ExpTextChange"), ObjectSpec.Of("TmpCurtain"), ObjectSpec.Of("Effect.DormitoryEffectManager"), ObjectSpec.Of("CharaMove")),
            };
        }

        // A dorm screen's way back to the top (BackToTopButton: the top's image, then the screen closed and the top open).
        static ObjectSpec BackToTop(string screen)
        {
            return new ObjectSpec("BackToTop", "UnityEngine.UI.Button", "BackToTopButton")
            {
                Fields = { ["disappear"] = new[] { ObjectSpec.At("Canvas/SafeArea/" + screen) }, ["appear"] = new[] { ObjectSpec.At("Canvas/SafeArea/DormTop") } },
            };
        }

        // A confirmation's alerts (an SR card, a raised card, then the retake's event bonus or the lesson's rate past 100 %),
        // in its panel at path, closed until it shows them, each with its check box that counts for the manager (flag: which one).
        static ObjectSpec Alerts(ObjectSpec manager, ObjectSpec panel, string path, string flag, params string[] alerts)
        {
            panel.Children = panel.Children.Concat(alerts.Select(a => new ObjectSpec(a)
            {
                Active = false,
                Children = new[] { new ObjectSpec("CheckBox", "UnityEngine.UI.Button", "ConfirmCheckBox") { Fields = { [flag] = true } } },
            })).ToArray();
            foreach (var a in alerts) manager.Fields[a] = ObjectSpec.At(path + "/" + a);
            manager.Fields["_ConfirmCheckBoxes"] = alerts.Select(a => (object)ObjectSpec.At(path + "/" + a + "/CheckBox")).ToArray();
            return manager;
        }

        public static Dictionary<string, ObjectSpec> Prefabs()
        {
            return new Dictionary<string, ObjectSpec>
            {
                ["OverScenes"] = OverScenes(),
                // The audition's opening and closing effects (asset bundles that hold the effect's prefab).
                ["audition_effect_start"] = new ObjectSpec("audition_effect_start", "Effect.OpeningStartEffect"),
                ["audition_effect_end"] = new ObjectSpec("audition_effect_end", "Effect.OpeningStartEffect"),
                // The walk's start and end effects.
                ["sansaku_effect_start"] = new ObjectSpec("sansaku_effect_start", "Effect.OpeningStartEffect"),
                ["sansaku_effect_end"] = new ObjectSpec("sansaku_effect_end", "Effect.OpeningStartEffect"),
                // The adlib chance's sparkle: a particle with its child layer.
                ["adlib_chance_kira"] = new ObjectSpec("adlib_chance_kira", "UnityEngine.ParticleSystem")
                {
                    Children = new[] { new ObjectSpec("kira", "UnityEngine.ParticleSystem") },
                },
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
                    // The options window, closed: its volumes and light mode inside it, and its close button.
                    new Wire("MenuOptionManager.OptionWindow", null) { Inactive = true },
                    new Wire("MenuOptionManager.BgmSlider", null, "MenuOptionManager.OptionWindow"),
                    new Wire("MenuOptionManager.SeSlider", null, "MenuOptionManager.OptionWindow"),
                    new Wire("MenuOptionManager.VoiceSlider", null, "MenuOptionManager.OptionWindow"),
                    new Wire("MenuOptionManager.LowEndToggle", null, "MenuOptionManager.OptionWindow"),
                    new Wire("MenuOptionManager.OptionWindow/OptionClose", "MenuOptionManager.Close"),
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
                ["Home"] = HomeWiring(),
                ["Studio"] = StudioWiring(),
                ["NewDorm"] = DormWiring(),
                ["Audition"] = AuditionWiring(),
                ["Story"] = StoryWiring(),
                ["StoryV3"] = StoryV3Wiring(),
                ["Stroll"] = StrollWiring(),
                ["Improvisation"] = ImproWiring(),
                ["Recording"] = RecordingWiring(),
                ["Scout"] = ScoutWiring(),
                ["GachaEffect"] = new[] { new Wire("Effect.GachaFallManager.skip_button", "Effect.GachaFallManager.SkipGacha") },
                ["Menu"] = MenuWiring().Concat(ExchangeShopWiring()).ToArray(),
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

        // Menu: a button a page (profile, background, transfer password, help, options, back to the title), and the
        // pages' buttons.
        static Wire[] MenuWiring()
        {
            const string M = "MenuSceneManager/", P = "ProfileManager", I = "ItemUseWindow", G = "BackGroundSetup", B = "BackUpWindow";
            var wires = new List<Wire>
            {
                new Wire(M + "ProfileMenu", P + ".gameObject.SetActive(true)"), new Wire(M + "ProfileMenu", P + ".Initialize"),
                new Wire(P + "/ProfileBack", P + ".OnClickBackButton"), new Wire(P + "/ProfileBack", P + ".gameObject.SetActive(false)"),
                new Wire(P + "/TitleButton", P + ".OnClickTitleButton"), new Wire(P + "/BirthdayButton", P + ".ChangeShowStatus"),
                new Wire(P + "/NickName", P + "/NickName.OnClick"), new Wire(P + "/FamilyName", P + "/FamilyName.OnClick"),
                new Wire(P + "/FirstName", P + "/FirstName.OnClick"), new Wire(P + "/Comment", P + "/Comment.OnClick"),
                new Wire(P + "/Input/Window/OK", "ProfileInputWindow.OnClickOKButton"), new Wire(P + "/Input/Window/Cancel", "ProfileInputWindow.OnClickCancelButton"),
                new Wire("ItemManager._possessItemPrefab", "ItemSelect.OnClick"),
                new Wire("ItemManager/Detail/DetailClose", "ItemManager.OnClickDetailWindowCloseButton"),
                new Wire("ItemManager._detailWindowCenterButton", null, "ItemManager/Detail"),
                new Wire(I + "/Detail/Use", I + ".OnClickDetailWindowItemUseButton"), new Wire(I + "/Detail/DetailClose", I + ".OnClickDetailWindowCloseButton"),
                new Wire(I + "/Confirm/UseOK", I + ".OnClickConfirmWindowOKButton"), new Wire(I + "/Confirm/UseCancel", I + ".OnClickConfirmWindowCancelButton"),
                new Wire(I + "/Complete/CompleteClose", I + ".OnClickCompleteWindowCloseButton"), new Wire(I + "/Failure/FailureClose", I + ".OnClickFailureWindowCloseButton"),
                new Wire(M + "BackgroundMenu", G + ".Setup"), new Wire(G + "._bgButtonPrefab", "BackGroundButton.OnClick"),
                new Wire(G + "/BackgroundSave", G + ".Save"), new Wire(G + "/BackgroundBack", G + ".OnClickBackButton"),
                // The page's back closes it (as the profile's does); the preview (its image and character closed until ShowPreview
                // opens them, its back inside it).
                new Wire(G + "/BackgroundBack", G + ".gameObject.SetActive(false)"),
                new Wire(G + "._previewButton", G + ".ShowPreview"), new Wire("PreviewBack", G + ".OnClickPreivewBackButton", G + "._previewImage"),
                new Wire(G + "._previewImage", null) { Inactive = true }, new Wire(G + "._previewCharacter", null) { Inactive = true },
                new Wire(M + "TransferMenu", B + ".Open"), new Wire(B + "/Input/Password", B + ".OnValueChanged"), new Wire(B + ".txtTransferId", null, B + "._inputFrame"),
                new Wire(B + "/Input/PasswordOK", B + ".OnOKTouch"), new Wire(B + "/Input/InputClose", B + ".Close"),
                // The transfer ID's and the profile's friend ID's copies; the bad-word warning's close; the completion's texts inside it.
                new Wire(B + "/Input/CopyTransferID", B + ".OnClickCopyIDButton"), new Wire(P + "/CopyFriendID", P + ".CopyID"),
                new Wire(P + "/NGWord/NGWordClose", "SystemWindow.Close"),
                new Wire(B + ".txtTransferCompId", null, B + ".completeWindow"), new Wire(B + ".txtTransferCompPass", null, B + ".completeWindow"),
                new Wire(B + "/Error/ErrorClose", B + ".OnClickErrorWindowCloseButton(cancel_se)"),
                new Wire(B + "/Complete/CompleteClose", B + ".OnClickCompleteWindowCloseButton(cancel_se)"),
                new Wire(M + "HelpMenu", "HelpWebView.Open"), new Wire("HelpWebView/Window/HelpClose", "HelpWebView.Close"),
                new Wire(M + "OptionMenu", "MenuOptionOpener.Open"), new Wire(M + "TitleMenu", "MenuSceneManager.GoTitle"),
                // The titles: the list (closed until opened) copies its kept button (closed) a title; a title's button opens its
                // detail (closed until then, its texts and buttons inside it), whose set button (for a title the player has) sets it.
                new Wire("ProfileTitleWindow._titleButonPrefab", "ProfileTitleButton.OnClick") { Inactive = true },
                new Wire("ProfileTitleWindow._caseHaveButtons/TitleSet", "ProfileTitleWindow.OnClickTitleDetailSetButton"),
                // Each titles window's close: the list's, an owned title's detail (close) and another's (OK), the completion's.
                new Wire("ProfileTitleWindow._titelListWindow/TitleListClose", "ProfileTitleWindow.OnClickTitleWindowCloseButton"),
                new Wire("ProfileTitleWindow._caseHaveButtons/TitleDetailClose", "ProfileTitleWindow.OnClickTitleDetailCloseButton"),
                new Wire("ProfileTitleWindow._caseNotHaveButtons/TitleDetailOK", "ProfileTitleWindow.OnClickTitleDetailOKButton"),
                new Wire("ProfileTitleWindow._completeWindow/TitleCompleteOK", "ProfileTitleWindow.OnClickCompleteWindowOKButton"),
                new Wire("ProfileTitleWindow._completeWindow/TitleCompleteClose", "ProfileTitleWindow.OnClickCompleteWindowCloseButton"),
            };
            wires.Add(new Wire("ProfileTitleWindow._titleListContent", null, "ProfileTitleWindow._titelListWindow"));
            foreach (var part in new[] { "_titleDetailWindowImage", "_requirementText", "_rewardIconFrame", "_rewardIcon", "_rewardText", "_caseHaveButtons", "_caseNotHaveButtons" })
                wires.Add(new Wire("ProfileTitleWindow." + part, null, "ProfileTitleWindow._titleDetailWindow"));
            // The use window's texts and images, each inside its window.
            foreach (var part in new[] { "Image", "Name", "Description" }) wires.Add(new Wire(I + "._detailWindow" + part, null, I + "._detailWindow"));
            foreach (var field in new[] { "_confirmWindowImage", "_confirmWindowTitleText", "_confirmWindowDescription", "_confirmWindowItemName",
                "_confirmWIndowItemNumBefore", "_confirmWindowItemNumAfter", "_confirmWindowParamName", "_confirmWindowParamBefore", "_confirmWindowParamAfter" })
                wires.Add(new Wire(I + "." + field, null, I + "._confirmWindow"));
            foreach (var part in new[] { "Text", "TitleText" }) wires.Add(new Wire(I + "._completeWindow" + part, null, I + "._completeWindow"));
            return wires.ToArray();
        }

        static Wire[] HomeWiring()
        {
            const string Caller = "APICallerHome.", Login = "LoginBonusNewCtrl.", Mission = "MissionWindowController.", Normal = "NormalMissionWindow.";
            var wires = new List<Wire>
            {
                // The sub buttons open the notices, presents, friends (over the footer) and the SNS (the missions: MissionWindowOpen).
                new Wire("SubButtonCtrl/NewsButton", Caller + "NotificationController.SetActive(true)"),
                new Wire("SubButtonCtrl/PresentButton", Caller + "PresentController.SetActive(true)"),
                new Wire("SubButtonCtrl/FriendButton", Caller + "FriendController.SetActive(true)"),
                new Wire("SubButtonCtrl/FriendButton", "MissionWindowOpen.HomeClose"), new Wire("SubButtonCtrl/FriendButton", "MissionWindowOpen.PublicBlockClose"),
                new Wire("SubButtonCtrl/TwiineButton", "TwiineManager.Open"),
                new Wire("MenuOptionOpener/OptionButton", "MenuOptionOpener.Open"),
                new Wire("NotificationListCtrl/NoticeClose", Caller + "NotificationController.SetActive(false)"),
                new Wire("NotificationListCtrl.SubWindow/NoticeDetailClose", "NotificationListCtrl.SubWindow.SetActive(false)"),
                new Wire("PresentListCtrl/PresentClose", Caller + "PresentController.SetActive(false)"),
                // The present window's counts, each in its badge.
                new Wire("PresentListCtrl.PresentCountText1", null, "PresentListCtrl/PresentBadge1"),
                new Wire("PresentListCtrl.PresentCountText2", null, "PresentListCtrl/PresentBadge2"),
                new Wire("PresentListCtrl.IPCountText1", null, "PresentListCtrl/IPBadge1"), new Wire("PresentListCtrl.IPCountText2", null, "PresentListCtrl/IPBadge2"),
                new Wire("FriendWindow/FriendBack", "FriendWindow.ToCallHomeAPI"),
                // The friend window's pages: the list, a profile, the two-step and one-step popups and the search popups,
                // each with its parts inside it; all but the list closed.
                new Wire("FriendWindow.FriendProfile", null) { Inactive = true }, new Wire("FriendWindow.WindowSmall", null) { Inactive = true },
                new Wire("FriendWindow.WindowMiddle", null) { Inactive = true }, new Wire("FriendWindow.SearchFriends", null) { Inactive = true },
                new Wire("FriendWindow.SearchFriends2", null) { Inactive = true },
                new Wire("FriendWindow.searchID", null, "FriendWindow.SearchFriends/Window"),
                // The login bonus: its screens inside the bonus layer, closed until their turn; the reward popup.
                new Wire(Login + "LoginBonusSub", null, Login + "LoginBonus") { Inactive = true },
                new Wire(Login + "NormalBonus", null, Login + "LoginBonusSub") { Inactive = true },
                new Wire(Login + "SpecialBonus", null, Login + "LoginBonusSub") { Inactive = true },
                new Wire(Login + "BirthdayBonus", null, Login + "LoginBonusSub") { Inactive = true },
                new Wire(Login + "GetItem", null, Login + "LoginBonus") { Inactive = true },
                new Wire(Login + "NormalLoginButton", null, Login + "NormalBonus"), new Wire(Login + "NormalBonusDaysAfter", null, Login + "NormalBonus"),
                new Wire(Login + "NormalBonusCharaName", null, Login + "NormalBonus"), new Wire(Login + "NormalBonusCharaMessage", null, Login + "NormalBonus"),
                new Wire(Login + "BirthdayButton", null, Login + "BirthdayBonus"),
                new Wire(Login + "NormalBonusDailies[0]", null, Login + "NormalBonus"), new Wire(Login + "NormalBonusDailies[1]", null, Login + "NormalBonus"),
                new Wire(Login + "NormalBonusDailies[2]", null, Login + "NormalBonus"), new Wire(Login + "NormalBonusDailies[3]", null, Login + "NormalBonus"),
                new Wire("TwiineManager.TwiineWindow/TwiineClose", "TwiineManager.Close"),
                new Wire("TwiineManager.Detail/DetailBack", "TwiineManager.Open"),
                new Wire("ProfileBackButton/ProfileBack", "ProfileBackButton.Back"),
                // The missions: the two lists closed until the list is read; the daily, weekly and event tabs; the reward
                // window closed; back home.
                new Wire(Normal + "tabBTN[0]", Normal + "MissionDisp(2)"), new Wire(Normal + "tabBTN[1]", Normal + "MissionDisp(3)"),
                new Wire(Normal + "tabBTN[2]", Normal + "MissionDisp(4)"),
                new Wire("MissionAward/AwardOK", "MissionAward.WindowClose"),
                new Wire(Normal + "rect/MissionClose", Mission + "NormalWindow.SetActive(false)"),
                new Wire(Normal + "rect/MissionClose", "MissionWindowOpen.HomeOpen"),
                new Wire("BeginnerMissionWindow/MissionClose", Mission + "BeginnerWindow.SetActive(false)"),
                new Wire("BeginnerMissionWindow/MissionClose", "MissionWindowOpen.HomeOpen"),
                // The beginner missions' tile: a closed row that the window copies nine times (Element.transform.parent), its
                // detail button opening the mission's detail (closed until then; its challenge leads to the mission's place).
                new Wire("BeginnerMissionWindow.Element", null, "BeginnerMissionWindow/Tiles/Tile"),
                new Wire("BeginnerMissionWindow/Tiles/Tile", null) { Inactive = true },
                new Wire("BeginnerMissionElement.DetailButton", "BeginnerMissionElement.ShowDetail"),
                new Wire("BeginnerMissionWindow.MissionDetailWin", null) { Inactive = true }, new Wire("MissionDetail/DetailClose", "MissionDetail.WindowClose"),
                // An unfinished audition: go on or give up, then give up for sure or go back (closed until asked).
                new Wire("GoToAudition", "CheckStartAudition.GoToAudition", "CheckStartAudition/CheckAudition"),
                new Wire("GoToStopAudition", "CheckStartAudition.GoToStopAudition", "CheckStartAudition/CheckAudition"),
                new Wire("StopAudition", "CheckStartAudition.StopAudition", "CheckStartAudition/CheckAuditionSub"),
                new Wire("ReturnToAudition", "CheckStartAudition.ReturnToAudition", "CheckStartAudition/CheckAuditionSub"),
                new Wire("CheckStartAudition/CheckAudition", null) { Inactive = true },
                new Wire("CheckStartAudition/CheckAuditionSub", null) { Inactive = true },
            };
            // The present window's popups (received, received but the dorm full, an error, a present's message): closed
            // until opened, each closed by its OK.
            foreach (var popup in new[] { "SubWindow", "SubWindowM", "ErrorWindow", "MessageWindow" })
            {
                wires.Add(new Wire("PresentListCtrl." + popup + "/Window/Buttons/OK", "PresentListCtrl." + popup + ".SetActive(false)"));
                wires.Add(new Wire("PresentListCtrl." + popup, null) { Inactive = true });
            }
            foreach (var part in new[] { "FriendListContent", "FriendInfo", "NoFriend", "LoadingCover", "ButtonsHeader", "ButtonsOrder1", "ButtonsOrder2", "ButtonsFooter", "Scrollbar" })
                wires.Add(new Wire("FriendWindow." + part, null, "FriendWindow.FriendView"));
            foreach (var part in new[] { "Title", "Rank", "UserName", "Comment", "UnitRanks", "Characters", "ButtonListForProfile" })
                wires.Add(new Wire("FriendWindow." + part, null, "FriendWindow.FriendProfile"));
            foreach (var window in new[] { "WindowSmall", "WindowMiddle" })
                foreach (var part in new[] { "Title", "Message", "OK", "Cancel", "Close" })
                    wires.Add(new Wire("FriendWindow." + window + part, null, "FriendWindow." + window));
            wires.Add(new Wire("FriendWindow.WindowSmallSafePanel", null, "FriendWindow.WindowSmall"));
            // The SNS timeline's accounts: each opens its character's profile.
            for (int i = 1; i <= 5; i++) wires.Add(new Wire("TwiineManager.PostList/Buttons/Account" + i, "ProfileButton.OnClick"));
            // The notices' filter tabs: all, then the three notice types, each with its Selected mark.
            for (int i = 0; i < 4; i++) wires.Add(new Wire("NotificationListCtrl.ButtonContenter/Tab" + i, null));
            // The area map: opened and closed; a spot's talk; each spot's icon on the home's map button and its round
            // icon (two characters, then their faces).
            wires.Add(new Wire("SpotTalkAPI/MapButton", "SpotTalkAPI.AreaTalk.SetActive(true)"));
            wires.Add(new Wire("SpotTalkAPI.AreaTalk/MapClose", "SpotTalkAPI.AreaTalk.SetActive(false)"));
            wires.Add(new Wire("SpotTalkAPI.AreaTalk/MapClose", "APICallerHome.CloseAreaTalk"));
            for (int i = 1; i <= 9; i++)
            {
                wires.Add(new Wire("SpotTalkAPI.HomeMapParent/Spot" + i, "SpotTalkAPI.SetSpotTalkID(" + i + ")"));
                wires.Add(new Wire("SpotTalkAPI/Icon/Spot" + i, null));
                foreach (var part in new[] { "Character1", "Character2", "Face1", "Face2" })
                    wires.Add(new Wire("SpotTalkAPI.MaruChara[" + (i - 1) + "]/" + part, null));
            }
            return wires.ToArray();
        }

        // Studio: a studio's and a stage's buttons and the start (in the stage's detail, closed until StageDetailSet opens it);
        // the event top and the producer race deck, closed until ToeventTop and ToPuReDeck open them; the party change (the
        // deck, closed until a stage's detail or the race deck opens it, with select all, auto, the unit cards, the name and
        // its edit button; the card list that select all opens, with OK, clear, sort and order), a card's detail (closed).
        // Each screen's back; the deck's unit pages, sub unit and skill review, the rival confirm's skills; the race's stop.
        // The stamina refill window at its path: the window is its own fading group (a lesson waits until it is closed).
        static ObjectSpec RefillWindow(string path)
        {
            return new ObjectSpec("IPAPWindow", "IPAPWindowController", "UnityEngine.CanvasGroup") { Fields = { ["main_win"] = ObjectSpec.At(path) } };
        }

        // The stamina refill window that a start (Studio) or an act (a lesson) without enough IP copies: by an item (one of
        // the three shown, each with its texts in its group, the groups inside the item choice) or by crown stars, the
        // shortage of stars' way to their shop, each window's close and the end window's; each window's texts inside it.
        static IEnumerable<Wire> RefillWiring()
        {
            const string C = "IPAPWindowController";
            foreach (var b in new[] { ("IPAPItem", "OpenItemKaif", "start_win"), ("IPAPCrown", "OpenCrownKaif", "start_win"), ("IPAPCancel", "CancelStartWin", "start_win"),
                ("IPAPItem0", "SelectItem(0)", "item_group[0]"), ("IPAPItem1", "SelectItem(1)", "item_group[1]"), ("IPAPItem2", "SelectItem(2)", "item_group[2]"),
                ("IPAPItemUse", "UseItem", "item_kaif_win"), ("IPAPCrownUse", "UseCrownKaif", "crown_kaif_win"),
                ("IPAPShop", "OpenShopWin", "crown_fail_win"), ("IPAPCrownFailClose", "CloseCrownFailWin", "crown_fail_win"),
                ("IPAPCrownClose", "CloseCrownKaifWin", "crown_kaif_win"), ("IPAPItemSelectClose", "CloseItemSelectWin", "item_select_win"),
                ("IPAPItemUseClose", "CloseItemUseWin", "item_kaif_win"), ("IPAPItemFailClose", "CloseItemFailWin", "item_fail_win"),
                ("IPAPEnd", "CloseEndWin", "end_win") })
                yield return new Wire(b.Item1, C + "." + b.Item2, C + "." + b.Item3);
            foreach (var w in new[] { ("start_win", "start_win_desc"), ("end_win", "end_win_text"), ("crown_fail_win", "fail_crown_poss fail_crown_remain fail_crown_win_desc"),
                ("crown_kaif_win", "kaif_crown_poss kaif_crown_remain kaif_crown_win_desc kaif_crown_val_name kaif_crown_val_poss kaif_crown_val_remain"),
                ("item_kaif_win", "kaif_item_poss kaif_item_remain kaif_item_win_desc kaif_item_item_name kaif_item_val_name kaif_item_val_poss kaif_item_val_remain kaif_item_frame_img kaif_item_img") })
                foreach (var field in w.Item2.Split(' ')) yield return new Wire(C + "." + field, null, C + "." + w.Item1);
            for (int i = 0; i < 3; i++)
            {
                yield return new Wire(C + ".item_group[" + i + "]", null, C + ".item_select_win");
                foreach (var part in new[] { "select_item_name", "select_item_desc", "select_item_poss", "select_item_frame", "select_item_img", "item_base_img" })
                    yield return new Wire(C + "." + part + "[" + i + "]", null, C + ".item_group[" + i + "]");
            }
        }

        static Wire[] StudioWiring()
        {
            const string S = "StudioAPIController", U = "UnitEditor";
            var wires = new List<Wire>();
            for (int i = 0; i < 6; i++) wires.Add(new Wire("Studio" + (i + 1), S + ".G1PlayingConfirm(" + i + ")", S + ".StudioList"));
            // A stage's row (closed until its studio's stages open it) holds its detail button, which opens the party's deck too.
            for (int i = 0; i < 4; i++)
            {
                var row = S + ".EtudeList1/Main/ScrollView/Viewport/Content/Stage" + (i + 1);
                wires.Add(new Wire("Stage" + (i + 1) + "Detail", S + ".StageDetailOnclick(" + i + ")", row));
                wires.Add(new Wire(row + "/Stage" + (i + 1) + "Detail", "PuReDeckController.Deck.SetActive(true)"));
                wires.Add(new Wire(row, null) { Inactive = true });
            }
            // Each screen's back closes it and shows what it covered: the stage list's (its rows reset) the studio list, the
            // stage detail's (its layout and the deck's reset) the stage list.
            foreach (var call in new[] { S + ".StageAPIReset", S + ".EtudeList1.SetActive(false)", S + ".StudioList.SetActive(true)" })
                wires.Add(new Wire(S + ".EtudeList1/Back", call));
            foreach (var call in new[] { S + ".StageDetailReset", S + ".EtudeList2.SetActive(false)", "PuReDeckController.Deck.SetActive(false)", S + ".EtudeList1.SetActive(true)" })
                wires.Add(new Wire(S + ".EtudeList2/Back", call));
            wires.Add(new Wire(S + ".G1StartBtn", S + ".G1Start", S + ".EtudeList2"));
            wires.Add(new Wire(S + ".EtudeList2", null) { Inactive = true });
            // A lesson left unfinished: the place's popup resumes it or gives it up (the give-up's confirmation, then the act
            // drops that it keeps, then the end); each closed until opened.
            const string P = S + ".Popup/";
            wires.Add(new Wire("ReStartImpro", S + ".ReStartImpro", P + "ImproConfirm"));
            wires.Add(new Wire(P + "ImproConfirm/GiveUpImpro", P + "ImproConfirm.SetActive(false)"));
            wires.Add(new Wire(P + "ImproConfirm/GiveUpImpro", P + "StopConfirm.SetActive(true)"));
            wires.Add(new Wire("DropConfirm", S + ".DropConfirm", P + "StopConfirm"));
            wires.Add(new Wire("StopImpro", S + ".StopImpro", P + "ItemConfirm"));
            foreach (var popup in new[] { "ImproConfirm", "StopConfirm", "ItemConfirm" }) wires.Add(new Wire(P + popup, null) { Inactive = true });
            for (int i = 0; i < 6; i++) wires.Add(new Wire("Audition" + (i + 1), S + ".CallAuditionReadyAPI(" + i + ")", S + ".StudioList"));
            for (int i = 1; i <= 3; i++) wires.Add(new Wire("Rival" + i, S + ".SetRivalConfirm(" + i + ")", S + ".StudioPVP"));
            wires.Add(new Wire("AuditionStart", S + ".AuditionStartDetect", S + ".RivalConfirm"));
            wires.Add(new Wire(S + ".RivalConfirm", null) { Inactive = true });   // opened once a rival is chosen
            wires.Add(new Wire(S + ".ResetButton", S + ".ResetRival", S + ".StudioPVP"));
            // The rival panel's rivals' texts (in it) and the confirm's totals (in the confirm); the panel's back closes it and
            // its confirm and shows the studio list.
            foreach (var part in new[] { "RivalRank", "LeagueClass", "RivalParamTotal", "NickName" })
                for (int i = 0; i < 3; i++) wires.Add(new Wire(S + "." + part + "[" + i + "]", null, S + ".StudioPVP"));
            foreach (var total in new[] { "PlayerTotalText", "RivalTotalText" }) wires.Add(new Wire(S + "." + total, null, S + ".RivalConfirm"));
            foreach (var call in new[] { S + ".StudioPVP.SetActive(false)", S + ".RivalConfirm.SetActive(false)", S + ".StudioList.SetActive(true)" })
                wires.Add(new Wire(S + ".StudioPVP/Back", call));
            wires.Add(new Wire("EventTop", S + ".ToeventTop", S + ".StudioList"));
            wires.Add(new Wire(S + ".EventButton", S + ".G1PlayingConfirm(7)"));   // the event's own studio (episode 15)
            wires.Add(new Wire("EventRanking", "EventController.EventButton1", S + ".EventGameobject"));
            wires.Add(new Wire("EventReward", "EventController.EventButton2", S + ".EventGameobject"));
            wires.Add(new Wire("EventPointReward", "EventController.EventButton3", S + ".EventGameobject"));   // the point rewards' page
            // The event top's back closes it and the ranking's background and shows the studio list with its buttons and rank.
            foreach (var call in new[] { S + ".EventGameobject.SetActive(false)", S + ".RankingBG.SetActive(false)", S + ".StudioList.SetActive(true)", S + "/MainButton.SetActive(true)", S + "/Rank.SetActive(true)" })
                wires.Add(new Wire(S + ".EventGameobject/Back", call));
            wires.Add(new Wire("ToStoryscene", "EventController.ToStoryscene", S + ".EventGameobject"));
            wires.Add(new Wire("ToMenuscene", "EventController.ToMenuscene", S + ".EventGameobject"));
            // The event top's rank, points, next story and deadline (the top's and the ranking's: a name given twice moves both
            // objects of that name, the second lookup finding the one still under EventController), and the bars its lists copy.
            foreach (var part in new[] { "AchievementBar", "TotalPointBar", "MyRankBar", "Top50Bar", "DeadLine" }) wires.Add(new Wire("EventController." + part, null, S + ".EventGameobject"));
            foreach (var part in new[] { "NowRank", "TotalNumber", "StoryNo", "NextRequire", "DeadLine", "NowRank", "TotalNumber" }) wires.Add(new Wire("EventController/" + part, null, S + ".EventGameobject"));
            wires.Add(new Wire(S + ".EventGameobject", null) { Inactive = true });
            const string R = "PuReDeckController.PuReobj";
            wires.Add(new Wire("PuReDeckController.PuReButton", "PuReDeckController.ToPuReDeck"));
            wires.Add(new Wire("PuReDeckController.PuReStartButton", "PuReDeckController.PureStart", R));
            for (int i = 0; i < 5; i++) wires.Add(new Wire("PuReDeckController.RateButton[" + i + "]", "PuReDeckController.SetRate(" + (i + 1) + ")", R));
            wires.Add(new Wire(R + "/Back", "PuReDeckController.LeavePuReDeck"));
            // The race's stop: its button opens the stop window (closed), whose button stops the race (the start API at rate 0).
            wires.Add(new Wire("PuReDeckController.PuReStopButton", R + "/StopPop.SetActive(true)", R));
            wires.Add(new Wire("PuReDeckController.StopPopButton", "PuReDeckController.StopPuRe", R + "/StopPop"));
            wires.Add(new Wire(R + "/StopPop", null) { Inactive = true });
            wires.Add(new Wire(R, null) { Inactive = true });
            wires.AddRange(RefillWiring());
            const string D = "PuReDeckController.Deck", L = "Canvas/SafeArea/CardList/List";
            wires.Add(new Wire(U + ".selectAllButton", "StudioUnitSelectButton.onClick", D));
            wires.Add(new Wire(U + ".OKButton", "UnitSelectOKButton.OnClick", L));
            wires.Add(new Wire(U + ".ClearButton", U + ".ClearAllButtonOnClick", L));
            wires.Add(new Wire(U + "._UnitNameInput", "UnitNameInput.EndEdit", D));
            wires.Add(new Wire(U + ".inputButton", "UnityEngine.UI.InputField.set_enabled(true)", D));
            wires.Add(new Wire(U + ".autoButton", "UnitAutoButton.OnClick", D));
            wires.Add(new Wire(P + "RecomondImpro/OK", "UnitAutoButton.OKButtonOnClick")); wires.Add(new Wire(P + "RecomondImpro/Cancel", "UnitAutoButton.CanselButtonOnClick"));
            // The deck's unit pages: the arrows turn them, a unit's tab goes to its page.
            wires.Add(new Wire("LeftClick", "ArrowButton.LeftClick")); wires.Add(new Wire("RightClick", "ArrowButton.RightClick"));
            for (int i = 0; i < 5; i++) wires.Add(new Wire("Unit" + (i + 1), "UnitTab2.OnClick(" + i + ")"));
            // The skills: the rival confirm's own (0) and rival's (1), the deck's review (2); each opens its window, whose rows
            // copy its template (held closed in a holder of its own). The deck's sub unit opens its window. Each window's close.
            foreach (var skill in new[] { (S + ".RivalConfirm/SkillDetail0", 0, "LinkSkill"), (S + ".RivalConfirm/SkillDetail1", 1, "LinkSkill"), (D + "/SkillReviewButton", 2, "SkillReview") })
            {
                wires.Add(new Wire(skill.Item1, S + ".SkillDetail(" + skill.Item2 + ")"));
                wires.Add(new Wire(skill.Item1, P + skill.Item3 + ".SetActive(true)"));
            }
            foreach (var row in new[] { ("Skill", "LinkSkill/PlayerRows"), ("RivalSkill", "LinkSkill/RivalRows"), ("PuReSkill", "SkillReview/Rows") })
                wires.Add(new Wire(S + "." + row.Item1, null, P + row.Item2) { Inactive = true });
            wires.Add(new Wire(D + "/SubUnitButton", S + ".SubUnit(false)")); wires.Add(new Wire(D + "/SubUnitButton", P + "SubUnit.SetActive(true)"));
            foreach (var window in new[] { "SubUnit", "LinkSkill", "SkillReview" })
            {
                wires.Add(new Wire(P + window + "/Close", P + window + ".SetActive(false)"));
                wires.Add(new Wire(P + window, null) { Inactive = true });
            }
            for (int i = 0; i < 55; i++) wires.Add(new Wire(U + "._UnitCards[" + i + "]", null, D));
            wires.Add(new Wire("CardListDirector.Content", null, L)); wires.Add(new Wire("CardListDirector.PossessNumText", null, L));
            foreach (var total in new[] { "VoiceText", "ActText", "SenseText", "TotalText" }) wires.Add(new Wire("CardListDirector." + total, null, D));   // the unit's totals
            wires.Add(new Wire(D, null, S + ".Popup") { Inactive = true });   // the deck popup (StageDetailSet lays it out, PuReOver closes it)
            foreach (var part in new[] { "LockButton", "VoiceButton", "PridesText" }) wires.Add(new Wire("CardDetailManager." + part, null, "CardDetailManager.CardDetail"));
            wires.Add(new Wire("CardDetailManager.CardDetail", null) { Inactive = true });
            return wires.Concat(SortWiring(L)).ToArray();
        }

        // What a card's detail shows (CardDetailManager's texts), inside the detail in NewDorm and in Scout.
        static readonly string[] CardDetailTexts = "CardNameText NameText ctText ExpText VoiceText ActText SenseText VoicePlusText ActPlusText SensePlusText LuckyText FeverText LSNameText LSExpText ASNameText ASExpText ASLevelText".Split(' ');

        // NewDorm: the top's buttons (each opens its screen and shows the card list for it; the unit screen's reads the
        // units' names) and each screen's way back to the top; the card detail (lock, voice, close, which closes it and
        // reopens the confirm that it closed, an off-record story with voice), closed until a card is shown; the lesson
        // (confirm, start; clear, auto, back to the card choice; the partners' and the notes' tabs, a note's plus, minus and
        // max; the result's OK and again), the voice lesson (confirm, start, which closes the confirm; the result's OK,
        // which shows the card again), the retake (confirm, start, clear), the alerts' check boxes of both, the gift (an
        // item, its count's minus and clear; OK opens the confirmation, with its warning when the gift raises nothing, whose
        // start gives it; the result's OK and again; the item list's sort window and order), the dorm expansion (open, ten
        // more or fewer, expand, the shop where stars are too few; its windows closed until it opens one, each with its
        // close, and the result's close); the unit screen's select-all, auto (its confirm: OK, cancel), OK, clear (in the
        // select-all frame), its back, the link skills, its pages' arrows and tabs, the unit types' tabs, name and the
        // name's edit button; the sort window.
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
            wires.Add(new Wire(area + "DormTop/UnitMenu", "UnitNameInput.GetUnitName"));
            foreach (var screen in new[] { "CardList/List/LargeFrame", "Unit", "Lesson", "CVLesson", "Retake", "Present" })
                wires.Add(new Wire(area + screen + "/BackToTop", "BackToTopButton.OnClick"));
            wires.Add(new Wire(C + ".LockButton", C + ".ChangeLockFlag", C + ".CardDetail"));
            wires.Add(new Wire("CloseDetail", C + ".CloseDetailWindow", C + ".CardDetail"));
            wires.Add(new Wire(C + ".CardDetail/CloseDetail", C + ".CardDetail.SetActive(false)"));
            wires.Add(new Wire(C + ".CardDetail/CloseDetail", "DetailPositionChange.MoveToOrigin"));
            wires.Add(new Wire(C + ".OffrecoButtons[0]", C + ".OnClickOffrecoButton(0)", C + ".CardDetail"));
            wires.Add(new Wire("OffrecoWithVoice", C + ".StartOffrecoStory(1)", C + ".CardDetail"));
            wires.Add(new Wire(C + ".VoiceButton", null, C + ".CardDetail"));
            wires.Add(new Wire(C + ".PridesText", null, C + ".CardDetail"));
            foreach (var text in CardDetailTexts) wires.Add(new Wire(C + "." + text, null, C + ".CardDetail"));   // the card's texts, inside the detail
            wires.Add(new Wire(C + ".CardDetail", null) { Inactive = true });
            // The confirmations: OK builds and opens each, its cancel closes it (the choice kept), its copies, pieces and count inside it.
            const string LC = "DetailPositionChange.LessonConfPanel", RC = "DetailPositionChange.RetakeConfPanel";
            wires.Add(new Wire(L + ".OKButton", L + ".LessonButtonOnClick"));
            wires.Add(new Wire(L + ".OKButton", LC + ".SetActive(true)"));
            wires.Add(new Wire("LessonCancel", LC + ".SetActive(false)", LC + "/Button"));
            foreach (var frame in new[] { ".PartnerMiddleFrame", ".ItemMiddleFrame" }) wires.Add(new Wire(L + frame, null, LC));
            wires.Add(new Wire(L + ".LessonConfirmContent", null, L + ".PartnerMiddleFrame"));
            foreach (var size in "SML")
            {
                wires.Add(new Wire(L + "." + size + "Piece", null, L + ".ItemMiddleFrame"));
                wires.Add(new Wire(L + ".use" + size + "Text", null, L + "." + size + "Piece"));
            }
            wires.Add(new Wire(L + ".LessonButton", L + ".AlertOKButtonOnClick"));
            wires.Add(new Wire("LessonTab.PartnerButton", "LessonTab.ShowPartnerFrame"));
            wires.Add(new Wire("LessonTab.ItemButton", "LessonTab.ShowItemFrame"));
            wires.Add(new Wire(L + ".ClearButton", "LessonClearButton.OnClick"));
            wires.Add(new Wire(L + "/LessonAuto", "LessonAutoButton.OnClick"));
            wires.Add(new Wire(L + "/LessonBack", "LessonBackButton.OnClick"));
            for (int i = 0; i < 3; i++)
            {
                wires.Add(new Wire("PlusButton" + i, L + ".OnClickPlusButton(" + i + ")", L + "/ItemFrame"));
                wires.Add(new Wire("MinusButton" + i, L + ".OnClickMinusButton(" + i + ")", L + "/ItemFrame"));
                wires.Add(new Wire("MaxButton" + i, L + ".OnClickMaxButton(" + i + ")", L + "/ItemFrame"));
            }
            wires.Add(new Wire("LessonResultOK", "LessonResultButton.ClickOK", L + ".AnimationFrame"));
            wires.Add(new Wire(L + ".LessonAgainButton", "LessonResultButton.ClickAgain", L + ".AnimationFrame"));
            // The results' texts and their count-ups, inside each result.
            foreach (var part in "ctBeforeText ctAfterText SkillBeforeText SkillAfterText ExpText VoiceText VoiceAfterText ActText ActAfterText SenseText SenseAfterText NameText CardNameText FeverText FeverAfterText LuckyText LuckyAfterText".Split(' '))
                wires.Add(new Wire(L + ".Result" + part, null, L + ".AnimationFrame"));
            foreach (var part in "UpperctBeforeText UpperctAfterText SkillBeforeText SkillAfterText VoiceText VoiceAfterText ActText ActAfterText SenseText SenseAfterText NameText CardNameText".Split(' '))
                wires.Add(new Wire(V + ".Result" + part, null, V + ".ResultFrame"));
            foreach (var part in "resultVoiceBefore resultVoiceAfter resultActBefore resultActAfter resultSenseBefore resultSenseAfter resultName resultCardName".Split(' '))
                wires.Add(new Wire(P + "." + part, null, P + ".AnimationFrame"));
            wires.Add(new Wire(L + "._LessonResultAnimation", null, L + ".AnimationFrame"));
            wires.Add(new Wire(V + "._CVLessonResultAnimation", null, V + ".ResultFrame"));
            wires.Add(new Wire(P + "._PresentResultAnimation", null, P + ".AnimationFrame"));
            wires.Add(new Wire(V + ".OKButton", V + ".EndSelect"));
            wires.Add(new Wire("CVLessonStart", V + ".StartCVLesson", "ImageChange.CVLessonConfirm"));
            wires.Add(new Wire("ImageChange.CVLessonConfirm/CVLessonStart", "ImageChange.CVLessonConfirm.SetActive(false)"));
            wires.Add(new Wire("ImageChange.CVLessonConfirm", null) { Inactive = true });
            wires.Add(new Wire("CVLessonResultOK", V + ".UpdateBaseCardInfo", V + ".ResultFrame"));
            wires.Add(new Wire(V + ".ResultFrame/CVLessonResultOK", V + ".ResultFrame.SetActive(false)"));
            wires.Add(new Wire(V + ".ResultFrame", null) { Inactive = true });
            wires.Add(new Wire(R + ".OKButton", R + ".RetakeButtonOnClick"));
            wires.Add(new Wire(R + ".OKButton", RC + ".SetActive(true)"));
            wires.Add(new Wire("RetakeCancel", RC + ".SetActive(false)", RC + "/Button"));
            wires.Add(new Wire(R + ".RetakeConfirmContent", null, R + ".Image"));
            wires.Add(new Wire(R + ".obtainRarePieceText2", null, RC));
            wires.Add(new Wire(R + ".RetakeButton", R + ".RetakeConfirmButtonOnClick"));
            wires.Add(new Wire(R + ".ClearButton", R + ".RetakeClearButtonOnClick"));
            // The retake's result (the rare pieces before and after), closed until a retake shows it: its OK closes it and the
            // confirmation, whose image and button the retake hid show again for the next retake.
            foreach (var text in new[] { "possessPieceText1", "possessPieceText2" }) wires.Add(new Wire(R + "." + text, null, R + ".RetakeResult"));
            wires.Add(new Wire("RetakeResultOK", R + ".RetakeResult.SetActive(false)", R + ".RetakeResult"));
            foreach (var call in new[] { RC + ".SetActive(false)", R + ".Image.SetActive(true)", R + ".Button.SetActive(true)" })
                wires.Add(new Wire(R + ".RetakeResult/RetakeResultOK", call));
            wires.Add(new Wire(R + ".RetakeResult", null, RC) { Inactive = true });
            foreach (var alert in new[] { L + ".CheckSR", L + ".CheckRaised", L + ".CheckOver", R + ".CheckSR", R + ".CheckRaised", R + ".CheckBonus" })
                wires.Add(new Wire(alert + "/CheckBox", "ConfirmCheckBox.OnClick"));
            wires.Add(new Wire(area + "Present/Templates/ItemIcon", "PresentItemIcon.OnClick"));
            wires.Add(new Wire(P + ".ClearButton", P + ".ClearUseNum"));
            wires.Add(new Wire("MinusButton", P + ".ReduceUseNum", P + ".UseFrame"));
            wires.Add(new Wire(P + ".UseFrame", null) { Inactive = true });
            foreach (var call in new[] { ".CheckAlert", ".Panel.SetActive(true)", ".ConfirmFrame.SetActive(true)" }) wires.Add(new Wire(P + ".OKButton", P + call));
            wires.Add(new Wire("PresentStart", P + ".StartPresent", P + ".ConfirmFrame"));
            wires.Add(new Wire(P + ".Alert", null, P + ".ConfirmFrame") { Inactive = true });
            wires.Add(new Wire(P + ".Panel", null) { Inactive = true });
            wires.Add(new Wire(P + ".ConfirmFrame", null) { Inactive = true });
            wires.Add(new Wire("PresentResultOK", "PresentResultButton.ClickOK", P + ".AnimationFrame"));
            wires.Add(new Wire("PresentAgain", "PresentResultButton.ClickAgain", P + ".AnimationFrame"));
            const string S = "ItemSortManager/";
            wires.Add(new Wire(S + "ItemSortOpen", "ItemSortManager.SortWindowOpen"));
            wires.Add(new Wire(S + "ItemSortOpen", "ItemSortManager.SortWindow.SetActive(true)"));
            for (int i = 1; i <= 8; i++) wires.Add(new Wire(S + "SortWindow/ItemSort" + i, "ItemSortButton.OnClick"));
            wires.Add(new Wire(S + "SortWindow/ItemSortOK", "ItemSortManager.ChangeSort"));
            wires.Add(new Wire(S + "SortWindow/ItemSortCancel", "ItemSortManager.SortCansel"));
            wires.Add(new Wire(area + "Present/ItemOrderButton", "ItemOrderButton.OnClick"));
            wires.Add(new Wire("ExpandOpen", E + ".OpenWindow", area + "DormTop"));
            wires.Add(new Wire("ExpandPlus", E + ".Plus", E + ".ExpansionWindows[2]"));
            wires.Add(new Wire("ExpandMinus", E + ".Minus", E + ".ExpansionWindows[2]"));
            wires.Add(new Wire("ExpandOK", E + ".Expand", E + ".ExpansionWindows[2]"));
            wires.Add(new Wire("ExpandShop", E + ".OpenCSShop", E + ".ExpansionWindows[1]"));
            for (int i = 0; i < 3; i++)
            {
                wires.Add(new Wire("ExpandClose", E + ".ExpansionWindows[" + i + "].SetActive(false)", E + ".ExpansionWindows[" + i + "]"));
                wires.Add(new Wire(E + ".ExpansionWindows[" + i + "]", null) { Inactive = true });
            }
            foreach (var text in new[] { "upperBefore", "upperAfter", "csBefore", "csAfter", "PlusText" }) wires.Add(new Wire(E + "." + text, null, E + ".ExpansionWindows[2]"));
            foreach (var text in new[] { "resultUpperBefore", "resultUpperAfter", "resultCsBefore", "resultCsAfter" }) wires.Add(new Wire(E + "." + text, null, E + ".ResultWindow"));
            wires.Add(new Wire("ExpandResultClose", E + ".ResultWindow.SetActive(false)", E + ".ResultWindow"));
            wires.Add(new Wire(E + ".ResultWindow", null) { Inactive = true });
            wires.Add(new Wire(U + ".selectAllButton", "UnitSelectButton.OnClick", area + "Unit"));
            wires.Add(new Wire(U + ".autoButton", "UnitAutoButton.OnClick", area + "Unit"));
            wires.Add(new Wire("AutoOK", "UnitAutoButton.OKButtonOnClick", "UnitAutoButton.AutoConfirmFrame"));
            wires.Add(new Wire("AutoCancel", "UnitAutoButton.CanselButtonOnClick", "UnitAutoButton.AutoConfirmFrame"));
            wires.Add(new Wire("UnitAutoButton.AutoConfirmFrame", null) { Inactive = true });
            wires.Add(new Wire(area + "Unit/UnitBack", "UnitBackController.CloseUnitPage"));
            wires.Add(new Wire(area + "Unit/ArrowButtons/LeftArrow", "ArrowButton.LeftClick"));
            wires.Add(new Wire(area + "Unit/ArrowButtons/RightArrow", "ArrowButton.RightClick"));
            for (int i = 0; i < 5; i++) wires.Add(new Wire(area + "Unit/Tab2/UnitPage" + (i + 1), "UnitTab2.OnClick(" + i + ")"));
            for (int i = 1; i <= 3; i++) wires.Add(new Wire(area + "Unit/UnitTypes/Button" + i, "UnitTab1.OnClick"));
            wires.Add(new Wire(area + "Unit/SkillListButton", "SkillListButton.OnClick"));
            foreach (var part in new[] { "LeaderImage", "LeaderRarityImage", "LeaderSkillName", "LeaderSkillExp", "SkillLinkContent" })
                wires.Add(new Wire(U + "." + part, null, "SkillListButton.SkillListFrame"));   // the leader's skill and the links, in the list
            wires.Add(new Wire("SkillListButton.SkillListFrame", null, area + "Unit") { Inactive = true });
            foreach (var total in new[] { "VoiceText", "ActText", "SenseText", "TotalText" }) wires.Add(new Wire("CardListDirector." + total, null, area + "Unit"));   // the unit's totals
            for (int i = 0; i < 55; i++) wires.Add(new Wire(U + "._UnitCards[" + i + "]", null, area + "Unit"));
            wires.Add(new Wire(U + ".OKButton", "UnitSelectOKButton.OnClick"));
            wires.Add(new Wire(U + ".ClearButton", U + ".ClearAllButtonOnClick", area + "Unit/SelectFrame"));
            wires.Add(new Wire(U + "._UnitNameInput", "UnitNameInput.EndEdit", area + "Unit"));
            wires.Add(new Wire(U + ".inputButton", "UnityEngine.UI.InputField.set_enabled(true)", area + "Unit"));
            return wires.Concat(SortWiring()).ToArray();
        }

        // The card list's tiles (a tile's selection number inside its selection frame), its sort window (open, which shows
        // it; a sort type, a narrow box, confirm, cancel, inside it) and order button; the open and order buttons inside the
        // list (path) where the scene gives one.
        static IEnumerable<Wire> SortWiring(string list = null)
        {
            const string D = "SortButtonDirector", window = "Canvas/SafeArea/CardList/SortWindow/Sort/";
            yield return new Wire("ListCard.selectNumText", null, "ListCard.SelectFrame");
            yield return new Wire("SortOpen", D + ".SortWindowOpen", list);
            yield return new Wire((list ?? D) + "/SortOpen", D + ".Sort.SetActive(true)");
            for (int i = 0; i < 15; i++) yield return new Wire(window + "Sort" + i, "SortButton.OnClick");
            for (int i = 0; i < 15; i++) yield return new Wire(window + "Narrow" + i, "NarrowCheckbox.Onclick");
            yield return new Wire("SortOK", D + ".ChangeSort", D + ".Sort");
            yield return new Wire("SortCancel", D + ".SortCansel", D + ".Sort");
            yield return new Wire("Canvas/SafeArea/CardList/OrderButton", "OrderButton.OnClick", list);
        }

        // The crown star shop's age buttons (0 closes, 1 under 15, 2 from 16 to 19, 3 the rest): each tells its id first;
        // the close closes the shop (ShopManager.Close). The shop's curtain, with the player's stars on it, is closed until
        // the shop opens it. The store's important notice (its button on the store, its close in it), the age question's
        // monthly-limit warning and the store's nothing-left warning (each closed by CloseButtonForConfirmation), closed
        // until opened.
        static Wire[] ShopWiring()
        {
            const string A = "StoreAgeConfirmation", P = "StorePhysical";
            return Enumerable.Range(0, 4).Select(i => new Wire("StoreAgeConfirmation._activeButtons[" + i + "]", "StoreAgeConfirmation.SetID(" + i + ")"))
                .Concat(new[] { new Wire("StoreAgeConfirmation._activeButtons[0]", "ShopManager.Close"), new Wire("ShopManager.curtain", null) { Inactive = true },
                    new Wire("ShopManager.free_crown_view", null, "ShopManager.curtain"), new Wire("ShopManager.paid_crown_view", null, "ShopManager.curtain"),
                    new Wire("OpenImortanStuff", P + ".OpenImortanStuff"), new Wire("CloseImportantStuff", P + ".CloseImportantStuff", P + ".importantStuff_obj"),
                    new Wire(P + ".importantStuff_obj", null) { Inactive = true } })
                .Concat(new[] { A + "._warningmessage", "ShopManager._nothingLeftWarning" }.SelectMany(warning => new[]
                    { new Wire("CloseButtonForConfirmation", A + ".CloseButtonForConfirmation(" + warning + ")", warning), new Wire(warning, null) { Inactive = true } })).ToArray();
        }

        static Wire[] ScoutWiring()
        {
            const string S = "ScoutSceneManager", P = "ScoutPopUpWindow", R = "ScoutGachaResultDisplayer", C = "CardDetailManager";
            var wires = new List<Wire>
            {
                new Wire(S + ".GachaTabPrefab", "ScoutTab.OnBtnTap"),
                new Wire(S + ".shousai_button", S + ".OpenWebView"), new Wire("HomeButton", S + ".SceneChange_GoHome"),
                // The detail page, closed until the detail button opens it, and its close.
                new Wire("Close", "WebViewInitializer.Close", S + ".webView"), new Wire(S + ".webView", null) { Inactive = true },
                new Wire(P + ".btn_Yes", P + ".Close(false)"), new Wire(P + ".btn_Yes", S + ".OnOk_GachaConfirm"),
                new Wire(P + ".btn_No", P + ".Close(true)"), new Wire(P + ".btn_cancel", P + ".Close(true)"),
                new Wire(P + ".btn_goto_shop", P + ".Close(false)"), new Wire(P + ".btn_goto_shop", "ShopManagerOpener.OpenShop"),
                // The draw confirmation's light mode row, which switches it.
                new Wire("EndLowEffectToggle", P + ".EndLowEffectToggle", P + ".low_end_group"),
                // The result: closed by its button, or in the tutorial (no button) by a tap on it; the step-up bonus popup,
                // closed until the result opens it, with the bonus list (its row closed, copied by the result) and its close.
                new Wire(R + ".close_button", R + ".CloseWin"), new Wire(R + ".displayer_bg", R + ".CloseWin"),
                new Wire(R + ".itemContent", null, "ScoutPresentsPopup.window"), new Wire(R + ".itemTemplate", null, R + ".itemContent") { Inactive = true },
                new Wire("Close", "ScoutPresentsPopup.Close", "ScoutPresentsPopup.window"), new Wire(R + ".presentsPopup", null) { Inactive = true },
                // A drawn card's detail, closed until a card is tapped, and its close; the card list and unit editor that the
                // detail names elsewhere, which Scout has not, stay off.
                new Wire(C + ".CardDetail/CloseDetail", C + ".CloseDetailWindow"), new Wire(C + ".CardDetail/CloseDetail", C + ".StopFlash"),
                new Wire(C + ".CardDetail/CloseDetail", C + ".CardDetail.SetActive(false)"), new Wire(C + ".CardDetail", null) { Inactive = true },
                new Wire(C + "._CardListDirector", null) { Inactive = true }, new Wire(C + "._UnitEditor", null) { Inactive = true },
                // The tutorial's unit choice: the unit shown, the next and the previous ones.
                new Wire("SelectUnitButton", S + ".SelectTutorialUnit", S + ".tutorial_unit_select_win"),
                new Wire("NextUnitButton", S + ".SlideKyara(1)", S + ".tutorial_unit_select_win"),
                new Wire("PreviousUnitButton", S + ".SlideKyara(-1)", S + ".tutorial_unit_select_win"),
                new Wire(S + ".tutorial_unit_select_win", null) { Inactive = true },
            };
            for (int i = 0; i < 3; i++)
                foreach (var holder in new[] { S, R })
                    wires.Add(new Wire(holder + ".scout_gacha_buttons[" + i + "]/this_button", "ScoutButton.OnBtnTap"));
            for (int i = 0; i < 10; i++) wires.Add(new Wire(R + ".kyara_images[" + i + "]", R + ".TapKyara(" + i + ")"));
            // What the card's detail shows is inside it.
            foreach (var part in CardDetailTexts.Concat(new[] { "PridesText", "LockButton", "VoiceButton" }))
                wires.Add(new Wire(C + "." + part, null, C + ".CardDetail"));
            return wires.ToArray();
        }

        // Menu's exchange shop, closed until its opener opens it, with its own windows: the purchase and its completion
        // (inside the purchase object, closed until the code opens them), a product's detail; its back closes it.
        static ObjectSpec ExchangeShop()
        {
            const string I = "ItemShopManager/";
            return new ObjectSpec("ItemShopManager", "ItemShopManager")
            {
                Active = false,
                Fields = { ["_purchaseWindow"] = ObjectSpec.At(I + "_purchaseObject/Purchase"), ["_purchaseCompleteWindow"] = ObjectSpec.At(I + "_purchaseObject/Complete"),
                    ["_infoWindow"] = ObjectSpec.At(I + "Info"), ["_backButtonDisappearObj"] = new object[] { ObjectSpec.At("ItemShopManager") } },
                Children = new[] { new ObjectSpec("_purchaseObject") { Children = new[] { Window("Purchase"), Window("Complete") } }, Window("Info") },
            };
        }

        // Menu's exchange shop: its opener (on the menu's page), a tab a shop, a product's purchase and info (the product prefab
        // is kept closed), the purchase window's texts, icons, OK, close and counts inside it, the info's inside it with its
        // close, the completion's close, the shop's back.
        static Wire[] ExchangeShopWiring()
        {
            const string I = "ItemShopManager";
            return new[]
            {
                new Wire("MenuSceneManager/ExchangeShopButton", I + ".OpenWindow"),
                new Wire(I + "._shopItemPrefab", null, I + "/Prefabs"), new Wire(I + "/Prefabs", null) { Inactive = true },
                new Wire("ShopItem._purchaseButton", "ShopItem.OnClickPurchaseButton"),
                new Wire(I + "._purchaseWindowOKButton", I + ".OnClickPurchaseOKButton", I + "._purchaseWindow"), new Wire(I + "._purchaseObject", null) { Inactive = true },
                new Wire("CompleteClose", I + ".OnClickCompleteWindowCloseButton", I + "._purchaseCompleteWindow"),
                new Wire("InfoButton", "ShopItem.OnClickInfoButton", I + "._shopItemPrefab"),
                new Wire("InfoClose", I + ".OnClickInfoWindowCloseButton", I + "._infoWindow"), new Wire("ShopBack", I + ".OnClickBackButton"),
            }.Concat(Enumerable.Range(0, 3).Select(i => new Wire(I + "._shopTabButton[" + i + "]", I + ".OnClickShopTabButton(" + i + ")")))
                .Concat("PurchaseClose Plus Minus Plus10 Minus10".Split(' ').Select(b => new Wire(b, I + ".OnClick" + b + "Button", I + "._purchaseWindow")))
                .Concat("Icon IconFrame ProductName ProductDesc".Split(' ').Select(p => new Wire(I + "._infoWindow" + p, null, I + "._infoWindow")))
                .Concat("Icon IconFrame ProductName ProductName2 ProductNum MoneyName MoneyNum SelectedNum".Split(' ')
                    .Select(p => new Wire(I + "._purchaseWindow" + p, null, I + "._purchaseWindow"))).ToArray();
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
                // The result's pages (the pieces gained and the drops, whose row is a closed template that the page copies; the
                // win streak, the unit and class points), closed until their turn, and each match's totals, closed until the
                // parameters gather into them: each with its texts.
                new Wire(R + ".pnlResult1", null) { Inactive = true }, new Wire(R + ".pnlResult2", null) { Inactive = true },
                new Wire(R + ".dropItemPrefab", null, R + ".pnlResult1") { Inactive = true }, new Wire(R + ".txtSeriesCount", null, R + ".seriesCountObj"),
                new Wire(B + ".ourTotalTxt", null, B + ".ourTotalParent"), new Wire(B + ".rivTotalTxt", null, B + ".rivTotalParent"),
                new Wire(B + ".ourTotalParent", null) { Inactive = true }, new Wire(B + ".rivTotalParent", null) { Inactive = true },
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
            }.Concat(new[] { "txtUserRank", "txtObtainPiece", "txtGetPiece" }.Select(t => new Wire(R + "." + t, null, R + ".pnlResult1")))
                .Concat(new[] { "seriesCountObj", "txtUnitRank", "txtUnitExp", "txtUpUnitExp", "txtClassExp", "txtUpClassExp" }
                .Select(t => new Wire(R + "." + t, null, R + ".pnlResult2"))).ToArray();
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
                "OnOK_DeleteAll", "SkipDownload", "SetAllTutorialDone", "ClickGotoStorySceneV3_Online", "ClickGotoStorySceneV3_Local", "ClickGotoStorySceneV3_OnlineArea", "Click_to_story" })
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
                ["NormalMissionWindow.borderImg"] = 3,
                ["NormalMissionTabButton.TapSprite"] = 2, // open, closed
                ["ProfileManager.Card"] = 5,              // the favourite unit's five cards, with their rarity stars and elements
                ["ProfileUnitCard.RarityStars"] = 4, ["ProfileUnitCard.Elements"] = 4,
                // The stamina refill's item choice: three items shown.
                ["IPAPWindowController.item_group"] = 3, ["IPAPWindowController.select_item_name"] = 3, ["IPAPWindowController.select_item_desc"] = 3,
                ["IPAPWindowController.select_item_poss"] = 3, ["IPAPWindowController.select_item_frame"] = 3, ["IPAPWindowController.select_item_img"] = 3,
                ["IPAPWindowController.item_base_img"] = 3,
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
                // The studio's names, bases and icons of its 14 studios (the event's the last).
                ["StudioAPIController.NameSprite"] = 14, ["StudioAPIController.BaseSprite"] = 14, ["StudioAPIController.IconSprite"] = 14,
                ["StudioAPIController.BestScore"] = 7,
                ["EventController.Base"] = 3, ["EventController.Off"] = 3, ["EventController.RankPage"] = 3, ["EventController.RankBanner"] = 3,
                ["ItemOrderButton.OrderButtonImages"] = 2, ["DormItemManager.RarityFrames"] = 4, ["DormExpansion.ExpansionWindows"] = 3,
                // The dorm's card screens: hearts and jewels (five), rarities and elements (four), units (seven), the
                // off-record stories (three), the profile's panels (eight), the lesson items (three); the effects' large
                // images (three texts and their flash).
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
                ["Effect.DormitoryEffectManager.large_img_ef"] = 4,
                ["UnitTab1.ImproUnits"] = 5, ["UnitTab1.AuditionUnits"] = 5, ["UnitTab2.ButtonSelected"] = 5, ["ArrowButton.ButtonSelected"] = 5,
                ["APICallerStory.News"] = 4,              // a "new" mark a story kind
                // The walk: the characters' eleven move routines (three kinds of four, as AnimationPlayer picks them), the
                // two characters that move.
                ["AnimationPlayer._csvAnimationData"] = 11, ["WalkController._currentMovingCharacetrs"] = 2,
                // The lesson: its top and bottom parts, the two bubbles, the two currencies of a challenge, the ten
                // challenge items, three result titles, six banners, the two faded groups, five situation places, three
                // happy icons; the card table's remainder texts, four elements' cards, five hearts; the result's four
                // currencies, five characters, two banners and times.
                ["ImproSceneManager._topUIs"] = 2, ["ImproSceneManager._bottomImages"] = 2, ["ImproSceneManager.m_hukidashiGroup"] = 2,
                ["ImproSceneManager.m_CurrencyADC"] = 2, ["ImproSceneManager._ADCSpawnPrefbas"] = 10, ["ImproSceneManager._ADCResultTitles"] = 3,
                ["ImproSceneManager.m_switchBanner"] = 6, ["ImproSceneManager._fadeForADC"] = 2, ["ImproSceneManager.iconPos"] = 5,
                ["ImproSceneManager.pos_happyIcon"] = 3,
                ["ImproMenuWindow.m_trumpCardType"] = 4, ["ImproCardDadaFrame._allTextInsideRemainder"] = 5, ["ImproCardDadaFrame.m_trumpCardType"] = 5,
                ["ImproCardDadaFrame.imgIntimacyFrame"] = 5, ["ImproCardDadaFrame.imgIntimacy"] = 5,
                ["ImproResultWindow.m_currency"] = 4, ["ImproResultWindow.charaIcon"] = 5, ["ImproResultWindow.m_banner"] = 2,
                ["ImproResultWindow.m_timerBanner"] = 2, ["ImproResultWindow.m_time"] = 2,
                ["ImproACConfirmation._modifableText"] = 4, ["ImproACConfirmation.m_costTypes"] = 3, ["ImproACConfirmation.m_buttonImgs"] = 2,
                // The adlib chance's rewards: their texts, frames, bars and the parameters (Vo, Ac, Se); the success and
                // fail windows; a situation's drops; the result's characters' hearts.
                ["ImproItemCoins._updateTextInformation"] = 4, ["ImproItemCoins._changeIcon"] = 4, ["ImproItemCtExp._modifiableText"] = 4,
                ["ImproItemCtExp._bars"] = 2, ["ImproItemCtExp._moveMeAtCleanUp"] = 4, ["ImproItemFever._updateTextInformation"] = 1,
                ["ImproItemFever._availableImages"] = 2, ["ImproItemGet._updateTextInformation"] = 4, ["ImproItemGet._frames"] = 3,
                ["ImproItemHappy._currentHappyImgs"] = 3, ["ImproItemIntimicy.imgIntimacyFrame"] = 5, ["ImproItemIntimicy.imgIntimacy"] = 5,
                ["ImproItemIntimicy.imgGlow"] = 5, ["ImproItemParams.m_params"] = 3, ["ImproItemParams.m_displayText"] = 3,
                ["ImproItemParams.m_filler"] = 3, ["ImproItemParams.m_whiteGlower"] = 3, ["ImproItemParams.m_currentValue"] = 3,
                ["ImproItemParams.m_burshupMove"] = 3, ["ImproItemRank._updateTextInformation"] = 5, ["ImproItemStamina._updateTextInformation"] = 3,
                ["ImproFail.m_activeButtons"] = 1, ["ImproFail.m_frames"] = 4, ["ImproSuccessConfirmation._activeButtons"] = 1,
                ["ImproSuccessConfirmation.m_corderImage"] = 2, ["SituationIcon.getItem"] = 5,
                ["ImproResultCharaIcon.imgIntimacy"] = 5, ["ImproResultCharaIcon.imgIntimacyFrame"] = 5,
                // A reward's icon: its frames by rarity (three, and the fourth that pieces and stars take) and the four currencies;
                // a reward window's close button.
                ["itemFactory.m_frames"] = 4, ["itemFactory.m_pieces"] = 4, ["popupMission.m_activeButtons"] = 1,
                // The show: its three kinds' stars, the three parameters' link skill marks and fonts, the four currencies, the
                // three images that a new challenge removes; the emotions' marks; the new challenge's stars, elements (five),
                // rates, banners and cancels; the result's rarity frames.
                ["PuReController.m_stars"] = 3, ["PuReController.m_linkSkillParam"] = 3, ["PuReController.m_fonts"] = 3,
                ["PuReController.m_currencies"] = 4, ["PuReController.m_removeImages"] = 3,
                ["PuReEmotion.m_happy"] = 2, ["PuReEmotion.m_impatience"] = 2, ["PuReEmotion.m_star"] = 2,
                ["PureImpro.m_stars"] = 3, ["PureImpro.m_elements"] = 5, ["PureImpro.m_multiplier"] = 5, ["PureImpro.m_bannerImgs"] = 2,
                ["PureImpro.m_popupCancel"] = 1, ["PuReResult.m_rarityFrames"] = 4,
            };
        }
    }
}
