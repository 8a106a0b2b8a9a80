// Stand-in server: asynchronous PK rooms (create, publish, challenge, accept, revenge), records and weekly awards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Room
    {
        public string PtId, Owner, GameType, Challenger;
        public int Score, IsShow, IsPk, IsWin;
        public long CreateAt = Server.Now;
        public bool Revenge;
    }

    public class PkLog
    {
        public int LogId, Score, BeScore, IsWin, GainCoin, Location, IsRevenge;
        public string GpId, BeGpId, GameType;
        public long FinishAt = Server.Now;
    }

    public partial class Server
    {
        public const int COIN_CREATE = 10, COIN_THREAT = 25, WIN_COIN = 30, REVENGE_COIN = 20, MAX_BELLS = 10;
        public readonly List<Room> Rooms = new();
        public readonly List<PkLog> Logs = new();
        int nextId_ = 1;

        void PkHandlers()
        {
            On(20014, (p, r) => p.Pay(COIN_CREATE) ? new JsonObject { ["coin"] = p.Coin } : Fail(1000, "金币不足"));
            On(20015, (p, r) =>
            {
                Rooms.Add(new Room { PtId = "pt" + nextId_++, Owner = p.GpId, GameType = Str(r, "gameType"), Score = Int(r, "score") });
                return new JsonObject();
            });
            On(20016, (p, r) =>
            {
                Room room = Rooms.Find(x => x.PtId == Str(r, "ptId") && x.Owner == p.GpId && x.IsShow == 0);
                if (room == null)
                    return Fail(1002, "房间不存在");
                var reply = new JsonObject();
                if (Int(r, "type") == 1)
                {
                    room.IsShow = 1;
                    reply["contribution"] = p.Contribution = Math.Min(MAX_BELLS, p.Contribution + 1);
                }
                else
                    Rooms.Remove(room);
                return MyRooms(p, reply);
            });
            On(20017, (p, r) => new JsonObject
            {
                ["ptList"] = new JsonArray(Rooms.Where(x => x.Owner != p.GpId && x.IsShow == 1 && x.IsPk == 0 && x.Challenger == null)
                    .OrderBy(x => x.Owner.StartsWith("bot")).Take(6).Select(PtUnit).ToArray()),
                ["coinThreat"] = COIN_THREAT, ["winCoin"] = WIN_COIN, ["coinCreate"] = COIN_CREATE, ["awardCoin"] = 0,
            });
            On(20019, (p, r) => MyRooms(p, new JsonObject()));
            On(20023, (p, r) =>
            {
                Room room = Rooms.Find(x => x.PtId == Str(r, "ptId") && x.IsShow == 1 && x.IsPk == 0 && (x.Challenger ?? p.GpId) == p.GpId);
                if (room == null || room.Owner == p.GpId)
                    return Fail(1002, "房间已不存在");
                if (!p.Pay(COIN_THREAT))
                    return Fail(1000, "金币不足");
                room.Challenger = p.GpId;
                return new JsonObject { ["coin"] = p.Coin };
            });
            On(20020, Fight);
            On(20024, (p, r) =>
            {
                Room room = Rooms.Find(x => x.PtId == Str(r, "ptId") && x.Owner == p.GpId && x.IsPk == 1);
                if (room == null)
                    return Fail(1002, "还没有人应战");
                Settle(p, room.IsWin == 1);
                Rooms.Remove(room);
                return MyRooms(p, new JsonObject
                {
                    ["pkLevel"] = p.PkLevel, ["pkLevelName"] = p.PkLevelName, ["pkStar"] = p.PkStar,
                    ["PkStarSum"] = p.PkStarSum, ["crownNum"] = p.CrownNum,
                });
            });
            On(20021, (p, r) =>
            {
                PkLog log = Logs.Find(x => x.LogId == Int(r, "logId") && x.GpId == p.GpId && x.Location == 1 && x.IsWin == 0 && x.IsRevenge == 0);
                if (log == null)
                    return Fail(1002, "无法复仇");
                if (!p.Pay(REVENGE_COIN))
                    return Fail(1000, "金币不足");
                log.IsRevenge = 1;
                var room = new Room { PtId = "pt" + nextId_++, Owner = log.BeGpId, GameType = log.GameType, Score = log.BeScore, IsShow = 1, Challenger = p.GpId, Revenge = true };
                Rooms.Add(room);
                Player owner = Players[room.Owner];
                return new JsonObject
                {
                    ["pt"] = new JsonObject
                    {
                        ["ptId"] = room.PtId, ["gpId"] = owner.GpId, ["score"] = room.Score, ["gameType"] = room.GameType,
                        ["createAt"] = room.CreateAt, ["pkLevel"] = owner.PkLevel, ["pkStar"] = owner.PkStar, ["pkStarSum"] = owner.PkStarSum,
                    },
                    ["coin"] = p.Coin,
                };
            });
            On(20022, (p, r) => new JsonObject
            {
                ["revengeCoin"] = REVENGE_COIN,
                ["ptLogList"] = new JsonArray(Logs.Where(x => x.GpId == p.GpId).OrderByDescending(x => x.LogId).Select(LogRow).ToArray()),
            });
            On(20053, (p, r) =>
            {
                int add = Math.Max(0, 50 - p.Coin);
                p.Coin += add;
                return add > 0 ? new JsonObject { ["addCoin"] = add, ["coin"] = p.Coin } : new JsonObject();
            });
            On(20054, WeekAward);
        }

        // 20020: the challenger's score against the room's; the owner sees the result in 20019 and takes it with 20024.
        JsonObject Fight(Player p, JsonObject r)
        {
            Room room = Rooms.Find(x => x.PtId == Str(r, "ptId") && x.Challenger == p.GpId && x.IsPk == 0);
            if (room == null)
                return Fail(1002, "房间已不存在");
            int score = Int(r, "score"), win = score > room.Score ? 1 : 0, add = win * WIN_COIN;
            p.Coin += add;
            Settle(p, win == 1);
            (room.IsPk, room.IsWin) = (1, 1 - win);
            if (room.Revenge)
                Rooms.Remove(room);
            Logs.Add(new PkLog { LogId = nextId_++, GpId = p.GpId, BeGpId = room.Owner, GameType = room.GameType, Score = score, BeScore = room.Score, IsWin = win, GainCoin = add, Location = 0 });
            Logs.Add(new PkLog { LogId = nextId_++, GpId = room.Owner, BeGpId = p.GpId, GameType = room.GameType, Score = room.Score, BeScore = score, IsWin = 1 - win, Location = 1 });
            return new JsonObject
            {
                ["PkLevel"] = p.PkLevel, ["PkLevelName"] = p.PkLevelName, ["PkSatrNum"] = p.PkStar, ["PkStarSum"] = p.PkStarSum,
                ["coin"] = p.Coin, ["crownNum"] = p.CrownNum, ["contribution"] = p.Contribution,
                ["addCoin"] = add, ["gainStar"] = 1, ["isWin"] = win,
            };
        }

        static void Settle(Player p, bool win)
        {
            p.AddStar(win);
            p.PkFights++;
            if (win)
                (p.PkWins, p.CrownNum) = (p.PkWins + 1, p.CrownNum + 1);
        }

        // 20054: last week's PK wins give a one-time award by rank (type 0 asks, type 1 takes it).
        JsonObject WeekAward(Player p, JsonObject r)
        {
            long lastWeek = Now / 604800 - 1;
            var ranked = Players.Values.Where(x => WeekWins(x.GpId, 1) > 0).OrderByDescending(x => WeekWins(x.GpId, 1)).ToList();
            int rank = ranked.IndexOf(p) + 1, award = rank == 0 || p.WeekClaimed == lastWeek ? 0 : Math.Max(10, 60 - 10 * rank);
            if (Int(r, "type") == 0)
                return new JsonObject { ["flag"] = award > 0, ["awardCoin"] = award, ["rank"] = rank };
            p.Coin += award;
            p.WeekClaimed = lastWeek;
            return new JsonObject { ["awardCoin"] = award, ["coin"] = p.Coin };
        }

        int WeekWins(string gpId, int weeksAgo) =>
            Logs.Count(x => x.GpId == gpId && x.IsWin == 1 && x.FinishAt / 604800 == Now / 604800 - weeksAgo);

        JsonObject MyRooms(Player p, JsonObject reply)
        {
            reply["coinCreate"] = COIN_CREATE;
            reply["ptList"] = new JsonArray(Rooms.Where(x => x.Owner == p.GpId && !x.Revenge).Select(x => (JsonNode)new JsonObject
            {
                ["ptId"] = x.PtId, ["score"] = x.Score, ["gameType"] = x.GameType, ["createAt"] = x.CreateAt, ["isPk"] = x.IsPk,
                ["isWin"] = x.IsWin, ["isShow"] = x.IsShow, ["PKLevel"] = p.PkLevel, ["PKStar"] = p.PkStar,
                ["pkStarSum"] = p.PkStarSum, ["PKLevelName"] = p.PkLevelName,
            }).ToArray());
            return reply;
        }

        JsonNode PtUnit(Room x)
        {
            Player o = Players[x.Owner];
            return new JsonObject
            {
                ["ptId"] = x.PtId, ["gpId"] = o.GpId, ["score"] = x.Score, ["gameType"] = x.GameType, ["createAt"] = x.CreateAt,
                ["nickName"] = o.NickName, ["pkLevel"] = o.PkLevel, ["pkStar"] = o.PkStar, ["pkStarSum"] = o.PkStarSum,
                ["pkLevelName"] = o.PkLevelName, ["signature"] = o.Signature, ["headUrl"] = o.HeadUrl,
            };
        }

        JsonNode LogRow(PkLog x)
        {
            Player me = Players[x.GpId], o = Players[x.BeGpId];
            return new JsonObject
            {
                ["logId"] = x.LogId, ["gpId"] = me.GpId, ["score"] = x.Score, ["PKLevel"] = me.PkLevel, ["PKStarNum"] = me.PkStar,
                ["pkStarSum"] = me.PkStarSum, ["PKLevelName"] = me.PkLevelName, ["beGpId"] = o.GpId, ["beScore"] = x.BeScore,
                ["bePKLevel"] = o.PkLevel, ["bePKStarNum"] = o.PkStar, ["bePkStarSum"] = o.PkStarSum, ["bePKLevelName"] = o.PkLevelName,
                ["headUrl"] = o.HeadUrl, ["gameType"] = x.GameType, ["finishAt"] = x.FinishAt, ["isRevenge"] = x.IsRevenge,
                ["isWin"] = x.IsWin, ["gainCoin"] = x.GainCoin, ["gainAndLoseStar"] = 1, ["location"] = x.Location, ["nickName"] = o.NickName,
            };
        }
    }
}
