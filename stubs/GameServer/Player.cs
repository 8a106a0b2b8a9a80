// Stand-in server store: one player's state, keyed by gpId in Server.Players.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Player
    {
        public static readonly string[] HeartTypes = { "Quiz", "Link", "FlyBird", "Mole", "Ballute" };
        public const int MAX_HEARTS = 5, HEART_SECONDS = 600;
        public string GpId, LoginId = "", LoginType = "", NickName = "", Signature = "", HeadUrl = "";
        public int Gender, Coin = 50, Exp, Level, Chapter = 1, Story = -1;
        public int PkLevel = 19, PkStar, PkStarSum = 5, CrownNum, Contribution, PkWins, PkFights;
        public JsonObject Highest = new();
        public JsonNode LevelData = new JsonObject();
        public JsonNode TaskLog, StoryLog;
        public long TaskTime, StoryTime, CreatedAt = Server.Now, LastDraw, WeekClaimed;
        public readonly Dictionary<string, (int count, long since)> Hearts = new();
        public readonly HashSet<string> UsedCodes = new();
        public bool Registered, HasBuyCoin;
        public int MatchScore, AwardState;
        public int SignInDay, SignInNum;
        public static int Today => (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay); // a count of days, so a sign-in run goes on over the new year
        public JsonObject Contact = new() { ["name"] = "", ["phone"] = "", ["qq"] = "", ["city"] = "", ["address"] = "" };
        public readonly List<string> MatchLogs = new();

        public Player(string gpId) { GpId = gpId; }

        public string PkLevelName => PkLevel >= 16 ? "平民" : PkLevel >= 11 ? "秀才" : PkLevel >= 6 ? "举人" : PkLevel >= 2 ? "进士" : "状元";

        public bool Pay(int cost)
        {
            if (Coin < cost)
                return false;
            Coin -= cost;
            return true;
        }

        public void AddStar(bool win)
        {
            if (win && ++PkStar >= PkStarSum && PkLevel > 1)
            {
                PkLevel--;
                PkStar = 0;
            }
            else if (!win && PkStar > 0)
                PkStar--;
        }

        // Passed levels reported in "checkPoints" move the stored progress forward; a first pass earns the coins of
        // its grade, as the client's result panel adds them (GameConfigTranscript: A 30, Quiz A 20, B 20, C 10).
        public void Progress(JsonArray checkPoints)
        {
            foreach (JsonNode cp in checkPoints ?? new JsonArray())
            {
                int chapter = (int?)cp?["chapter"] ?? 0, story = (int?)cp?["story"] ?? 0;
                if (chapter < Chapter || chapter == Chapter && story <= Story)
                    continue;
                (Chapter, Story) = (chapter, story);
                string grade = (string)cp["evaluate"];
                Coin += grade == "A" ? ((string)cp["type"] == "Quiz" ? 20 : 30) : grade == "B" ? 20 : grade == "C" ? 10 : 0;
            }
        }

        // The best dekaron score of a game type: a new score keeps the higher one.
        public int Best(string type) => (int?)Highest[type] ?? 0;
        public void KeepBest(string type, int score) => Highest[type] = Math.Max(score, Best(type));

        // A level record the client sends replaces the stored one unless it is empty.
        public void KeepLevelData(JsonNode data)
        {
            if (data != null && data.ToJsonString().Length > 2)
                LevelData = data.DeepClone();
        }

        // Red hearts of a dekaron game type (or match vigor): +1 every `seconds` up to MAX_HEARTS.
        public (int count, long remainMs) Heart(string type, int seconds = HEART_SECONDS)
        {
            if (!Hearts.TryGetValue(type, out var h))
                h = (MAX_HEARTS, Server.Now);
            int gained = (int)((Server.Now - h.since) / seconds);
            if (h.count + gained >= MAX_HEARTS)
                h = (MAX_HEARTS, Server.Now);
            else
                h = (h.count + gained, h.since + gained * seconds);
            Hearts[type] = h;
            return (h.count, h.count >= MAX_HEARTS ? 0 : (h.since + seconds - Server.Now) * 1000);
        }

        public bool UseHeart(string type, int seconds = HEART_SECONDS)
        {
            var (count, _) = Heart(type, seconds);
            if (count == 0)
                return false;
            Hearts[type] = (count - 1, count == MAX_HEARTS ? Server.Now : Hearts[type].since);
            return true;
        }

        // Daily sign-in state as the client keeps it (PlayerInfo.SignInJsonObject).
        public JsonObject SignIn() => new() { ["dayNum"] = SignInDay, ["isTodaySignIn"] = SignInDay == Today, ["signInNum"] = SignInNum };

        public JsonObject Profile() => new()
        {
            ["userId"] = LoginId, ["gpId"] = GpId, ["loginId"] = LoginId, ["loginType"] = LoginType,
            ["nickName"] = NickName, ["signature"] = Signature, ["headUrl"] = HeadUrl, ["gender"] = Gender == 1,
            ["coin"] = Coin, ["exp"] = Exp, ["level"] = Level, ["chapter"] = Chapter, ["story"] = Story,
            ["pkLevel"] = PkLevel, ["pkLevelName"] = PkLevelName, ["pkStarNum"] = PkStar, ["pkStarSum"] = PkStarSum,
            ["crownNum"] = CrownNum, ["contribution"] = Contribution, ["highest"] = Highest.DeepClone(),
            ["levelData"] = LevelData.DeepClone(), ["isHasBuyCoin"] = HasBuyCoin,
            ["signInJsonObject"] = SignIn(),
        };
    }
}
