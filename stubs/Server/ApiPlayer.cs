// The server stand-in's player APIs: profile, items and stamina, presents, missions, and the debug cheats.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public sealed partial class Api
    {
        const int IpStamina = 1;        // studio stamina that sending a friend an IP gift gives
        const int IpGift = 5;           // studio stamina that a friend's IP gift gives when received (the client shows 5 a gift)

        // typeCode 1 family name, 2 first name, 3 nickname, 4 comment, 5 title (one the player has).
        JsonObject Profile(Call c)
        {
            var p = c.P;
            var content = c.Str("content");
            switch (c.Int("typeCode"))
            {
                case 1: p.LastName = content; break;
                case 2: p.FirstName = content; break;
                case 3: p.Nickname = content; break;
                case 4: p.Comment = content; break;
                case 5:
                    int title;
                    if (!int.TryParse(content, out title) || !p.Titles.Contains(title)) return Fail(Codes.BadRequest);
                    p.Title = title;
                    break;
                default: return Fail(Codes.BadRequest);
            }
            var r = Ok();
            r["player"] = Blocks(c, "data");
            return r;
        }

        // A recovery item (item_type_code 1) adds item_type_prm_2 per item to the meter item_type_prm_1 names
        // (1 studio, 2 audition). Returns the status.
        static int UseRecoveryItem(Player p, int itemId, int count)
        {
            var item = Tables.ById("mst_item", itemId);
            if (item == null || item.Int("item_type_code") != 1 || count <= 0) return Codes.BadRequest;
            var g2 = item.Int("item_type_prm_1") == 2;
            if (g2 ? p.G2.Value >= Rules.G2Max : p.G1.Value >= Rules.G1Max(p)) return Codes.StaminaFull;
            if (!Rules.Spend(p, 6, itemId, count)) return Codes.TooFew;
            (g2 ? p.G2 : p.G1).Value += item.Int("item_type_prm_2") * count;
            return 0;
        }

        JsonObject ItemUse(Call c)
        {
            var status = UseRecoveryItem(c.P, c.Int("usedItemId"), 1);
            var r = status == 0 ? Ok() : Fail(status);
            r["player"] = Blocks(c, "item", "g1", "g2");
            return r;
        }

        // typeCode 1 an item, 2 crown stars fill the studio meter, 3 crown stars fill the audition meter.
        JsonObject StaminaRecovery(Call c)
        {
            var p = c.P;
            int status;
            if (c.Int("typeCode") == 1) status = UseRecoveryItem(p, c.Int("usedItemId"), c.Int("usedItemCount"));
            else if (c.Int("typeCode") == 2 || c.Int("typeCode") == 3)
            {
                var g2 = c.Int("typeCode") == 3;
                var max = g2 ? Rules.G2Max : Rules.G1Max(p);
                var meter = g2 ? p.G2 : p.G1;
                if (meter.Value >= max) status = Codes.StaminaFull;
                else if (!Rules.Spend(p, 3, 0, StaminaRecoveryCost)) status = Codes.TooFew;
                else
                {
                    meter.Value = max;
                    meter.Since = c.Now;
                    status = 0;
                }
            }
            else status = Codes.BadRequest;
            var r = status == 0 ? Ok() : Fail(status);
            r["player"] = Blocks(c, "g1", "g2", "item");
            return r;
        }

        // Received presents are granted (a card past the dorm's size stays in the box: cardCountIsOver) and
        // kept as history; received IP gifts refill the studio stamina.
        JsonObject PresentReceive(Call c)
        {
            var p = c.P;
            var over = 0;
            foreach (var id in c.Ints("myPresentIdList"))
            {
                var present = OpenPresents(p, c.Now).FirstOrDefault(x => x.Id == id);
                if (present == null) continue;
                if (!Rules.Grant(p, present.DropType, present.TargetId, present.Count, c.Now)) { over = 1; continue; }
                present.Received = Rules.Ts(c.Now);
            }
            foreach (var id in c.Ints("myIpIdList"))
            {
                var ip = OpenIps(p, c.Now).FirstOrDefault(x => x.Id == id);
                if (ip == null) continue;
                p.G1.Value += IpGift;
                p.Ips.Remove(ip);
            }
            var r = Ok();
            r["cardCountIsOver"] = over;
            r["player"] = Blocks(c, "g1", "present_2", "present_1", "prm");
            return r;
        }

        // The missions of the open mission titles.
        static System.Collections.Generic.List<Row> Missions(DateTime now)
        {
            return Tables.Get("mst_mission").Where(m =>
            {
                var title = Tables.ById("mst_mission_title", m.Int("mission_title_id"));
                return title != null && Tables.IsOpen(title, now);
            }).ToList();
        }

        // The beginner missions (category 1) by id: the first is their all-clear, whose reward is the card.
        static System.Collections.Generic.List<Row> Beginner(DateTime now)
        {
            return Missions(now).Where(m => Tables.ById("mst_mission_title", m.Int("mission_title_id")).Int("mission_category_code") == 1).OrderBy(m => m.Id).ToList();
        }

        // mission_2: category -> mission title -> mission -> progress, status and the row of its reward group that it
        // gives (the first; the client reads the all-clear's card there). The beginner missions are left out once their
        // all-clear is received, but for the answer of the receive that cleared them (cleared): the client plays their
        // all-clear from it.
        static JsonObject MissionTree(Player p, DateTime now, bool cleared = false)
        {
            var tree = new JsonObject();
            var beginner = Beginner(now);
            var done = !cleared && beginner.Count > 0 && Rules.MissionStatus(p, beginner[0], now) == 3;
            foreach (var m in Missions(now).Except(done ? beginner : Enumerable.Empty<Row>()))
            {
                var title = Tables.ById("mst_mission_title", m.Int("mission_title_id"));
                var category = title.Int("mission_category_code").ToString();
                if (!tree.ContainsKey(category)) tree[category] = new JsonObject();
                var byTitle = tree[category]!.AsObject();
                if (!byTitle.ContainsKey(title.Id.ToString())) byTitle[title.Id.ToString()] = new JsonObject();
                byTitle[title.Id.ToString()]![m.Id.ToString()] = new JsonObject
                {
                    ["progressParam"] = Rules.Progress(p, m, now), ["missionStatusCode"] = Rules.MissionStatus(p, m, now), ["fixedRewardNo"] = 1,
                };
            }
            return tree;
        }

        // missionListAPI and missionGetAPI (the client reads nothing of them): the missions as they stand.
        JsonObject MissionList(Call c)
        {
            var r = Ok();
            r["player"] = Blocks(c, "mission_1", "mission_2");
            return r;
        }

        // An achieved mission's reward (a mst_drop group) is granted, and the mission counts as received for its
        // period; missions not achieved are refused. The beginner missions' all-clear is received with the last of the
        // others.
        JsonObject MissionReceive(Call c)
        {
            var p = c.P;
            var missions = c.Ints("missionIdList").Select(id => Missions(c.Now).FirstOrDefault(m => m.Id == id)).ToList();
            if (missions.Count == 0 || missions.Any(m => m == null || Rules.MissionStatus(p, m, c.Now) != 2)) return Fail(Codes.BadRequest);
            var beginner = Beginner(c.Now);
            var allClear = beginner.Count > 0 && Rules.MissionStatus(p, beginner[0], c.Now) != 3
                && beginner.Skip(1).All(m => missions.Contains(m) || Rules.MissionStatus(p, m, c.Now) == 3);
            foreach (var m in allClear ? missions.Append(beginner[0]) : missions)
            {
                Rules.Drop(p, m.Int("reward_id"), 1, c.Now);
                p.MissionsReceived[m.Id] = Rules.Period(m, c.Now);
            }
            var r = Ok();
            r["player"] = Blocks(c, "prm", "mission_2", "mission_1");
            if (allClear) r["player"]!["mission_2"] = MissionTree(p, c.Now, true);
            return r;
        }

        // The debug cheats of the Cheat scene, as a development server answers them.
        JsonObject CheatCard(Call c)
        {
            var p = c.P;
            if (c.Int("releaseCharaFlag") == 1)
                foreach (var row in Tables.Get("mst_character_card").Where(r => !p.Obtained.Contains(r.Id))) Rules.NewCard(p, row.Id, c.Now);
            foreach (var card in p.Cards.Values)
            {
                var row = Rules.CardRow(card);
                if (c.Int("classUpFlag") == 1) p.ClassUp.Add(card.CardId);
                if (c.Int("expMaxFlag") == 1) Rules.AddCardExp(card, int.MaxValue / 2);
                if (c.Int("intimacyMaxFlag") == 1) card.Intimacy = Math.Max(card.Intimacy, 100);
                if (c.Int("paramPlusMaxFlag") == 1 && row != null) Rules.AddPlus(card, row.Int("param_plus_max_1"), row.Int("param_plus_max_2"), row.Int("param_plus_max_3"));
            }
            var r = Ok();
            r["player"] = Blocks(c, "card");
            return r;
        }

        JsonObject CheatUser(Call c)
        {
            var p = c.P;
            const int Max = 999999;
            if (c.Int("rankMaxFlag") == 1) Rules.AddRankExp(p, Max, c.Now);
            if (c.Int("uRankMaxFlag") == 1) for (int g = 1; g <= 6; g++) Rules.AddURankExp(p, g, Max);
            if (c.Int("money1MaxFlag") == 1) p.Money1 = Max;
            if (c.Int("money2MaxFlag") == 1) p.Money2 = Max;
            if (c.Int("money3MaxFlag") == 1) p.FreeMoney3 = Max;
            if (c.Int("allItemFlag") == 1) foreach (var item in Tables.Get("mst_item")) p.Items[item.Id] = 99;
            var r = Ok();
            r["player"] = Blocks(c, "prm", "item");
            return r;
        }

        JsonObject Fake(Call c)
        {
            var r = Ok();
            r["player"] = Blocks(c);
            return r;
        }
    }
}
