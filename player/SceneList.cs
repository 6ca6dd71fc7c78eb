// The start's scene list: what each scene of the game holds at its root (its manager classes), and the prefabs
// that the code loads from Resources. There are no scene files: the engine stand-in builds these objects and
// fills what the scene would have held (stubs/Engine/Placeholders.cs).
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace Player
{
    public static class SceneList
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
                    "ShopManager", "AudioSystem.AudioManager", "MenuOptionManager", "SortInfoDepository",
                }.Select(c => c == loadScene.Components[0] ? loadScene : ObjectSpec.Of(c)).ToArray(),
            };
        }

        static ObjectSpec[] Roots(params string[] classes) { return classes.Select(ObjectSpec.Of).ToArray(); }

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
                ["Studio"] = Roots("StudioAPIController", "PlayerRankController", "UnitEditor", "EventController", "PuReDeckController"),
                ["Audition"] = Roots("AuditionSceneManager"),
                ["Improvisation"] = Roots("ImproSceneManager"),
                ["Recording"] = Roots("PuReController"),
                ["Scout"] = Roots("ScoutSceneManager"),
                ["GachaEffect"] = Roots("GachaEffectSceneManager"),
                ["Story"] = Roots("APICallerStory", "PlayerRankController", "StoryStartController", "StorySelectTutorial"),
                ["StoryV3"] = Roots("Story.S3StoryV3Manager"),
                ["Story_PrologueX"] = Roots("StoryPrologueXmanager"),
                ["Stroll"] = Roots("WalkAPIController", "PlayerRankController", "WalkStartController", "WalkController", "StrollAudioController"),
                ["NewDorm"] = Roots("APIControllerInDorm", "PlayerRankController", "DormItemManager"),
                ["Transfer"] = Roots("TransferManager"),
                ["Cheat"] = Roots("CheatManager"),
            };
        }

        public static Dictionary<string, ObjectSpec> Prefabs()
        {
            return new Dictionary<string, ObjectSpec> { ["OverScenes"] = OverScenes() };
        }

        public static string[] Order()
        {
            return Scenes().Keys.ToArray();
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
            };
        }
    }
}
