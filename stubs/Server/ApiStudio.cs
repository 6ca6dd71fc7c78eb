// The server stand-in's studio APIs: the lesson stages (G1: g1List/Start/Act/Lucky/End), the audition (G2:
// g2Ready/Start/End), the producer race of an event (G4: g4Start/Launch) and the event's ranking and rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public sealed partial class Api
    {
        const int FeverMinutes = 10, PuReMinutes = 60, EventEpisode = 15;
        const int WinPoint = 10, LosePoint = 2;

        // ---- lesson stages (G1) ----

        static int[] StageRecord(Player p, int stage)
        {
            int[] record;
            if (!p.Stages.TryGetValue(stage, out record)) p.Stages[stage] = record = new int[2];
            return record;
        }

        static HashSet<int> SetOf(Dictionary<int, HashSet<int>> sets, int key)
        {
            HashSet<int> set;
            if (!sets.TryGetValue(key, out set)) sets[key] = set = new HashSet<int>();
            return set;
        }

        // A stage is open when its key story is read and the stage before it in its episode is cleared.
        static bool StageOpen(Player p, Row stage, DateTime now)
        {
            if (!Tables.IsOpen(stage, now)) return false;
            if (stage.Int("key_scenario_id") > 0 && !p.Read.Contains(ReadKey(stage.Int("key_scenario_id"), stage.Int("key_story_no"), false))) return false;
            var before = Tables.Where("mst_g1_stage", "episode_id", stage.Int("episode_id")).LastOrDefault(s => s.Int("sequence_no") < stage.Int("sequence_no"));
            return before == null || StageRecord(p, before.Id)[0] > 0;
        }

        // The evaluation a score reaches: 0 none, 1 B, 2 A, 3 S, 4 SS, 5 SSS.
        static int Evaluation(Row stage, int score)
        {
            var thresholds = new[] { "b", "a", "s", "ss", "sss" };
            return thresholds.Count(t => score >= stage.Int("score_threshold_" + t));
        }

        static bool EpisodeOpen(Row episode, DateTime now)
        {
            if (!Tables.IsOpen(episode, now)) return false;
            var ev = episode.Int("event_id") > 0 ? Tables.ById("mst_event", episode.Int("event_id")) : null;
            return episode.Int("event_id") == 0 || (ev != null && Tables.IsOpen(ev, now));
        }

        JsonObject PuReNode(Player p, DateTime now)
        {
            if (p.PuReType == 0 || now >= p.PuReEnd) return null;
            return new JsonObject
            {
                ["typeCode"] = p.PuReType, ["endTime"] = Rules.Ts(p.PuReEnd), ["level"] = p.PuReLevel, ["deposit"] = p.PuReDeposit, ["successHurdle"] = p.PuReHurdle,
            };
        }

        JsonObject League(Player p)
        {
            return new JsonObject { ["leagueId"] = p.G2League, ["lastLeagueId"] = 0, ["lastClassRewardId"] = 0, ["leaguePoint"] = p.LeaguePoint };
        }

        JsonObject G1List(Call c)
        {
            var p = c.P;
            var episodes = new JsonArray();
            foreach (var episode in Tables.Get("mst_episode").Where(e => EpisodeOpen(e, c.Now)))
            {
                var stages = new JsonArray();
                foreach (var stage in Tables.Where("mst_g1_stage", "episode_id", episode.Id))
                {
                    var node = new JsonObject { ["stageId"] = stage.Id, ["stageStatus"] = StageOpen(p, stage, c.Now) ? 1 : 0 };
                    var record = StageRecord(p, stage.Id);
                    node["proficiency"] = SetOf(p.StageEvals, stage.Id).DefaultIfEmpty(0).Max();
                    node["clearCount"] = record[0];
                    node["highScore"] = record[1];
                    node["achievedMissionNoGroup"] = Group(SetOf(p.StageMissions, stage.Id).OrderBy(x => x));
                    stages.Add(node);
                }
                if (stages.Count == 0) continue;
                var ev = episode.Int("event_id") > 0 ? Tables.ById("mst_event", episode.Int("event_id")) : null;
                episodes.Add(new JsonObject
                {
                    ["episodeId"] = episode.Id, ["eventRanking"] = ev == null ? 0 : EventRank(p), ["rankingEndFlag"] = ev != null && c.Now > DateTime.Parse(ev.Str("ranking_end_time")) ? 1 : 0,
                    ["rankingEndTime"] = ev == null ? episode.Str("closed_time") : ev.Str("ranking_end_time"), ["closedTime"] = episode.Str("closed_time"), ["stage"] = stages,
                });
            }
            var r = Ok();
            r["list"] = new JsonObject { ["pauseFlag"] = 0 };
            r["league"] = p.G2League > 0 ? League(p) : (JsonNode)"0";
            r["occurredPuRe"] = PuReNode(p, c.Now);
            r["episode"] = episodes;
            r["player"] = Blocks(c, "event", "g1", "g2");
            return r;
        }

        // The program of the stage (by appearance rate) and its cast numbers for the next act.
        static void NextProgram(Player p, Row stage)
        {
            var programs = Tables.Where("mst_g1_program_group", "stage_id", stage.Id);
            var pick = programs.Count == 0 ? null : programs[Math.Min(Pick(p, programs.Select(g => new[] { programs.IndexOf(g), g.Int("appearance_rate") }).ToList()), programs.Count - 1)];
            p.G1Program = pick == null ? 0 : pick.Int("program_id");
            p.G1Casts = Group(Tables.Where("mst_g1_cast", "program_id", p.G1Program).Select(x => x.Int("sequence_no")));
        }

        JsonObject G1Start(Call c)
        {
            var p = c.P;
            var stage = Tables.ById("mst_g1_stage", c.Int("stageId"));
            var partyNo = c.Int("partyNo") > 0 ? c.Int("partyNo") : Math.Max(p.G1Party, 1);     // "" when the client gives none
            var cards = PartyCards(p, 1, partyNo);
            if (stage == null || p.G1Playing == 1 || cards.Count == 0 || !StageOpen(p, stage, c.Now)) return Fail(Codes.BadRequest);
            if (p.G1.Value < stage.Int("stamina_down")) return Fail(Codes.NoStamina);
            p.G1Playing = 1;
            p.G1Stage = stage.Id;
            p.G1Party = partyNo;
            p.G1ActCount = p.G1Score = p.G1Lucky = 0;
            p.G1ActDrops.Clear();
            p.G1DispCard = cards[0].Id;
            NextProgram(p, stage);
            var r = Ok();
            r["player"] = Blocks(c, "g1", "prm", "event");
            return r;
        }

        // One act (total_count of them a stage): the stage's stamina spent; score, rank exp, pieces, the shown card's exp and intimacy, the cast's
        // parameter rise and the fever gauge; a lucky chance, the act drop and (in an event) a producer race may occur.
        JsonObject G1Act(Call c)
        {
            var p = c.P;
            var stage = Tables.ById("mst_g1_stage", p.G1Stage);
            var cast = Tables.Where("mst_g1_cast", "program_id", p.G1Program).FirstOrDefault(x => x.Int("sequence_no") == c.Int("castNo"));
            Card card;
            if (p.G1Playing != 1 || stage == null || cast == null || p.G1ActCount >= stage.Int("total_count") || !p.Cards.TryGetValue(p.G1DispCard, out card))
                return Fail(Codes.BadRequest);
            if (!Rules.SpendStamina(p.G1, Rules.G1Max(p), stage.Int("stamina_down"), c.Now)) return Fail(Codes.NoStamina);
            var fever = c.Now < p.G1FeverEnd;
            var scoreUp = (stage.Int("score_up") + Rules.Power(card) / 20) * (fever ? 2 : 1);
            p.G1Score += scoreUp;
            p.G1ActCount++;
            var rankUp = Rules.AddRankExp(p, stage.Int("rank_exp_up_1"), c.Now);
            p.Money1 += stage.Int("money1_up_1");
            var levelUp = Rules.AddCardExp(card, stage.Int("card_level_exp_up_1"));
            card.Intimacy += stage.Int("intimacy_up_1");
            int plus1 = card.Plus1, plus2 = card.Plus2, plus3 = card.Plus3;
            Rules.AddPlus(card, cast.Int("param_plus_up_1"), cast.Int("param_plus_up_2"), cast.Int("param_plus_up_3"));
            var feverUp = fever ? 0 : stage.Int("fever_raise") + card.FeverRaise;
            var feverOccurred = 0;
            p.G1Fever += feverUp;
            if (p.G1Fever >= 100)
            {
                p.G1Fever = 0;
                p.G1FeverEnd = c.Now.AddMinutes(FeverMinutes);
                feverOccurred = 1;
            }
            var luckyOccurred = 0;
            var luckies = Tables.Where("mst_g1_lucky", "lucky_group_id", stage.Int("lucky_group_id"));
            if (p.G1Lucky == 0 && luckies.Count > 0 && p.Random.Next(100) < stage.Int("lucky_occur_rate"))
            {
                p.G1Lucky = luckies[Math.Min(Pick(p, luckies.Select(l => new[] { luckies.IndexOf(l), l.Int("occur_rate") }).ToList()), luckies.Count - 1)].Int("sequence_no");
                luckyOccurred = 1;
            }
            var drops = Rules.Drop(p, stage.Int("act_drop_id"), stage.Int("act_drop_drawing_count"), c.Now);
            p.G1ActDrops.AddRange(drops);
            var ev = Rules.Event(c.Now);
            var race = ev == null ? null : Tables.Get("mst_event_pu_re").FirstOrDefault(x => x.Int("event_id") == ev.Id);
            if (race != null && PuReNode(p, c.Now) == null && p.Random.Next(100) < stage.Int("pu_re_occur_rate_0"))
            {
                p.PuReType = race.Int("pu_re_type_code");
                p.PuReLevel = 1;
                p.PuReDeposit = 0;
                p.PuReHurdle = race.Int("success_hurdle");
                p.PuReEnd = c.Now.AddMinutes(PuReMinutes);
            }
            Rules.CountUp(p, 10, 1, c.Now);
            var party = PartyCards(p, 1, p.G1Party);
            if (party.Count > 0) p.G1DispCard = party[p.G1ActCount % party.Count].Id;
            NextProgram(p, stage);
            var r = Ok();
            r["actResult"] = new JsonObject
            {
                ["staminaDown"] = stage.Int("stamina_down"), ["scoreUp"] = scoreUp, ["rankExpUp"] = stage.Int("rank_exp_up_1"), ["rankUp"] = Array(rankUp),
                ["money1Up"] = stage.Int("money1_up_1"), ["cardLevelExpUp"] = stage.Int("card_level_exp_up_1"), ["cardLevelUp"] = Array(levelUp),
                ["intimacyUp"] = stage.Int("intimacy_up_1"), ["offrecoUp"] = new JsonArray(),
                ["paramPlusUp_1"] = card.Plus1 - plus1, ["paramPlusUp_2"] = card.Plus2 - plus2, ["paramPlusUp_3"] = card.Plus3 - plus3,
                ["feverValueUp"] = feverUp, ["feverOccurred"] = feverOccurred, ["happyValueUp"] = 0, ["happyOccurred"] = 0,
                ["luckyOccurred"] = luckyOccurred, ["addedActDropNo"] = Array(drops),
            };
            r["occurredPuRe"] = PuReNode(p, c.Now);
            r["player"] = Blocks(c, "event", "prm", "g1");
            r["party"] = new JsonObject { ["myCard"] = CardObjects(party) };
            return r;
        }

        // The lucky chance that an act made occur: typeCode 0 passes it, 1 pays its cost and succeeds by its rate,
        // 2 pays crown stars (sp_cost_count) and succeeds. Success grants its return, a failure the drop row
        // failure_return_id (the consolation that the client shows).
        JsonObject G1Lucky(Call c)
        {
            var p = c.P;
            var stage = Tables.ById("mst_g1_stage", p.G1Stage);
            var lucky = stage == null ? null : Tables.Where("mst_g1_lucky", "lucky_group_id", stage.Int("lucky_group_id")).FirstOrDefault(l => l.Int("sequence_no") == p.G1Lucky);
            if (p.G1Playing != 1 || lucky == null) return Fail(Codes.BadRequest);
            var type = c.Int("typeCode");
            if (type == 1 && !Rules.Spend(p, lucky.Int("cost_type_code"), 0, lucky.Int("cost_count"))) return Fail(Codes.TooFew);
            if (type == 2 && !Rules.Spend(p, 3, 0, lucky.Int("sp_cost_count"))) return Fail(Codes.TooFew);
            var success = type == 2 || (type == 1 && p.Random.Next(100) < lucky.Int("success_rate"));
            // The return's type as the client reads it: 1 an item, 2 pieces, 3 rare pieces, 4 crown stars (drop types 6, 1, 2, 3).
            var returnType = lucky.Int("return_type_code");
            if (success && returnType >= 1 && returnType <= 4)
                Rules.Grant(p, new[] { 0, 6, 1, 2, 3 }[returnType], lucky.Int("return_id"), lucky.Int("return_count"), c.Now);
            var consolation = type == 1 && !success ? Tables.ById("mst_drop", lucky.Int("failure_return_id")) : null;
            if (consolation != null) Rules.Grant(p, consolation.Int("drop_type_code"), consolation.Int("tgt_id"), consolation.Int("tgt_count"), c.Now);
            p.G1Lucky = 0;
            var result = new JsonObject { ["challengeLuckyId"] = lucky.Id, ["failureFlag"] = success ? 0 : 1 };
            if (success)
            {
                result["feverOccurred"] = 0;
                result["happyOccurred"] = 0;
                result["tripOccurred"] = 0;
                result["rankUp"] = new JsonArray();
                result["cardLevelUp"] = new JsonArray();
                result["offrecoUp"] = new JsonArray();
                result["eventUp"] = new JsonArray();
            }
            var r = Ok();
            r["player"] = Blocks(c, "prm", "event", "g1", "g2");
            r["party"] = new JsonObject { ["myCard"] = CardObjects(PartyCards(p, 1, p.G1Party)) };
            r["luckyResult"] = result;
            return r;
        }

        // typeCode 0 leaves the stage (no result), 1 finishes it: the clear and high score recorded, the stage's
        // missions and evaluations reached rewarded, clear exp for the party, the stage drop, and event points.
        JsonObject G1End(Call c)
        {
            var p = c.P;
            var stage = Tables.ById("mst_g1_stage", p.G1Stage);
            if (p.G1Playing != 1 || stage == null) return Fail(Codes.BadRequest);
            var party = PartyCards(p, 1, p.G1Party);
            p.G1Playing = 0;
            p.G1Lucky = 0;
            var r = Ok();
            if (c.Int("typeCode") != 1)
            {
                r["player"] = Blocks(c, "event", "prm", "g1");
                r["party"] = new JsonObject { ["myCard"] = CardObjects(party) };
                r["stageResult"] = null;
                return r;
            }
            var record = StageRecord(p, stage.Id);
            record[0]++;
            var highScore = p.G1Score > record[1];
            if (highScore) record[1] = p.G1Score;
            Rules.CountUp(p, 11, 1, c.Now);
            var missions = new JsonArray();
            foreach (var m in Tables.Where("mst_g1_mission", "mission_group_id", stage.Int("mission_group_id")))
            {
                var value = m.Int("mission_type_code") == 1 ? p.G1Score : m.Int("mission_type_code") == 2 ? record[0] : p.G1ActCount;
                if (value < m.Int("index_count") || !SetOf(p.StageMissions, stage.Id).Add(m.Int("sequence_no"))) continue;
                Rules.GrantPresentGroup(p, m.Int("reward_id"), c.Now);
                missions.Add(m.Int("sequence_no"));
            }
            var evaluation = Evaluation(stage, p.G1Score);
            var achievements = new JsonArray();
            foreach (var a in Tables.Where("mst_g1_achievement", "achievement_group_id", stage.Int("achievement_group_id")))
            {
                if (a.Int("evaluation_code") > evaluation || !SetOf(p.StageEvals, stage.Id).Add(a.Int("evaluation_code"))) continue;
                Rules.GrantPresentGroup(p, a.Int("reward_id"), c.Now);
                achievements.Add(a.Int("sequence_no"));
            }
            var rankUp = Rules.AddRankExp(p, stage.Int("rank_exp_up_2"), c.Now);
            p.Money1 += stage.Int("money1_up_2");
            var partyUp = new JsonArray();
            foreach (var card in party)
            {
                partyUp.Add(new JsonObject
                {
                    ["myCardId"] = card.Id, ["cardLevelExpUp"] = stage.Int("card_level_exp_up_2"), ["cardLevelUp"] = Array(Rules.AddCardExp(card, stage.Int("card_level_exp_up_2"))),
                    ["intimacyUp"] = stage.Int("intimacy_up_2"), ["offrecoUp"] = new JsonArray(),
                });
                card.Intimacy += stage.Int("intimacy_up_2");
            }
            var result = new JsonObject
            {
                ["mvpId"] = party.OrderByDescending(Rules.Power).Select(x => x.Id).FirstOrDefault(), ["rankExpUp"] = stage.Int("rank_exp_up_2"), ["rankUp"] = Array(rankUp),
                ["money1Up"] = stage.Int("money1_up_2"), ["score"] = p.G1Score, ["highScoreFlag"] = highScore ? 1 : 0, ["proficiency"] = SetOf(p.StageEvals, stage.Id).DefaultIfEmpty(0).Max(),
                ["partyUp"] = partyUp, ["actDropNo"] = Array(p.G1ActDrops), ["stageDropNo"] = Array(Rules.Drop(p, stage.Int("stage_drop_id"), stage.Int("stage_drop_drawing_count"), c.Now)),
                ["addedAchievedMissionNo"] = missions, ["addedAchievementNo"] = achievements,
            };
            var ev = Rules.Event(c.Now);
            if (ev != null && stage.Int("event_point_up_2") > 0)
            {
                var rate = SpUpRate(party, ev);
                var points = stage.Int("event_point_up_2");
                var plus = points * rate / 100;
                var reached = AddEventPoints(p, points + plus, c.Now);
                result["event"] = new JsonObject
                {
                    ["spUpRateSum"] = rate, ["eStageBonus"] = points, ["eStageBonusPlus"] = plus, ["eDropBonus"] = 0, ["eDropBonusPlus"] = 0,
                    ["eventRanking"] = EventRank(p), ["eventUp"] = Array(reached),
                };
            }
            r["player"] = Blocks(c, "event", "prm", "g1");
            r["party"] = new JsonObject { ["myCard"] = CardObjects(party) };
            r["stageResult"] = result;
            return r;
        }

        // ---- event points, ranking and rewards ----

        // The sum of the event's bonus rates (mst_event_sp_card) of the cards.
        static int SpUpRate(IEnumerable<Card> cards, Row ev)
        {
            var sp = Tables.Get("mst_event_sp_card").Where(x => x.Int("event_id") == ev.Id).ToList();
            return cards.Sum(card => sp.Where(x => x.Int("character_card_id") == card.CardId).Sum(x => x.Int("sp_up_rate")));
        }

        // Adds event points; the event achievements crossed are rewarded. Returns their row ids.
        static List<int> AddEventPoints(Player p, int points, DateTime now)
        {
            var ev = Rules.Event(now);
            var reached = new List<int>();
            if (ev == null) return reached;
            var before = p.TotalEventPoint;
            Rules.AddEventPoint(p, points, now);
            foreach (var a in Tables.Get("mst_event_achievement").Where(x => x.Int("event_id") == ev.Id))
            {
                if (before >= a.Int("achieved_event_point") || p.TotalEventPoint < a.Int("achieved_event_point")) continue;
                Rules.GrantPresentGroup(p, a.Int("reward_id"), now);
                reached.Add(a.Id);
            }
            return reached;
        }

        List<Player> Ranking() { return players.Values.Where(x => x.TotalEventPoint > 0).OrderByDescending(x => x.TotalEventPoint).ThenBy(x => int.Parse(x.Uid)).ToList(); }

        int EventRank(Player p) { return Ranking().IndexOf(p) + 1; }

        JsonObject RankingEntry(Player p, int rank)
        {
            var first = PartyCards(p, 1, 1).FirstOrDefault();
            return new JsonObject
            {
                ["nickname"] = p.Nickname, ["characterCardId"] = first == null ? 0 : first.CardId, ["classUpDesignFlag"] = first == null ? 0 : first.ClassUpDesign,
                ["rank"] = rank, ["totalEventPoint"] = p.TotalEventPoint, ["comment"] = p.Comment, ["title"] = p.Title,
            };
        }

        // The top 50 and the players around this one (two above, two below).
        JsonObject EventRanking(Call c)
        {
            var ranking = Ranking();
            var top = new JsonArray();
            for (int i = 0; i < Math.Min(50, ranking.Count); i++) top.Add(RankingEntry(ranking[i], i + 1));
            var me = ranking.IndexOf(c.P);
            var from = Math.Max(me - 2, 0);
            var around = new JsonArray();
            for (int i = from; i < Math.Min(me + 3, ranking.Count); i++) around.Add(RankingEntry(ranking[i], i + 1));
            var r = Ok();
            r["top50"] = top;
            r["myEventRankingInfo"] = new JsonObject { ["rankingFrom"] = from + 1, ["playerIndex"] = me - from, ["eventRanking"] = around };
            return r;
        }

        // The ranking rewards of the open event, each with the points of the player standing at its border.
        JsonObject EventReward(Call c)
        {
            var ev = Rules.Event(c.Now);
            var ranking = Ranking();
            var rewards = new JsonArray();
            foreach (var row in Tables.Get("mst_event_ranking").Where(x => ev != null && x.Int("event_id") == ev.Id).OrderBy(x => x.Int("sequence_no")))
            {
                var border = row.Int("ranking_border");
                rewards.Add(new JsonObject { ["eventRankingId"] = row.Id, ["borderPoint"] = border >= 1 && border <= ranking.Count ? ranking[border - 1].TotalEventPoint : 0 });
            }
            var r = Ok();
            r["rankRewards"] = rewards;
            return r;
        }

        // ---- producer race (G4) ----

        // typeCode 0 gives the race up; a rate above 0 spends that much audition stamina and adds the party's
        // deposit (ShowPoints, as the race offer estimates it); reaching the hurdle ends the race with event points.
        JsonObject G4Start(Call c)
        {
            var p = c.P;
            var r = Ok();
            if (c.Params.ContainsKey("puRe2IdList"))
            {
                r["occurredPuRe"] = PuReNode(p, c.Now);
                r["occurredPuRe2"] = null;
                r["player"] = Blocks(c, "event");
                return r;
            }
            var rate = c.Int("typeCode");
            var ev = Rules.Event(c.Now);
            if (rate <= 0)
            {
                p.PuReType = 0;
                r["occurredPuRe"] = null;
                r["occurredPuRe2"] = null;
                r["player"] = Blocks(c, "event");
                return r;
            }
            if (ev == null || ev.Id != c.Int("eventId")) return Fail(Codes.EventEnded);
            var party = PartyCards(p, 1, c.Int("partyNo"));
            if (PuReNode(p, c.Now) == null || party.Count == 0) return Fail(Codes.BadRequest);
            if (!Rules.SpendStamina(p.G2, Rules.G2Max, rate, c.Now)) return Fail(Codes.NoStamina);
            r["depositOri"] = p.PuReDeposit;
            var race = Tables.Get("mst_event_pu_re").FirstOrDefault(x => x.Int("event_id") == ev.Id && x.Int("pu_re_type_code") == p.PuReType);
            var subs = FindParty(p, 1, c.Int("partyNo")).Subs.Where(p.Cards.ContainsKey).Select(id => p.Cards[id]).ToList();
            var ups = new JsonObject();
            for (int i = 0; i < 5; i++)
            {
                var up1 = ShowPoints(i < party.Count ? party[i] : null, subs, race == null ? 0 : race.Int("element_code"), ev, rate);
                p.PuReDeposit += up1;
                ups[(i + 1).ToString()] = new JsonObject { ["up_1"] = up1, ["up_2"] = 0, ["occurredLinkIds"] = new JsonArray() };
            }
            r["depositUp"] = ups;
            if (p.PuReDeposit >= p.PuReHurdle)
            {
                var points = (race == null ? 0 : race.Int("event_point_up")) * rate;
                var spRate = SpUpRate(party, ev);
                var plus = points * spRate / 100;
                r["depositEval"] = new JsonObject { ["spUpRateSum"] = spRate, ["puReBonus"] = points, ["puReBonusPlus"] = plus, ["eventUp"] = Array(AddEventPoints(p, points + plus, c.Now)) };
                p.PuReType = 0;
            }
            r["occurredPuRe"] = PuReNode(p, c.Now);
            r["occurredPuRe2"] = null;
            r["player"] = Blocks(c, "event");
            return r;
        }

        // The AP factors of the race offer's five rates (1 to 5 AP).
        static readonly float[] ShowFactors = { 1f, 2.5f, 4.5f, 7f, 10f };

        // A member's (or an empty place's) points in a show, as the race offer estimates them (_pureData): each practice
        // parameter with the event card's bonus (its rate, and its level's and voice lessons' tier by rarity) and 20 % for
        // the host's element, plus 3 % of the support cards' total of it, times the rate's factor, rounded up.
        static int ShowPoints(Card card, List<Card> subs, int element, Row ev, int rate)
        {
            int bonus = 0;
            if (card != null)
            {
                var row = Rules.CardRow(card);
                var sp = Tables.Get("mst_event_sp_card").FirstOrDefault(x => x.Int("event_id") == ev.Id && x.Int("character_card_id") == card.CardId);
                int level = Rules.Level(card), rarity = row.Int("rarity_code");
                int tier = level < 20 ? 0 : level < 40 ? 1 : level < 60 ? 2 : level < 80 ? 3 : level < 99 ? 4 : 5;
                if (sp != null) bonus += sp.Int("sp_up_rate") + (tier + card.CvLessons) * (rarity < 3 ? 1 : rarity == 3 ? 2 : 3);
                if (row.Int("element_code") == element) bonus += 20;
            }
            int points = 0;
            for (int n = 1; n <= 3; n++)
                points += (int)Math.Ceiling(((card == null ? 0 : Rules.Prac(card, n)) * (100f + bonus) / 100f + subs.Sum(s => Rules.Prac(s, n)) * 0.03f) * ShowFactors[rate - 1]);
            return points;
        }

        // The second race never occurs with these tables (pu_re_2_occur_rate 0), so its launch adds nothing.
        JsonObject G4Launch(Call c)
        {
            var r = Ok();
            r["result"] = new JsonObject { ["puRe2Bonus"] = 0, ["puRe2CountBonus"] = 0, ["eventUp"] = new JsonArray() };
            r["player"] = Blocks(c, "event");
            return r;
        }

        // ---- audition (G2) ----

        static JsonObject Params3(int a, int b, int d) { return new JsonObject { ["1"] = a, ["2"] = b, ["3"] = d }; }

        static JsonObject Params5()
        {
            var o = new JsonObject();
            for (int i = 1; i <= 5; i++) o[i.ToString()] = Params3(0, 0, 0);
            return o;
        }

        static JsonArray RivalCards(Rival rival)
        {
            var list = new JsonArray();
            for (int i = 0; i < rival.Cards.Count; i++)
            {
                var card = rival.Cards[i];
                list.Add(new JsonObject
                {
                    ["cardNo"] = i + 1, ["rCharacterCardId"] = card.CardId, ["rSkillLevel"] = card.SkillLevel,
                    ["rParamPrac_1"] = Rules.Prac(card, 1), ["rParamPrac_2"] = Rules.Prac(card, 2), ["rParamPrac_3"] = Rules.Prac(card, 3), ["rCvLessonCount"] = card.CvLessons,
                });
            }
            return list;
        }

        static JsonObject RivalNode(Rival rival, bool withGroup)
        {
            var node = new JsonObject { ["rivalNo"] = rival.No, ["rUserName"] = rival.Name, ["rUserRank"] = rival.Rank, ["rLeagueClass"] = rival.LeagueClass };
            if (withGroup) node["rGroupCode"] = rival.Group;
            node["rivalCard"] = RivalCards(rival);
            return node;
        }

        static int LeagueClass(Player p, int points)
        {
            var league = Tables.ById("mst_g2_league", p.G2League);
            return league == null ? 1 : Tables.Where("mst_g2_league_class", "class_group_id", league.Int("class_group_id"))
                .Where(x => x.Int("class_start_point") <= points).Select(x => x.Int("sequence_no")).DefaultIfEmpty(1).Max();
        }

        // The league asked for is open and the player's.
        static bool LeagueOpen(Call c)
        {
            var league = Tables.ById("mst_g2_league", c.Int("leagueId"));
            return league != null && Tables.IsOpen(league, c.Now) && league.Id == c.P.G2League;
        }

        static JsonObject Closed(JsonObject r)
        {
            r["closedLeagueFlag"] = 1;
            return r;
        }

        // Three rivals of the league, one per character, their table cards levelled by the rival's number.
        JsonObject G2Ready(Call c)
        {
            var p = c.P;
            var r = Ok();
            if (!LeagueOpen(c)) return Closed(r);
            var charas = Tables.Get("mst_character");
            var cards = Tables.Get("mst_character_card");
            p.Rivals.Clear();
            for (int no = 1; no <= 3 && charas.Count > 0 && cards.Count > 0; no++)
            {
                var chara = charas[(no - 1) % charas.Count];
                var rival = new Rival { No = no, Name = chara.Str("character_name") + "のライバル", Rank = Math.Max(Rules.Rank(p) - 1 + no, 1), LeagueClass = LeagueClass(p, p.LeaguePoint), Group = chara.Int("group_code") };
                for (int i = 0; i < 5; i++)
                {
                    var card = new Card { CardId = cards[(no + i) % cards.Count].Id };
                    Rules.AddCardExp(card, no * 150);
                    rival.Cards.Add(card);
                }
                p.Rivals.Add(rival);
            }
            r["closedLeagueFlag"] = 0;
            r["rival"] = new JsonArray(p.Rivals.Select(x => (JsonNode)RivalNode(x, true)).ToArray());
            return r;
        }

        static int[] CardParams(Card card)
        {
            return card == null ? new int[3] : new[] { Rules.Prac(card, 1) + card.Plus1, Rules.Prac(card, 2) + card.Plus2, Rules.Prac(card, 3) + card.Plus3 };
        }

        // The five matches: each card of the audition party against the rival's card in the same place, won by
        // the greater parameter total. One audition stamina.
        JsonObject G2Start(Call c)
        {
            var p = c.P;
            var r = Ok();
            if (!LeagueOpen(c)) return Closed(r);
            var episode = Tables.ById("mst_episode", c.Int("episodeId"));
            var party = FindParty(p, 2, c.Int("partyNo"));
            var rival = p.Rivals.FirstOrDefault(x => x.No == c.Int("rivalNo"));
            if (episode == null || party == null || rival == null || p.G2Playing == 1 || PartyCards(p, 2, party.No).Count == 0) return Fail(Codes.BadRequest);
            if (!Rules.SpendStamina(p.G2, Rules.G2Max, 1, c.Now)) return Fail(Codes.NoStamina);
            p.G2Playing = 1;
            p.G2Episode = episode.Id;
            p.G2Party = party.No;
            p.G2Rival = rival.No;
            p.G2Matches.Clear();
            var charas = new HashSet<int>(PartyCards(p, 2, party.No).Select(x => Rules.CardRow(x)?.Int("character_id") ?? 0));
            var links = Tables.Get("mst_character_link").Where(l => Tables.IsOpen(l, c.Now) &&
                Enumerable.Range(1, 5).Select(i => l.Int("character_id_" + i)).Where(id => id > 0).All(charas.Contains)).Select(l => l.Id);
            var matches = new JsonObject();
            // Each stage's parameters are the running totals after it (link, up/down, check point, skill): with no
            // bonuses here, every stage holds the card's own.
            JsonObject linkM = new JsonObject(), linkR = new JsonObject();
            var cps = Tables.Where("mst_g2_cp", "cp_group_id", episode.Int("g2_cp_group_id"));
            for (int i = 0; i < 5; i++)
            {
                Card mine;
                p.Cards.TryGetValue(party.Cards[i], out mine);
                var theirs = i < rival.Cards.Count ? rival.Cards[i] : null;
                int[] m = CardParams(mine), t = theirs == null ? new int[3] : new[] { Rules.Prac(theirs, 1), Rules.Prac(theirs, 2), Rules.Prac(theirs, 3) };
                var won = m.Sum() > t.Sum() ? 1 : 0;
                p.G2Matches.Add(new[] { party.Cards[i], won });
                linkM[(i + 1).ToString()] = Params3(m[0], m[1], m[2]);
                linkR[(i + 1).ToString()] = Params3(t[0], t[1], t[2]);
                matches[(i + 1).ToString()] = new JsonObject
                {
                    ["upAndDown"] = new JsonObject { ["mUpFlag"] = 0, ["mDownFlag"] = 0, ["rUpFlag"] = 0, ["rDownFlag"] = 0, ["mParam"] = Params3(m[0], m[1], m[2]), ["rParam"] = Params3(t[0], t[1], t[2]) },
                    ["checkPoint"] = new JsonObject { ["cpId"] = cps.Count == 0 ? 0 : cps[i % cps.Count].Id, ["mParam"] = Params3(m[0], m[1], m[2]), ["rParam"] = Params3(t[0], t[1], t[2]) },
                    ["skill"] = new JsonObject
                    {
                        ["mCharacterCardId"] = mine == null ? 0 : mine.CardId, ["mSkillLevel"] = mine == null ? 0 : mine.SkillLevel,
                        ["rCharacterCardId"] = theirs == null ? 0 : theirs.CardId, ["rSkillLevel"] = theirs == null ? 0 : theirs.SkillLevel,
                        ["mParam"] = Params3(m[0], m[1], m[2]), ["rParam"] = Params3(t[0], t[1], t[2]),
                    },
                    ["friendshipCast"] = new JsonArray(),
                    ["matchEvalCode"] = won,
                };
            }
            r["closedLeagueFlag"] = 0;
            r["start"] = new JsonObject
            {
                ["subPartyBonus"] = new JsonObject { ["mParam"] = Params5(), ["rParam"] = Params5() },
                ["linkSkill"] = new JsonObject { ["mLinkIdList"] = Array(links), ["rLinkIdList"] = new JsonArray(), ["mParam"] = linkM, ["rParam"] = linkR },
                ["match"] = matches,
            };
            return r;
        }

        // typeCode 0 gives the audition up (no result); 1 and 2 (a resumed one) settle it: league points per
        // match, rank and unit rank exp, pieces, intimacy, the episode's drop; a match won adds one to the win
        // streak, a match lost ends it.
        JsonObject G2End(Call c)
        {
            var p = c.P;
            var r = Ok();
            var episode = Tables.ById("mst_episode", p.G2Episode);
            var rival = p.Rivals.FirstOrDefault(x => x.No == p.G2Rival);
            var party = PartyCards(p, 2, p.G2Party);
            if (p.G2Playing != 1 || c.Int("typeCode") == 0 || episode == null || rival == null)
            {
                p.G2Playing = 0;
                r["result"] = null;
            }
            else
            {
                p.G2Playing = 0;
                var pointsBefore = p.LeaguePoint;
                var match = new JsonObject();
                for (int i = 0; i < p.G2Matches.Count; i++)
                {
                    var won = p.G2Matches[i][1];
                    p.G2Wins = won == 1 ? p.G2Wins + 1 : 0;
                    var classBefore = LeagueClass(p, p.LeaguePoint);
                    p.LeaguePoint += won == 1 ? WinPoint : LosePoint;
                    Card card;
                    var intimacy = p.Cards.TryGetValue(p.G2Matches[i][0], out card) ? episode.Int("g2_intimacy_up") : 0;
                    if (card != null) card.Intimacy += intimacy;
                    match[(i + 1).ToString()] = new JsonObject
                    {
                        ["matchEvalCode"] = won, ["leaguePointUp"] = won == 1 ? WinPoint : LosePoint,
                        ["leagueClassUp"] = Array(Enumerable.Range(classBefore + 1, Math.Max(LeagueClass(p, p.LeaguePoint) - classBefore, 0))),
                        ["intimacyUp"] = intimacy, ["offrecoUp"] = new JsonArray(),
                    };
                }
                var group = party.Select(Rules.Group).FirstOrDefault(g => g > 0);
                var drop = new JsonObject { [episode.Int("g2_result_drop_id").ToString()] = Array(Rules.Drop(p, episode.Int("g2_result_drop_id"), episode.Int("g2_result_drop_drawing_count"), c.Now)) };
                p.Money1 += episode.Int("g2_money1_up");
                r["result"] = new JsonObject
                {
                    ["unplayableFlag"] = 0,
                    ["returnData"] = new JsonObject
                    {
                        ["league"] = new JsonObject { ["leagueId"] = p.G2League, ["leaguePoint"] = pointsBefore },
                        ["episode"] = new JsonObject { ["episodeId"] = episode.Id }, ["rival"] = RivalNode(rival, false),
                    },
                    ["match"] = match,
                    ["rankExpUp"] = episode.Int("g2_rank_exp_up"), ["rankUp"] = Array(Rules.AddRankExp(p, episode.Int("g2_rank_exp_up"), c.Now)),
                    ["uRankExpUp"] = episode.Int("g2_u_rank_exp_up"), ["uRankUp"] = Array(Rules.AddURankExp(p, group, episode.Int("g2_u_rank_exp_up"))),
                    ["money1Up"] = episode.Int("g2_money1_up"), ["episodeLevelExpUp"] = 0, ["episodeLevelUp"] = new JsonArray(), ["occurredFeverStatus"] = 0,
                    ["resultDrop"] = drop,
                };
            }
            r["league"] = League(p);
            r["episode"] = new JsonObject { ["episodeId"] = p.G2Episode };
            r["player"] = Blocks(c, "prm", "g2");
            r["party"] = new JsonObject { ["myCard"] = CardObjects(party) };
            return r;
        }
    }
}
