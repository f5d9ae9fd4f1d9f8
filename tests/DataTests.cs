using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    private static DataManager Dm => SingletonBase<DataManager>.Instance;

    // water, shields, steals, spins, golden seeds: the counters item ids 1..5 feed
    private static int[] Counts(PlayerData d)
    {
        var i = d.GetInteractionData;
        return new[] { d.WaterCoin, i.DefenseCount, i.StealCount, i.TurntableCount, d.GoldenApply.Count };
    }

    private static int[] Allowances(PlayerData d)
    {
        var i = d.GetInteractionData;
        return new[] { i.DailyGiftCount, i.WateringADCount, i.GoldenAppleADCount, i.StealCount, i.TurntableCount };
    }

    private static void Harvest() => SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().HavestFunc();

    [Fact]
    public void TreeStepsThroughEveryStageRefusesWaterAndIsHarvested()
    {
        using var game = new TestGame();
        var data = game.Data;
        var states = new List<TreeState>();
        SingletonBase<EventCenter>.Instance.AddListener<TreeState>("Event_TreeSwitchState", states.Add);
        var results = new List<bool>();
        data.Watering(results.Add);
        Assert.Equal(new[] { false }, results);

        data.Plant(2);
        Assert.Equal(new[] { TreeState.PlantSprout }, states);
        float progress = data.CalculateProgress();
        for (int i = 0; i < 10; i++)
        {
            data.Watering(results.Add);
            Assert.True(data.CalculateProgress() > progress);
            progress = data.CalculateProgress();
        }
        Assert.Equal(0, data.WaterCoin);
        Assert.Equal(TreeState.PlantLeafGrowth, data.CurrentTreeState);
        data.Watering(results.Add);
        Assert.Equal(TreeState.PlantLeafGrowth, data.CurrentTreeState);
        Assert.Equal(progress, data.CalculateProgress());

        Dm.GetGift(6);
        for (int i = 0; i < 5; i++)
        {
            data.Watering(results.Add);
        }
        Assert.Equal(TreeState.PlantHavest, data.CurrentTreeState);
        Assert.Equal(100, data.CalculateProgress());
        Assert.Equal(250, data.WaterCoin);
        data.Watering(results.Add);
        Assert.Equal(250, data.WaterCoin);
        Assert.Equal(new[] { false }.Concat(Enumerable.Repeat(true, 10)).Append(false)
            .Concat(Enumerable.Repeat(true, 5)).Append(false), results);
        Assert.Equal(15, data.WateringCount);

        Harvest();
        Assert.InRange(data.GetFruitCount(2), 3, 5);
        Assert.Equal(data.GetFruitCount(2), data.m_AllGoldenApple);
        Assert.Equal(0, data.CurrentSeedID);
        Assert.False(data.CanWatering());
        Assert.Equal(new[] { TreeState.PlantSprout, TreeState.PlantUpgrowth, TreeState.PlantBranchGrowth,
            TreeState.PlantLeafGrowth, TreeState.PlantFruit, TreeState.PlantHavest, TreeState.PlantEmpty }, states);
    }

    [Fact]
    public void SellingLowersStockRaisesCoinsAndSetsFirstSellOnce()
    {
        using var game = new TestGame();
        var data = game.Data;
        var sdk = TSingleton<GartaLioCallback>.Instance;
        data.Plant(1);
        while (data.CanWatering())
        {
            data.Watering(null);
        }
        Harvest();
        int stock = data.GetFruitCount(1), coins = data.RedPacketCoin;
        Assert.InRange(stock, 8, 12);
        Assert.Equal(0, data.GetInteractionData.FirstSellFruit);

        data.SellFruit(1, 3);
        Assert.Equal(stock - 3, data.GetFruitCount(1));
        Assert.Equal(coins + 300, data.RedPacketCoin);
        Assert.Equal(1, data.GetInteractionData.FirstSellFruit);
        EngineHost.Tick();
        Assert.Equal(300, sdk.fruitsSell.jsonData.amount);
        Assert.Equal(data.RedPacketCoin, sdk.getBeansAmount());

        // FruitShopPanel marks the first sale as guided
        data.GetInteractionData.FirstSellFruit = 2;
        data.SellFruit(1, data.GetFruitCount(1));
        data.SellFruit(1, 1);
        EngineHost.Tick();
        Assert.Equal(0, data.GetFruitCount(1));
        Assert.Equal(coins + stock * 100, data.RedPacketCoin);
        Assert.Equal(data.RedPacketCoin, sdk.getBeansAmount());
        Assert.Equal(2, data.GetInteractionData.FirstSellFruit);
    }

    [Fact]
    public void GiftsAndTheWheelGiveTheirItems()
    {
        using var game = new TestGame();
        var data = game.Data;
        var before = Counts(data);
        Dm.GetGift(1);
        Assert.Equal(new[] { before[0] + 200, before[1] + 1, before[2] + 2, before[3], before[4] }, Counts(data));
        Assert.Contains("\"水滴x200\"", game.Screen());
        Dm.GetGift(5);
        Assert.Equal(before[3] + 2, data.GetInteractionData.TurntableCount);

        var wheel = SingletonBase<TurnTableDataManager>.Instance;
        var configs = Dm.GetConfig<LuckDrawConfig>().Values.ToList();
        Assert.Equal(6, configs.Count);
        double total = configs.Sum(c => c.Weight);
        var hits = new Dictionary<int, int>();
        UnityEngine.Random.InitState(11);
        const int n = 20000;
        for (int i = 0; i < n; i++)
        {
            wheel.Play();
            hits[wheel.GetPlayID()] = hits.GetValueOrDefault(wheel.GetPlayID()) + 1;
        }
        Assert.All(hits.Keys, id => Assert.InRange(id, 1, 6));
        foreach (var c in configs)
        {
            int got = hits.GetValueOrDefault(c.Id);
            Assert.InRange(got / (double)n, c.Weight / total - 0.015, c.Weight / total + 0.015);
            Assert.True(c.Weight > 0 || got == 0);
        }

        Assert.True(wheel.CanPlay());
        wheel.Play();
        var prize = wheel.GetPlayConfig();
        var expected = Counts(data);
        expected[prize.ItemId - 1] += prize.Number;
        wheel.GiveAward();
        Assert.Equal(expected, Counts(data));
        wheel.GiveAward();
        Assert.Equal(expected, Counts(data));
        data.GetInteractionData.ReduceTurntableCount(99);
        Assert.False(wheel.CanPlay());
    }

    [Fact]
    public void NewDayRefreshesAllowancesAndNeighboursSameDayDoesNot()
    {
        using var game = new TestGame();
        var full = new[] { 1, 3, 1, 5, 3 };
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        Assert.Equal(today, game.Data.LastRefreshDay);
        Assert.Equal(full, Allowances(game.Data));
        void Use()
        {
            var i = game.Data.GetInteractionData;
            i.ReduceDailyGiftCount(1);
            i.ReduceWateringADCount(1);
            i.ReduceGoldenAppleADCount(1);
            i.ReduceStealCount();
            i.ReduceTurntableCount(1);
            // as StealAIPanel takes a neighbour's drop
            var drops = Dm.AIDataList[0].GetWaterDropData;
            drops[0] = (int)(0.7f * drops[0]);
        }
        void AssertFresh()
        {
            Assert.Equal(full, Allowances(game.Data));
            Assert.Equal(today, game.Data.LastRefreshDay);
            Assert.Equal(5, Dm.AIDataList.Count);
            Assert.All(Dm.AIDataList, ai => Assert.Same(ai, Dm.AIDataDic[ai.Id]));
            Assert.DoesNotContain(Dm.AIDataList, ai => Enumerable.Range(0, 4).Any(ai.IsWaterBeSteal));
        }
        Use();
        var used = Allowances(game.Data);
        game.Restart();
        game.Wait(11);
        Assert.Equal(used, Allowances(game.Data));
        Assert.True(Dm.AIDataList[0].IsWaterBeSteal(0));
        Assert.Same(Dm.AIDataList[0], Dm.AIDataDic[Dm.AIDataList[0].Id]);

        // the last refresh was on an earlier day: at the next start
        game.Data.LastRefreshDay = "2000-01-01";
        game.Restart();
        AssertFresh();

        // and while the game runs
        Use();
        game.Data.LastRefreshDay = "2000-01-01";
        game.Wait(11);
        AssertFresh();
        Assert.Contains(today, File.ReadAllText(Path.Combine(game.DataPath, "PlayerData.json")));
    }

    [Fact]
    public void NeighbourTheftIsBlockedByAShieldOnceElseBecomesNews()
    {
        using var game = new TestGame();
        var data = game.Data;
        data.Plant(1);
        bool opened = false;
        data.OpenDefense(ok => opened = ok);
        Assert.False(opened);
        Dm.GetGift(1);
        data.OpenDefense(ok => opened = ok);
        Assert.True(opened);
        Assert.Equal(0, data.GetInteractionData.DefenseCount);

        game.Wait(59);
        var drops = data.GetWaterDropData.ToArray();
        Assert.Equal(1, drops.Count(d => d > 0));
        game.Wait(1.5f);
        Assert.Contains("防护罩挡住了", game.Screen());
        Assert.False(data.GetInteractionData.ShieldActiveState);
        Assert.Empty(data.GetTreeDynamicData);
        Assert.All(Enumerable.Range(0, 4).Where(i => drops[i] > 0), i => Assert.Equal(drops[i], data.GetWaterDropData[i]));

        game.Wait(58.5f);
        int sum = data.GetWaterDropData.Sum();
        game.Wait(1.5f);
        var news = Assert.Single(data.GetTreeDynamicData).Value;
        Assert.Equal(Dm.AIDataDic[news.TargetID].PlayerName, news.TargetName);
        Assert.Contains(news.TargetName + "偷走了你" + news.TargetStealSize + "g水滴！", game.Screen());
        Assert.InRange(news.TargetStealSize, 1, 9);
        // a new drop of 10..30 g formed meanwhile; the theft took the rest
        Assert.InRange(data.GetWaterDropData.Sum() + news.TargetStealSize - sum, 10, 30);
        Assert.Contains(data.GetWaterDropData, a => a > 0 && (int)(0.7f * (a + news.TargetStealSize)) == a);
    }

    [Fact]
    public void SavedPlayerIsRestoredByTheNextStart()
    {
        using var game = new TestGame();
        var data = game.Data;
        data.Plant(1);
        while (data.CanWatering())
        {
            data.Watering(null);
        }
        Harvest();
        data.Plant(1);
        for (int i = 0; i < 3; i++)
        {
            data.Watering(null);
        }
        Dm.GetGift(1);
        data.OpenDefense(null);
        Dm.AIDataList[1].GetWaterDropData[2] = 1;
        Dm.SaveData();
        string json = JsonUtility.ToJson(data);
        Assert.Equal(json, File.ReadAllText(Path.Combine(game.DataPath, "PlayerData.json")));

        game.Restart();
        Assert.NotSame(data, game.Data);
        Assert.Equal(json, JsonUtility.ToJson(game.Data));
        Assert.Equal(TreeState.PlantUpgrowth, game.Data.CurrentTreeState);
        Assert.InRange(game.Data.GetFruitCount(1), 8, 12);
        Assert.True(game.Data.GetInteractionData.ShieldActiveState);
        var ai = Dm.AIDataList[1];
        Assert.Same(ai, Dm.AIDataDic[ai.Id]);
        Assert.True(ai.IsWaterBeSteal(2));
        Assert.Equal(Dm.GetConfig<AIUserConfig>(ai.Id).Name, ai.PlayerName);
    }
}
