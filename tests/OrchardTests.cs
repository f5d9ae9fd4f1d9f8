/*
 * Drives a TestGame end to end through clicks, waits and key presses, then checks both the player
 * data and a text dump of the screen. Each test builds its own game in a using block, so it is
 * disposed when the test ends. Most tests begin with PlantRed, which leaves a red tree growing,
 * 300g of water and 0 coins. The amounts asserted later are all chained from those balances. Tip
 * matches a tip object by its exact quoted text in the dump.
 */
using UnityEngine;
using Xunit;

public class OrchardTests
{
    /// <summary>
    /// The 4-second wait covers start-up, after which StartTests finds the loading panel gone. The
    /// final 1-second wait lets planting finish before callers look at the tree.
    /// </summary>
    private static void PlantRed(TestGame game)
    {
        game.Wait(4);
        game.Click("SeedShop");
        game.Click("ShopItem_1/AppleButton");
        game.Wait(1);
    }

    /// <summary>
    /// game.Water on its own does not wait. The 0.6-second pause lets the balances and texts settle
    /// before the caller's assertions run.
    /// </summary>
    private static void Water(TestGame game, int times)
    {
        game.Water(times);
        game.Wait(0.6f);
    }

    /// <summary>
    /// The dump writes each object as its name followed by its quoted text, so this passes only for
    /// a tip whose text equals tip exactly.
    /// </summary>
    private static void Tip(TestGame game, string tip) => Assert.Contains("UITip(Clone) \"" + tip + "\"", game.Screen());

    [Fact]
    public void SeedShopPlantsRedTreeForFiveHundredCoins()
    {
        using var game = new TestGame();
        PlantRed(game);
        Assert.Contains("Sprout", game.Screen());
        // Planting spends the whole 500-coin starting balance (StartTests shows x500.00), which
        // leaves x0.00.
        Assert.Equal("x0.00", game.Text("RedpocketCoinCount"));
        Assert.Equal("浇20g", game.Text("OneNeedCount"));
        Assert.Equal(0, TSingleton<GartaLioCallback>.Instance.getBeansAmount());
        Assert.Equal(1, game.Data.CurrentSeedID);
        // While a tree is growing, both shop items are refused with the same tip, and the seed id
        // stays 1.
        foreach (var item in new[] { "ShopItem_1", "ShopItem_2" })
        {
            game.Click("SeedShop");
            game.Click(item + "/AppleButton");
            Tip(game, "专一一些，让当前种植的小树长大结果吧！");
        }
        Assert.Equal(1, game.Data.CurrentSeedID);
    }

    [Fact]
    public void SeedShopRefusesWithoutCoinsAndPlantsGoldenTreeBySeedOrAd()
    {
        using var game = new TestGame();
        PlantRed(game);
        // ReceivingFruit(0) clears the planted seed, so the shop accepts a purchase again while
        // the coin balance stays at 0.
        game.Data.ReceivingFruit(0);
        game.Click("SeedShop");
        game.Click("ShopItem_1/AppleButton");
        Tip(game, "红包币不足哦！");
        Assert.Equal(0, game.Data.CurrentSeedID);

        // With no coins and no golden apple, the golden item offers an ad. Accepting it plants
        // seed 2 and spends the day's only golden-apple ad use, so GoldenAppleADCount drops from 1
        // to 0.
        game.Click("SeedShop");
        game.Click("ShopItem_2/AppleButton");
        Assert.Equal("观看广告免费种植1颗金种子！", game.Text("WelfarePanel(Clone)/Content"));
        game.Click("WelfarePanel(Clone)/Yes");
        game.Wait(1);
        Assert.Equal(2, game.Data.CurrentSeedID);
        Assert.Equal(0, game.Data.GetInteractionData.GoldenAppleADCount);
        Assert.Equal("浇30g", game.Text("OneNeedCount"));
        Assert.DoesNotContain("WelfarePanel", game.Screen());

        // Once the ad allowance is 0, the same item gives a tip instead of the ad panel, and
        // nothing is planted.
        game.Data.ReceivingFruit(0);
        game.Click("SeedShop");
        game.Click("ShopItem_2/AppleButton");
        Tip(game, "今日获取次数不足！");
        Assert.Equal(0, game.Data.CurrentSeedID);

        // Key L adds one golden apple. The two spaced Confirm clicks dismiss the reward panels
        // before the shop is opened.
        game.Keys(KeyCode.L);
        Assert.Equal(1, game.Data.GoldenApple.Count);
        game.Click("Confirm");
        game.Wait(0.3f);
        game.Click("Confirm");
        game.Wait(0.3f);
        game.Click("SeedShop");
        Assert.Equal("金苹果x1", game.Text("GoldTxt"));
        // With an apple in stock, the golden tree is planted directly and the apple is used up.
        game.Click("ShopItem_2/AppleButton");
        Assert.Equal(2, game.Data.CurrentSeedID);
        Assert.Equal(0, game.Data.GoldenApple.Count);
    }

