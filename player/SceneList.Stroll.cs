// The start's scene list, the stroll and lesson scenes: Stroll (the walk), Improvisation (a lesson) and Recording
// (the producer race's show). What the code finds by path, or shows and hides, is named as the code names it; what
// the scene's inspector wired to a method is in the scene's wiring.
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace Player
{
    public static partial class SceneList
    {
        // Stroll: the manager on the root "Canvas" (the card list's walk tiles find it there) with its rank header; the
        // prepare screen (the footer, the pair with its two character buttons and its OK, off until a card of the list is
        // chosen, the stage detail with the start) and the card list; the walk, closed until a walk runs: its page
        // (WalkController, whose rank refresh is the Canvas's, two levels up), the walk's main page and the result page,
        // which the manager fills as well. Beside it the background's mover, the sounds and the characters' moves.
        static ObjectSpec[] StrollScene()
        {
            const string walkGame = "Canvas/WalkGame/";
            var canvas = Obj("Canvas", "WalkAPIController", "PlayerRankController");
            canvas.Fields["WalkGame"] = ObjectSpec.At("Canvas/WalkGame");
            canvas.Fields["MainPage"] = ObjectSpec.At(walkGame + "MainPage");
            canvas.Fields["ResultPage"] = ObjectSpec.At(walkGame + "ResultPage");
            canvas.Fields["WalkGamePrepare"] = ObjectSpec.At("Canvas/WalkGamePrepare");
            canvas.Fields["Pair"] = ObjectSpec.At("Canvas/WalkGamePrepare/Pair");
            canvas.Fields["StageDetail"] = ObjectSpec.At("Canvas/WalkGamePrepare/StageDetail");
            canvas.Fields["Chara1Button"] = ObjectSpec.At("Canvas/WalkGamePrepare/Pair/Chara1Button");
            canvas.Fields["Chara2Button"] = ObjectSpec.At("Canvas/WalkGamePrepare/Pair/Chara2Button");
            canvas.Fields["OKButton"] = ObjectSpec.At("Canvas/WalkGamePrepare/Pair/OKButton");
            var pair = Obj("Pair");
            pair.Children = new[]
            {
                new ObjectSpec("Chara1Button", "UnityEngine.UI.Button", "WalkCard") { Fields = { ["order"] = 0 } },
                new ObjectSpec("Chara2Button", "UnityEngine.UI.Button", "WalkCard") { Fields = { ["order"] = 1 } },
                new ObjectSpec("OKButton", "UnityEngine.UI.Button") { Fields = { ["interactable"] = false } },
            };
            var prepare = Obj("WalkGamePrepare");
            prepare.Children = new[] { Footer(), pair, Obj("StageDetail") };

            var walk = Obj("Walk", "WalkController");
            walk.Fields["MainPage"] = ObjectSpec.At(walkGame + "MainPage");
            walk.Fields["ResultPage"] = ObjectSpec.At(walkGame + "ResultPage");
            walk.Fields["Menu"] = ObjectSpec.At(walkGame + "MainPage/Menu");
            walk.Fields["ItemConfirmTutorial"] = ObjectSpec.At(walkGame + "ItemConfirmTutorial");
            // The walk's main page: Home and Menu leave it running (SceneChangeCtrl); the speed-up's confirm and its
            // shortage window, closed until the speed-up opens them.
            var mainPage = Hidden("MainPage");
            mainPage.Children = new[]
            {
                Obj("Menu"), new ObjectSpec("HomeButton", "UnityEngine.UI.Button", "SceneChangeCtrl"),
                new ObjectSpec("MenuButton", "UnityEngine.UI.Button", "SceneChangeCtrl"), Hidden("SpeedUpConfirm"), Hidden("NoCrown"),
            };
            var itemTutorial = new ObjectSpec("ItemConfirmTutorial", "SpeedUptutorial") { Active = false };
            itemTutorial.Fields["SpeedUpTutorial"] = ObjectSpec.At(walkGame + "ItemConfirmTutorial/SpeedUpTutorial");
            itemTutorial.Children = new[] { Hidden("SpeedUpTutorial") };
            var walkGameObject = Hidden("WalkGame");
            // The result page's OK: the Stroll screen again.
            var resultPage = Hidden("ResultPage");
            resultPage.Children = new[] { new ObjectSpec("ResultOK", "UnityEngine.UI.Button", "SceneChangeCtrl") { Fields = { ["Target"] = "Stroll" } } };
            walkGameObject.Children = new[] { walk, mainPage, resultPage, itemTutorial };

            var cardList = Obj("CardList");
            cardList.Children = new[] { ObjectSpec.Of("CardListDirector") };
            var safeArea = Obj("SafeArea");
            safeArea.Children = new[] { cardList };
            canvas.Children = new[] { prepare, safeArea, walkGameObject };
            return new[] { canvas }.Concat(Roots("WalkStartController", "StrollAudioController", "AnimationPlayer")).ToArray();
        }

        // Stroll: the pair's character buttons, a card of the list, the pair's OK and cancel; a stage and the start (the
        // start button passes itself); on the walk, the characters, the stop (back to the Stroll screen), the
        // speed-up (it opens its confirm: OK or cancel; too few stars, the shortage window: the shop or close) and the
        // tutorial's free speed-up.
        static Wire[] StrollWiring()
        {
            const string A = "WalkAPIController", W = "WalkController";
            var wires = new List<Wire>
            {
                new Wire(A + ".Chara1Button", "WalkCard.OnClick"), new Wire(A + ".Chara2Button", "WalkCard.OnClick"),
                new Wire("CardListDirector.ListCardPrefab", "ListCard.OnClick"),
                new Wire(A + ".OKButton", A + ".StpairAPI", A + ".Pair"), new Wire("CanclePairChange", A + ".CanclePairChange", A + ".Pair"),
                new Wire("WalkStart", A + ".WalkStart()", A + ".StageDetail"),
                new Wire(W + ".C1Frame/Button", W + ".TouchChara1"), new Wire(W + ".C2Frame/Button", W + ".TouchChara2"),
                new Wire("StopWalk", A + ".StopWalk(Stroll)", W + ".MainPage"),
                new Wire("SpeedUp", W + ".SetCrownStar(0)", W + ".MainPage"), new Wire(W + ".MainPage/SpeedUp", W + ".MainPage/SpeedUpConfirm.SetActive(true)"),
                new Wire("SpeedUpOK", W + ".SetSpeedUp(0)", W + ".MainPage/SpeedUpConfirm"),
                new Wire("SpeedUpCancel", W + ".MainPage/SpeedUpConfirm.SetActive(false)", W + ".MainPage/SpeedUpConfirm"),
                new Wire("GotoShop", W + ".GotoShop", W + ".MainPage/NoCrown"), new Wire("NoCrownClose", W + ".MainPage/NoCrown.SetActive(false)", W + ".MainPage/NoCrown"),
                new Wire("TutorialSpeedUp", W + ".SetSpeedUp(1)", "SpeedUptutorial.SpeedUpTutorial"),
            };
            for (int i = 0; i < 10; i++)
            {
                wires.Add(new Wire(A + ".StageButton[" + i + "]", A + ".StageControll(" + i + ")"));
                wires.Add(new Wire(A + ".StageButton[" + i + "]", A + ".SetStageDetail(" + i + ")"));
                // What a stage's status shows (its lock and its condition, or its detail; a new one's mark) is held closed.
                foreach (var part in new[] { A + ".Spot/Image" + (i + 1) + "/Mask", A + ".Spot/Image" + (i + 1) + "/Detail", A + ".StageButton[" + i + "]/Lock", A + ".StageButton[" + i + "]/New" })
                    wires.Add(new Wire(part, null) { Inactive = true });
            }
            return wires.ToArray();
        }

        // The lesson menu's auto settings, as the manager holds them: its field, the buttons' class, the number that each button
        // holds (counted from First) and how many buttons.
        static readonly (string Field, string Component, string Number, int Count, int First)[] AutoSettings =
            { ("autoBtns", "ImproAutoBtn", "autoTypeNum", 6, 1), ("autoAcBtns", "ImproAutoACBtn", "autoAcTypeNum", 4, 1), ("autoAcChecks", "ImproAutoACCheck", "costType", 3, 0) };

        // Improvisation, in a canvas drawn by a camera (the windows' moves read its view): the lesson's manager, its card
        // table, its characters and its result window (found as singletons, so in the scene from the start; its pages, the
        // MVP and the footer windows of their own, closed until the result opens them); the adlib chance's window and its
        // confirmation (cancel and OK, whose OK the manager's auto mode taps); the won chance's popup, closed until the chance
        // is won, whose OK is the manager's success OK.
        static ObjectSpec[] ImproScene()
        {
            const string confirm = "Canvas/ACConfirmation/";
            var manager = ObjectSpec.Of("ImproSceneManager");
            manager.Fields["ACConfirmation"] = ObjectSpec.At("Canvas/ACConfirmation");
            manager.Fields["ACWindow"] = ObjectSpec.At("Canvas/ACWindow");
            manager.Fields["btnAcConfirmOK"] = ObjectSpec.At(confirm + "OK");
            manager.Fields["m_pure"] = ObjectSpec.At("Canvas/Prefabs/m_pure");
            manager.Fields["autoChoiceWait"] = 2f;   // auto mode's pause before it confirms the picked situation, and after
            const string success = "Canvas/ImproSceneManager/_SuccessADPopup", successOK = success + "/_activeButtons0";
            manager.Fields["_SuccessADPopup"] = ObjectSpec.At(success);
            manager.Fields["btnAcSuccessOK"] = ObjectSpec.At(successOK);
            var popup = new ObjectSpec("_SuccessADPopup", "ImproSuccessConfirmation") { Children = new[] { new ObjectSpec("_activeButtons0", "UnityEngine.UI.Button") } };
            popup.Fields["_activeButtons"] = new[] { ObjectSpec.At(successOK) };
            // The menu (closed until opened) with the auto settings, as the manager holds them: how auto mode picks a
            // situation (ImproAutoBtn, types 1 to 6), whether it takes the adlib chance (ImproAutoACBtn, 1 to 4) and which
            // costs it may pay (ImproAutoACCheck: pieces, rare pieces, IP).
            var menuWindow = new ObjectSpec("menuWindow", "ImproMenuWindow");
            manager.Fields["menuWindow"] = ObjectSpec.At("Canvas/ImproSceneManager/menuWindow");
            foreach (var s in AutoSettings)
                manager.Fields[s.Field] = Enumerable.Range(0, s.Count).Select(i => (object)ObjectSpec.At("Canvas/ImproSceneManager/menuWindow/" + s.Field + i)).ToArray();
            menuWindow.Children = AutoSettings.SelectMany(s => Enumerable.Range(0, s.Count)
                .Select(i => new ObjectSpec(s.Field + i, "UnityEngine.UI.Button", s.Component) { Fields = { [s.Number] = s.First + i } })).ToArray();
            manager.Children = new[] { popup, menuWindow };
            var confirmation = UIChild("ACConfirmation", "ImproACConfirmation");
            confirmation.Fields["okButton"] = ObjectSpec.At(confirm + "OK");
            confirmation.Fields["m_activeButtonPos"] = new[] { ObjectSpec.At(confirm + "Cancel"), ObjectSpec.At(confirm + "OK") };
            confirmation.Children = new[] { Obj("Cancel", "UnityEngine.UI.Button"), Obj("OK", "UnityEngine.UI.Button") };
            // What the manager copies, kept under an inactive holder (a race's offer, copied when one occurs in an event's lesson,
            // the stamina refill window, copied when an act finds too little IP, and the rank-up window, when an act ranks up),
            // and what the result window copies (a reward's popup).
            manager.Fields["ipap_lack_win_prefab"] = ObjectSpec.At("Canvas/Prefabs/IPAPWindow");
            manager.Fields["rankUpWinEffect"] = ObjectSpec.At("Canvas/Prefabs/rankUpWinEffect");
            var prefabs = new ObjectSpec("Prefabs")
            {
                Active = false,
                Children = new[] { RaceOffer("Canvas/Prefabs/m_pure"), RefillWindow("Canvas/Prefabs/IPAPWindow"), new ObjectSpec("rankUpWinEffect", "Effect.RankUpWinEffect"),
                    new ObjectSpec("m_missionPopUp", "popupMission") },
            };
            var result = ObjectSpec.Of("ImproResultWindow");
            result.Fields["m_missionPopUp"] = ObjectSpec.At("Canvas/Prefabs/m_missionPopUp");
            var pages = new[] { "commonWindow", "result1_Window", "result2_Window", "mvpChara", "sceneBtns" };
            foreach (var page in pages) result.Fields[page] = ObjectSpec.At("Canvas/ImproResultWindow/" + page);
            result.Children = pages.Select(page => UIChild(page)).ToArray();
            return new[]
            {
                new ObjectSpec("Main Camera", "UnityEngine.Camera"),
                new ObjectSpec("Canvas", "UnityEngine.Canvas")
                {
                    Fields = { ["renderMode"] = (int)UnityEngine.RenderMode.ScreenSpaceCamera, ["worldCamera"] = ObjectSpec.At("Main Camera") },
                    Children = new[] { manager, result }.Concat(Roots("ImproCardDadaFrame", "ImproCharacter"))
                        .Concat(new[] { UIChild("ACWindow"), confirmation, prefabs }).ToArray(),
                },
            };
        }

        // A race's offer that a scene copies (path: where it is held): its cancel's confirmation popup, which the scene holds
        // scaled to nothing until the cancel scales it up.
        static ObjectSpec RaceOffer(string path)
        {
            return new ObjectSpec(path.Substring(path.LastIndexOf('/') + 1), "PureImpro")
            {
                Fields = { ["m_popUp"] = ObjectSpec.At(path + "/m_popUp") },
                Children = new[] { new ObjectSpec("m_popUp") { Fields = { ["localScale"] = UnityEngine.Vector3.zero } } },
            };
        }

        // A window that a S3UIChild opens (shows) and closes (hides), closed until opened.
        static ObjectSpec UIChild(string name, params string[] components)
        {
            return new ObjectSpec(name, new[] { "S3UIChild" }.Concat(components).ToArray())
            {
                Active = false,
                Fields = { ["openArgs.type"] = 0, ["closeArgs.type"] = 1 },   // S3Extensions.AnimType Activate, Deactivate
            };
        }

        // Improvisation: a situation (the icons are copies of the template), the auto button, the menu (open, close, and
        // back to Studio; the auto settings, their checks' marks off until checked, and the rare-first switch in it), the
        // adlib chance (normal, crystal, none, with their rate and costs in its window; the confirmation's cancel and OK),
        // the rank-up window (a tap closes it; its reward's and story's popups, closed until it opens them, close), the
        // result's footer (retry, Studio), the race offer's cancel popup (its OK and cancel in it).
        static Wire[] ImproWiring()
        {
            const string M = "ImproSceneManager", R = "Effect.RankUpWinEffect";
            return new[]
            {
                new Wire(M + ".prefab_situ", "SituationIcon.OnTap") { Inactive = true },
                new Wire(M + ".autoBtn", M + ".OnAutoBtn"),
                new Wire(M + "/MenuButton", "ImproMenuWindow.Open"), new Wire("MenuClose", "ImproMenuWindow.OnClose", M + ".menuWindow"),
                new Wire(M + ".menuWindow", null) { Inactive = true }, new Wire("ChangeAutoPrioritize", M + ".ChangeAutoPrioritize", M + ".menuWindow"),
                new Wire("ChallengeNormal", M + ".ChallengeAC(true)", M + ".ACWindow"), new Wire("ChallengeCrystal", M + ".ChallengeAC(false)", M + ".ACWindow"),
                new Wire("NotChallenge", M + ".NotChallengeAC", M + ".ACWindow"),
                new Wire("ImproACConfirmation/Cancel", "S3UIChild.Close"), new Wire("ImproACConfirmation/OK", "S3UIChild.Close"),
                new Wire(M + ".m_failScreen", null) { Inactive = true },
                new Wire(M + "._SuccessADPopup", null) { Inactive = true },
                new Wire("Canvas/Prefabs/rankUpWinEffect/CloseWindow", R + ".CloseWindow"),
                new Wire(R + ".present_win/ClosePresentWin", R + ".ClosePresentWin"), new Wire(R + ".present_win", null) { Inactive = true },
                new Wire(R + ".story_win/CloseStoryWin", R + ".CloseStoryWin"), new Wire(R + ".story_win", null) { Inactive = true },
                new Wire("MenuStudio", M + ".GoScene_Home", M + ".menuWindow"),
                new Wire("ResultRetry", M + ".GoScene_Impro", "ImproResultWindow.sceneBtns"),
                new Wire("ResultStudio", M + ".GoScene_Studio", "ImproResultWindow.sceneBtns"),
            }.Concat(new[] { "_ADSuccessRateText", "_ADChallengeCostAmount", "_ADChallengeCrystalCount" }.Select(text => new Wire(M + "." + text, null, M + ".ACWindow")))
                .Concat(AutoSettings.SelectMany(s => Enumerable.Range(0, s.Count).Select(i => new Wire(M + "." + s.Field + "[" + i + "]", s.Component + ".OnBtnTouch"))))
                .Concat(Enumerable.Range(0, 3).Select(i => new Wire(M + ".autoAcChecks[" + i + "]/objCheck", null) { Inactive = true }))
                .Concat(RaceOfferWiring()).Concat(RefillWiring()).ToArray();
        }

        // A race offer's cancel popup: its OK and cancel inside it.
        static Wire[] RaceOfferWiring()
        {
            return new[] { new Wire("PureImpro.m_popupOK", null, "PureImpro.m_popUp"), new Wire("PureImpro.m_popupCancel[0]", null, "PureImpro.m_popUp") };
        }

        // Recording: the show's controller and its five guests; the success and failure banners, the result window (its
        // texts' holder) and the failure's popup, which the scene holds scaled to nothing until the show's end scales them up;
        // the next race's offer and a reward's popup that it copies, under an inactive holder.
        static ObjectSpec[] RecordingScene()
        {
            var show = ObjectSpec.Of("PuReController");
            var closed = new[] { "m_successBanner", "m_failBanner", "m_resultWindow", "m_failPopUp" };
            foreach (var name in closed) show.Fields[name] = ObjectSpec.At("PuReController/" + name);
            show.Fields["m_resultClass"] = ObjectSpec.At("PuReController/m_resultWindow");
            show.Fields["m_guests"] = Enumerable.Range(0, 5).Select(i => (object)ObjectSpec.At("PuReController/Guest" + i)).ToArray();
            show.Fields["m_pureImpro"] = ObjectSpec.At("PuReController/Prefabs/m_pureImpro");
            show.Fields["m_missionPopUp"] = ObjectSpec.At("PuReController/Prefabs/m_missionPopUp");
            show.Children = closed.Select(name => new ObjectSpec(name, name == "m_resultWindow" ? new[] { "PuReResult" } : new string[0])
            {
                Fields = { ["localScale"] = UnityEngine.Vector3.zero },
            }).Concat(Enumerable.Range(0, 5).Select(i => new ObjectSpec("Guest" + i, "PuReGuest")))
                .Concat(new[] { new ObjectSpec("Prefabs") { Active = false, Children = new[] { RaceOffer("PuReController/Prefabs/m_pureImpro"), new ObjectSpec("m_missionPopUp", "popupMission") } } }).ToArray();
            return new[] { show };
        }

        // Recording: the good and bad stamps, the menu (pause, skip), the failure's popup (back to the deck, or back), the next
        // race offer's cancel popup.
        static Wire[] RecordingWiring()
        {
            const string P = "PuReController";
            return new[]
            {
                new Wire(P + ".m_goodButton", P + ".AddGoodPoint"), new Wire(P + ".m_badButton", P + ".AddBadPoint"),
                new Wire("ShowMenu", P + ".Menu"), new Wire(P + ".m_pause", P + ".Pause"), new Wire(P + ".m_skip", P + ".Skip"),
                new Wire("ToDeck", P + ".FailPopUp(true)", P + ".m_failPopUp"), new Wire("Back", P + ".FailPopUp(false)", P + ".m_failPopUp"),
            }.Concat(RaceOfferWiring()).ToArray();
        }
    }
}
