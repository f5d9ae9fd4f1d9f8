/*
 * Drives whole games through TestGame to check the cash side: selling fruit for red-packet beans,
 * withdrawing from the WithDraw panel, WeChat binding, withdraw records and the withdraw red dot.
 * Each test builds a game with a chosen starting balance, clicks UI paths, then compares on-screen
 * text with XSBusiSdk state. Messages the SDK would send on its own are injected through the
 * callback object. XSBusiSdk replies are sent through XSReply and arrive on later frames, so a
 * click that triggers one is followed by a wait before the screen is read.
 */
using System;
using System.Text.RegularExpressions;
using com.xstone.android.xsbusi;
using UnityEngine;
using Xunit;

public class CashTests
{
    // Set-up only: the SDK account starts with this many beans, then the main screen is shown.
    private static TestGame Game(int beans = 500)
    {
        // The variable is set only while TestGame is built and is cleared right after, so the
        // chosen balance applies to this account and does not carry into games built later.
        Environment.SetEnvironmentVariable("XSBUSI_START_BEANS", beans.ToString());
        var game = new TestGame();
        Environment.SetEnvironmentVariable("XSBUSI_START_BEANS", null);
        game.Wait(3);
        return game;
    }

    private static void HarvestRedApples(TestGame game)
    {
        // Twelve waterings and a harvest give the red apples the sale tests need; the tests read
        // the count back from game data instead of assuming it.
        game.Keys(KeyCode.P);
        game.Water(12);
        game.Click("HavestButton");
        game.Wait(2);
    }

    private static string Tip(TestGame game, string spec)
    {
        game.Click(spec);
        // withdraw sends its beans_add_sync one frame before its result, so this short wait lets
        // the reply tip appear before the screen is captured.
        game.Wait(0.2f);
        return game.Screen();
    }

    /// <summary>
    /// Hands a raw SDK message to the game's callback object, so a test can feed replies that
    /// XSBusiSdk itself would never produce.
    /// </summary>
    private static void Sdk(string message) => GameObject.Find("GartaLioCallback").SendMessage("callback", message);

    /// <summary>
    /// The red dot counts as shown only while an object exists at this path.
    /// </summary>
    private static bool Red(TestGame game) => EngineHost.Find("WithDraw/RedPoint") != null;

