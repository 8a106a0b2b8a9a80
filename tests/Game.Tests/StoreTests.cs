// The store and its discount, buying coins (always unpaid here), the free coin draw, the new-player sale banner,
// CD keys and ads, played through GameMain.
using System;
using System.IO;
using System.Linq;
using MiniJson;
using Xunit;

public class StoreTests
{
    // the hub's sale banner asks the server for the player it knows: from the second start on
    static GameHarness StoreFromSaleBanner()
    {
        // The harness has already booted once, so this extra Boot is the second start that shows
        // the banner.
        var game = new GameHarness();
        game.Boot();
        game.Tap("noviceDiscountBtn");
        return game;
    }

    static int Coin(GameHarness game) { return PlayerInfo.GetInstance().Coin; }

    [Fact]
    public void SaleBannerCountsDownAndOpensTheDiscountedStore()
    {
        using var game = new GameHarness();
        Assert.Null(game.Find("noviceDiscountBtn")); // no sale yet: the banner and its button stay hidden
        game.Boot();
        // The seconds are left open because the clock runs between boot and the check.
        Assert.Matches("discountTime \"2d:23h:59m:[0-9]+s\"", game.Show());
        game.Tap("noviceDiscountBtn");
        string screen = game.Show();
        Assert.Contains("discountTitle \"今日八折\"", screen);
        Assert.Contains("countLb \"300金币\"", screen);
        Assert.Contains("priceLb \"￥22.4\"", screen);
        game.Tap("StorePanel(Clone)/btnClose");
        Assert.Null(game.Find("StorePanel(Clone)"));
        // The prices scale with the discount: 22.4 / 8 × 8.8 = 24.64.
        game.Server.Discount = 8.8; // a discount a float can't hold exactly: the price is still to the fen
        game.Tap("noviceDiscountBtn");
        Assert.Contains("priceLb \"￥24.64\"", game.Show());
        game.Tap("preItem(Clone)1/buyBtn");
        game.Wait(0.5f);
        // The order's cost is kept exactly to the fen.
        Assert.Equal(24.64, game.Server.Orders.Single().Cost);
    }

    [Fact]
    public void BuyingCoinsEndsUnpaidAndGrantsNothing()
    {
        using var game = StoreFromSaleBanner();
        int coin = Coin(game);
        // Buying item 0 fails here and creates a single unpaid order for 60 coins.
        game.Tap("preItem(Clone)0/buyBtn");
        game.Wait(0.5f);
        Assert.Contains("购买失败", game.Show());
        GameServer.Order order = game.Server.Orders.Single();
        Assert.Equal(60, order.ItemCount);
        // A success callback arriving after the failure must still neither mark the order paid nor
        // grant coins, locally or on the server.
        SDKCallbackContr.Instance().ProgressCallback("{\"command\":\"PayComplete\",\"sc\":\"Success\",\"root\":{\"sc\":0}}");
        game.Wait(0.5f);
        Assert.False(order.Paid);
        Assert.Equal(coin, Coin(game));
        Assert.Equal(coin, game.Server.Players[order.GpId].Coin);
    }

    [Fact]
    public void FreeDrawGivesCoinsThenCoolsDown()
    {
        using var game = StoreFromSaleBanner();
        int coin = Coin(game);
        // Calls the draw method by name and waits for the server reply.
        game.Send("StoreFreeView/item", "OnDrawBtn");
        game.Wait(1.5f);
        Assert.Equal(coin + GameServer.Server.DRAW_COIN, Coin(game));
        // The cool-down starts at 30 minutes, so 29 or 30 is allowed depending on how much time
        // has passed.
        Assert.Matches("timeLb \"(29|30)m:[0-9]+s\"", game.Show());
        Assert.Null(game.Find("StoreFreeView/item/drawBtn"));
    }

    [Fact]
    public void CDKeyGivesCoinsOrPropsOnceAndRefusesAnEmptyKey()
    {
        using var game = new GameHarness();
        int coin = Coin(game);
        game.Tap("settingsBtn");
        game.Send("GameSettingPanel(Clone)", "OnKeyChg");
        // Two keys are redeemed in turn. Together they add 100 coins and leave a bag item with
        // count 3.
        foreach (string key in new[] { "IDIOM2016", "DAOJU" })
        {
            game.Type("cdkeyInput", key);
            game.Tap("CDKeyPanel(Clone)/sureBtn");
            game.Wait(0.5f);
        }
        Assert.Equal(coin + 100, Coin(game));
        Assert.Equal("" + (coin + 100), game.Label("CoinBtnWidget(Clone)/num"));
        JsonValue bag = game.Saved("bagLog_" + game.Saved("userdata").Get("gpId").GetString()).Get("root");
        Assert.Equal(3, bag.Get(0).Get("num").GetInt());
        // The last key is still in the input box, so redeeming again reports it as used.
        game.Tap("CDKeyPanel(Clone)/sureBtn");
        game.Wait(0.5f);
        Assert.Contains("兑换码已使用", game.Show());
        // An empty key is refused at once without waiting for the server.
        game.Type("cdkeyInput", "");
        game.Tap("CDKeyPanel(Clone)/sureBtn");
        Assert.Contains("兑换码无效", game.Show());
    }

    // GAME_PLATFORM=Android: the SDK code takes its Android path and the Java calls are printed
    internal static void OnAndroid(Action<StringWriter> test)
    {
        // The finally block clears the variable again, so later tests do not take the Android
        // path.
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
        try { GameHarness.Output(test); }
        finally { Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }
    }

    [Fact]
    public void AndroidCoverAdShowsEveryEighthCallAndNeverAfterBuyingCoins()
    {
        OnAndroid(output =>
        {
            using var game = new GameHarness();
            // 16 calls print PlayCoverAD twice, once every eighth call. Split gives one more piece
            // than there are matches.
            for (int i = 0; i < 16; i++) AdSDK.Instance().ShowCoverAD(1, null, null);
            Assert.Equal(2, output.ToString().Split("PlayCoverAD").Length - 1);
            game.Me.HasBuyCoin = true;
            game.Boot();
            // Clears the output so only calls after the coin purchase are counted.
            output.GetStringBuilder().Clear();
            for (int i = 0; i < 8; i++) AdSDK.Instance().ShowCoverAD(1, null, null);
            Assert.DoesNotContain("PlayCoverAD", output.ToString());
        });
    }

    [Fact]
    public void AndroidPaymentIsCancelledByTheStandIn()
    {
        OnAndroid(output =>
        {
            using var game = StoreFromSaleBanner();
            game.Tap("preItem(Clone)0/buyBtn");
            game.Wait(0.5f);
            // The Android purchase goes through StartBuyItem, and the cancel still leaves the
            // order unpaid.
            Assert.Contains("StartBuyItem", output.ToString());
            Assert.Contains("购买失败", game.Show());
            Assert.False(game.Server.Orders.Single().Paid);
        });
    }
}
