// The server stand-in's story APIs: which stories are open and read (scenarioListAPI), a read recorded and
// rewarded (scenarioStartAPI), and the area talks (spotTalkStartAPI).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public sealed partial class Api
    {
        const int SpotTalkExp = 10;

        sealed class StoryState
        {
            public Row Scenario, Story;
            public int Status, SideStatus;      // 0 locked, 1 open and unread, 2 read
        }

        static string ReadKey(int scenario, int story, bool side) { return scenario + ":" + story + (side ? ":side" : string.Empty); }

        // A scenario's stories open one after another once the scenario is open: card stories when the card was
        // obtained, event stories while the event runs. A side story opens when its main story is read.
        static List<StoryState> Stories(Player p, System.DateTime now)
        {
            var list = new List<StoryState>();
            foreach (var scenario in Tables.Get("mst_scenario"))
            {
                var open = true;
                if (scenario.Int("scenario_type_code") == 3) open = p.Obtained.Contains(scenario.Int("character_card_id"));
                if (scenario.Int("scenario_type_code") == 4)
                {
                    var ev = Tables.ById("mst_event", scenario.Int("event_id"));
                    open = ev != null && Tables.IsOpen(ev, now);
                }
                foreach (var story in Tables.Where("mst_story", "scenario_id", scenario.Id))
                {
                    var no = story.Int("sequence_no");
                    var read = p.Read.Contains(ReadKey(scenario.Id, no, false));
                    var state = new StoryState { Scenario = scenario, Story = story, Status = read ? 2 : open ? 1 : 0 };
                    if (story.Int("side_story_flag") == 1) state.SideStatus = p.Read.Contains(ReadKey(scenario.Id, no, true)) ? 2 : read ? 1 : 0;
                    list.Add(state);
                    open = open && read;
                }
            }
            return list;
        }

        JsonObject ScenarioList(Call c)
        {
            var p = c.P;
            var tree = new JsonObject();
            foreach (var byScenario in Stories(p, c.Now).GroupBy(s => s.Scenario.Id))
            {
                var scenario = byScenario.First().Scenario;
                var type = scenario.Int("scenario_type_code").ToString();
                if (!tree.ContainsKey(type)) tree[type] = new JsonObject();
                var node = new JsonObject();
                switch (scenario.Int("scenario_type_code"))
                {
                    case 2:
                        node["groupCode"] = scenario.Int("group_code");
                        break;
                    case 3:
                        node["characterCardId"] = scenario.Int("character_card_id");
                        node["obtainedFlag"] = p.Obtained.Contains(scenario.Int("character_card_id")) ? 1 : 0;
                        node["classUpFlag"] = p.ClassUp.Contains(scenario.Int("character_card_id")) ? 1 : 0;
                        break;
                    case 4:
                        var ev = Tables.ById("mst_event", scenario.Int("event_id"));
                        System.DateTime rankingEnd;
                        node["eventId"] = scenario.Int("event_id");
                        node["openedTime"] = ev == null ? Rules.Ts(c.Now) : ev.Str("opened_time");
                        node["openingFlag"] = ev != null && Tables.IsOpen(ev, c.Now) ? 1 : 0;
                        node["rankingEndFlag"] = ev != null && System.DateTime.TryParse(ev.Str("ranking_end_time"), out rankingEnd) && c.Now > rankingEnd ? 1 : 0;
                        break;
                }
                var stories = new JsonObject();
                foreach (var s in byScenario)
                    stories[s.Story.Int("sequence_no").ToString()] = new JsonObject { ["storyStatus"] = s.Status, ["sideStoryStatus"] = s.SideStatus };
                node["story"] = stories;
                tree[type]![scenario.Id.ToString()] = node;
            }
            var r = Ok();
            r["scenario"] = tree;
            return r;
        }

        // The first read of an open story is recorded, counted for the missions and rewarded at once
        // (read_reward_id, or side_read_reward_id for a side story).
        JsonObject ScenarioStart(Call c)
        {
            var p = c.P;
            var side = c.Int("sideStoryFlag") == 1;
            var state = Stories(p, c.Now).FirstOrDefault(s => s.Scenario.Id == c.Int("scenarioId") && s.Story.Int("sequence_no") == c.Int("storyNo"));
            if (state == null || (side ? state.SideStatus : state.Status) == 0) return Fail(Codes.BadRequest);
            var key = ReadKey(state.Scenario.Id, state.Story.Int("sequence_no"), side);
            if (!p.Read.Contains(key))
            {
                p.Read.Add(key);
                Rules.CountUp(p, 40, 1, c.Now);
                Rules.GrantPresentGroup(p, state.Story.Int(side ? "side_read_reward_id" : "read_reward_id"), c.Now);
            }
            var r = Ok();
            r["player"] = Blocks(c, "prm");
            return r;
        }

        // The first talk of an open area talk raises the rank and the talker's unit rank.
        JsonObject SpotTalkStart(Call c)
        {
            var p = c.P;
            var talk = Tables.ById("mst_spot_talk", c.Int("talkId"));
            if (talk == null || !Tables.IsOpen(talk, c.Now)) return Fail(Codes.BadRequest);
            if (!p.Spots.ContainsKey(talk.Id))
            {
                p.Spots[talk.Id] = 1;
                Rules.AddRankExp(p, SpotTalkExp, c.Now);
                var chara = Tables.ById("mst_character", talk.Int("character_id_1"));
                if (chara != null) Rules.AddURankExp(p, chara.Int("group_code"), SpotTalkExp);
            }
            var r = Ok();
            r["player"] = Blocks(c, "prm", "spot");
            return r;
        }
    }
}
