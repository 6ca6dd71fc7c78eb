// The server stand-in's friend APIs (between the players it holds, found by friend id) and the Twiine posts'
// likes.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public sealed partial class Api
    {
        const int RecommendedFriends = 10;

        Player ByFriendId(string friendId) { return players.Values.FirstOrDefault(x => x.FriendId == friendId); }

        static FriendLink Link(Player p, string friendId)
        {
            FriendLink link;
            return p.Friends.TryGetValue(friendId, out link) ? link : null;
        }

        static void Unlink(Player a, Player b)
        {
            a.Friends.Remove(b.FriendId);
            b.Friends.Remove(a.FriendId);
        }

        static int FriendMax(Player p)
        {
            var row = Tables.ById("mst_rank", Rules.Rank(p));
            return row == null ? 10 : row.Int("friend_count_max");
        }

        // How another player shows in a friend list: status 1 applied, 2 applying to this player, 3 friends,
        // 4 found by a search; the other's favourite party (else the first studio party) as its cards.
        JsonObject FriendNode(Player p, Player other, int status, System.DateTime now)
        {
            var link = Link(p, other.FriendId);
            var node = new JsonObject
            {
                ["friendDispStatus"] = status, ["friendApplyTime"] = link == null ? string.Empty : link.Applied, ["friendOkTime"] = link == null ? string.Empty : link.Accepted,
                ["ipSentFlag"] = link != null && link.IpSentDay == Rules.Day(now) ? 1 : 0, ["loginTime"] = other.LastLogin, ["nickname"] = other.Nickname,
                ["comment"] = other.Comment, ["title"] = other.Title, ["rank"] = Rules.Rank(other),
            };
            for (int g = 1; g <= 6; g++) node["uRank_" + g] = Rules.URank(other, g);
            var cards = PartyCards(other, 3, 1);
            if (cards.Count == 0) cards = PartyCards(other, 1, 1);
            var party = new JsonObject();
            for (int i = 0; i < cards.Count; i++) party[(i + 1).ToString()] = new JsonObject { ["characterCardId"] = cards[i].CardId, ["cvLessonCount"] = cards[i].CvLessons };
            node["party"] = party;
            return node;
        }

        JsonObject FriendList(Player p, System.DateTime now)
        {
            var list = new JsonObject();
            foreach (var pair in p.Friends)
            {
                var other = ByFriendId(pair.Key);
                if (other != null) list[pair.Key] = FriendNode(p, other, pair.Value.Status, now);
            }
            return list;
        }

        // friendStatus 0 lists the friends; 1 applies to the players named, 2 accepts their applications,
        // 3 refuses them, 4 takes back this player's applications, 5 ends friendships. All or nothing.
        JsonObject Friend(Call c)
        {
            var p = c.P;
            var status = c.Int("friendStatus");
            var others = new List<Player>();
            var code = 0;
            foreach (var id in c.Strs("friendIdList"))
            {
                var other = ByFriendId(id);
                var link = Link(p, id);
                if (other == null) code = Codes.NoSuchFriend;
                else if (other == p) code = Codes.FriendSelf;
                else if (status == 1 && link != null) code = Codes.FriendAlready;
                else if (status == 1 && p.Friends.Values.Count(f => f.Status == 3) >= FriendMax(p)) code = Codes.FriendsFull;
                else if (status == 2 && (link == null || link.Status != 2)) code = Codes.BadRequest;
                else if (status == 2 && p.Friends.Values.Count(f => f.Status == 3) + others.Count >= FriendMax(p)) code = Codes.FriendsFull;
                else if ((status == 3 && (link == null || link.Status != 2)) || (status == 4 && (link == null || link.Status != 1)) || (status == 5 && (link == null || link.Status != 3)))
                    code = Codes.BadRequest;
                if (code != 0) break;
                others.Add(other);
            }
            if (code == 0 && (status < 0 || status > 5)) code = Codes.BadRequest;
            if (code == 0)
            {
                var now = Rules.Ts(c.Now);
                foreach (var other in others)
                {
                    if (status == 1)
                    {
                        p.Friends[other.FriendId] = new FriendLink { Status = 1, Applied = now };
                        other.Friends[p.FriendId] = new FriendLink { Status = 2, Applied = now };
                    }
                    else if (status == 2)
                    {
                        p.Friends[other.FriendId].Status = other.Friends[p.FriendId].Status = 3;
                        p.Friends[other.FriendId].Accepted = other.Friends[p.FriendId].Accepted = now;
                    }
                    else Unlink(p, other);
                }
            }
            var r = code == 0 ? Ok() : Fail(code);
            r["friend"] = FriendList(p, c.Now);
            r["player"] = Blocks(c, "friend_1");
            return r;
        }

        // typeCode 2 finds the player of a friend id (an unknown one is refused); any other type recommends
        // recent players who are not linked with this one yet.
        JsonObject FriendSearch(Call c)
        {
            var p = c.P;
            var found = new JsonObject();
            if (c.Int("typeCode") == 2)
            {
                var other = ByFriendId(c.Str("friendId"));
                if (other == null) return Fail(Codes.NoSuchFriend);
                if (other == p) return Fail(Codes.FriendSelf);
                var link = Link(p, other.FriendId);
                found[other.FriendId] = FriendNode(p, other, link == null ? 4 : link.Status, c.Now);
            }
            else
            {
                foreach (var other in players.Values.Where(x => x != p && Link(p, x.FriendId) == null).OrderByDescending(x => x.LastLogin).Take(RecommendedFriends))
                    found[other.FriendId] = FriendNode(p, other, 4, c.Now);
            }
            var r = Ok();
            r["friend"] = found;
            return r;
        }

        // Sending IP to friends (once a day each) puts an IP gift in their present boxes and gives this player
        // studio stamina for each; refused while that stamina is full.
        JsonObject FriendGift(Call c)
        {
            var p = c.P;
            var today = Rules.Day(c.Now);
            var others = c.Strs("friendIdList").Select(ByFriendId).Where(o => o != null && Link(p, o.FriendId)?.Status == 3 && Link(p, o.FriendId).IpSentDay != today).ToList();
            if (others.Count == 0) return Fail(Codes.BadRequest);
            if (p.G1.Value >= Rules.G1Max(p)) return Fail(Codes.StaminaFull);
            var first = PartyCards(p, 1, 1).FirstOrDefault();
            foreach (var other in others)
            {
                p.Friends[other.FriendId].IpSentDay = today;
                other.Ips.Add(new Ip { Id = other.NewId(), FromNickname = p.Nickname, FromCardId = first == null ? 0 : first.CardId, Created = Rules.Ts(c.Now), End = Rules.Ts(c.Now.AddDays(30)) });
                p.G1.Value += IpStamina;
            }
            var r = Ok();
            r["player"] = Blocks(c, "g1", "friend_1");
            return r;
        }

        // The like counts of the posts asked for, in the same order.
        JsonObject TwiList(Call c)
        {
            var posts = new JsonArray();
            foreach (var id in c.Ints("postIdList")) posts.Add(new JsonObject { ["likedCount"] = players.Values.Count(x => x.LikedPosts.Contains(id)) });
            var r = Ok();
            r["post"] = posts;
            return r;
        }

        // List 1 likes posts, list 2 takes likes back.
        JsonObject TwiLike(Call c)
        {
            var p = c.P;
            foreach (var id in c.Ints("postIdList_1")) if (Tables.ById("mst_twi_post", id) != null && !p.LikedPosts.Contains(id)) p.LikedPosts.Add(id);
            foreach (var id in c.Ints("postIdList_2")) p.LikedPosts.Remove(id);
            var r = Ok();
            r["player"] = Blocks(c, "twi");
            return r;
        }
    }
}
