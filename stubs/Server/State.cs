// The server stand-in's player state, kept in memory per uid, and the rules that change it (currencies,
// stamina that recovers over time, ranks and levels from the tables, cards, items, presents, mission counters).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public sealed class Card
    {
        public int Id, CardId, Exp, Intimacy, Plus1, Plus2, Plus3, FeverRaise, Lucky, CvLessons, ClassUpDesign, Lock, SkillLevel = 1;
        public string Created;
    }

    public sealed class Party
    {
        public int Type, No;
        public string Name = string.Empty;
        public int[] Cards = new int[5];
        public List<int> Subs = new List<int>();
    }

    public sealed class Present
    {
        public int Id, DropType, TargetId, Count;
        public string Name, Message, Created, End, Received;
    }

    // An IP (idol point) gift from a friend, waiting in the present box.
    public sealed class Ip
    {
        public int Id, FromCardId;
        public string FromNickname, Created, End;
    }

    public sealed class FriendLink
    {
        public int Status;                  // 1 this player applied, 2 the other applied, 3 friends
        public string Applied = string.Empty, Accepted = string.Empty, IpSentDay = string.Empty;
    }

    // An audition rival: a name, a rank and five table cards.
    public sealed class Rival
    {
        public int No, Rank, LeagueClass, Group;
        public string Name;
        public List<Card> Cards = new List<Card>();
    }

    // A stamina meter that recovers one point per Seconds up to a maximum.
    public sealed class Meter
    {
        public int Value, Seconds;
        public DateTime Since;

        public void Update(DateTime now, int max)
        {
            if (Value >= max) { Since = now; return; }
            while (Value < max && Since.AddSeconds(Seconds) <= now)
            {
                Value++;
                Since = Since.AddSeconds(Seconds);
            }
            if (Value >= max) Since = now;
        }

        public DateTime Next { get { return Since.AddSeconds(Seconds); } }
    }

    public sealed class Player
    {
        public string Uid, Did, TransferId, FriendId, TransferPw = string.Empty;
        public string Nickname = string.Empty, FirstName = string.Empty, LastName = string.Empty, Comment = string.Empty;
        public int BirthMonth, BirthDay, Title = 1, Os;
        public string LastLogin = string.Empty;
        public Random Random;

        public int RankExp, Money1, Money2, FreeMoney3, PaidMoney3;
        public int[] URankExp = new int[7];
        public Meter G1 = new Meter { Seconds = 300 }, G2 = new Meter { Seconds = 1800 };
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public Dictionary<int, Card> Cards = new Dictionary<int, Card>();
        public HashSet<int> Obtained = new HashSet<int>(), ClassUp = new HashSet<int>();
        public int CardPossession = 50, NextId = 1;
        public List<Party> Parties = new List<Party>();
        public List<int> Backgrounds = new List<int> { 1 }, Bgms = new List<int> { 1 }, Titles = new List<int> { 1 }, NewTitles = new List<int>();
        public List<Present> Presents = new List<Present>();
        public List<Ip> Ips = new List<Ip>();
        public Dictionary<string, FriendLink> Friends = new Dictionary<string, FriendLink>();
        public HashSet<string> Read = new HashSet<string>();                         // "scenario:story" and "scenario:story:side"
        public Dictionary<int, int> Spots = new Dictionary<int, int>();
        public Dictionary<string, int> Counters = new Dictionary<string, int>();     // mission counters, "type:period"
        public Dictionary<int, string> MissionsReceived = new Dictionary<int, string>(); // mission id -> period received
        public Dictionary<int, int[]> GachaCounts = new Dictionary<int, int[]>();     // gacha id -> total, today
        public string GachaDay = string.Empty;
        public Dictionary<int, int> Purchases = new Dictionary<int, int>();
        public HashSet<string> Receipts = new HashSet<string>();
        public List<int> LikedPosts = new List<int>();
        public int LoginDays;
        public string BonusDay = string.Empty, BirthdayYear = string.Empty;
        public Dictionary<int, int> PeriodDays = new Dictionary<int, int>();

        // Studio (G1)
        public int G1Playing, G1Stage, G1Party, G1ActCount, G1Score, G1DispCard, G1Program, G1Lucky, G1Fever;
        public DateTime G1FeverEnd;
        public string G1Casts = string.Empty;
        public List<int> G1ActDrops = new List<int>(), G1Achieved = new List<int>();
        public Dictionary<int, int[]> Stages = new Dictionary<int, int[]>();          // stage -> clearCount, highScore
        public Dictionary<int, HashSet<int>> StageMissions = new Dictionary<int, HashSet<int>>(), StageEvals = new Dictionary<int, HashSet<int>>();
        // Producer race (PuRe) that the studio made occur: type, level, deposit, hurdle, end
        public int PuReType, PuReLevel, PuReDeposit, PuReHurdle;
        public DateTime PuReEnd;

        // Audition (G2)
        public int G2Playing, G2League = 1, G2Episode, G2Party, G2Rival, G2Wins, LeaguePoint;
        public List<int[]> G2Matches = new List<int[]>();                           // per match: my total, rival total
        public List<Rival> Rivals = new List<Rival>();

        // Walk (G3)
        public int G3Card1, G3Card2, G3Playing, G3Stage, Walks;
        public DateTime G3Start, G3End;
        public List<int> G3Drops = new List<int>(), ClearPairs = new List<int>();
        public Dictionary<int, List<int>> WalkItems = new Dictionary<int, List<int>>();

        // Event
        public int EventPoint, TotalEventPoint;

        public int NewId() { return NextId++; }
    }

    public static class Rules
    {
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const int G2Max = 5;

        public static string Ts(DateTime t) { return t.ToString(TimeFormat); }

        // The game's day changes at 04:00.
        public static string Day(DateTime now) { return now.AddHours(-4).ToString("yyyy-MM-dd"); }

        public static string Week(DateTime now)
        {
            var d = now.AddHours(-4).Date;
            return d.AddDays(-(((int)d.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
        }

        public static int Rank(Player p)
        {
            return Tables.Get("mst_rank").Where(r => r.Int("rank_start_exp") <= p.RankExp).Select(r => r.Id).DefaultIfEmpty(1).Max();
        }

        public static int G1Max(Player p)
        {
            var row = Tables.ById("mst_rank", Rank(p));
            return row == null ? 20 : row.Int("g1_stamina_max");
        }

        public static void UpdateStamina(Player p, DateTime now)
        {
            p.G1.Update(now, G1Max(p));
            p.G2.Update(now, G2Max);
        }

        // Spends stamina; a full meter starts its recovery clock now.
        public static bool SpendStamina(Meter meter, int max, int amount, DateTime now)
        {
            if (meter.Value < amount) return false;
            if (meter.Value >= max) meter.Since = now;
            meter.Value -= amount;
            return true;
        }

        // Adds rank exp; returns the ranks reached. A new rank refills the studio stamina and puts its reward
        // in the present box.
        public static List<int> AddRankExp(Player p, int exp, DateTime now)
        {
            var before = Rank(p);
            var top = Tables.Get("mst_rank").Select(r => r.Int("rank_start_exp")).DefaultIfEmpty(0).Max();
            p.RankExp = Math.Min(p.RankExp + Math.Max(exp, 0), top);
            var ups = new List<int>();
            for (int rank = before + 1; rank <= Rank(p); rank++)
            {
                ups.Add(rank);
                var row = Tables.ById("mst_rank", rank);
                if (row != null && row.Int("rank_up_reward_id") > 0) AddPresentGroup(p, row.Int("rank_up_reward_id"), "ランクアップ報酬", now);
            }
            if (ups.Count > 0) p.G1.Value = Math.Max(p.G1.Value, G1Max(p));
            return ups;
        }

        public static int URank(Player p, int group)
        {
            return Tables.Where("mst_u_rank", "group_code", group).Where(r => r.Int("u_rank_start_exp") <= p.URankExp[group])
                .Select(r => r.Int("sequence_no")).DefaultIfEmpty(1).Max();
        }

        public static List<int> AddURankExp(Player p, int group, int exp)
        {
            if (group < 1 || group > 6) return new List<int>();
            var before = URank(p, group);
            p.URankExp[group] += Math.Max(exp, 0);
            return Enumerable.Range(before + 1, Math.Max(URank(p, group) - before, 0)).ToList();
        }

        public static Row CardRow(Card c) { return Tables.ById("mst_character_card", c.CardId); }

        public static int Group(Card c)
        {
            var card = CardRow(c);
            var chara = card == null ? null : Tables.ById("mst_character", card.Int("character_id"));
            return chara == null ? 0 : chara.Int("group_code");
        }

        static List<Row> Levels(Card c)
        {
            var card = CardRow(c);
            return Tables.Where("mst_level", "level_group_id", card == null ? 1 : card.Int("level_group_id"));
        }

        public static int Level(Card c)
        {
            return Levels(c).Where(r => r.Int("card_level_start_exp") <= c.Exp).Select(r => r.Int("sequence_no")).DefaultIfEmpty(1).Max();
        }

        // Adds card exp up to the top level; returns the levels reached.
        public static List<int> AddCardExp(Card c, int exp)
        {
            var before = Level(c);
            var top = Levels(c).Select(r => r.Int("card_level_start_exp")).DefaultIfEmpty(0).Max();
            c.Exp = Math.Min(c.Exp + Math.Max(exp, 0), top);
            return Enumerable.Range(before + 1, Math.Max(Level(c) - before, 0)).ToList();
        }

        // The practice parameter grows with the level from the card's default to its maximum.
        public static int Prac(Card c, int n)
        {
            var card = CardRow(c);
            if (card == null) return 0;
            int min = card.Int("param_base_default_" + n), max = card.Int("param_base_max_" + n);
            var top = Math.Max(Levels(c).Count, 2);
            return min + (max - min) * (Level(c) - 1) / (top - 1);
        }

        public static int Power(Card c) { return Prac(c, 1) + Prac(c, 2) + Prac(c, 3) + c.Plus1 + c.Plus2 + c.Plus3; }

        public static void AddPlus(Card c, int up1, int up2, int up3)
        {
            var card = CardRow(c);
            if (card == null) return;
            c.Plus1 = Math.Min(c.Plus1 + up1, card.Int("param_plus_max_1"));
            c.Plus2 = Math.Min(c.Plus2 + up2, card.Int("param_plus_max_2"));
            c.Plus3 = Math.Min(c.Plus3 + up3, card.Int("param_plus_max_3"));
        }

        public static Card NewCard(Player p, int cardId, DateTime now)
        {
            var row = Tables.ById("mst_character_card", cardId);
            var c = new Card { Id = p.NewId(), CardId = cardId, Created = Ts(now) };
            if (row != null)
            {
                c.FeverRaise = row.Int("fever_raise_default");
                c.Lucky = row.Int("lucky_value_default");
            }
            p.Cards[c.Id] = c;
            p.Obtained.Add(cardId);
            FillParties(p);
            return c;
        }

        // Every party takes the player's first cards into its empty slots: the client shows a unit's five cards.
        static void FillParties(Player p)
        {
            foreach (var party in p.Parties)
            {
                foreach (var c in p.Cards.Values)
                {
                    if (party.Cards.Contains(c.Id)) continue;
                    var slot = Array.IndexOf(party.Cards, 0);
                    if (slot < 0) break;
                    party.Cards[slot] = c.Id;
                }
            }
            // The walk's pair too: its first two cards until the player pairs others (the client always draws a pair).
            var unpaired = p.Cards.Keys.Where(id => id != p.G3Card1 && id != p.G3Card2).ToList();
            if (p.G3Card1 == 0 && unpaired.Count > 0) { p.G3Card1 = unpaired[0]; unpaired.RemoveAt(0); }
            if (p.G3Card2 == 0 && unpaired.Count > 0) p.G3Card2 = unpaired[0];
        }

        public static int Money3(Player p) { return p.FreeMoney3 + p.PaidMoney3; }

        // What a cost type counts: 1 pieces, 2 rare pieces, 3 crown stars (free and paid), 4 paid stars,
        // 5 free stars, 6 the item costId.
        public static int Owned(Player p, int costType, int costId)
        {
            switch (costType)
            {
                case 1: return p.Money1;
                case 2: return p.Money2;
                case 3: return Money3(p);
                case 4: return p.PaidMoney3;
                case 5: return p.FreeMoney3;
                case 6: return Count(p, costId);
            }
            return 0;
        }

        public static bool Spend(Player p, int costType, int costId, int count)
        {
            if (count <= 0) return true;
            if (Owned(p, costType, costId) < count) return false;
            switch (costType)
            {
                case 1: p.Money1 -= count; break;
                case 2: p.Money2 -= count; break;
                case 3:
                    var free = Math.Min(p.FreeMoney3, count);
                    p.FreeMoney3 -= free;
                    p.PaidMoney3 -= count - free;
                    break;
                case 4: p.PaidMoney3 -= count; break;
                case 5: p.FreeMoney3 -= count; break;
                case 6: p.Items[costId] -= count; break;
            }
            return true;
        }

        public static int Count(Player p, int item)
        {
            int n;
            return p.Items.TryGetValue(item, out n) ? n : 0;
        }

        public static void AddItem(Player p, int item, int count)
        {
            p.Items[item] = Count(p, item) + count;
        }

        // Grants one reward row: drop type 1 pieces, 2 rare pieces, 3 free crown stars, 5 a card, 6 an item,
        // 8 a background, 9 a BGM, 10 a title (with its reward, the mst_present row that it names, which the new-title
        // popup shows). A card past the dorm's size is refused (false).
        public static bool Grant(Player p, int dropType, int target, int count, DateTime now)
        {
            switch (dropType)
            {
                case 1: p.Money1 += count; break;
                case 2: p.Money2 += count; break;
                case 3: p.FreeMoney3 += count; break;
                case 5:
                    if (p.Cards.Count + Math.Max(count, 1) > p.CardPossession) return false;
                    for (int i = 0; i < Math.Max(count, 1); i++) NewCard(p, target, now);
                    break;
                case 6: AddItem(p, target, count); break;
                case 8: if (!p.Backgrounds.Contains(target)) p.Backgrounds.Add(target); break;
                case 9: if (!p.Bgms.Contains(target)) p.Bgms.Add(target); break;
                case 10:
                    if (p.Titles.Contains(target)) break;
                    p.Titles.Add(target);
                    p.NewTitles.Add(target);
                    var reward = Tables.ById("mst_present", Tables.ById("mst_player_title", target)?.Int("reward_id") ?? 0);
                    if (reward != null) Grant(p, reward.Int("drop_type_code"), reward.Int("tgt_id"), reward.Int("tgt_count"), now);
                    break;
            }
            return true;
        }

        // A mst_present group granted at once.
        public static void GrantPresentGroup(Player p, int group, DateTime now)
        {
            foreach (var r in Tables.Where("mst_present", "present_group_id", group))
                Grant(p, r.Int("drop_type_code"), r.Int("tgt_id"), r.Int("tgt_count"), now);
        }

        // A mst_present group put in the present box, to be received within 30 days.
        public static void AddPresentGroup(Player p, int group, string message, DateTime now)
        {
            foreach (var r in Tables.Where("mst_present", "present_group_id", group))
            {
                p.Presents.Add(new Present
                {
                    Id = p.NewId(), DropType = r.Int("drop_type_code"), TargetId = r.Int("tgt_id"), Count = r.Int("tgt_count"),
                    Name = r.Str("present_name"), Message = message, Created = Ts(now), End = Ts(now.AddDays(30))
                });
            }
        }

        // Draws a mst_drop group: each row drops by its rate (percent). Returns the drawn rows' sequence numbers.
        public static List<int> Drop(Player p, int group, int times, DateTime now)
        {
            var drawn = new List<int>();
            for (int i = 0; i < times; i++)
            {
                foreach (var r in Tables.Where("mst_drop", "drop_group_id", group))
                {
                    if (p.Random.Next(100) >= r.Int("tgt_rate")) continue;
                    Grant(p, r.Int("drop_type_code"), r.Int("tgt_id"), r.Int("tgt_count"), now);
                    drawn.Add(r.Int("sequence_no"));
                }
            }
            return drawn;
        }

        // Mission counters, by the mission type codes that the client's challenge button reads (10-14 studio, 30 the
        // walk, 40 the story): 10 studio acts, 11 studio clears, 14 event points, 30 walks, 40 stories read; 90 scouts
        // and 91 login days (no challenge). Each counts for the day, the week and in all.
        public static void CountUp(Player p, int type, int n, DateTime now)
        {
            foreach (var period in new[] { "all", Day(now), Week(now) })
            {
                var key = type + ":" + period;
                int v;
                p.Counters.TryGetValue(key, out v);
                p.Counters[key] = v + n;
            }
        }

        // The period a mission counts in, by its category (2 daily, 3 weekly, others in all).
        public static string Period(Row mission, DateTime now)
        {
            var title = Tables.ById("mst_mission_title", mission.Int("mission_title_id"));
            var category = title == null ? 0 : title.Int("mission_category_code");
            return category == 2 ? Day(now) : category == 3 ? Week(now) : "all";
        }

        public static int Progress(Player p, Row mission, DateTime now)
        {
            int v;
            p.Counters.TryGetValue(mission.Int("mission_type_code") + ":" + Period(mission, now), out v);
            return Math.Min(v, mission.Int("tgt_progress_param"));
        }

        // 1 in progress, 2 achieved (to receive), 3 received.
        public static int MissionStatus(Player p, Row mission, DateTime now)
        {
            string period;
            if (p.MissionsReceived.TryGetValue(mission.Id, out period) && period == Period(mission, now)) return 3;
            return Progress(p, mission, now) >= mission.Int("tgt_progress_param") ? 2 : 1;
        }

        // The event open now, or null.
        public static Row Event(DateTime now)
        {
            return Tables.Get("mst_event").FirstOrDefault(r => Tables.IsOpen(r, now));
        }

        public static void AddEventPoint(Player p, int points, DateTime now)
        {
            if (points <= 0 || Event(now) == null) return;
            p.EventPoint += points;
            p.TotalEventPoint += points;
            CountUp(p, 14, points, now);
        }
    }
}
