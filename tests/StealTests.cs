/*
 * Tests stealing water from neighbours, who are the AI players held in DataManager.AIDataList, and
 * neighbours stealing from the player. OpenSteal sets every neighbour's shield, opens the steal
 * panel and returns the neighbour shown there. A steal leaves (int)((1 - Rate) * grams) in the
 * drop, where Rate is the configured UserSneak percentage as a fraction. The neighbours' own
 * steals are timed in multiples of TimeToRefreshManager.AIStealInterval measured from Time.time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StealTests
{
    private static List<AIData> Neighbours => SingletonBase<DataManager>.Instance.AIDataList;
    private static float Rate => SingletonBase<DataManager>.Instance.GetConfig<MixedTypeConfig>(0).UserSneak / 100f;

    /// <summary>
    /// This is the panel's anchored x. The main panel sits at 0 when shown and at -1080 while the
    /// steal panel has slid in at 0.
    /// </summary>
    private static float X(TestGame game, string spec) => ((RectTransform)game.Find(spec).transform).anchoredPosition.x;

    private static AIData OpenSteal(TestGame game, bool shields)
    {
        game.Wait(4);
        // The shields are set before the click, so the opened panel reflects the chosen state.
        Neighbours.ForEach(ai => ai.GetInteractionData.ShieldActiveState = shields);
        game.Click("Steal");
        game.Wait(1);
        var name = game.Text("User/Name");
        // Single throws unless exactly one neighbour carries the displayed name, so these tests
        // rely on unique names.
        return Neighbours.Single(ai => ai.PlayerName == name);
    }

    [Fact]
    public void StealTakesPartOfANeighboursDropAndHomeSlidesBack()
    {
        using var game = new TestGame();
        var ai = OpenSteal(game, false);
        Assert.Equal(-1080, X(game, "MainGamePanel(Clone)"));
        Assert.Equal(0, X(game, "StealAIPanel(Clone)"));
        Assert.False(game.Find("ButtonGroup/Steal").GetComponent<Button>().interactable);
        var screen = game.Screen();
        Assert.Contains("Head <" + ai.AIUserConfig.ResPicture + ">", screen);
        Assert.Contains("Text \"" + ai.GetInteractionData.BoardContent + "\"", screen);
        // The tree node is named by the state enum's text without its first five characters.
        game.Find("StealAIPanel(Clone)/Tree/" + ai.CurrentTreeState.ToString().Substring(5));
        // The player starts with 5 steals, the daily refill checked in SystemTests, and each
        // attempt uses one.
        Assert.Contains("<color=#F23C44>5</color>", game.Text("StealCount"));
        int drop = ai.GetWaterDropData[0];
        Assert.Equal(drop + "g", game.Text("StealAIPanel(Clone)/Tree/Drop1/Count"));
        Assert.Equal("可偷取", game.Text("StealAIPanel(Clone)/Tree/Drop1/State"));

        game.Click("StealAIPanel(Clone)/Tree/Drop1");
        // For example, with a Rate of 0.2 a 47g drop keeps (int)(0.8 * 47) = 37g, and the player
        // gains 10.
        int left = (int)((1 - Rate) * drop);
        Assert.Equal(left + "g", game.Text("StealAIPanel(Clone)/Tree/Drop1/Count"));
        Assert.Equal("已偷取", game.Text("StealAIPanel(Clone)/Tree/Drop1/State"));
        Assert.Contains("<color=#F23C44>4</color>", game.Text("StealCount"));
        Assert.Equal(300 + drop - left, game.Data.WaterCoin);
        // The balance changes at once, but WaterCountTxt only shows the new value after about a
        // second.
        game.Wait(1);
        Assert.Equal(300 + drop - left + ".00g", game.Text("WaterCountTxt"));

        // Going home removes the steal panel, slides the main panel back to 0 and re-enables the
        // Steal button.
        game.Click("GoHome");
        game.Wait(1);
        Assert.Null(EngineHost.Find("StealAIPanel(Clone)"));
        Assert.Equal(0, X(game, "MainGamePanel(Clone)"));
        Assert.True(game.Find("ButtonGroup/Steal").GetComponent<Button>().interactable);
    }

    [Fact]
    public void StealIsBlockedByAShieldThenByAStolenDropThenByNoStealsLeft()
    {
        using var game = new TestGame();
        var ai = OpenSteal(game, true);
        // Against a shield the steal still uses one attempt (5 to 4) and spends the neighbour's
        // shield. The drop stays stealable and the player's water does not change.
        var tree = "StealAIPanel(Clone)/Tree/" + ai.CurrentTreeState.ToString().Substring(5);
        game.Find(tree + "/Protected");
        game.Click("StealAIPanel(Clone)/Tree/Drop1");
        game.Wait(0.6f);
        Assert.Contains("被该玩家防护罩阻挡！偷取水滴失败！", game.Screen());
        Assert.False(ai.GetInteractionData.ShieldActiveState);
        Assert.Null(EngineHost.Find(tree + "/Protected"));
        Assert.Equal(4, game.Data.GetInteractionData.StealCount);
        Assert.Equal("可偷取", game.Text("StealAIPanel(Clone)/Tree/Drop1/State"));
        Assert.Equal(300, game.Data.WaterCoin);

        // The first click steals (4 to 3). The second click on the now-stolen drop gives the "too
        // much" tip without using an attempt.
        game.Click("StealAIPanel(Clone)/Tree/Drop1");
        game.Click("StealAIPanel(Clone)/Tree/Drop1");
        Assert.Contains("今天拿的太多了！明天再来吧！", game.Screen());
        Assert.Equal(3, game.Data.GetInteractionData.StealCount);

        // The other three drops use up the remaining three steals. The 2-second wait outlasts the
        // earlier tips, which vanish within 1.5 seconds in SystemTests, so the asserted tip comes
        // from the final click.
        foreach (var drop in new[] { "Drop2", "Drop3", "Drop4" })
            game.Click("StealAIPanel(Clone)/Tree/" + drop);
        Assert.Equal(0, game.Data.GetInteractionData.StealCount);
        int water = game.Data.WaterCoin;
        game.Wait(2);
        game.Click("StealAIPanel(Clone)/Tree/Drop1");
        Assert.Contains("剩余偷取次数不足！看广告或领取礼包可增加次数！", game.Screen());
        Assert.Equal(water, game.Data.WaterCoin);
    }

    [Fact]
    public void NewsListsTheftsAndOpensTheThiefsGarden()
    {
        using var game = new TestGame();
        game.Wait(4);
        // Key P plants a tree. The wait lands half a second past the second steal interval counted
        // from game start, so exactly two neighbour thefts are recorded.
        game.Keys(KeyCode.P);
        game.Wait(2 * TimeToRefreshManager.AIStealInterval - Time.time + 0.5f);
        var news = game.Data.GetTreeDynamicData.Values.ToList();
        Assert.Equal(2, news.Count);
        game.Find("Notice/RedDot");
        game.Click("Notice");
        game.Wait(1);
        var screen = game.Screen();
        foreach (var entry in news)
        {
            var head = SingletonBase<DataManager>.Instance.AIDataDic[entry.TargetID].AIUserConfig.ResPicture;
            // The dump puts an entry's head, name and stolen grams on consecutive lines at this
            // indent, so the fields must appear together and in this order.
            Assert.Contains($"Head <{head}>\n            Name \"{entry.TargetName}\"\n            StealSize \"{entry.TargetStealSize}g\"", screen);
        }

        game.Click("DynamicPanel(Clone)/Window/Close");
        game.Wait(1);
        game.Click("Notice");
        game.Wait(1);
        // Goto opens the first entry's thief's garden and removes only that entry. The red dot
        // remains while entries are left.
        game.Click("Goto");
        game.Wait(1);
        Assert.Equal(news[0].TargetName, game.Text("User/Name"));
        Assert.Equal(new[] { news[1].ID }, game.Data.GetTreeDynamicData.Keys);
        game.Find("Notice/RedDot");
        game.Click("GoHome");
        game.Wait(1);
        // After going home the news panel is still open at x 0. The next Goto removes the last
        // entry, the red dot and every list item.
        Assert.Equal(0, X(game, "DynamicPanel(Clone)"));
        game.Click("Goto");
        Assert.Empty(game.Data.GetTreeDynamicData);
        Assert.Null(EngineHost.Find("Notice/RedDot"));
        Assert.Null(EngineHost.Find("DynamicItem(Clone)"));
    }

    [Fact]
    public void NeighbourStealsPartOfADropUnlessTheShieldIsOn()
    {
        using var game = new TestGame();
        game.Wait(4);
        game.Keys(KeyCode.P);
        // Stopping 0.1 second before the third interval lets the drops be captured just before the
        // third theft, which the next half second includes.
        game.Wait(3 * TimeToRefreshManager.AIStealInterval - Time.time - 0.1f);
        var before = game.Data.GetWaterDropData.ToList();
        game.Wait(0.5f);
        var after = game.Data.GetWaterDropData;
        var entry = game.Data.GetTreeDynamicData.Values.First();
        Assert.Equal(3, game.Data.GetTreeDynamicData.Count);
        // Exactly one slot changed. Its loss equals the grams in the newest news entry and leaves
        // (int)((1 - Rate) * before).
        int i = Enumerable.Range(0, 4).Single(k => after[k] != before[k]);
        Assert.Equal(before[i] - after[i], entry.TargetStealSize);
        Assert.Equal((int)((1 - Rate) * before[i]), after[i]);
        Assert.Equal(after[i] + "g", game.Text($"MainGamePanel(Clone)/Tree/Drop{i + 1}/Count"));
        Assert.Contains($"{entry.TargetName}偷走了你{entry.TargetStealSize}g水滴！", game.Screen());
        game.Find("Notice/RedDot");

        // A shield from key O is switched on through the protect panel before the fourth interval
        // passes.
        game.Keys(KeyCode.O);
        game.Click("Protect");
        game.Click("ProtectPanel(Clone)/Window/Use");
        game.Click("ProtectPanel(Clone)/Window/Close");
        game.Wait(1);
        game.Find("MainGamePanel(Clone)/Tree/Sprout/Protected");
        before = after.ToList();
        game.Wait(4 * TimeToRefreshManager.AIStealInterval - Time.time + 0.5f);
        // The blocked theft leaves every drop and the news count unchanged, and it spends the
        // shield.
        Assert.Contains("防护罩挡住了", game.Screen());
        Assert.Equal(before, game.Data.GetWaterDropData);
        Assert.Equal(3, game.Data.GetTreeDynamicData.Count);
        Assert.False(game.Data.GetInteractionData.ShieldActiveState);
        Assert.Null(EngineHost.Find("MainGamePanel(Clone)/Tree/Sprout/Protected"));
    }
}
