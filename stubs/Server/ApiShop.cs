// The server stand-in's scout (gacha), exchange shop and crown star payment APIs.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public sealed partial class Api
    {
        const int TutorialGacha = 100001;

        static int[] GachaCount(Player p, int gacha)
        {
            int[] counts;
            if (!p.GachaCounts.TryGetValue(gacha, out counts)) p.GachaCounts[gacha] = counts = new int[2];
            return counts;
        }

        static JsonObject GachaTitle(Player p, Row title)
        {
            var node = new JsonObject();
            foreach (var gacha in Tables.Where("mst_gacha", "gacha_title_id", title.Id))
            {
                var counts = GachaCount(p, gacha.Id);
                node[gacha.Id.ToString()] = new JsonObject { ["totalGachaCount"] = counts[0], ["todaysGachaCount"] = counts[1] };
            }
            return node;
        }

        JsonObject GachaList(Call c)
        {
            var gacha = new JsonObject();
            foreach (var title in Tables.Get("mst_gacha_title").Where(t => Tables.IsOpen(t, c.Now))) gacha[title.Id.ToString()] = GachaTitle(c.P, title);
            var r = Ok();
            r["gacha"] = gacha;
            return r;
        }

        // A draw: the title's rarity groups by their rates (the last card from fixed_gacha_r_group_id when set),
        // a card of that rarity from mst_character_card; the cost spent, the counts and the dorm's size checked.
        JsonObject GachaStart(Call c)
        {
            var p = c.P;
            var title = Tables.ById("mst_gacha_title", c.Int("gachaTitleId"));
            var gacha = Tables.ById("mst_gacha", c.Int("gachaId"));
            if (title == null || gacha == null || gacha.Int("gacha_title_id") != title.Id || !Tables.IsOpen(title, c.Now)) return Fail(Codes.BadRequest);
            var counts = GachaCount(p, gacha.Id);
            if ((gacha.Int("limit_count") > 0 && counts[0] >= gacha.Int("limit_count")) || (gacha.Int("todays_limit_count") > 0 && counts[1] >= gacha.Int("todays_limit_count")))
                return Fail(Codes.LimitReached);
            var draws = System.Math.Max(gacha.Int("return_count"), 1);
            if (p.Cards.Count + draws > p.CardPossession) return Fail(Codes.DormFull);
            if (!Rules.Spend(p, gacha.Int("cost_type_code"), gacha.Int("cost_id"), gacha.Int("cost_count"))) return Fail(Codes.TooFew);
            var groups = Enumerable.Range(1, 6).Select(i => new[] { title.Int("gacha_r_group_id_" + i), title.Int("gacha_r_group_rate_" + i) }).Where(g => g[0] > 0 && g[1] > 0).ToList();
            var result = new JsonObject();
            for (int order = 1; order <= draws; order++)
            {
                var group = order == draws && gacha.Int("fixed_gacha_r_group_id") > 0 ? gacha.Int("fixed_gacha_r_group_id") : Pick(p, groups);
                var pool = Tables.Get("mst_character_card").Where(r => r.Int("rarity_code") == group).ToList();
                if (pool.Count == 0) pool = Tables.Get("mst_character_card");
                var cardId = pool[p.Random.Next(pool.Count)].Id;
                var isNew = !p.Obtained.Contains(cardId);
                Rules.NewCard(p, cardId, c.Now);
                result[order.ToString()] = new JsonObject { ["hitCardId"] = cardId, ["newFlag"] = isNew ? 1 : 0 };
            }
            counts[0]++;
            counts[1]++;
            Rules.CountUp(p, 90, 1, c.Now);
            var r = Ok();
            r["result"] = result;
            r["gacha"] = new JsonObject { [title.Id.ToString()] = GachaTitle(p, title) };
            r["player"] = Blocks(c, "prm", "item");
            return r;
        }

        // A weighted pick among {group, rate} pairs.
        static int Pick(Player p, List<int[]> groups)
        {
            if (groups.Count == 0) return 1;
            var roll = p.Random.Next(groups.Sum(g => g[1]));
            foreach (var g in groups)
            {
                if (roll < g[1]) return g[0];
                roll -= g[1];
            }
            return groups[0][0];
        }

        JsonObject ShopList(Call c)
        {
            var shops = new JsonObject();
            foreach (var shop in Tables.Get("mst_shop").Where(s => Tables.IsOpen(s, c.Now)))
            {
                var products = new JsonObject();
                foreach (var product in Tables.Get("mst_shop_product").Where(x => x.Int("shop_id") == shop.Id && Tables.IsOpen(x, c.Now)))
                {
                    int bought;
                    c.P.Purchases.TryGetValue(product.Id, out bought);
                    products[product.Id.ToString()] = new JsonObject { ["totalPurchaseCount"] = bought };
                }
                shops[shop.Id.ToString()] = products;
            }
            var r = Ok();
            r["shop"] = shops;
            return r;
        }

        // A purchase spends the shop's currency (cost_count each) within the product's limit, and grants its
        // reward (a mst_drop group) once per item bought.
        JsonObject ShopBuy(Call c)
        {
            var p = c.P;
            var shop = Tables.ById("mst_shop", c.Int("shopId"));
            var product = Tables.ById("mst_shop_product", c.Int("productId"));
            var count = c.Int("purchaseCount");
            if (shop == null || product == null || product.Int("shop_id") != shop.Id || count <= 0 || !Tables.IsOpen(product, c.Now)) return Fail(Codes.BadRequest);
            int bought;
            p.Purchases.TryGetValue(product.Id, out bought);
            if (product.Int("purchase_limit_count") > 0 && bought + count > product.Int("purchase_limit_count")) return Fail(Codes.LimitReached);
            if (!Rules.Spend(p, shop.Int("cost_type_code"), shop.Int("cost_id"), product.Int("cost_count") * count)) return Fail(Codes.TooFew);
            Rules.Drop(p, product.Int("reward_id"), count, c.Now);
            p.Purchases[product.Id] = bought + count;
            var r = Ok();
            r["shop"] = new JsonObject { ["totalPurchaseCount"] = bought + count };
            r["player"] = Blocks(c, "event", "prm", "background", "bgm", "title", "item");
            return r;
        }

        // The crown star packs (the server's own list, Data/Server/payments.csv).
        JsonObject PaymentList(Call c)
        {
            var payment = new JsonObject();
            foreach (var row in Tables.Read("Server/payments.csv"))
            {
                payment[row.Id.ToString()] = new JsonObject
                {
                    ["paymentPrice"] = row.Int("payment_price"), ["countPayment"] = row.Int("count_payment"),
                    ["countFree"] = row.Int("count_free"), ["iconFilename"] = row.Str("icon_filename"),
                };
            }
            var r = Ok();
            r["payment"] = payment;
            return r;
        }

        // A purchase grants its stars only with the receipt of a purchase that the billing service reported as
        // succeeded (the client sends "0" without one), each receipt once.
        JsonObject PaymentBuy(Call c)
        {
            var p = c.P;
            var receipt = c.Str("receipt");
            var pack = Tables.Read("Server/payments.csv").FirstOrDefault(x => x.Id == c.Int("paymentId"));
            JsonObject r;
            if (pack == null) r = Fail(Codes.BadRequest);
            else if (receipt.Length == 0 || receipt == "0" || p.Receipts.Contains(receipt)) r = Fail(Codes.NotPaid);
            else
            {
                p.Receipts.Add(receipt);
                p.PaidMoney3 += pack.Int("count_payment");
                p.FreeMoney3 += pack.Int("count_free");
                r = Ok();
            }
            r["player"] = Blocks(c, "prm");
            return r;
        }
    }
}
