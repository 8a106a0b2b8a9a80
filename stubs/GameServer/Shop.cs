// Stand-in server: store offers (a daily discount), CD keys (DAOJU gives two add-time props), free coin draws and
// purchase orders (an order is never paid here: payment belongs to the phone SDK, so no coins are granted for it).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Order
    {
        public string OrderId, GpId;
        public int ItemId, ItemCount;
        public double Cost;
        public bool Paid;
    }

    public partial class Server
    {
        public const int DRAW_COIN = 10, DRAW_SECONDS = 1800, NOVICE_SECONDS = 3 * 86400;
        static readonly Dictionary<string, int> CdKeys = new() { ["IDIOM2016"] = 100, ["CHENGYU"] = 50, ["DAOJU"] = 0 };
        public readonly List<Order> Orders = new();
        public double Discount = 8.0; // today's store discount (10 = none)

        void ShopHandlers()
        {
            On(20025, (p, r) => new JsonObject { ["title"] = "今日八折", ["remainTimes"] = 86400 - Now % 86400, ["discount"] = Discount });
            On(20027, (p, r) =>
            {
                string code = Str(r, "exchangeCode").ToUpperInvariant();
                if (!CdKeys.TryGetValue(code, out int coin))
                    return Fail(1009, "兑换码无效");
                if (!p.UsedCodes.Add(code))
                    return Fail(1008, "兑换码已使用");
                if (coin == 0)
                    return new JsonObject { ["bag"] = new JsonArray(new JsonObject { ["id"] = 1, ["ope"] = "Add", ["num"] = 2 }) };
                p.Coin += coin;
                return new JsonObject { ["addCoin"] = coin, ["coin"] = p.Coin };
            });
            On(20028, (p, r) =>
            {
                var order = new Order { OrderId = "od" + nextId_++, GpId = p.GpId, ItemId = Int(r, "itemId"), ItemCount = Int(r, "itemCount"), Cost = (double?)r["cost"] ?? 0 };
                Orders.Add(order);
                return new JsonObject { ["orderId"] = order.OrderId };
            });
            On(20029, OrderState);
            On(20052, OrderState);
            On(20032, (p, r) =>
            {
                long wait = p.LastDraw + DRAW_SECONDS - Now;
                if (wait > 0)
                    return new JsonObject { ["remainTimes"] = wait, ["addCoin"] = 0 };
                p.LastDraw = Now;
                p.Coin += DRAW_COIN;
                return new JsonObject { ["remainTimes"] = DRAW_SECONDS, ["addCoin"] = DRAW_COIN, ["coin"] = p.Coin };
            });
            On(20038, (p, r) =>
            {
                if (p == null) // asked before the first sync gave the player an id: no sale yet
                    return new JsonObject { ["flag"] = false, ["remainTime"] = 0 };
                long remain = p.CreatedAt + NOVICE_SECONDS - Now;
                return new JsonObject { ["flag"] = remain > 0, ["remainTime"] = remain > 0 ? remain : 0 };
            });
        }

        // 20029/20052: only a paid order would grant its coins; nothing here pays one.
        JsonObject OrderState(Player p, JsonObject r)
        {
            Order order = Orders.Find(x => x.OrderId == Str(r, "orderId") && x.GpId == p.GpId);
            if (order == null)
                return Fail(1010, "订单不存在");
            if (!order.Paid)
                return Fail(1011, "订单未支付");
            p.Coin += order.ItemCount;
            p.HasBuyCoin = true;
            return new JsonObject { ["coin"] = p.Coin };
        }

        // A few computer players so a lone player has PK rooms to challenge and match opponents.
        void SeedBots()
        {
            string[] names = { "书生", "墨客", "诗人" }, types = { "FlyBird", "Mole", "Ballute" };
            for (int i = 0; i < names.Length; i++)
            {
                Player bot = GetPlayer("bot" + (i + 1));
                (bot.NickName, bot.Signature, bot.MatchScore, bot.Registered) = (names[i], "以文会友", 300 - 100 * i, true);
                Ladder.Add(bot.GpId);
                Rooms.Add(new Room { PtId = "pt" + nextId_++, Owner = bot.GpId, GameType = types[i], Score = 30 + 20 * i, IsShow = 1 });
            }
        }
    }
}
