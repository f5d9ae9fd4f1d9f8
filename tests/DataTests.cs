/*
 * Walks one tree through DataManager from empty ground to harvest, checking watering refusals,
 * growth progress, water-coin use, stage events and the harvest result. Stage changes are gathered
 * from the Event_TreeSwitchState event and each watering's success flag from its callback, so both
 * full sequences can be compared at the end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    private static DataManager Dm => SingletonBase<DataManager>.Instance;

    private static void Harvest() => SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().HavestFunc();

    [Fact]
    public void TreeStepsThroughEveryStageRefusesWaterAndIsHarvested()
    {
        using var game = new TestGame();
        var data = game.Data;
        var states = new List<TreeState>();
        SingletonBase<EventCenter>.Instance.AddListener<TreeState>("Event_TreeSwitchState", states.Add);
        var results = new List<bool>();
        // Nothing is planted yet, so the first watering is refused.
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
        // Ten waterings use up all the starting water coins and bring the tree to leaf growth.
        Assert.Equal(0, data.WaterCoin);
        Assert.Equal(TreeState.PlantLeafGrowth, data.CurrentTreeState);
        // With 0 coins the next watering is refused and progress does not move.
        data.Watering(results.Add);
        Assert.Equal(TreeState.PlantLeafGrowth, data.CurrentTreeState);
        Assert.Equal(progress, data.CalculateProgress());

        // GetGift(6) gives enough coins for five more waterings; they reach harvest at 100
        // progress with 250 coins left.
        Dm.GetGift(6);
        for (int i = 0; i < 5; i++)
        {
            data.Watering(results.Add);
        }
        Assert.Equal(TreeState.PlantHavest, data.CurrentTreeState);
        Assert.Equal(100, data.CalculateProgress());
        Assert.Equal(250, data.WaterCoin);
        // A ripe tree refuses water and keeps the coins untouched.
        data.Watering(results.Add);
        Assert.Equal(250, data.WaterCoin);
        Assert.Equal(new[] { false }.Concat(Enumerable.Repeat(true, 10)).Append(false)
            .Concat(Enumerable.Repeat(true, 5)).Append(false), results);
        // Only the 15 accepted waterings are counted; the 3 refusals are not.
        Assert.Equal(15, data.WateringCount);

        Harvest();
        // Seed 2 yields between 3 and 5 golden apples; the golden total equals the count because
        // this is the first harvest.
        Assert.InRange(data.GetFruitCount(2), 3, 5);
        Assert.Equal(data.GetFruitCount(2), data.m_AllGoldenApple);
        Assert.Equal(0, data.CurrentSeedID);
        Assert.False(data.CanWatering());
        Assert.Equal(new[] { TreeState.PlantSprout, TreeState.PlantUpgrowth, TreeState.PlantBranchGrowth,
            TreeState.PlantLeafGrowth, TreeState.PlantFruit, TreeState.PlantHavest, TreeState.PlantEmpty }, states);
    }
}
