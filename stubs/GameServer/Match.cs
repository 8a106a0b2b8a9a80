// Stand-in server: the running match (ladder competition): rules, sign-up, opponents, challenges, results, ranks,
// awards and the match idiom library.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        public const int MATCH_FEE = 20, VIGOR_COIN = 20, VIGOR_SECONDS = 1200, RESTRICTION = 19, VERSION_CODE = 1, HEART_BEAT = 20055;
        const string VIGOR = "vigor";
        static readonly string[] Awards = { "实物奖品：成语词典一本,100金币", "60金币", "30金币" };
        static readonly int[] AwardCoins = { 100, 60, 30 };
        public readonly List<string> Ladder = new();
        public bool MatchOn = true;
        public long MatchBegin = Now - 86400;
        readonly long matchEnd_ = Now + 6 * 86400;
        static readonly JsonArray Library = new(new[] { "一心一意", "三心二意", "画蛇添足", "守株待兔", "亡羊补牢", "对牛弹琴", "井底之蛙", "狐假虎威", "刻舟求剑", "杯弓蛇影" }
            .Select((name, i) => (JsonNode)new JsonObject { ["id"] = i + 1, ["challenge"] = 1, ["difficulty"] = 100, ["name"] = name, ["candidates"] = "天地人和山水风云花月" }).ToArray());
        static readonly string LibraryMd5 = Md5(Library.ToJsonString());

        void MatchHandlers()
        {
            On(20040, (p, r) =>
            {
                var (vigor, remain) = p.Heart(VIGOR, VIGOR_SECONDS);
                return new JsonObject
                {
                    ["hasCurrCompetition"] = MatchOn, ["flag"] = p.Registered, ["hasReceived"] = Award(p) != "" && p.AwardState == 0,
                    ["vigor"] = vigor, ["remainTime"] = remain, ["gc"] = Competition(1),
                };
            });
            On(20041, (p, r) => new JsonObject { ["isBegin"] = MatchOn && Now >= MatchBegin, ["remainTime"] = !MatchOn ? -1 : Now >= MatchBegin ? matchEnd_ - Now : MatchBegin - Now, ["hasReceived"] = p != null && Award(p) != "" && p.AwardState == 0 }); // the match time is asked before the first sync too
            On(20042, (p, r) =>
            {
                if (p.Registered)
                    return Fail(10013, "已经报名");
                if (p.PkLevel > RESTRICTION)
                    return Fail(10012, "PK等级不足");
                if (!p.Pay(MATCH_FEE))
                    return Fail(1000, "金币不足");
                p.Registered = true;
                Ladder.Add(p.GpId);
                return new JsonObject { ["fee"] = MATCH_FEE, ["coin"] = p.Coin };
            });
            On(20043, (p, r) =>
            {
                int rank = Rank(p);
                var above = Ladder.Skip(Math.Max(0, rank - 4)).Take(Math.Max(0, rank - 1) - Math.Max(0, rank - 4));
                return new JsonObject
                {
                    ["rank"] = rank, ["logs"] = new JsonArray(p.MatchLogs.Select(x => (JsonNode)x).ToArray()),
                    ["opponents"] = new JsonArray((rank == 1 ? Ladder.Skip(1).Take(3) : above).Select(id => LadderRow(Players[id])).ToArray()),
                };
            });
            On(20044, (p, r) =>
            {
                if (!p.Registered)
                    return Fail(10016, "比赛信息已变化");
                if (Rank(p) != Int(r, "rank") || Ladder.IndexOf(Str(r, "beGpId")) + 1 != Int(r, "beRank"))
                    return Fail(10015, "对手排名已变化");
                if (!p.UseHeart(VIGOR, VIGOR_SECONDS))
                    return new JsonObject { ["sc"] = 10014, ["er"] = "体力不足", ["vigorCoin"] = VIGOR_COIN };
                var (vigor, remain) = p.Heart(VIGOR, VIGOR_SECONDS);
                int bell = p.Contribution > 0 ? --p.Contribution : -1;
                return new JsonObject { ["vigor"] = vigor, ["remainTime"] = remain, ["contribution"] = bell };
            });
            On(20049, (p, r) =>
            {
                if (!p.Pay(VIGOR_COIN))
                    return Fail(1000, "金币不足");
                p.Hearts[VIGOR] = (Player.MAX_HEARTS, Now);
                return new JsonObject { ["vigor"] = Player.MAX_HEARTS, ["remainTime"] = 0, ["coin"] = p.Coin };
            });
            On(HEART_BEAT, (p, r) => p.Registered ? new JsonObject() : Fail(10016, "比赛信息已变化"));
            On(20045, MatchResult);
            On(20046, (p, r) =>
            {
                bool current = MatchOn && (r["competitionId"] == null || Int(r, "competitionId") == 1);
                string award = current ? Award(p) : "";
                return new JsonObject
                {
                    ["hasCurrCompetition"] = MatchOn, ["isCurrCompetition"] = current, ["competition"] = Competition(current ? 1 : 0),
                    ["endCompetitions"] = new JsonArray(Competition(0)),
                    ["competitionRanks"] = new JsonArray(current ? Ladder.Select(id => LadderRow(Players[id])).ToArray() : Array.Empty<JsonNode>()),
                    ["rank"] = current ? Rank(p) : 0, ["award"] = award, ["isReceived"] = award == "" ? 3 : p.AwardState,
                };
            });
            On(20047, (p, r) =>
            {
                string award = Award(p);
                if (award == "" || p.AwardState != 0)
                    return Fail(10017, "没有可领取的奖励");
                bool matter = Rank(p) == 1;
                var reply = new JsonObject
                {
                    ["competitionId"] = 1, ["title"] = "第一届", ["rank"] = Rank(p), ["award"] = award, ["isMatter"] = matter, ["isReceived"] = 0,
                };
                if (!matter)
                {
                    p.Coin += AwardCoins[Rank(p) - 1];
                    (p.AwardState, reply["coin"], reply["isReceived"]) = (2, p.Coin, 2);
                }
                return reply;
            });
            On(20048, (p, r) =>
            {
                if (Int(r, "type") == 0)
                {
                    var info = (JsonObject)p.Contact.DeepClone();
                    info["hintInfo"] = "请填写真实的联系方式，奖品将在比赛结束后寄出";
                    return info;
                }
                if (Award(p) == "" || p.AwardState != 0)
                    return Fail(10017, "没有可领取的奖励");
                foreach (string key in new[] { "name", "phone", "qq", "city", "address" })
                    p.Contact[key] = Str(r, key);
                p.AwardState = 1;
                return new JsonObject { ["isReceived"] = 1, ["award"] = Award(p) };
            });
            On(20050, (p, r) => r["os"] != null ? new JsonObject { ["flag"] = Int(r, "versionCode") >= VERSION_CODE }
                : Int(r, "type") == 0 ? new JsonObject { ["flag"] = Str(r, "md5Sign") != LibraryMd5 }
                : new JsonObject { ["md5Sign"] = LibraryMd5, ["idiomLibrarys"] = Library.DeepClone() });
        }

        // 20045: beating the opponent's best score moves the player up to the opponent's place on the ladder.
        JsonObject MatchResult(Player p, JsonObject r)
        {
            if (!Players.TryGetValue(Str(r, "beGpId"), out Player be) || !p.Registered)
                return Fail(10016, "比赛信息已变化");
            int score = Int(r, "score"), rank = Rank(p), beRank = Rank(be);
            bool win = score > be.MatchScore, change = win && rank > beRank;
            p.MatchScore = Math.Max(p.MatchScore, score);
            if (change)
                (Ladder[rank - 1], Ladder[beRank - 1]) = (be.GpId, p.GpId);
            p.MatchLogs.Add($"你挑战{be.NickName}{(win ? "胜利" : "失败")}，当前排名第{Rank(p)}名");
            be.MatchLogs.Add($"{p.NickName}挑战你{(win ? "胜利" : "失败")}，当前排名第{Rank(be)}名");
            return new JsonObject { ["isRankChange"] = change ? 1 : 0 };
        }

        int Rank(Player p) => Ladder.IndexOf(p.GpId) + 1;

        string Award(Player p) => Rank(p) is > 0 and <= 3 ? Awards[Rank(p) - 1] : "";

        JsonNode LadderRow(Player x) => new JsonObject
        {
            ["gpId"] = x.GpId, ["rank"] = Rank(x), ["nickName"] = x.NickName, ["signature"] = x.Signature,
            ["score"] = x.MatchScore, ["headUrl"] = x.HeadUrl, ["chapter"] = x.Chapter, ["flag"] = false,
        };

        JsonObject Competition(int id) => new()
        {
            ["id"] = id, ["title"] = id == 1 ? "第一届" : "热身赛",
            ["awardStrs"] = new JsonArray(Awards.Select((a, i) => (JsonNode)$"第{i + 1}名：{a}").ToArray()),
            ["restriction"] = RESTRICTION, ["fees"] = MATCH_FEE,
            ["beginTime"] = DateTimeOffset.FromUnixTimeSeconds(id == 1 ? MatchBegin : MatchBegin - 7 * 86400).LocalDateTime.ToString("yyyy-MM-dd"),
            ["endTime"] = DateTimeOffset.FromUnixTimeSeconds(id == 1 ? matchEnd_ : MatchBegin).LocalDateTime.ToString("yyyy-MM-dd"),
            ["gameTypes"] = new JsonArray("FlyBird", "Mole", "Ballute"),
            ["rule"] = "挑战排名在你之前的选手，得分超过对手即可交换排名。",
        };
    }
}