    [Fact]
    public void WateringSpendsGramsAndGrowsTheTree()
    {
        using var game = new TestGame();
        PlantRed(game);
        // The watering animation starts at once, but the 20g cost is deducted only after about a
        // second: 300 before the 1.1-second wait and 280 after it.
        game.Click("Watering/BackGround");
        Assert.NotNull(game.Find("Tree/WateringAni"));
        Assert.Equal(300, game.Data.WaterCoin);
        game.Wait(1.1f);
        Assert.Equal(280, game.Data.WaterCoin);
        // Two more waterings give 280 - 2*20 = 240g and 3 waterings in all. That is 3 of the 12 a
        // harvest needs (25.00%) and leaves 10 - 3 = 7 before the box gift.
        Water(game, 2);
        var screen = game.Screen();
        Assert.Contains("Upgrowth", screen);
        Assert.Contains("ProgressText \"25.00%\"", screen);
        Assert.Contains("WaterCountTxt \"240.00g\"", screen);
        Assert.Contains("CountGiftTxt \"还差<color=#FF2E4A>7</color>次可以领取\"", screen);
        Assert.Equal(3, game.Data.WateringCount);
    }

    [Fact]
    public void WateringRefusesWithoutTreeOrWaterAndOffersAd()
    {
        using var game = new TestGame();
        // Without a planted tree, watering is refused with a tip only.
        game.Wait(4);
        game.Click("Watering/BackGround");
        Tip(game, "请先种植一棵喜欢的果树吧！");
        PlantRed(game);
        // With the water balance at 0, watering offers the 400-drop ad instead. Accepting it
        // credits exactly 400 and lowers WateringADCount from the daily 3 to 2.
        game.Data.AddWaterCoin(-300);
        game.Click("Watering/BackGround");
        Assert.Equal("观看广告免费获得400水滴！", game.Text("WelfarePanel(Clone)/Content"));
        game.Click("WelfarePanel(Clone)/Yes");
        game.Wait(1);
        Assert.Equal("水滴x400", game.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.Equal(400, game.Data.WaterCoin);
        Assert.Equal(2, game.Data.GetInteractionData.WateringADCount);
        game.Click("Confirm");

        // With the water emptied again and both remaining ad uses spent, watering only points to
        // the wheel and shows no ad panel.
        game.Data.AddWaterCoin(-400);
        game.Data.GetInteractionData.ReduceWateringADCount(2);
        game.Click("Watering/BackGround");
        Tip(game, "请于大转盘获取水滴！");
        Assert.DoesNotContain("WelfarePanel", game.Screen());
    }

    [Fact]
    public void WaterDropsFormAndArePickedUp()
    {
        using var game = new TestGame();
        PlantRed(game);
        // After 31 seconds at least one drop slot holds grams. FindIndex picks the first such slot
        // i, and that slot is drawn as Tree/Drop{i + 1}.
        game.Wait(31);
        int i = game.Data.GetWaterDropData.FindIndex(g => g > 0);
        int grams = game.Data.GetWaterDropData[i];
        string drop = "Tree/Drop" + (i + 1);
        Assert.Equal(grams + "g", game.Text(drop + "/Count"));
        // Collecting the drop adds its grams to the 300 start balance and resets its slot to 0.
        // For example, a 15g drop gives 315 and the text "315.00g"; the drop object is gone after
        // 1.6 seconds.
        game.Click(drop);
        game.Wait(1.6f);
        Assert.Null(EngineHost.Find(drop));
        Assert.Equal(300 + grams, game.Data.WaterCoin);
        Assert.Equal((300 + grams) + ".00g", game.Text("WaterCountTxt"));
        Assert.Equal(0, game.Data.GetWaterDropData[i]);
    }

    [Fact]
    public void RipeTreeIsHarvestedIntoFruit()
    {
        using var game = new TestGame();
        PlantRed(game);
        // Eleven waterings cost 220g (80 left) and are not enough for harvest. The twelfth ripens
        // the tree and leaves 60, and a further watering click is refused with a tip at no cost.
        Water(game, 11);
        Assert.Null(EngineHost.Find("HavestButton"));
        Water(game, 1);
        game.Click("Watering/BackGround");
        Tip(game, "可收获");
        Assert.Equal(60, game.Data.WaterCoin);

        // A harvest gives 8 to 12 fruit of seed 1. The fruit items vanish within 2 seconds, the
        // tree returns to Empty and the seed id goes back to 0.
        game.Click("HavestButton");
        int fruit = game.Data.GetFruitCount(1);
        Assert.InRange(fruit, 8, 12);
        Assert.Contains("FruitItem(Clone)", game.Screen());
        game.Wait(2);
        var screen = game.Screen();
        Assert.Contains("Empty", screen);
        Assert.DoesNotContain("FruitItem(Clone)", screen);
        Assert.Equal(0, game.Data.CurrentSeedID);
    }

    [Fact]
    public void ShieldIsUsedOnceAndShownOnTheTree()
    {
        using var game = new TestGame();
        // With no shields, Use only tips. Key O grants one shield, and using it sets
        // ShieldActiveState and shows Protected even on an empty tree.
        game.Wait(4);
        game.Click("Protect");
        game.Click("Use");
        Tip(game, "当前没有护盾！看广告或领取礼包可增加护盾数！");
        game.Click("ProtectPanel(Clone)/Window/Close");
        game.Wait(0.5f);
        game.Keys(KeyCode.O);
        game.Click("Protect");
        Assert.Equal("x1", game.Text("ShieldCount"));
        game.Click("Use");
        Assert.Equal("x0", game.Text("ShieldCount"));
        Assert.NotNull(game.Find("Empty/Protected"));
        Assert.True(game.Data.GetInteractionData.ShieldActiveState);
        // A second shield granted while one is active is refused, stays in stock and keeps
        // DefenseCount at 1.
        game.Keys(KeyCode.O);
        game.Click("Use");
        Tip(game, "您已经开启防护！无需重复开启！");
        Assert.Equal(1, game.Data.GetInteractionData.DefenseCount);
    }

    [Fact]
    public void DailyGiftOnceADay()
    {
        using var game = new TestGame();
        game.Wait(4);
        // The no-ad choice gives 200 water and then 1 shield on two successive reward panels, so
        // 300 + 200 = 500. The later Confirm clicks dismiss the rest.
        game.Click("DailyGift");
        game.Click("EveryDayGiftPanel(Clone)/Window/No");
        Assert.Equal("水滴x200", game.Text("GetGoodsPanel(Clone)/Text1"));
        game.Click("Confirm");
        game.Wait(0.3f);
        Assert.Equal("防护罩x1", game.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.Equal(500, game.Data.WaterCoin);
        Assert.Equal(1, game.Data.GetInteractionData.DefenseCount);
        game.Click("Confirm");
        game.Wait(0.3f);
        game.Click("Confirm");
        game.Wait(0.3f);
        // A second visit on the same day gives only a tip and does not open the gift panel.
        game.Click("DailyGift");
        Tip(game, "请明天再来领取！");
        Assert.DoesNotContain("EveryDayGiftPanel", game.Screen());
    }

    [Fact]
    public void DailyGiftDoubledAfterAd()
    {
        using var game = new TestGame();
        game.Wait(4);
        // The ad choice doubles both rewards, 400 water (300 + 400 = 700) and 2 shields, and
        // spends the day's single gift use.
        game.Click("DailyGift");
        game.Click("EveryDayGiftPanel(Clone)/Window/Yes");
        game.Wait(0.5f);
        Assert.Equal("水滴x400", game.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.Equal(700, game.Data.WaterCoin);
        Assert.Equal(2, game.Data.GetInteractionData.DefenseCount);
        Assert.Equal(0, game.Data.GetInteractionData.DailyGiftCount);
    }

    [Fact]
    public void MysteriousBoxOpensAfterTenWaterings()
    {
        using var game = new TestGame();
        PlantRed(game);
        // Nine waterings leave the box shut. The tenth makes CountGiftTxt show the gift as ready.
        Water(game, 9);
        game.Click("Box");
        Assert.DoesNotContain("MysteriousBoxPanel", game.Screen());
        Water(game, 1);
        Assert.Equal("可领取", game.Text("CountGiftTxt"));
        game.Click("Box");
        // The no-ad box reward is 100: 300 - 10*20 = 100, plus 100, gives 200. WateringCount then
        // restarts at 0 and the text shows 10 to go.
        game.Click("MysteriousBoxPanel(Clone)/Window/No");
        game.Wait(0.6f);
        Assert.Equal("水滴x100", game.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.Equal(200, game.Data.WaterCoin);
        Assert.Equal("还差<color=#FF2E4A>10</color>次可以领取", game.Text("CountGiftTxt"));
        Assert.Equal(0, game.Data.WateringCount);
    }

    [Fact]
    public void MysteriousBoxDoubledAfterAd()
    {
        using var game = new TestGame();
        PlantRed(game);
        // The ad doubles the box reward to 200 on top of 300 - 11*20 = 80, giving 280.
        // WateringCount still resets to 0, so the eleventh watering is not carried over to the
        // next box.
        Water(game, 11);
        game.Click("Box");
        game.Click("MysteriousBoxPanel(Clone)/Window/Yes");
        game.Wait(0.6f);
        Assert.Equal("水滴x200", game.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.Equal(280, game.Data.WaterCoin);
        Assert.Equal(0, game.Data.WateringCount);
    }
}
