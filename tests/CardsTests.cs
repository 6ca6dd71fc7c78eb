// The cards part's jobs, through the start's joining: Studio (its opening, a lesson, an audition, the event top, the
// producer race deck, the party change) and NewDorm (its opening, a card's detail, the lesson, the voice lesson, the
// retake, the gift, the expansion), each reached as a user would and tapped as a user would; then the rules they
// rest on (a unit is not left without a card; the sort kept in PlayerPrefs, the narrowing for the session).
using System;
using System.Linq;
using Data;
using EngineStandIn;
using fentaNor;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    [Collection("game")]
    public class CardsTests
    {
        static CardListDirector List { get { return UnityEngine.Object.FindObjectOfType<CardListDirector>(); } }

        // A user past the tutorial with cards, in the scene that the footer leads to: the title's new user (loginAPI),
        // who drew seven cards (server: uids 3-9, cards 1001-1005, 1001, 1002; every unit holds uids 3-7), with the
        // PlayerPrefs that the tutorial's end and the download write; then the phone again through Title to Home.
        static Server.Player UserIn(string scene, Action<Server.Player> before = null)
        {
            var user = Account(NewUser("ひかり", "3"));
            foreach (var card in new[] { 1001, 1002, 1003, 1004, 1005, 1001, 1002 }) Server.Rules.NewCard(user, card, DateTime.Now);
            // Bought in the exchange shop: three gift cookies, three voice lesson scores and three small lesson notes.
            user.Items[20001] = 3;
            user.Items[10011] = 3;
            user.Items[10001] = 3;
            if (before != null) before(user);
            PlayerPrefs.SetInt("tutorial", 7);
            PlayerPrefs.SetInt("download_version", 1);
            PlayerPrefs.Save();
            ToHome();
            Tap(scene + "Button");
            Launcher.Wait(4);
            Assert.Equal(scene, Launcher.SceneName);
            return user;
        }

        // A returning phone: SplashScreen, Movie (skipped), Title, loginAPI, Home.
        static void ToHome()
        {
            Launcher.Boot("SplashScreen");
            Launcher.Wait(2);
            Tap("Skip");
            Launcher.Wait(2);
            Tap("tap_to_start");
            Launcher.Wait(5);
            Assert.Equal("Home", Launcher.SceneName);
        }

        static string[] Lines(string part) { return Launcher.Look().Split('\n').Where(l => l.Contains(part)).Select(l => l.Trim()).ToArray(); }

        [Fact]
        public void StudioOpensWithTheCardsTheUnitsAndTheAuditionsRivals()
        {
            var user = UserIn("Studio");

            Assert.Equal(user.Cards.Keys.OrderBy(u => u), List.UIDini);
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, UnityEngine.Object.FindObjectOfType<UnitEditor>().UnitMemberCardUID.Take(5));
            Assert.Equal(1, SingletonMonoBehaviour<AuditionDataManager>.Instance.GetG2ReadyAPIFlag());
            OpenDeck();
            Tap("selectAllButton");
            Assert.Contains("text PossessNumText: 7/50", Lines("PossessNumText"));
            Assert.Equal(7, Lines("button ListCard").Length);
        }

        // Studio's first screen is its places, auditions and event: the party's deck and card list, the sort window, a
        // card's detail, the stage's start, the race deck and the event top are closed until opened.
        [Fact]
        public void StudiosFirstScreenHoldsItsWindowsClosed()
        {
            UserIn("Studio");
            Assert.True(Shows("button Studio1") && Shows("button Audition1") && Shows("button EventTop"));
            foreach (var part in new[] { "field UnitNameInput", "button selectAllButton", "button ListCard", "button Sort0", "button SortOK", "button LockButton",
                "button VoiceButton", "button G1StartBtn", "button PuReStartButton", "button RateButton0", "button EventRanking", "text NowRank" })
                Assert.Empty(Lines(part));
        }

        // The party's deck, which a stage's detail opens.
        static void OpenDeck()
        {
            Tap("Studio1");
            Tap("Stage1Detail");
        }

        // Studio again from its footer.
        static void ReloadStudio()
        {
            Tap("StudioButton");
            Launcher.Wait(4);
        }

        [Fact]
        public void EachPlaceListsItsOpenStagesWhoseDetailStartsTheLessonThenImprovisation()
        {
            var user = UserIn("Studio");
            // The places Studio1 to Studio6 are episodes 2, 4, 5, 1, 3, 6: each lists its first stage (N01), whose detail
            // names the episode. Episode 1's second stage (102) is locked until the first is cleared: no detail of it.
            var episodes = new[] { 2, 4, 5, 1, 3, 6 };
            for (int i = 0; i < 6; i++)
            {
                if (i > 0) ReloadStudio();
                Tap("Studio" + (i + 1));
                Assert.False(Shows("button Stage2Detail"));
                Tap("Stage1Detail");
                Assert.True(Shows("text Name: " + Server.Tables.ById("mst_episode", episodes[i]).Str("episode_name")), "place " + (i + 1));
            }
            Tap("G1StartBtn");
            Launcher.Wait(3);

            Assert.Equal("Improvisation", Launcher.SceneName);
            Assert.Equal(new[] { 1, 601, 1 }, new[] { user.G1Playing, user.G1Stage, user.G1Party });
        }

        // A place's stage list names each stage's host (its card's character) on the stage's row, before any detail opens.
        [Fact]
        public void EachStageRowOfAPlaceNamesItsOwnHost()
        {
            UserIn("Studio");
            Tap("Studio4");   // episode 1: its first stage, 101
            var card = Server.Tables.ById("mst_character_card", Server.Tables.ById("mst_g1_stage", 101).Int("stage_chara_card_id"));
            var row = UnityEngine.Object.FindObjectOfType<StudioAPIController>().EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage1/Chara/Text");
            Assert.Equal(Server.Tables.ById("mst_character", card.Int("character_id")).Str("character_name"), row.GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void TheAuditionPanelDrawsNewRivalsAndOnceOneIsChosenStartsTheAuditionOfItsPlace()
        {
            var user = UserIn("Studio");
            Tap("Audition1");        // the place of episode 2
            var first = user.Rivals[0];
            Tap("ResetButton");      // g2ReadyAPI: three rivals drawn again; the button rests a while
            Assert.NotSame(first, user.Rivals[0]);
            Assert.True(Shows("button ResetButton (not interactable)"));
            Assert.False(Shows("button AuditionStart"));
            Tap("Rival1");
            Tap("AuditionStart");
            Launcher.Wait(3);

            Assert.Equal("Audition", Launcher.SceneName);
            var audition = SingletonMonoBehaviour<AuditionDataManager>.Instance;
            Assert.Equal(new[] { 2, 1, 1 }, new[] { audition.GetEpisodeIDSetting(), audition.GetPartyNoSetting(), audition.GetRivalNoSetting() });
            Assert.Equal(new[] { 1, 2 }, new[] { user.G2Playing, user.G2Episode });
        }

        [Fact]
        public void TheEventTopRanksThePlayersWhoTookPartAndShowsTheRewards()
        {
            // A new user who never played the event (and has no card), then one who won a point in it.
            NewUser("みのる", "5");
            UserIn("Studio", u => u.TotalEventPoint = u.EventPoint = 1);
            var thrown = new System.Collections.Generic.List<string>();
            Action<string, string> log = (level, text) => { if (level == "Exception") thrown.Add(text); };
            Debug.Logged += log;
            Tap("EventTop");
            Tap("EventRanking");
            Tap("EventReward");
            Debug.Logged -= log;

            var ev = SingletonMonoBehaviour<EventDataManager>.Instance;
            Assert.Empty(thrown);
            var listed = ev.Top50s.Values.Concat(ev.EventRankings.Values).ToArray();
            Assert.Contains(listed, t => t.GetTotalEventPoint() == 1 && t.GetCharacterCardID() > 0);
            Assert.All(listed, t => Assert.True(t.GetTotalEventPoint() > 0));
            Assert.NotEmpty(ev.EventRewards);
            Assert.Equal("Studio", Launcher.SceneName);
        }

        [Fact]
        public void TheEventsStudioListsItsStageAndTheEventTopLeadsToMenuAndStory()
        {
            UserIn("Studio");
            Tap("EventButton");
            Launcher.Wait(2);
            Assert.True(Shows("button Stage1Detail"));

            // The top's links: Menu (its exchange shop at the event's tab), then Story.
            foreach (var scene in new[] { "Menu", "Story" })
            {
                ReloadStudio();
                Tap("EventTop");
                Tap("To" + scene + "scene");
                Launcher.Wait(5);
                Assert.Equal(scene, Launcher.SceneName);
                Assert.Equal(scene == "Menu", Shows("text _moneyTypeText: スター"));
            }
        }

        [Fact]
        public void TheProducerRaceDeckIsOffWithoutARaceAndStartsTheRecordingAtTheRateChosen()
        {
            var user = UserIn("Studio");
            Assert.False(Shows("button PuReButton"));

            // A producer race that an improvisation made occur.
            user.PuReType = 1;
            user.PuReLevel = 1;
            user.PuReHurdle = 1000;
            user.PuReEnd = DateTime.Now.AddHours(1);
            ReloadStudio();
            int stamina = user.G2.Value;
            Tap("PuReButton");
            Tap("RateButton1");      // rate 2: twice the deposit for twice the audition stamina
            Tap("PuReStartButton");
            Launcher.Wait(3);

            Assert.Equal("Recording", Launcher.SceneName);
            Assert.NotEmpty(SingletonMonoBehaviour<PuReDataManager>.Instance.DepositUps);
            Assert.Equal(stamina - 2, user.G2.Value);
        }

        [Fact]
        public void APartyIsChosenRenamedAndSavedAndTheListSortedAndNarrowed()
        {
            var user = UserIn("Studio");
            var party = user.Parties.First(p => p.Type == 1 && p.No == 1);
            OpenDeck();
            Tap("selectAllButton");
            Tap("ClearButton");
            Assert.Empty(Lines("selectNumText"));    // the cleared tiles show no number
            // The list shows the newest first: ListCard0 is uid 9.
            for (int i = 0; i < 5; i++) Tap("ListCard" + i);
            Tap("OKButton");
            Launcher.Wait(2);
            Assert.Equal(new[] { 9, 8, 7, 6, 5 }, party.Cards);

            Assert.True(Launcher.TypeInto("UnitNameInput", "新ユニット"));
            Launcher.Wait(2);
            Assert.Equal("新ユニット", party.Name);

            // By voice, without the N cards (two of the seven).
            Tap("SortOpen");
            Tap("Sort1");
            Tap("Narrow0");
            Tap("SortOK");
            Assert.Equal(new[] { "text LabelText: 400", "text LabelText: 300", "text LabelText: 200", "text LabelText: 200", "text LabelText: 200" }, Lines("LabelText"));
            Tap("OrderButton");
            Assert.Equal("text LabelText: 200", Lines("LabelText").First());
        }

        // The deck's unit pages: its arrow turns to the second, and the stage is played with party 2 (g1StartAPI).
        [Fact]
        public void AStagePlayedFromTheDecksSecondPageSendsParty2()
        {
            var user = UserIn("Studio");
            OpenDeck();
            Tap("RightClick");
            Launcher.Wait(1);
            Assert.True(Shows("field UnitNameInput: ユニット2"));
            Tap("G1StartBtn");
            Launcher.Wait(3);

            Assert.Equal("Improvisation", Launcher.SceneName);
            Assert.Equal(2, user.G1Party);
        }

        [Fact]
        public void NewDormOpensWithTheCardsAndTheGiftItems()
        {
            var user = UserIn("NewDorm");

            Assert.Equal(user.Cards.Keys.OrderBy(u => u), List.UIDini);
            Assert.Equal(1, List.contentID);
            Assert.Contains("text PossessNumText: 7/50", Lines("PossessNumText"));
            Assert.Equal(3, SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData.TakeInt("ItemInfo", "PossessionCount", "20001"));
            Assert.Contains(UnityEngine.Object.FindObjectOfType<UnitEditor>().topCharaCID, new[] { 1001, 1002, 1003, 1004, 1005 });
            // The detail, the voice lesson's confirmation and the expansion's windows are closed until opened.
            foreach (var button in new[] { "LockButton", "VoiceButton", "CloseDetail", "CVLessonStart", "ExpandPlus", "ExpandOK", "Sort0", "SortOK", "selectAllButton" })
                Assert.Empty(Lines("button " + button));
        }

        // A unit's name: read as the unit screen opens, kept when its cards change, typed in the dorm; in Studio the
        // name's edit button opens the field again for another name.
        [Fact]
        public void AUnitIsNamedInTheDormAndRenamedInStudio()
        {
            var user = UserIn("NewDorm");
            var party = user.Parties.First(p => p.Type == 1 && p.No == 1);
            Assert.DoesNotContain("field UnitNameInput", Launcher.Look());   // the unit screen's, closed
            Tap("UnitMenu");
            Tap("selectAllButton");
            Assert.DoesNotContain("field UnitNameInput", Launcher.Look());   // hidden while the cards are chosen
            Tap("ClearButton");
            for (int i = 0; i < 5; i++) Tap("ListCard" + i);
            Tap("SelectFrame/OKButton");
            Launcher.Wait(2);
            Assert.Equal(new[] { 9, 8, 7, 6, 5 }, party.Cards);
            Assert.Equal("ユニット1", party.Name);
            Type("UnitNameInput", "寮のユニット");
            Launcher.Wait(2);
            Assert.Equal("寮のユニット", party.Name);

            Tap("StudioButton");
            Launcher.Wait(4);
            OpenDeck();
            Assert.Contains("field UnitNameInput: 寮のユニット", Lines("UnitNameInput"));
            Type("UnitNameInput", "新ユニット");
            Tap("inputButton");
            Type("UnitNameInput", "二つ目の名前");
            Launcher.Wait(2);
            Assert.Equal("二つ目の名前", party.Name);
        }

        // Each chosen slot shows its own card's icon (a sprite stand-in is named after its bundle), also when the icons
        // arrive frames after the taps: the scene's sprites released, as a scene change releases them, before the five
        // are chosen at once and before the first of them is removed.
        [Fact]
        public void EachChosenSlotShowsItsOwnCardsIconThoughTheIconsLoadLate()
        {
            UserIn("NewDorm");
            Tap("UnitMenu");
            var editor = UnityEngine.Object.FindObjectOfType<UnitEditor>();
            foreach (var tap in new[] { "selectAllButton", "ListCard6" })   // ListCard6: uid 3, the first slot's
            {
                SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.UnloadSceneResources();
                Tap(tap);
                Launcher.Wait(2);
                Assert.Equal(editor.SelectedCardNum.Select(c => "card_icon_" + List.CIDini[c]),
                    editor.SelectedCardNum.Select((c, i) => editor.SelectedCardImages[i].GetComponent<UnityEngine.UI.Image>().sprite?.name));
            }
        }

        [Fact]
        public void ACardsDetailLocksItAndOpensItsOffRecordStory()
        {
            var user = UserIn("NewDorm");
            Tap("CardListMenu");
            Tap("ListCard0");          // uid 9
            Tap("LockButton");
            Tap("CloseDetail");
            Launcher.Wait(1);
            Assert.Equal(1, user.Cards[9].Lock);
            Assert.Equal(1, List.cardInfo[List.UIDini.IndexOf(9)].LockFlag);

            Tap("ListCard3");          // uid 6, card 1004, which has an off-record story
            Tap("OffrecoButtons0");
            Tap("OffrecoWithVoice");
            Launcher.Wait(4);
            Assert.Equal("StoryV3", Launcher.SceneName);
        }

        [Fact]
        public void ALessonGivesTheCardThePartnersExpForPieces()
        {
            var user = UserIn("NewDorm");
            user.Random = new System.Random(0);     // the server's dice, seeded by the uid (which the tests run before set): no great success
            Tap("LessonMenu");
            Tap("ListCard6");          // uid 3, card 1001: the lesson's card
            Tap("ListCard0");          // partners: uid 9 (1002) and uid 8 (1001, the same card: a skill level)
            Tap("ListCard1");
            Assert.Equal(367, List.ObtainPoint);
            user.Random = new System.Random(2);   // the server's one-in-ten big bonus not drawn, whatever uid the account got
            Tap("OKButton");
            Tap("LessonButton");
            Launcher.Wait(3);

            Assert.Equal(new[] { 367, 2 }, new[] { user.Cards[3].Exp, user.Cards[3].SkillLevel });
            Assert.False(user.Cards.ContainsKey(8) || user.Cards.ContainsKey(9));
            Assert.Equal(1000 - 367 * 8 / 10, user.Money1);
            Assert.Equal(5, List.showCount);
            // The effect plays to its end, then the result counts up to the new skill level.
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<LessonResultAnimation>().SkillText.text == "2", 15f));
        }

        // A lesson with notes (the notes' tab, a note's plus twice): the notes' exp for pieces.
        [Fact]
        public void ALessonWithNotesSpendsThem()
        {
            var user = UserIn("NewDorm");
            Tap("LessonMenu");
            Tap("ListCard6");          // uid 3, card 1001
            Tap("ItemButton");
            Tap("PlusButton0");
            Tap("PlusButton0");
            Tap("OKButton");
            Tap("LessonButton");
            Launcher.Wait(3);

            Assert.Equal(1, user.Items[10001]);
            Assert.Contains(user.Cards[3].Exp, new[] { 100, 150 });   // 150 with the server's big bonus
            Assert.Equal(1000 - 100 * 8 / 10, user.Money1);
            Assert.Equal(7, List.showCount);
        }

        // A lesson whose skill-up chance passes 100 % (two partners of its own card) warns: it starts only once the
        // warning is checked.
        [Fact]
        public void ALessonThatNeedsAWarningStartsOnlyWhenItIsChecked()
        {
            var user = UserIn("NewDorm", u => Server.Rules.NewCard(u, 1001, DateTime.Now));   // uid 10
            Tap("LessonMenu");
            Tap("ListCard7");          // uid 3, card 1001
            Tap("ListCard0");          // partners: uids 10 and 8, card 1001 too
            Tap("ListCard2");
            Tap("OKButton");
            Tap("LessonButton");
            Launcher.Wait(2);
            Assert.True(user.Cards.ContainsKey(10) && user.Cards.ContainsKey(8));

            Tap("CheckOver/CheckBox");
            Tap("LessonButton");
            Launcher.Wait(3);
            Assert.False(user.Cards.ContainsKey(10) || user.Cards.ContainsKey(8));
        }

        [Fact]
        public void AVoiceLessonSpendsItsItems()
        {
            var user = UserIn("NewDorm");
            Tap("CVLessonMenu");
            Tap("ListCard0");          // uid 9
            Tap("OKButton");
            Launcher.Wait(1);
            Tap("CVLessonStart");
            Launcher.Wait(3);
            Assert.Empty(Lines("button CVLessonStart"));   // the confirm closes as the lesson starts

            Assert.Equal(1, user.Cards[9].CvLessons);
            Assert.Equal(2, user.Items[10011]);
            Assert.Equal(1, List.cardInfo[List.UIDini.IndexOf(9)].CvCount);
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<CVLessonResultAnimation>().SkillText.text == "2", 15f));
        }

        [Fact]
        public void ARetakeGivesRarePiecesForTheCards()
        {
            var user = UserIn("NewDorm");
            Tap("RetakeMenu");
            Tap("ListCard0");          // uid 9 (R) and uid 8 (N)
            Tap("ListCard1");
            Assert.Equal(6, List.ObtainRarePiece(UnityEngine.Object.FindObjectOfType<RetakeManager>().SelectedCardNum));
            Tap("OKButton");
            Tap("RetakeButton");
            Launcher.Wait(3);

            Assert.Equal(6, user.Money2);
            Assert.False(user.Cards.ContainsKey(8) || user.Cards.ContainsKey(9));
            Assert.Equal(5, List.showCount);
            Assert.Contains("text PossessNumText: 5/50", Lines("PossessNumText"));
        }

        // An SR card's retake warns: it goes on only once the warning is checked.
        [Fact]
        public void AnSRCardsRetakeGoesOnOnlyWhenItsWarningIsChecked()
        {
            var user = UserIn("NewDorm", u => Server.Rules.NewCard(u, 1003, DateTime.Now));   // uid 10, SR
            Tap("RetakeMenu");
            Tap("ListCard0");
            Tap("OKButton");
            Tap("RetakeButton");
            Launcher.Wait(2);
            Assert.True(user.Cards.ContainsKey(10));

            Tap("CheckSR/CheckBox");
            Tap("RetakeButton");
            Launcher.Wait(3);
            Assert.False(user.Cards.ContainsKey(10));
        }

        // The gift's OK waits for an item; the gift's effect plays to its end and its result shows the parameters raised.
        [Fact]
        public void AGiftRaisesTheCardsIntimacy()
        {
            var user = UserIn("NewDorm");
            Tap("PresentMenu");
            Tap("ListCard0");          // uid 9
            Assert.False(UnityEngine.Object.FindObjectOfType<PresentManager>().OKButton.interactable);
            Tap("ItemIcon(Clone)");
            Tap("OKButton");
            Tap("PresentStart");       // the confirmation's start
            Launcher.Wait(3);

            Assert.Equal(10, user.Cards[9].Intimacy);
            Assert.Equal(2, user.Items[20001]);
            Launcher.TapScreen();      // the item, held out to the card, is dragged to it
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<PresentResultAnimation>().VoiceText.text == "1", 15f));
        }

        [Fact]
        public void TheDormIsExpandedForCrownStars()
        {
            var user = UserIn("NewDorm");
            var stars = user.FreeMoney3;
            Tap("ExpandOpen");
            Tap("ExpandPlus");
            Tap("ExpandOK");
            Launcher.Wait(2);

            Assert.Equal(70, user.CardPossession);
            Assert.Equal(stars - 100, user.FreeMoney3);
            Assert.Contains("text PossessNumText: 7/70", Lines("PossessNumText"));
        }

        // A unit keeps five cards: the select-all screen's OK waits for five, and the screens that give cards up
        // (retake, lesson partners) take no unit member, nor a locked card.
        [Fact]
        public void AUnitIsNotLeftWithoutACard()
        {
            var user = UserIn("Studio");
            var party = user.Parties.First(p => p.Type == 1 && p.No == 1);
            OpenDeck();
            Tap("selectAllButton");
            Tap("ClearButton");
            Tap("OKButton");
            Launcher.Wait(1);
            Assert.Contains("button OKButton (not interactable)", Lines("OKButton"));
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, party.Cards);

            Tap("HomeButton");
            Launcher.Wait(4);
            Tap("NewDormButton");
            Launcher.Wait(4);
            Tap("RetakeMenu");
            Tap("ListCard6");          // uid 3, in every unit
            Assert.Empty(UnityEngine.Object.FindObjectOfType<RetakeManager>().SelectedCardNum);
            Assert.Contains("button ListCard6 (not interactable)", Lines("ListCard6"));
        }

        // The sort of a screen is kept in PlayerPrefs ("dorm_sort", a character a screen), the narrowing only while the
        // game runs (SortInfoDepository, over the scenes).
        [Fact]
        public void TheSortIsKeptInPlayerPrefsAndTheNarrowingWhileTheGameRuns()
        {
            UserIn("Studio");
            OpenDeck();
            Tap("selectAllButton");
            Tap("OKButton");           // the unit's five again: the list is the unit editor's (screen 4)
            Launcher.Wait(1);
            Tap("SortOpen");
            Tap("Sort1");
            Tap("Narrow0");
            Tap("SortOK");
            Assert.Equal("888818c88", PlayerPrefs.GetString("dorm_sort"));

            Tap("HomeButton");
            Launcher.Wait(4);
            Tap("StudioButton");
            Launcher.Wait(4);
            Assert.Equal(new[] { 1, 5 }, new[] { List.currentSort, List.showCount });

            ToHome();
            Tap("StudioButton");
            Launcher.Wait(4);
            Assert.Equal(new[] { 1, 7 }, new[] { List.currentSort, List.showCount });
        }

        // A dorm screen is left by its back to the top, whose buttons then open another screen alone; the retake's clear
        // lets its chosen cards go.
        [Fact]
        public void ARetakesClearLetsItsCardsGoAndItsBackReturnsToTheTop()
        {
            UserIn("NewDorm");
            Tap("RetakeMenu");
            Assert.Empty(Lines("button LessonMenu"));
            Tap("ListCard0");
            Tap("ListCard1");
            Tap("ClearButton");
            Assert.Empty(UnityEngine.Object.FindObjectOfType<RetakeManager>().SelectedCardNum);
            Assert.Contains("button OKButton (not interactable)", Lines("OKButton"));

            Tap("BackToTop");
            Launcher.Wait(1);
            Tap("LessonMenu");
            Launcher.Wait(1);
            Assert.Empty(Lines("button RetakeButton"));
            Assert.Equal(2, List.contentID);
        }
    }
}
