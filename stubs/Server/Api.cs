// The server stand-in's API: a dispatcher by API name over the in-memory players, the reply envelope
// (status first), the shared "player" blocks the client reads, and the account APIs (login, transfer, issued,
// home, player). The other families are in Api*.cs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    // Status codes the stand-in answers besides 0. 10001 and 20001/20003 are handled by the client's error window;
    // the others are "personal errors" that reach the API's own callback, which checks the status.
    public static class Codes
    {
        public const int UnknownUser = 10001;       // uid unknown (the server was restarted): back to the title
        public const int NoStamina = 20001;
        public const int StaminaFull = 20002;
        public const int DormFull = 20003;
        public const int TooFew = 20004;            // not enough currency or items
        public const int LimitReached = 20005;      // purchase or draw limit
        public const int NotPaid = 20006;           // a payment without a successful purchase
        public const int NoSuchFriend = 30001;
        public const int FriendAlready = 30002;
        public const int FriendSelf = 30003;
        public const int FriendsFull = 30004;
        public const int WrongTransfer = 30010;     // transfer id and password do not match
        public const int BadRequest = 40001;        // unknown card, stage, party or state
        public const int EventEnded = 50002;
    }

    // One API call: the form, its params (JSON) and the player it is for.
    public sealed class Call
    {
        public NameValueCollection Form;
        public JsonObject Params;
        public Player P;
        public DateTime Now;

        public int Int(string name)
        {
            var node = Params[name] as JsonValue;
            if (node == null) return 0;
            int i;
            if (node.TryGetValue(out i)) return i;
            string s;
            return node.TryGetValue(out s) && int.TryParse(s, out i) ? i : 0;
        }

        public string Str(string name)
        {
            var node = Params[name] as JsonValue;
            if (node == null) return string.Empty;
            string s;
            return node.TryGetValue(out s) ? s : node.ToJsonString();
        }

        public List<int> Ints(string name)
        {
            var list = new List<int>();
            var array = Params[name] as JsonArray;
            if (array == null) return list;
            foreach (var node in array)
            {
                int i;
                if (node is JsonValue v && (v.TryGetValue(out i) || int.TryParse(v.ToString(), out i))) list.Add(i);
            }
            return list;
        }

        public List<string> Strs(string name)
        {
            var array = Params[name] as JsonArray;
            return array == null ? new List<string>() : array.Where(n => n != null).Select(n => n.ToString()).ToList();
        }
    }

    public sealed partial class Api
    {
        public const int ServerNumber = 1;
        public const int StaminaRecoveryCost = 10;

        // The time the server answers with; a test may set it.
        public static Func<DateTime> Clock = () => DateTime.Now;

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly object gate = new object();
        readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        readonly Dictionary<string, Func<Call, JsonObject>> handlers;
        int nextUid = 100001;

        public Api()
        {
            handlers = new Dictionary<string, Func<Call, JsonObject>>
            {
                ["loginAPI"] = Login, ["transferAPI"] = Transfer, ["transferSettingAPI"] = TransferSetting,
                ["issuedAPI"] = Issued, ["homeAPI"] = Home, ["playerAPI"] = PlayerInfo, ["backgroundListAPI"] = PlayerInfo,
                ["profileAPI"] = Profile, ["itemUseAPI"] = ItemUse, ["staminaRecoveryAPI"] = StaminaRecovery,
                ["spotTalkStartAPI"] = SpotTalkStart, ["presentReceiveAPI"] = PresentReceive,
                ["missionListAPI"] = MissionList, ["missionGetAPI"] = MissionList, ["missionReceiveAPI"] = MissionReceive,
                ["cardListAPI"] = CardList, ["cardCvLessonAPI"] = CardCvLesson, ["cardFlagSwitchAPI"] = CardFlagSwitch,
                ["cardGiftAPI"] = CardGift, ["cardLessonAPI"] = CardLesson, ["cardRetakeAPI"] = CardRetake,
                ["cardPossessionAddAPI"] = CardPossessionAdd, ["partyAPI"] = PartySave,
                ["scenarioListAPI"] = ScenarioList, ["scenarioStartAPI"] = ScenarioStart,
                ["g1ListAPI"] = G1List, ["g1StartAPI"] = G1Start, ["g1ActAPI"] = G1Act, ["g1LuckyAPI"] = G1Lucky, ["g1EndAPI"] = G1End,
                ["g2ReadyAPI"] = G2Ready, ["g2StartAPI"] = G2Start, ["g2EndAPI"] = G2End,
                ["g3ListAPI"] = G3List, ["g3PairAPI"] = G3Pair, ["g3StartAPI"] = G3Start, ["g3EndAPI"] = G3End,
                ["g4StartAPI"] = G4Start, ["g4LaunchAPI"] = G4Launch, ["eventRankingAPI"] = EventRanking, ["eventRewardAPI"] = EventReward,
                ["friendAPI"] = Friend, ["friendSearchAPI"] = FriendSearch, ["friendGiftAPI"] = FriendGift,
                ["twiListAPI"] = TwiList, ["twiLikeAPI"] = TwiLike,
                ["gachaListAPI"] = GachaList, ["gachaStartAPI"] = GachaStart, ["shopListAPI"] = ShopList, ["shopBuyAPI"] = ShopBuy,
                ["paymentListAPI"] = PaymentList, ["paymentBuyAPI"] = PaymentBuy,
                ["cheatCardAPI"] = CheatCard, ["cheatUserAPI"] = CheatUser, ["fakeAPI"] = Fake,
            };
        }

        // Answers one API call with its JSON text; null for an unknown name.
        public string Call(string name, NameValueCollection form)
        {
            Func<Call, JsonObject> handler;
            if (!handlers.TryGetValue(name, out handler)) return null;
            lock (gate)
            {
                JsonObject parameters = null;
                try { parameters = JsonNode.Parse(form["params"] ?? "{}") as JsonObject; } catch (JsonException) { }
                var call = new Call { Form = form, Params = parameters ?? new JsonObject(), Now = Clock() };
                if (name != "loginAPI" && name != "transferAPI")
                {
                    if (!players.TryGetValue(form["uid"] ?? string.Empty, out call.P)) return Fail(Codes.UnknownUser).ToJsonString(Json);
                    Rules.UpdateStamina(call.P, call.Now);
                    if (call.P.GachaDay != Rules.Day(call.Now))
                    {
                        call.P.GachaDay = Rules.Day(call.Now);
                        foreach (var counts in call.P.GachaCounts.Values) counts[1] = 0;
                    }
                }
                return handler(call).ToJsonString(Json);
            }
        }

        // The state of a player, for the tests.
        public Player Player(string uid)
        {
            lock (gate)
            {
                Player p;
                return players.TryGetValue(uid ?? string.Empty, out p) ? p : null;
            }
        }

        static JsonObject Ok() { return new JsonObject { ["status"] = 0 }; }

        static JsonObject Fail(int code) { return new JsonObject { ["status"] = code }; }

        static JsonArray Array(IEnumerable<int> values) { return new JsonArray(values.Select(v => (JsonNode)v).ToArray()); }

        static string Group(IEnumerable<int> values) { return string.Join(",", values); }

        // ---- account ----

        JsonObject Login(Call c)
        {
            var did = c.Form["did"] ?? string.Empty;
            var p = players.Values.FirstOrDefault(x => x.Did == did);
            if (p == null)
            {
                p = NewPlayer(did, c);
                p.Nickname = c.Str("playerName");
                p.FirstName = c.Str("firstName");
                p.LastName = c.Str("lastName");
                p.BirthMonth = c.Int("birthMonth");
                p.BirthDay = c.Int("birthDay");
                p.Os = c.Int("os");
            }
            Rules.UpdateStamina(p, c.Now);
            var last = string.IsNullOrEmpty(p.LastLogin) ? Rules.Ts(c.Now) : p.LastLogin;
            if (string.IsNullOrEmpty(p.LastLogin) || Rules.Day(DateTime.Parse(p.LastLogin)) != Rules.Day(c.Now)) Rules.CountUp(p, 91, 1, c.Now);
            p.LastLogin = Rules.Ts(c.Now);
            var r = Ok();
            r["uid"] = p.Uid;
            r["lastLoginTime"] = last;
            r["sno"] = ServerNumber;
            r["issued"] = IssuedIds(p);
            return r;
        }

        // A new user: ids, starting currencies and stamina, the eleven empty parties, and a welcome present.
        Player NewPlayer(string did, Call c)
        {
            var uid = (nextUid++).ToString();
            var p = new Player { Uid = uid, Did = did, Random = new Random(int.Parse(uid)) };
            const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            do p.TransferId = new string(Enumerable.Range(0, 10).Select(i => letters[p.Random.Next(letters.Length)]).ToArray());
            while (players.Values.Any(x => x.TransferId == p.TransferId));
            do p.FriendId = p.Random.Next(100000000, 999999999).ToString();
            while (players.Values.Any(x => x.FriendId == p.FriendId));
            p.Money1 = 1000;
            p.FreeMoney3 = 300;
            p.G1.Value = Rules.G1Max(p);
            p.G1.Since = c.Now;
            p.G2.Value = Rules.G2Max;
            p.G2.Since = c.Now;
            p.G1Party = p.G2Party = 1;    // the last studio and audition unit: the first until one is played
            p.Items[10001] = 5;
            p.Items[50001] = 1;
            for (int no = 1; no <= 5; no++) p.Parties.Add(new Party { Type = 1, No = no, Name = "ユニット" + no });
            for (int no = 1; no <= 5; no++) p.Parties.Add(new Party { Type = 2, No = no, Name = "ユニット" + no });
            p.Parties.Add(new Party { Type = 3, No = 1, Name = "お気に入り" });
            Rules.AddPresentGroup(p, 1, "ようこそ学園へ", c.Now);
            players[uid] = p;
            return p;
        }

        static JsonObject IssuedIds(Player p)
        {
            return new JsonObject { ["transferId"] = p.TransferId, ["friendId"] = p.FriendId };
        }

        // The device (a new did) takes over the account whose transfer id and password match.
        JsonObject Transfer(Call c)
        {
            var id = c.Str("transferId");
            var pw = c.Str("transferPw");
            var p = players.Values.FirstOrDefault(x => x.TransferId == id && x.TransferPw.Length > 0 && x.TransferPw == pw);
            if (p == null)
            {
                var refused = Fail(Codes.WrongTransfer);
                refused["issued"] = new JsonObject { ["transferId"] = string.Empty, ["friendId"] = string.Empty };
                return refused;
            }
            p.Did = c.Form["did"] ?? string.Empty;
            p.Os = c.Int("os");
            var r = Ok();
            r["issued"] = IssuedIds(p);
            return r;
        }

        JsonObject TransferSetting(Call c)
        {
            var pw = c.Str("transferPw");
            if (pw.Length < 6) return Fail(Codes.BadRequest);   // the client's rule: six characters or more
            c.P.TransferPw = pw;
            return Ok();
        }

        JsonObject Issued(Call c)
        {
            var r = Ok();
            r["issued"] = IssuedIds(c.P);
            return r;
        }

        JsonObject Home(Call c)
        {
            var p = c.P;
            var r = Ok();
            var bonus = LoginBonus(p, c.Now);
            r["player"] = Blocks(c, "data", "prm", "event", "g1", "g2", "g3", "hBanner", "notice", "present_1", "spot", "friend_1", "mission_1");
            r["staminaRecoveryCostCount"] = StaminaRecoveryCost;
            r["unreadStoryCount"] = Stories(p, c.Now).Count(s => s.Status == 1);
            r["newTitleList"] = Array(p.NewTitles);
            p.NewTitles.Clear();
            r["loginBonus"] = bonus;
            return r;
        }

        // The first home of a game day counts a login day and puts the daily reward (mst_logbo_daily, cycling)
        // and each open period bonus in the present box; the birthday bonus once a year.
        JsonObject LoginBonus(Player p, DateTime now)
        {
            var today = Rules.Day(now);
            var first = p.BonusDay != today;
            var daily = Tables.Get("mst_logbo_daily");
            var period = new JsonObject();
            if (first)
            {
                p.BonusDay = today;
                p.LoginDays++;
                if (daily.Count > 0) Rules.AddPresentGroup(p, daily[(p.LoginDays - 1) % daily.Count].Int("reward_id"), "ログインボーナス", now);
            }
            foreach (var title in Tables.Get("mst_logbo_period_title").Where(t => Tables.IsOpen(t, now)))
            {
                var rows = Tables.Where("mst_logbo_period", "logbo_period_title_id", title.Id);
                int days;
                p.PeriodDays.TryGetValue(title.Id, out days);
                var granted = first && days < rows.Count;
                if (granted)
                {
                    days++;
                    p.PeriodDays[title.Id] = days;
                    Rules.AddPresentGroup(p, rows[days - 1].Int("reward_id"), "ログインボーナス", now);
                }
                period[title.Id.ToString()] = new JsonObject { ["logboFlag"] = granted ? 1 : 0, ["loginDaysCount"] = days };
            }
            var birthday = first && p.BirthMonth == now.Month && p.BirthDay == now.Day && p.BirthdayYear != now.Year.ToString();
            if (birthday)
            {
                p.BirthdayYear = now.Year.ToString();
                Rules.AddPresentGroup(p, 60000, "お誕生日おめでとう", now);
            }
            return new JsonObject
            {
                ["daily"] = new JsonObject { ["logboFlag"] = first ? 1 : 0, ["loginDaysCount"] = p.LoginDays },
                ["period"] = period,
                ["birthday"] = new JsonObject { ["logboFlag"] = birthday ? 1 : 0 },
            };
        }

        // playerAPI (and backgroundListAPI): the blocks named in params.key.
        JsonObject PlayerInfo(Call c)
        {
            var r = Ok();
            var keys = c.Params.ContainsKey("key") ? c.Strs("key") : new List<string> { "background" };
            r["player"] = Blocks(c, keys.ToArray());
            return r;
        }

        // ---- the shared "player" blocks ----

        JsonObject Blocks(Call c, params string[] keys)
        {
            var p = c.P;
            var now = c.Now;
            var block = new JsonObject { ["nowTime"] = Rules.Ts(now) };
            foreach (var key in keys.Distinct())
            {
                switch (key)
                {
                    case "data":
                        block[key] = new JsonObject
                        {
                            ["birthDay"] = p.BirthDay.ToString(), ["birthMonth"] = p.BirthMonth.ToString(), ["firstName"] = p.FirstName,
                            ["lastName"] = p.LastName, ["nickname"] = p.Nickname, ["comment"] = p.Comment, ["title"] = p.Title,
                        };
                        break;
                    case "prm":
                        var prm = new JsonObject { ["rankExp"] = p.RankExp };
                        for (int i = 1; i <= 6; i++) prm["uRankExp_" + i] = p.URankExp[i];
                        prm["money_1"] = p.Money1;
                        prm["money_2"] = p.Money2;
                        prm["freeMoney_3"] = p.FreeMoney3;
                        prm["paidMoney_3"] = p.PaidMoney3;
                        block[key] = prm;
                        break;
                    case "event":
                        var ev = Rules.Event(now);
                        block[key] = new JsonObject { ["eventId"] = ev == null ? 0 : ev.Id, ["eventPoint"] = p.EventPoint, ["totalEventPoint"] = p.TotalEventPoint };
                        break;
                    case "g1":
                        block[key] = G1Block(p, now);
                        break;
                    case "g2":
                        block[key] = new JsonObject
                        {
                            ["g2Stamina"] = p.G2.Value, ["g2NextRecoveryTime"] = Rules.Ts(p.G2.Next), ["g2FeverStatusCode"] = 0,
                            ["g2FeverEndTime"] = Rules.Ts(now), ["g2WinsCount"] = p.G2Wins, ["g2PlayingFlag"] = p.G2Playing,
                            ["g2LeagueId"] = p.G2League, ["g2EpisodeId"] = p.G2Episode, ["g2PartyNo"] = p.G2Party,
                        };
                        break;
                    case "g3":
                        var g3 = new JsonObject
                        {
                            ["g3MyCardId_1"] = p.G3Card1, ["g3MyCardId_2"] = p.G3Card2, ["g3ClearPairIdGroup"] = Group(p.ClearPairs), ["g3PlayingFlag"] = p.G3Playing,
                        };
                        if (p.G3Playing == 1)
                        {
                            g3["g3StartTime"] = Rules.Ts(p.G3Start);
                            g3["g3ScheduledEndTime"] = Rules.Ts(p.G3End);
                            g3["g3StageId"] = p.G3Stage;
                            g3["g3ResultDropNoGroup"] = Group(p.G3Drops);
                        }
                        block[key] = g3;
                        break;
                    case "item":
                        var items = new JsonObject();
                        foreach (var item in p.Items.Where(i => i.Value > 0).OrderBy(i => i.Key))
                            items[item.Key.ToString()] = new JsonObject { ["possessionCount"] = item.Value };
                        block[key] = items;
                        break;
                    case "hBanner":
                        block[key] = Banners(now);
                        break;
                    case "notice":
                        var notices = new JsonObject();
                        foreach (var n in Notices(now))
                        {
                            notices[n.Id.ToString()] = new JsonObject
                            {
                                ["openedTime"] = n.Str("opened_time"), ["noticeTypeCode"] = n.Int("notice_type_code"), ["noticeTitle"] = n.Str("notice_title"),
                                ["noticeContent"] = n.Str("notice_content"), ["bannerFilename"] = n.Str("banner_filename"),
                            };
                        }
                        block[key] = notices;
                        break;
                    case "present_1":
                        var open = OpenPresents(p, now);
                        var ips = OpenIps(p, now);
                        block[key] = new JsonObject
                        {
                            ["notReceiveCount"] = open.Count + ips.Count,
                            ["endTimeSoonCount"] = open.Count(x => DateTime.Parse(x.End) < now.AddDays(1)) + ips.Count(x => DateTime.Parse(x.End) < now.AddDays(1)),
                        };
                        break;
                    case "present_2":
                        var ip = new JsonObject();
                        foreach (var x in OpenIps(p, now))
                            ip[x.Id.ToString()] = new JsonObject { ["fromUserNickname"] = x.FromNickname, ["fromCharacterCardId"] = x.FromCardId, ["createdTime"] = x.Created, ["endTime"] = x.End };
                        block[key] = new JsonObject { ["present"] = PresentList(OpenPresents(p, now)), ["ip"] = ip };
                        break;
                    case "present_3":
                        block[key] = new JsonObject { ["present"] = PresentList(p.Presents.Where(x => x.Received != null).OrderByDescending(x => x.Received).Take(50)) };
                        break;
                    case "friend_1":
                        block[key] = new JsonObject
                        {
                            ["appliedCount"] = p.Friends.Values.Count(f => f.Status == 2),
                            ["sendableCount"] = p.Friends.Values.Count(f => f.Status == 3 && f.IpSentDay != Rules.Day(now)),
                        };
                        break;
                    case "spot":
                        var spots = new JsonObject();
                        foreach (var talk in Tables.Get("mst_spot_talk").Where(t => Tables.IsOpen(t, now)))
                            spots[talk.Id.ToString()] = new JsonObject { ["talkStatusCode"] = p.Spots.ContainsKey(talk.Id) ? 1 : 0 };
                        block[key] = spots;
                        break;
                    case "background":
                        block[key] = Array(p.Backgrounds);
                        break;
                    case "bgm":
                        block[key] = Array(p.Bgms);
                        break;
                    case "title":
                        block[key] = Array(p.Titles);
                        break;
                    case "card":
                        block[key] = CardBlock(p);
                        break;
                    case "mission_1":
                        block[key] = new JsonObject { ["achievedCount"] = Missions(now).Count(m => Rules.MissionStatus(p, m, now) == 2) };
                        break;
                    case "mission_2":
                        block[key] = MissionTree(p, now);
                        break;
                    case "twi":
                        block["likedPostIdGroup"] = Group(p.LikedPosts);
                        break;
                }
            }
            return block;
        }

        static JsonObject CardBlock(Player p)
        {
            return new JsonObject
            {
                ["cardPossession"] = p.CardPossession, ["obtainedCardIdGroup"] = Group(p.Obtained.OrderBy(x => x)),
                ["classUpCardIdGroup"] = Group(p.ClassUp.OrderBy(x => x)),
            };
        }

        // Home banners: the open event (type 1, to the studio), the open scout titles but the tutorial's (type 2) and the
        // notices that have a banner (type 3, to the notices).
        static JsonObject Banners(DateTime now)
        {
            var banners = new JsonObject();
            int id = 1;
            var ev = Rules.Event(now);
            if (ev != null) banners[(id++).ToString()] = new JsonObject { ["hBannerTypeCode"] = 1, ["tgtId"] = ev.Id, ["bannerFilename"] = "event_banner_" + ev.Id };
            foreach (var title in Tables.Get("mst_gacha_title").Where(t => t.Id != TutorialGacha && Tables.IsOpen(t, now)))
                banners[(id++).ToString()] = new JsonObject { ["hBannerTypeCode"] = 2, ["tgtId"] = title.Id, ["bannerFilename"] = title.Str("tab_filename") };
            foreach (var n in Notices(now).Where(n => n.Str("banner_filename").Length > 0))
                banners[(id++).ToString()] = new JsonObject { ["hBannerTypeCode"] = 3, ["tgtId"] = n.Id, ["bannerFilename"] = n.Str("banner_filename") };
            return banners;
        }

        // The notices opened by now (the server's own list).
        static IEnumerable<Row> Notices(DateTime now)
        {
            return Tables.Read("Server/notices.csv").Where(n => DateTime.Parse(n.Str("opened_time")) <= now);
        }

        static List<Present> OpenPresents(Player p, DateTime now)
        {
            return p.Presents.Where(x => x.Received == null && DateTime.Parse(x.End) > now).ToList();
        }

        static List<Ip> OpenIps(Player p, DateTime now)
        {
            return p.Ips.Where(x => DateTime.Parse(x.End) > now).ToList();
        }

        static JsonObject PresentList(IEnumerable<Present> presents)
        {
            var list = new JsonObject();
            foreach (var x in presents)
            {
                list[x.Id.ToString()] = new JsonObject
                {
                    ["dropTypeCode"] = x.DropType, ["tgtId"] = x.TargetId, ["tgtCount"] = x.Count, ["presentName"] = x.Name,
                    ["message"] = x.Message, ["createdTime"] = x.Created, ["endTime"] = x.End,
                };
            }
            return list;
        }

        static JsonObject G1Block(Player p, DateTime now)
        {
            var g1 = new JsonObject
            {
                ["g1Stamina"] = p.G1.Value, ["g1NextRecoveryTime"] = Rules.Ts(p.G1.Next), ["g1FeverStatusCode"] = now < p.G1FeverEnd ? 1 : 0,
                ["g1FeverEndTime"] = Rules.Ts(now < p.G1FeverEnd ? p.G1FeverEnd : now), ["g1FeverValue"] = p.G1Fever, ["g1HappyStatusCode"] = 0,
                ["g1HappyEndTime"] = Rules.Ts(now), ["g1HappyValue"] = 0, ["g1EuphoStatusCode"] = 0, ["g1PlayingFlag"] = p.G1Playing, ["g1StageId"] = p.G1Stage,
                ["g1PartyNo"] = p.G1Party,
            };
            if (p.G1Playing == 1)
            {
                g1["g1DispMyCardId"] = p.G1DispCard;
                g1["g1DispProgramId"] = p.G1Program;
                g1["g1DispCastNoGroup"] = p.G1Casts;
                g1["g1ActCount"] = p.G1ActCount;
                g1["g1OccurredLuckyNo"] = p.G1Lucky;
                g1["g1Score"] = p.G1Score;
                g1["g1ActDropNoGroup"] = Group(p.G1ActDrops);
            }
            return g1;
        }
    }
}
