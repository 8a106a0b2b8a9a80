// Stand-in server: profile sync, story progress, dekaron hearts and scores, props, task and story logs, rank lists.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        const int PROP_PRICE = 20, HEART_PRICE = 20, SCHOOL_COIN = 10;
        public TimeSpan StoryClockShift; // the idiom school's "now" (20034 timeNow) is the clock moved by this
        public bool ShareOn = true; // 20037's flag: false switches sharing (and ads) off
        static readonly int[] SIGN_IN_COINS = { 20, 30, 50, 80, 120, 170, 250 };

        void PlayerHandlers()
        {
            On(20004, Sync);
            On(20006, (p, r) =>
            {
                string type = Str(r, "scoreType");
                int score = Int(r, "score"), add = Math.Max(0, score / 100);
                p.KeepBest(type, score);
                p.Coin += add;
                return new JsonObject { ["addCoin"] = add, ["coin"] = p.Coin, ["redHeart"] = new JsonObject { ["count"] = p.Heart(type).count } };
            });
            On(20007, (p, r) => Ranks(p));
            On(20009, (p, r) =>
            {
                p.KeepLevelData(r["levelData"]);
                return new JsonObject();
            });
            On(20011, (p, r) => p.Pay(PROP_PRICE)
                ? new JsonObject { ["costCoin"] = PROP_PRICE, ["coin"] = p.Coin }
                : new JsonObject { ["sc"] = 1000, ["er"] = "金币不足", ["costCoin"] = PROP_PRICE });
            On(20012, (p, r) => new JsonObject { ["propPrice"] = PROP_PRICE });
            On(20018, (p, r) => new JsonObject { ["redHeartList"] = HeartList(p) });
            On(20026, (p, r) =>
            {
                string type = Str(r, "gameType");
                if (!p.UseHeart(type))
                    return new JsonObject { ["sc"] = 1006, ["er"] = "体力不足", ["redHeartPrice"] = HEART_PRICE };
                var (left, remain) = p.Heart(type);
                return new JsonObject { ["redHeart"] = new JsonObject { ["count"] = left, ["remainTime"] = remain } };
            });
            On(20039, (p, r) =>
            {
                if (!p.Pay(HEART_PRICE))
                    return Fail(1000, "金币不足");
                p.Hearts[Str(r, "gameType")] = (Player.MAX_HEARTS, Now);
                return new JsonObject { ["redHeartList"] = HeartList(p), ["coin"] = p.Coin };
            });
            On(20033, (p, r) =>
            {
                if (Int(r, "flag") == 0)
                {
                    p.TaskLog = r["achieve"]?["achieve"]?.DeepClone();
                    p.TaskTime = (long?)r["achieve"]?["time"] ?? Now;
                    return new JsonObject();
                }
                var reply = new JsonObject { ["time"] = p.TaskTime };
                if (p.TaskLog != null && p.TaskTime > long.Parse(Str(r, "time")))
                    reply["achieve"] = p.TaskLog.DeepClone();
                return reply;
            });
            On(20034, (p, r) =>
            {
                if (Int(r, "flag") == 0)
                {
                    p.StoryLog = r["idiomStory"]?.DeepClone();
                    p.StoryTime = (long?)p.StoryLog?["time"] ?? Now;
                    return new JsonObject();
                }
                var reply = new JsonObject { ["timeNow"] = (DateTime.Now + StoryClockShift).ToString("yyyy-MM-dd HH:mm:ss") };
                if (p.StoryLog != null && p.StoryTime > long.Parse(Str(r, "time")))
                    reply["idiomStory"] = p.StoryLog.DeepClone();
                return reply;
            });
            On(20035, (p, r) => Int(r, "type") == 1 ? new JsonObject { ["idiomSchoolCoin"] = SCHOOL_COIN }
                : p.Pay(SCHOOL_COIN) ? new JsonObject { ["coin"] = p.Coin } : Fail(1000, "金币不足"));
            On(20037, (p, r) => new JsonObject { ["flag"] = ShareOn });
            On(20008, (p, r) =>
            {
                int day = Player.Today;
                if (p.SignInDay == day)
                    return Fail(1009, "今天已签到");
                p.SignInNum = p.SignInDay == day - 1 ? p.SignInNum + 1 : 1;
                p.SignInDay = day;
                int add = SIGN_IN_COINS[(p.SignInNum - 1) % SIGN_IN_COINS.Length];
                p.Coin += add;
                return new JsonObject { ["signInJsonObject"] = p.SignIn(), ["addCoin"] = add, ["coin"] = p.Coin };
            });
        }

        // 20004: the client's profile fields update the stored player (new one when unknown); coins, progress and PK
        // state are the server's.
        JsonObject Sync(Player p, JsonObject r)
        {
            string loginId = Str(r, "loginId");
            if (loginId != "")
                p = Players.Values.FirstOrDefault(x => x.LoginId == loginId && x.LoginType == Str(r, "loginType"));
            if (p == null)
            {
                p = GetPlayer(Enumerable.Range(100001, Players.Count + 1).Select(i => i.ToString()).First(id => !Players.ContainsKey(id)));
                (p.LoginId, p.LoginType) = (loginId, Str(r, "loginType"));
                p.Progress(r["checkPoints"] as JsonArray);
            }
            (p.NickName, p.Signature, p.HeadUrl, p.Gender) = (Str(r, "nickName"), Str(r, "signature"), Str(r, "headUrl"), Int(r, "gender"));
            (p.Exp, p.Level) = (Math.Max(p.Exp, Int(r, "exp")), Math.Max(p.Level, Int(r, "level")));
            foreach (var (type, score) in r["highest"] as JsonObject ?? new JsonObject())
                p.KeepBest(type, (int?)score ?? 0);
            p.KeepLevelData(r["levelData"]);
            return new JsonObject { ["gameProfile"] = p.Profile() };
        }

        static JsonArray HeartList(Player p) => new(Player.HeartTypes.Select(t =>
        {
            var (count, remain) = p.Heart(t);
            return (JsonNode)new JsonObject { ["type"] = t, ["count"] = count, ["remainTime"] = remain };
        }).ToArray());

        // 20007: rank lists keyed "Total" (PK crowns), "Week" (PK wins this week) and per dekaron game type (best score).
        JsonObject Ranks(Player me)
        {
            var lists = new JsonObject();
            var mine = new JsonObject();
            void Add(string key, Func<Player, int> by, Func<Player, int> vice)
            {
                var sorted = Players.Values.Where(x => by(x) > 0 || x == me).OrderByDescending(by).ToList();
                var rows = sorted.Select((x, i) => (JsonNode)new JsonObject
                {
                    ["gpId"] = x.GpId, ["rank"] = i + 1, ["nickName"] = x.NickName, ["headUrl"] = x.HeadUrl,
                    ["chapter"] = x.Chapter.ToString(), ["rankBy"] = by(x), ["rankByVice"] = vice(x),
                    ["pkLevel"] = x.PkLevel, ["pkLevelName"] = x.PkLevelName, ["pkWinCount"] = x.PkWins,
                }).ToArray();
                lists[key] = new JsonArray(rows.Take(100).ToArray());
                if (me != null)
                    mine[key] = rows[sorted.IndexOf(me)].DeepClone();
            }
            Add("Total", x => x.CrownNum, x => x.PkFights == 0 ? 0 : x.PkWins * 100 / x.PkFights);
            Add("Week", x => WeekWins(x.GpId, 0), x =>
            {
                int fights = Logs.Count(l => l.GpId == x.GpId && l.FinishAt / 604800 == Now / 604800);
                return fights == 0 ? 0 : WeekWins(x.GpId, 0) * 100 / fights;
            });
            foreach (string type in Player.HeartTypes)
                Add(type, x => x.Best(type), x => 0);
            return new JsonObject { ["rankList"] = lists, ["myRank"] = mine, ["refreshTime"] = 600 };
        }
    }
}
