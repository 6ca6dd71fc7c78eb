// The server stand-in's walk APIs (G3): the walk places, the pair of cards that walks, a walk started, and a
// walk stopped, finished when its time is up, or finished early for crown stars.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public sealed partial class Api
    {
        const int SpeedUpSeconds = 120;     // one crown star per 120 s left or begun (the client's reckoning: rounded up)

        static bool WalkOpen(Player p, Row stage, DateTime now)
        {
            return Tables.IsOpen(stage, now) && (stage.Int("key_scenario_id") == 0 || p.Read.Contains(ReadKey(stage.Int("key_scenario_id"), stage.Int("key_story_no"), false)));
        }

        JsonObject G3List(Call c)
        {
            var list = new JsonArray();
            foreach (var stage in Tables.Get("mst_g3_stage"))
            {
                System.Collections.Generic.List<int> items;
                c.P.WalkItems.TryGetValue(stage.Id, out items);
                list.Add(new JsonObject
                {
                    ["stageId"] = stage.Id, ["stageStatus"] = WalkOpen(c.P, stage, c.Now) ? 1 : 0, ["obtainedItemIdGroup"] = Group(items ?? Enumerable.Empty<int>()),
                });
            }
            var r = Ok();
            r["list"] = list;
            return r;
        }

        JsonObject G3Pair(Call c)
        {
            var p = c.P;
            var ids = c.Ints("myCardId");
            if (p.G3Playing == 1 || ids.Count != 2 || ids[0] == ids[1] || !ids.All(p.Cards.ContainsKey)) return Fail(Codes.BadRequest);
            p.G3Card1 = ids[0];
            p.G3Card2 = ids[1];
            var r = Ok();
            r["player"] = Blocks(c, "g3");
            return r;
        }

        // The walk's drops are drawn when it starts (the client shows them) and granted when it ends.
        JsonObject G3Start(Call c)
        {
            var p = c.P;
            var stage = Tables.ById("mst_g3_stage", c.Int("stageId"));
            if (stage == null || p.G3Playing == 1 || !WalkOpen(p, stage, c.Now) || !p.Cards.ContainsKey(p.G3Card1) || !p.Cards.ContainsKey(p.G3Card2)) return Fail(Codes.BadRequest);
            p.G3Playing = 1;
            p.G3Stage = stage.Id;
            p.G3Start = c.Now;
            p.G3End = c.Now.AddMinutes(stage.Int("required_minutes"));
            p.G3Drops.Clear();
            var rows = Tables.Where("mst_drop", "drop_group_id", stage.Int("result_drop_id"));
            for (int i = 0; i < stage.Int("result_drop_drawing_count"); i++)
                p.G3Drops.AddRange(rows.Where(x => p.Random.Next(100) < x.Int("tgt_rate")).Select(x => x.Int("sequence_no")));
            var r = Ok();
            r["player"] = Blocks(c, "g3");
            return r;
        }

        // typeCode 0 stops the walk (no result), 1 ends it once its time is up, 2 ends it now for one crown star
        // per 120 s left or begun (the first walk's is free: the tutorial's).
        JsonObject G3End(Call c)
        {
            var p = c.P;
            var stage = Tables.ById("mst_g3_stage", p.G3Stage);
            var type = c.Int("typeCode");
            if (p.G3Playing != 1 || stage == null || (type == 1 && c.Now < p.G3End)) return Fail(Codes.BadRequest);
            if (type == 2 && p.Walks > 0 && !Rules.Spend(p, 3, 0, (Math.Max((int)(p.G3End - c.Now).TotalSeconds, 0) + SpeedUpSeconds - 1) / SpeedUpSeconds)) return Fail(Codes.TooFew);
            p.G3Playing = 0;
            Card card1, card2;
            p.Cards.TryGetValue(p.G3Card1, out card1);
            p.Cards.TryGetValue(p.G3Card2, out card2);
            var pairCards = new[] { card1, card2 }.Where(x => x != null).ToList();
            var r = Ok();
            if (type == 0)
            {
                r["player"] = Blocks(c, "g3", "prm");
                r["myCard"] = CardObjects(pairCards);
                r["result"] = null;
                return r;
            }
            p.Walks++;
            Rules.CountUp(p, 30, 1, c.Now);
            var rows = Tables.Where("mst_drop", "drop_group_id", stage.Int("result_drop_id"));
            var added = new JsonArray();
            if (!p.WalkItems.ContainsKey(stage.Id)) p.WalkItems[stage.Id] = new System.Collections.Generic.List<int>();
            foreach (var no in p.G3Drops)
            {
                var row = rows.FirstOrDefault(x => x.Int("sequence_no") == no);
                if (row == null) continue;
                Rules.Grant(p, row.Int("drop_type_code"), row.Int("tgt_id"), row.Int("tgt_count"), c.Now);
                if (row.Int("drop_type_code") == 6 && !p.WalkItems[stage.Id].Contains(row.Int("tgt_id")))
                {
                    p.WalkItems[stage.Id].Add(row.Int("tgt_id"));
                    added.Add(row.Int("tgt_id"));
                }
            }
            var charas = pairCards.Select(x => Rules.CardRow(x)?.Int("character_id") ?? 0).ToList();
            var pair = Tables.Get("mst_character_pair").FirstOrDefault(x => charas.Contains(x.Int("character_id_1")) && charas.Contains(x.Int("character_id_2")));
            var addedPair = pair != null && !p.ClearPairs.Contains(pair.Id) ? pair.Id : 0;
            if (addedPair > 0) p.ClearPairs.Add(addedPair);
            var money = p.Random.Next(stage.Int("money1_up_min"), stage.Int("money1_up_max") + 1);
            p.Money1 += money;
            var cardUp = new JsonArray();
            foreach (var card in pairCards)
            {
                cardUp.Add(new JsonObject
                {
                    ["myCardId"] = card.Id, ["cardLevelExpUp"] = stage.Int("card_level_exp_up"), ["cardLevelUp"] = Array(Rules.AddCardExp(card, stage.Int("card_level_exp_up"))),
                    ["intimacyUp"] = stage.Int("intimacy_up"), ["cardOffrecoUp"] = new JsonArray(),
                });
                card.Intimacy += stage.Int("intimacy_up");
            }
            r["result"] = new JsonObject
            {
                ["addedClearPairId"] = addedPair, ["resultDropNo"] = Array(p.G3Drops), ["addedObtainedItemId"] = added,
                ["rankExpUp"] = stage.Int("rank_exp_up"), ["rankUp"] = Array(Rules.AddRankExp(p, stage.Int("rank_exp_up"), c.Now)), ["money1Up"] = money, ["cardUp"] = cardUp,
            };
            r["player"] = Blocks(c, "g3", "prm");
            r["myCard"] = CardObjects(pairCards);
            return r;
        }
    }
}
