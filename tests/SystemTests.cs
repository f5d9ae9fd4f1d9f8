/*
 * Checks sound, red dots, the tip pool, saving across Restart, the daily refill and the debug
 * keys. Dots joins the names of buttons that have a RedDot child, in the fixed order of
 * DotButtons, so each assertion compares the whole set at once. Sources reads the AudioSource
 * components on every AudioManager root. ClaimDailyGift takes the no-ad daily gift and clicks
 * through its reward panels. Restart reloads the game from the saved data, and the tests compare
 * states on both sides of it.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SystemTests
{
    private static readonly string[] DotButtons = { "Steal", "Notice", "FruitShop", "Box", "DailyGift", "BigTurnTable" };

    private static string Dots() => string.Join(",", DotButtons.Where(b => EngineHost.Find("ButtonGroup/" + b + "/RedDot") != null));

    private static AudioSource[] Sources() =>
        EngineHost.Roots.Where(r => r.name == "AudioManager").SelectMany(r => r.GetComponents<AudioSource>()).ToArray();

    /// <summary>
    /// Splitting on part yields one more piece than there are matches. For example, "aXbXc" split
    /// on "X" gives 3 pieces, so the count is 2.
    /// </summary>
    private static int Count(string text, string part) => text.Split(part).Length - 1;

    private static void ClaimDailyGift(TestGame game)
    {
        game.Click("DailyGift");
        game.Wait(1);
        game.Click("EveryDayGiftPanel(Clone)/Window/No");
        // Three spaced Confirm clicks dismiss the reward panels that the gift opens in turn.
        for (int i = 0; i < 3; i++)
        {
            game.Wait(1);
            game.Click("Confirm");
        }
    }

    [Fact]
    public void SoundSwitchMutesAndUnmutesEverySoundWhileTheThemePlays()
    {
        using var game = new TestGame();
        game.Wait(4);
        // Of the two sources, only the theme music loops. Single fails if none or more than one
        // does.
        var music = Sources().Single(s => s.loop);
        Assert.True(music.isPlaying);
        Assert.EndsWith("主界面配乐", music.clip.name);
        Assert.Equal(2, Sources().Length);
        Assert.All(Sources(), s => Assert.False(s.mute));

        game.Click("AudioSwitch");
        Assert.Contains("AudioSwitch [on]", game.Screen());
        // The switch's on state mutes every source and sets its volume to 0, and off restores an
        // unmuted volume of 1, while the theme keeps playing throughout.
        Assert.All(Sources(), s => Assert.True(s.mute && s.volume == 0));
        game.Click("AudioSwitch");
        Assert.Contains("AudioSwitch [off]", game.Screen());
        Assert.All(Sources(), s => Assert.True(!s.mute && s.volume == 1));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void RedDotsShowExactlyWhileTheirConditionHolds()
    {
        using var game = new TestGame();
        game.Wait(4);
        // A fresh day shows the Steal, DailyGift and BigTurnTable dots. Claiming the gift removes
        // its dot.
        Assert.Equal("Steal,DailyGift,BigTurnTable", Dots());
        ClaimDailyGift(game);
        Assert.Equal("Steal,BigTurnTable", Dots());
        game.Keys(KeyCode.P);
        // The box dot needs 10 waterings, so 9 leave it off and 9 + 3 = 12 turn it on. That is
        // also enough to ripen the tree, and harvesting then adds the FruitShop dot.
        game.Water(9);
        Assert.Equal("Steal,BigTurnTable", Dots());
        game.Water(3);
        Assert.Equal("Steal,Box,BigTurnTable", Dots());
        game.Click("HavestButton");
        Assert.Equal("Steal,FruitShop,Box,BigTurnTable", Dots());
    }

    [Fact]
    public void StealAndWheelDotsGoWithTheLastUse()
    {
        using var game = new TestGame();
        game.Wait(4);
        var interaction = game.Data.GetInteractionData;
        // Four reductions leave 1 of the 5 steals. With every neighbour shielded, the last steal
        // is blocked but still spent, which clears the Steal dot.
        for (int i = 0; i < 4; i++)
        {
            interaction.ReduceStealCount();
        }
        SingletonBase<DataManager>.Instance.AIDataList.ForEach(ai => ai.GetInteractionData.ShieldActiveState = true);
        game.Click("Steal");
        game.Wait(1);
        game.Click("StealAIPanel(Clone)/Tree/Drop1");
        Assert.Equal(0, interaction.StealCount);
        Assert.Equal("DailyGift,BigTurnTable", Dots());
        game.Click("GoHome");
        game.Wait(1);

        game.Click("BigTurnTable");
        game.Wait(1);
        // The wheel is spun until its count reaches 0, capped at 9 tries. The 8-second wait lets
        // each spin finish before Confirm.
        for (int n = 0; n < 9 && interaction.TurntableCount > 0; n++)
        {
            game.Click("Start");
            game.Wait(8);
            game.Click("Confirm");
            game.Wait(0.5f);
        }
        Assert.Equal(0, interaction.TurntableCount);
        Assert.DoesNotContain("BigTurnTable", Dots());
    }

    [Fact]
    public void TipsRiseGoBackToTheirPoolAndTheSdkToastShowsAsOne()
    {
        using var game = new TestGame();
        game.Wait(4);
        // LeftShift+W shows a debug tip that starts low, at y -100 to -50, and has risen to 50 to
        // 250 after 0.6 seconds.
        game.Keys(KeyCode.LeftShift, KeyCode.W);
        var rect = (RectTransform)game.Find("TipNode/UITip(Clone)").transform;
        Assert.InRange(rect.anchoredPosition.y, -100, -50);
        game.Wait(0.6f);
        Assert.InRange(rect.anchoredPosition.y, 50, 250);
        game.Keys(KeyCode.LeftShift, KeyCode.W);
        // A toast message sent to the SDK callback object appears as exactly one tip, alongside
        // the two debug tips.
        GameObject.Find("GartaLioCallback").SendMessage("callback", "{\"action\":\"toast\",\"jsonData\":{\"msg\":\"提现申请已提交\"}}");
        var screen = game.Screen();
        Assert.Equal(2, Count(screen, "UITip(Clone) \"hhhhhhhhh\""));
        Assert.Equal(1, Count(screen, "UITip(Clone) \"提现申请已提交\""));

        game.Wait(1.5f);
        Assert.DoesNotContain("UITip", game.Screen());
        game.Keys(KeyCode.LeftShift, KeyCode.W);
        game.Keys(KeyCode.LeftShift, KeyCode.W);
        Assert.Equal(2, Count(game.Screen(), "UITip(Clone)"));
        // After all tips expire, two new ones leave three tip objects under the node. The earlier
        // objects are kept and reused, and Skip(1) drops TipNode's own RectTransform, which
        // GetComponentsInChildren includes.
        Assert.Equal(3, game.Find("TipNode").transform.childCount);
        Assert.All(game.Find("TipNode").GetComponentsInChildren<RectTransform>().Skip(1), r => Assert.True(r.anchoredPosition.y < 0));
    }

    [Fact]
    public void QuitSavesAndTheNextStartShowsTheSameGame()
    {
        using var game = new TestGame();
        game.Wait(4);
        game.Keys(KeyCode.P);
        game.Water(12);
        game.Click("HavestButton");
        game.Keys(KeyCode.P);
        game.Water(3);
        ClaimDailyGift(game);
        game.Wait(2 * TimeToRefreshManager.AIStealInterval - Time.time + 2);
        Assert.NotEmpty(game.Data.GetTreeDynamicData);
        game.Click("Notice");
        game.Wait(1);
        // WateringAni lines are stripped because game.Water does not wait, which leaves a
        // transient animation in the dump that a restarted game would not show.
        string screen = Regex.Replace(game.Screen(), " *WateringAni\n", ""), json = JsonUtility.ToJson(game.Data);

        game.Restart(seed: 8);
        game.Wait(4);
        // After Restart, both the saved PlayerData.json and the reloaded data must equal the JSON
        // taken before, and so must the news panel's dump.
        Assert.Equal(json, File.ReadAllText(Path.Combine(game.DataPath, "PlayerData.json")));
        Assert.Equal(json, JsonUtility.ToJson(game.Data));
        game.Click("Notice");
        game.Wait(1);
        Assert.Equal(screen, Regex.Replace(game.Screen(), " *WateringAni\n", ""));
        Assert.Contains("Upgrowth", screen);
    }

    [Fact]
    public void NewDayRefillsAllowancesAndNeighboursOnlyOnItsFirstStart()
    {
        using var game = new TestGame();
        game.Wait(4);
        ClaimDailyGift(game);
        var used = game.Data.GetInteractionData;
        for (int i = 0; i < 7; i++)
        {
            used.ReduceStealCount();
        }
        used.ReduceTurntableCount(3);
        used.ReduceWateringADCount(3);
        used.ReduceGoldenAppleADCount(1);
        string Neighbours() => string.Join(",", game.Data.AIDataList.Select(ai => JsonUtility.ToJson(ai)));
        string neighbours = Neighbours();

        game.Restart(seed: 8);
        game.Wait(4);
        // On a restart the same day nothing refills. With the steals, wheel spins and gift all
        // used, no dot shows, and the neighbours load unchanged.
        Assert.Equal("", Dots());
        Assert.Equal(neighbours, Neighbours());
        game.Click("DailyGift");
        Assert.Contains("请明天再来领取！", game.Screen());

        // LastRefreshDay is set to a past date on the live data, so the next start treats it as a
        // new day.
        game.Data.LastRefreshDay = "2000-01-01";
        game.Restart(seed: 9);
        game.Wait(4);
        Assert.Equal("Steal,DailyGift,BigTurnTable", Dots());
        Assert.NotEqual(neighbours, Neighbours());
        var saved = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Path.Combine(game.DataPath, "PlayerData.json")));
        var day = saved.GetInteractionData;
        // A new day refills the gift, watering ad, golden-apple ad, steal and wheel allowances to
        // 1, 3, 1, 5 and 3. It also saves today's date and generates different neighbours.
        Assert.Equal(new[] { 1, 3, 1, 5, 3 },
            new[] { day.DailyGiftCount, day.WateringADCount, day.GoldenAppleADCount, day.StealCount, day.TurntableCount });
        Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), saved.LastRefreshDay);

        ClaimDailyGift(game);
        game.Data.LastRefreshDay = "2000-01-01";
        // Without a restart, the periodic day check notices the past date within DayCheckInterval
        // and brings the gift dot back.
        game.Wait(TimeToRefreshManager.DayCheckInterval + 1);
        Assert.Contains("DailyGift", Dots());
    }

    [Fact]
    public void DebugKeysGiveItemsPlantShowTipsAndPanels()
    {
        using var game = new TestGame();
        game.Wait(4);
        var d = game.Data;
        var i = d.GetInteractionData;
        int[] Counts() => new[] { d.WaterCoin, d.RedPacketCoin, i.DefenseCount, i.TurntableCount, i.StealCount, d.GoldenApple.Count };
        var before = Counts();
        game.Keys(KeyCode.O);
        game.Wait(1);
        // Key O adds 100 water, 100 coins and 1 each of shields, wheel spins and steals, but no
        // golden apple. This takes the water to 300 + 100 = 400 and the coins to 500 + 100 = 600.
        Assert.Equal(before.Zip(new[] { 100, 100, 1, 1, 1, 0 }, (a, b) => a + b), Counts());
        Assert.Equal("400.00g", game.Text("WaterCountTxt"));
        Assert.Equal("x600.00", game.Text("RedpocketCoinCount"));

        game.Keys(KeyCode.P);
        Assert.Equal(1, d.CurrentSeedID);
        game.Find("Tree/Sprout");

        // W alone shows nothing. With LeftShift it shows the debug tip, and LeftShift+X opens the
        // tip panel, all without logging an exception.
        game.Keys(KeyCode.W);
        Assert.DoesNotContain("UITip", game.Screen());
        game.Keys(KeyCode.LeftShift, KeyCode.W);
        Assert.Contains("UITip(Clone) \"hhhhhhhhh\"", game.Screen());
        game.Keys(KeyCode.LeftShift, KeyCode.X);
        Assert.Contains("TipPanel(Clone)", game.Screen());
        Assert.Empty(EngineHost.Exceptions);
    }
}
