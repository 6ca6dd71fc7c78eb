// The scout and shop part's jobs, through the start's joining: Scout (its tabs, the detail page, the tutorial's
// draw), a draw with its effect in GachaEffect and its result back in Scout, the crown star shop and Menu's
// exchange shop; then the rules they rest on (too few stars or pieces, an unpaid purchase, a full dorm).
using System;
using System.Linq;
using Data;
using EngineStandIn;
using fentaNor;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Tests.Phone;

namespace Tests
{
    [Collection("game")]
    public class ScoutTests
    {
        // Past the tutorial: Home, then Scout by the footer's button (gachaListAPI and playerAPI first).
        static void AtScout()
        {
            LogIn(7, "Home");
            Tap("ScoutButton");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Scout", 30f));
            Launcher.Wait(3f);
        }

        // The draw's effect: it starts at a tap, and taps move it on until it goes back (ten cards take 60 to 100 taps, the
        // rarer the cards the more).
        static void WatchTheEffect(string back)
        {
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "GachaEffect", 30f));
            Launcher.Wait(2f);
            for (int i = 0; i < 200 && Launcher.SceneName == "GachaEffect"; i++) Launcher.TapScreen();
            Assert.True(Host.RunUntil(() => Launcher.SceneName == back, 30f));
            Launcher.Wait(3f);
        }

        // The ten-card draw of the scout tab (300 stars), confirmed.
        static void DrawTen()
        {
            Tap("ScoutSceneManager/scout_gacha_buttons2/this_button");
            Assert.True(Shows("10人スカウトを行います"));
            Tap("btn_Yes");
        }

        [Fact]
        public void ScoutOpensWithItsTabsStarsAndDetailPage()
        {
            AtScout();

            var scout = ScoutSceneManager.Instance;
            Assert.Equal(new[] { 100002 }, scout.tab_info.Select(t => t.id));   // the tutorial's title stays hidden
            Assert.Equal(new[] { 30, 300 }, scout.tab_info[0].button.Select(b => b.cost_count));
            Assert.True(Shows("text musyo_star_text: 300"));
            Assert.Single(UnityEngine.Object.FindObjectsOfType<ScoutTab>());

            Tap("shousai_button");
            Assert.EndsWith("/gacha_detail/100002.html", UnityEngine.Object.FindObjectOfType<WebViewObject>().Url);
        }

        [Fact]
        public void TheTutorialDrawTakesTheChosenUnitsTenCardsThenThePrologue()
        {
            LogIn(3, "Scout");
            Assert.True(Shows("button SelectUnitButton"));

            Tap("NextUnitButton");      // the second unit of the row: group 4, the title's fourth draw
            Tap("SelectUnitButton");
            WatchTheEffect("Scout");

            Assert.Equal(4, PlayerPrefs.GetInt("tutorial"));
            var account = Account();
            Assert.Equal(10, account.Cards.Count);
            Assert.Equal(1, account.GachaCounts[4][0]);
            Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<ScoutGachaResultDisplayer>().Single()
                .GetComponentsInChildren<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("kyara_images")));

            Launcher.Wait(2f);
            Tap("displayer_bg");
            Assert.True(Shows("これからプロローグを再生します"));
        }

        [Fact]
        public void ADrawSpendsItsStarsPlaysItsEffectAndShowsTheCardsBackInScout()
        {
            AtScout();

            DrawTen();
            WatchTheEffect("Scout");

            var account = Account();
            Assert.Equal(0, account.FreeMoney3);
            Assert.Equal(10, account.Cards.Count);
            var result = UnityEngine.Object.FindObjectOfType<ScoutGachaResultDisplayer>();
            Assert.NotNull(result);
            Assert.Equal(10, result.GetComponentsInChildren<UnityEngine.UI.Image>().Count(i => i.name.StartsWith("kyara_images")));
            Assert.True(Shows("text musyo_star_text: 0"));

            Tap("close_button");
            Assert.Null(UnityEngine.Object.FindObjectOfType<ScoutGachaResultDisplayer>());
        }

        // The scout titles close while the effect plays: back in Scout, gachaListAPI lists none, and the result still shows.
        [Fact]
        public void TheResultShowsBackInScoutWhenNoScoutIsOpenAnyMore()
        {
            AtScout();
            DrawTen();
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "GachaEffect", 30f));
            var clock = Server.Api.Clock;
            try
            {
                Server.Api.Clock = () => new DateTime(2100, 1, 1);
                WatchTheEffect("Scout");
            }
            finally
            {
                Server.Api.Clock = clock;
            }

            Assert.Null(ScoutSceneManager.Instance.tab_info);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<ScoutGachaResultDisplayer>());
        }

        [Fact]
        public void TooFewStarsOfferTheShopInsteadOfADraw()
        {
            AtScout();
            DrawTen();
            WatchTheEffect("Scout");
            Tap("close_button");

            Tap("ScoutSceneManager/scout_gacha_buttons1/this_button");   // one scout, 30 stars, with none left
            Assert.True(Shows("が不足しています"));
            Assert.False(Shows("button btn_Yes"));
            Tap("btn_goto_shop");

            Assert.Equal("Scout", Launcher.SceneName);
            Assert.False(Account().GachaCounts.TryGetValue(11, out var counts) && counts[0] > 0);
            Assert.True(SingletonMonoBehaviour<ShopManager>.Instance.ageRestrictionFlag == 0 && Shows("button _activeButtons3"));
        }

        [Fact]
        public void AFullDormLeadsToNewDorm()
        {
            AtScout();
            Account().CardPossession = 5;     // the dorm's size on the server: five students

            DrawTen();
            Assert.True(Host.RunUntil(() => Shows("学生寮の入寮上限を超えています"), 10f));
            Assert.Empty(Account().Cards);
            Tap("buttons1");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "NewDorm", 30f));
        }

        // The crown star shop, opened where the stars run short: its packs from paymentListAPI, the age question.
        static ShopManager OpenTheShop()
        {
            AtScout();
            DrawTen();
            WatchTheEffect("Scout");
            Tap("close_button");
            Tap("ScoutSceneManager/scout_gacha_buttons1/this_button");
            Tap("btn_goto_shop");
            Launcher.Wait(2f);
            return SingletonMonoBehaviour<ShopManager>.Instance;
        }

        [Fact]
        public void TheCrownStarShopListsItsPacksAfterTheAgeQuestionAndAnUnpaidPurchaseGrantsNothing()
        {
            var shop = OpenTheShop();
            Assert.Equal(new[] { "60", "310", "630" }, shop._storeItems.Select(i => (int.Parse(i._itemInformation[2]) + int.Parse(i._itemInformation[3])).ToString()));

            PlayerPrefs.SetFloat("under15Key", 4500f);    // spent this month by a player under 15: 500 yen left
            Tap("ageCheckWindow/_activeButtons1");
            Assert.Equal(2, shop.ageRestrictionFlag);
            Assert.True(Shows("text real_money_cost: 120"));
            Assert.False(Shows("text real_money_cost: 610"));

            // A development build (the start's identifier) asks the server with no store receipt: refused.
            Tap("_storeItems0");
            Launcher.Wait(2f);
            HasStars(0, 0);
        }

        // The player's crown stars on the server, and the paid ones that the shop shows.
        static void HasStars(int paid, int free)
        {
            Assert.Equal(new[] { paid, free }, new[] { Account().PaidMoney3, Account().FreeMoney3 });
            Assert.True(Shows("text paid_crown_view: " + paid));
        }

        [Fact]
        public void OnlyAPurchaseTheStoreReportsPaidGetsItsStarsFromPaymentBuyAPI()
        {
            var shop = OpenTheShop();
            Tap("ageCheckWindow/_activeButtons3");
            var purchaser = UnityEngine.Object.FindObjectOfType<Purchaser>();
            Assert.True(purchaser.IsInitialized());

            int pack = 2;                                 // 610 yen: 300 paid stars and 10 free ones
            purchaser.SetShopId(ref pack);
            shop.paymentId = pack;
            purchaser.PurchaseCrystal();                  // the store answers unpaid: nothing is asked of the server
            Launcher.Wait(2f);
            Assert.Equal(0, Account().PaidMoney3);

            Store.PayNextPurchase("receipt-scout-1");     // the test's own call: this purchase is paid
            purchaser.PurchaseCrystal();
            Launcher.Wait(3f);
            HasStars(300, 10);
        }

        // Menu's exchange shop: shopListAPI's shops and products, a purchase through shopBuyAPI, and a product that the
        // pieces at hand do not pay for, which cannot be bought.
        [Fact]
        public void TheExchangeShopSellsForPiecesAndRefusesWhatTooFewPiecesPay()
        {
            LogIn(7, "Home");
            Tap("MenuButton");
            Assert.True(Host.RunUntil(() => Launcher.SceneName == "Menu", 30f));
            Launcher.Wait(2f);

            Tap("ExchangeShopButton");
            Launcher.Wait(3f);
            Assert.True(Shows("text _moneyNumText: 1000"));

            Tap("_productScrollViewContent0/_shopItemPrefab(Clone)/_purchaseButton");  // a lesson note, 100 pieces
            Tap("_purchaseWindowOKButton");
            Launcher.Wait(2f);
            var account = Account();
            Assert.Equal(900, account.Money1);
            Assert.Equal(1, account.Purchases[1]);
            Assert.True(Shows("text _moneyNumText: 900"));
            Tap("CompleteClose");
            Launcher.Wait(1);
            Assert.False(Shows("button CompleteClose"));

            // An IP drink: 10 rare pieces, five in stock, with no rare pieces at hand.
            var rare = UnityEngine.Object.FindObjectsOfType<ShopItem>().Single(i => i.transform.parent.name == "_productScrollViewContent1");
            Assert.Contains("残り 5", rare.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));
            Assert.False(rare.GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name == "_purchaseButton").interactable);
            Tap("_productScrollViewContent1/_shopItemPrefab(Clone)/_purchaseButton");
            Assert.False(Account().Purchases.ContainsKey(3));
        }
    }
}