    [Fact]
    public void FruitShopSellsWholeStockForSdkCoins()
    {
        using var game = Game();
        HarvestRedApples(game);
        int apples = game.Data.GetFruitCount(1);
        game.Click("FruitShop");
        var screen = game.Screen();
        // The prices come from getFruitShopConfig: 100 for fruit id 1 and 300 for id 2.
        Assert.Contains($"NameLabel \"红苹果\"\n            Icon <RedApple>\n            Price \"100\"\n            HaveCount \"{apples}\"", screen);
        Assert.Contains("NameLabel \"金苹果\"\n            Icon <GoldenApple>\n            Price \"300\"\n            HaveCount \"0\"", screen);

        game.Click("FruitShopItem(Clone)/Button");
        Assert.Contains("RedEnvelopes(Clone)", game.Screen());
        game.Wait(2);
        Assert.Equal(0, game.Data.GetFruitCount(1));
        // One press sells the whole stock at 100 beans each; with 7 apples that is 500 + 700 =
        // 1200, shown as "x1200.00", and the SDK balance must match.
        Assert.Equal("x" + (500 + 100 * apples) + ".00", game.Text("RedpocketCoinCount"));
        Assert.Equal(500 + 100 * apples, XSBusiSdk.getBeansAmount());
        Assert.Contains("HaveCount \"0\"", game.Screen());
        // The second item has a stock of 0, so pressing it gives the empty-stock tip instead of a
        // sale.
        Assert.Contains("没有果实啦~快去种植吧！", Tip(game, "FruitShopItem(Clone)#2/Button"));

        // A balance sync the SDK sends on its own, before any withdraw, sets the coins.
        Sdk("{\"action\":\"beans_add_sync\",\"jsonData\":{\"addAmount\":300,\"userAmount\":9000}}");
        EngineHost.Tick();
        // The coins take userAmount as the new total; addAmount is not added on top, which would
        // have given a different figure.
        Assert.Equal(9000, game.Data.RedPacketCoin);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CashOutTakesNewcomerTierThroughSdk()
    {
        using var game = Game(20000);
        game.Click("WithDraw");
        // The panel shows 10000 beans per yuan: 20000 gives 2.00, and after the 0.3 yuan newcomer
        // tier takes 3000 beans, 17000 gives 1.70.
        Assert.Equal("约：2.00元", game.Text("ConvertCoin"));
        Assert.Equal("0", game.Text("CardStock"));
        game.Click("BindWeChat");
        var screen = Tip(game, "NewCome/WithDraw");
        Assert.Contains("\"提现0.3元申请成功，请耐心等待审核\"", screen);
        Assert.Equal("17000", game.Text("Window/RedPacketCoin"));
        Assert.Equal("约：1.70元", game.Text("ConvertCoin"));
        Assert.StartsWith("x17000", game.Text("RedpocketCoinCount"));
        // After the first newcomer withdrawal, Tier1 carries a mask and Tier2 becomes selected and
        // unlocked.
        game.Find("NewCome/Tier1/Mask");
        Assert.Contains("Tier2 [on]\n            Count", screen);
        Assert.Null(EngineHost.Find("NewCome/Tier2/Lock"));
    }

    [Fact]
    public void CashOutRefusalsAndTabs()
    {
        using var game = Game(20000);
        game.Click("WithDraw");
        // XSBusiSdk.withdraw checks binding before anything else, so this refusal comes first even
        // though the balance is enough.
        Assert.Contains("\"请先绑定微信\"", Tip(game, "NewCome/WithDraw"));
        game.Click("BindWeChat");
        // Tier3 stays locked with a tip until the 0.3 yuan tier has been taken.
        Assert.Contains("\"请先提现0.3元！\"", Tip(game, "Tier3/Lock"));
        Tip(game, "NewCome/WithDraw");
        Tip(game, "NewCome/WithDraw");
        // Two presses succeed; the third returns code 5, which withdraw reaches only after the
        // bind, tier, attempt and balance checks pass, and the shortfall is fjBeans minus vouchers
        // held, here 2.
        Assert.Contains("\"还需2福券，可通过观看视频获得！\"", Tip(game, "NewCome/WithDraw"));

        game.Click("PrimaryTab");
        Assert.Null(EngineHost.Find("Window/NewCome"));
        // After those withdrawals the remaining beans do not cover the primary tier, so withdraw
        // answers with code 4.
        Assert.Contains("\"余额不足，无法提现！\"", Tip(game, "Primary/WithDraw"));
        game.Click("NewComeTab");
        Assert.Null(EngineHost.Find("Window/Primary"));

        using var rich = Game(500000);
        rich.Click("WithDraw");
        rich.Click("BindWeChat");
        rich.Click("PrimaryTab");
        rich.Click("Primary/Tier2");
        // The 50 yuan tier costs 500000 beans at 10000 per yuan, which leaves the balance at
        // exactly 0.
        Assert.Contains("\"提现50元申请成功，请耐心等待审核\"", Tip(rich, "Primary/WithDraw"));
        Assert.Equal("0", rich.Text("Window/RedPacketCoin"));
    }

    [Fact]
    public void WeChatBindingIsRemembered()
    {
        using var game = Game();
        game.Click("WithDraw");
        Assert.Contains("BindWeChat [button] <绑定微信>", game.Screen());
        game.Click("BindWeChat");
        Assert.Contains("BindWeChat [button, locked] <已绑定>", game.Screen());
        // The binding is kept in the account, so it still shows after a restart.
        game.Restart();
        game.Wait(3);
        game.Click("WithDraw");
        Assert.Contains("BindWeChat [button, locked] <已绑定>", game.Screen());
    }

    [Fact]
    public void WithdrawRecordsListEachOnce()
    {
        using var game = Game(20000);
        game.Click("WithDraw");
        game.Click("BindWeChat");
        Tip(game, "NewCome/WithDraw");
        game.Click("History");
        game.Wait(1);
        var screen = game.Screen();
        Assert.Contains("Review \"审核中\"", screen);
        Assert.Contains("Coin \"0.3元\"\n            Time \"" + DateTime.Now.ToString("yyyy-MM-dd"), screen);
        game.Click("WithDrawRecordPanel(Clone)/Window/Close");
        game.Wait(1);
        game.Click("History");
        game.Wait(1);
        // Reopening the history must not append the same records again, so exactly one item is
        // listed.
        Assert.Single(Regex.Matches(game.Screen(), "WithDrawItem"));

        // A record in a state the panel has no label for still shows its amount and date.
        game.Click("WithDrawRecordPanel(Clone)/Window/Close");
        game.Wait(1);
        // The record has status 3, while only the reviewing status 6 gets a label; amount and date
        // must still be shown.
        Sdk("{\"action\":\"withdraw_record\",\"jsonData\":{\"code\":0,\"msg\":\"success\",\"data\":[{\"id\":9,\"date\":\"2026-12-01\",\"amount\":\"5元\",\"status\":3,\"info\":\"\"}]}}");
        game.Wait(1);
        screen = game.Screen();
        Assert.Contains("Coin \"5元\"\n            Time \"2026-12-01\"", screen);
        Assert.DoesNotContain("Review", screen);
    }

    [Fact]
    public void WithdrawRedDotFollowsSdk()
    {
        using var game = Game(2500);
        // With 2500 beans isWithdrawRedotShow is false at start; selling the apples lifts the
        // balance past the cheapest tier that still has attempts left.
        Assert.False(Red(game));
        HarvestRedApples(game);
        game.Click("FruitShop");
        game.Click("FruitShopItem(Clone)/Button");
        Assert.True(Red(game));
        game.Restart();
        // The dot is already back right after restart, before the start-up wait.
        Assert.True(Red(game));
        game.Wait(3);
        game.Click("WithDraw");
        // Opening the withdraw panel clears the dot even though the balance has not changed.
        Assert.False(Red(game));
    }
}
