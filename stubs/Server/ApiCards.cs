// The server stand-in's card and party APIs. The six card APIs that the client parses with LitJson get every
// key their callbacks touch, also when they refuse (the client hands a refusal to the same callback).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public sealed partial class Api
    {
        // Lesson exp of a practice card by rarity (N, R, SR, SSR), plus 5 a rarity per level of that card (as the
        // client predicts it: Constant_Table); a card of the target's element gives half again. The lesson costs
        // pieces, 80 % of the exp.
        static readonly int[] LessonExp = { 0, 100, 200, 300, 400 };
        static readonly int[] RetakePieces = { 0, 1, 5, 20, 50 };
        const int DormStepCost = 50, DormStepSlots = 10;

        // The cards as the packed string: records end with '.', fields in the order sasaCardtest reads.
        static string Packed(Player p)
        {
            return string.Concat(p.Cards.Values.OrderBy(c => c.Id).Select(c => string.Join(",", new object[]
            {
                c.Id, c.Exp, c.Intimacy, Rules.Prac(c, 1), Rules.Prac(c, 2), Rules.Prac(c, 3), c.Plus1, c.Plus2, c.Plus3, c.FeverRaise, c.Lucky,
                c.Created, c.CardId, c.CvLessons, c.ClassUpDesign, c.Lock, c.SkillLevel,
            }) + "."));
        }

        // The cards as the object array that CardBasicAPICatchPartyDataTypeB merges.
        static JsonArray CardObjects(IEnumerable<Card> cards)
        {
            var list = new JsonArray();
            foreach (var c in cards)
            {
                list.Add(new JsonObject
                {
                    ["myCardId"] = c.Id, ["cardLevelExp"] = c.Exp, ["intimacy"] = c.Intimacy,
                    ["paramPrac1"] = Rules.Prac(c, 1), ["paramPrac2"] = Rules.Prac(c, 2), ["paramPrac3"] = Rules.Prac(c, 3),
                    ["paramPlus1"] = c.Plus1, ["paramPlus2"] = c.Plus2, ["paramPlus3"] = c.Plus3, ["feverRaise"] = c.FeverRaise, ["luckyValue"] = c.Lucky,
                    ["createdTime"] = c.Created, ["characterCardId"] = c.CardId, ["cvLessonCount"] = c.CvLessons,
                    ["classUpDesignFlag"] = c.ClassUpDesign, ["lockFlag"] = c.Lock, ["skillLevel"] = c.SkillLevel,
                });
            }
            return list;
        }

        static JsonObject PartyObject(Party party)
        {
            var o = new JsonObject { ["partyTypeCode"] = party.Type, ["partyNo"] = party.No, ["partyName"] = party.Name };
            for (int i = 0; i < 5; i++) o["myCardId" + (i + 1)] = party.Cards[i];
            o["subMyCardId"] = Array(party.Subs);
            return o;
        }

        static JsonArray Parties(Player p)
        {
            var list = new JsonArray();
            foreach (var party in p.Parties) list.Add(PartyObject(party));
            return list;
        }

        static Party FindParty(Player p, int type, int no)
        {
            return p.Parties.FirstOrDefault(x => x.Type == type && x.No == no);
        }

        // The cards of a studio (type 1) or audition (type 2) party, in slot order.
        static List<Card> PartyCards(Player p, int type, int no)
        {
            var party = FindParty(p, type, no);
            var cards = new List<Card>();
            if (party == null) return cards;
            foreach (var id in party.Cards)
            {
                Card c;
                if (p.Cards.TryGetValue(id, out c)) cards.Add(c);
            }
            return cards;
        }

        static void RemoveCard(Player p, int id)
        {
            p.Cards.Remove(id);
            foreach (var party in p.Parties)
            {
                for (int i = 0; i < 5; i++) if (party.Cards[i] == id) party.Cards[i] = 0;
                party.Subs.Remove(id);
            }
            if (p.G3Card1 == id) p.G3Card1 = 0;
            if (p.G3Card2 == id) p.G3Card2 = 0;
        }

        JsonObject CardList(Call c)
        {
            var r = Ok();
            r["myCard"] = Packed(c.P);
            r["party"] = Parties(c.P);
            r["player"] = new JsonObject { ["nowTime"] = Rules.Ts(c.Now), ["card"] = CardBlock(c.P) };
            var ev = Rules.Event(c.Now);
            r["eventId"] = ev == null ? 0 : ev.Id;
            return r;
        }

        // A refused LitJson card call: the status, and the keys its callback reads, from the unchanged state.
        static JsonObject CardRefused(Player p, int code, params string[] nulls)
        {
            var r = Fail(code);
            foreach (var key in nulls) r[key] = null;
            r["myCard"] = Packed(p);
            r["party"] = Parties(p);
            return r;
        }

        JsonObject CardCvLesson(Call c)
        {
            var p = c.P;
            Card card;
            if (!p.Cards.TryGetValue(c.Int("myCardId"), out card)) return CardRefused(p, Codes.BadRequest, "player");
            var master = Rules.CardRow(card);
            var step = master == null ? null : Tables.Where("mst_cv_lesson", "cv_lesson_group_id", master.Int("cv_lesson_group_id"))
                .FirstOrDefault(r => r.Int("sequence_no") == card.CvLessons + 1);
            if (step == null) return CardRefused(p, Codes.LimitReached, "player");
            for (int i = 1; i <= 3; i++)
                if (Rules.Count(p, step.Int("item_id_" + i)) < step.Int("item_count_" + i)) return CardRefused(p, Codes.TooFew, "player");
            for (int i = 1; i <= 3; i++) if (step.Int("item_count_" + i) > 0) Rules.Spend(p, 6, step.Int("item_id_" + i), step.Int("item_count_" + i));
            card.CvLessons++;
            var reply = Ok();
            reply["player"] = Blocks(c, "item");
            reply["myCard"] = Packed(p);
            return reply;
        }

        // List 1 switches the class-up design (of class-up cards only), list 2 the lock.
        JsonObject CardFlagSwitch(Call c)
        {
            var p = c.P;
            foreach (var id in c.Ints("myCardIdList_1"))
            {
                Card card;
                if (p.Cards.TryGetValue(id, out card) && p.ClassUp.Contains(card.CardId)) card.ClassUpDesign = 1 - card.ClassUpDesign;
            }
            foreach (var id in c.Ints("myCardIdList_2"))
            {
                Card card;
                if (p.Cards.TryGetValue(id, out card)) card.Lock = 1 - card.Lock;
            }
            var r = Ok();
            r["myCard"] = Packed(p);
            return r;
        }

        // A gift item raises the card's intimacy (item_type_prm_4) and parameters (prm_1..3) per item given.
        JsonObject CardGift(Call c)
        {
            var p = c.P;
            Card card;
            var item = Tables.ById("mst_item", c.Int("usedItemId"));
            var count = c.Int("usedItemCount");
            if (!p.Cards.TryGetValue(c.Int("myCardId"), out card) || item == null || count <= 0) return CardRefused(p, Codes.BadRequest, "gift", "player");
            if (!Rules.Spend(p, 6, item.Id, count)) return CardRefused(p, Codes.TooFew, "gift", "player");
            // Intimacy stops at the card's hearts: one a rarity, one more after the fifth CV lesson.
            var hearts = Math.Clamp(Rules.CardRow(card) == null ? 1 : Rules.CardRow(card).Int("rarity_code"), 1, 4) + card.CvLessons / 5;
            card.Intimacy = Math.Min(card.Intimacy + item.Int("item_type_prm_4") * count, hearts * 1000);
            Rules.AddPlus(card, item.Int("item_type_prm_1") * count, item.Int("item_type_prm_2") * count, item.Int("item_type_prm_3") * count);
            var r = Ok();
            r["gift"] = new JsonObject { ["offrecoUp"] = new JsonArray() };
            r["player"] = Blocks(c, "item");
            r["myCard"] = Packed(p);
            return r;
        }

        JsonObject CardLesson(Call c)
        {
            var p = c.P;
            Card target;
            if (!p.Cards.TryGetValue(c.Int("myCardId"), out target)) return CardRefused(p, Codes.BadRequest, "lesson", "player");
            var used = new List<Card>();
            foreach (var id in c.Ints("usedMyCardIdList").Distinct())
            {
                Card card;
                if (id == target.Id || !p.Cards.TryGetValue(id, out card) || card.Lock == 1) return CardRefused(p, Codes.BadRequest, "lesson", "player");
                used.Add(card);
            }
            var targetRow = Rules.CardRow(target);
            int exp = 0;
            foreach (var card in used)
            {
                var row = Rules.CardRow(card);
                var rarity = row == null ? 1 : Math.Clamp(row.Int("rarity_code"), 1, 4);
                var up = LessonExp[rarity] + Rules.Level(card) * 5 * rarity;
                exp += row != null && targetRow != null && row.Int("element_code") == targetRow.Int("element_code") ? up * 3 / 2 : up;
            }
            var itemCounts = new[] { c.Int("usedItemCount_1"), c.Int("usedItemCount_2"), c.Int("usedItemCount_3") };
            for (int i = 0; i < 3; i++)
            {
                var item = Tables.ById("mst_item", 10001 + i);
                if (itemCounts[i] < 0 || Rules.Count(p, 10001 + i) < itemCounts[i]) return CardRefused(p, Codes.TooFew, "lesson", "player");
                exp += itemCounts[i] * (item == null ? 0 : item.Int("item_type_prm_1"));
            }
            var cost = exp * 8 / 10;
            if (exp <= 0) return CardRefused(p, Codes.BadRequest, "lesson", "player");
            if (p.Money1 < cost) return CardRefused(p, Codes.TooFew, "lesson", "player");
            p.Money1 -= cost;
            for (int i = 0; i < 3; i++) if (itemCounts[i] > 0) Rules.Spend(p, 6, 10001 + i, itemCounts[i]);
            var skillUp = 0;
            foreach (var card in used)
            {
                if (card.CardId == target.CardId && target.SkillLevel < 10) { target.SkillLevel++; skillUp = 1; }
                RemoveCard(p, card.Id);
            }
            var bigBonus = p.Random.Next(10) == 0 ? 1 : 0;
            var levelUps = Rules.AddCardExp(target, bigBonus == 1 ? exp * 3 / 2 : exp);
            var r = Ok();
            r["lesson"] = new JsonObject { ["bigBonusFlag"] = bigBonus, ["skillLevelUpFlag"] = skillUp, ["cardLevelUp"] = Array(levelUps) };
            r["player"] = Blocks(c, "prm", "item");
            r["myCard"] = Packed(p);
            r["party"] = Parties(p);
            return r;
        }

        // Retaking (letting go of) cards gives rare pieces by rarity; locked cards are refused.
        JsonObject CardRetake(Call c)
        {
            var p = c.P;
            var ids = c.Ints("usedMyCardIdList").Distinct().ToList();
            Card card;
            if (ids.Count == 0 || ids.Any(id => !p.Cards.TryGetValue(id, out card) || card.Lock == 1)) return CardRefused(p, Codes.BadRequest, "player");
            foreach (var id in ids)
            {
                var row = Rules.CardRow(p.Cards[id]);
                p.Money2 += RetakePieces[row == null ? 1 : Math.Clamp(row.Int("rarity_code"), 1, 4)];
                RemoveCard(p, id);
            }
            var r = Ok();
            r["player"] = Blocks(c, "prm");
            r["myCard"] = Packed(p);
            r["party"] = Parties(p);
            return r;
        }

        // Each step of the dorm costs 50 crown stars and adds 10 places.
        JsonObject CardPossessionAdd(Call c)
        {
            var steps = c.Int("addUnitCount");
            if (steps <= 0) return Fail(Codes.BadRequest);
            if (!Rules.Spend(c.P, 3, 0, steps * DormStepCost)) return Fail(Codes.TooFew);
            c.P.CardPossession += steps * DormStepSlots;
            var r = Ok();
            r["player"] = Blocks(c, "prm", "card");
            return r;
        }

        JsonObject PartySave(Call c)
        {
            var p = c.P;
            var party = FindParty(p, c.Int("partyTypeCode"), c.Int("partyNo"));
            var ids = c.Ints("myCardId");
            if (party == null || ids.Count > 5 || ids.Any(id => id != 0 && !p.Cards.ContainsKey(id))) return Fail(Codes.BadRequest);
            party.Name = c.Str("partyName");
            for (int i = 0; i < 5; i++) party.Cards[i] = i < ids.Count ? ids[i] : 0;
            var r = Ok();
            r["party"] = PartyObject(party);
            return r;
        }
    }
}
