/*
 * Exercises the lucky-wheel panel end to end through TestGame: each test opens a fresh game,
 * clicks or presses keys, lets engine time pass and then checks on-screen text, the wheel's
 * rotation and the player's stored counters. OpenWheel and TopItem are shared helpers. TopItem
 * reads the prize from the rotated wheel itself, so the sector the wheel visibly stops on and the
 * prize that is granted are checked against each other.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WheelTests
{
    private static PlayerData.InteractionData Counts(TestGame g) => g.Data.GetInteractionData;

    private static Transform Wheel(TestGame g) => g.Find("BigTurnTablePanel(Clone)/Window/Wheel").transform;

    // The item under the pointer at the top, i.e. at no world rotation.
    private static string TopItem(TestGame g)
    {
        // Exactly one of the six sector children must face straight up; Single throws if none or
        // several do. The Count text loses its first character, so "x100" under the title 水滴 reads
        // "水滴 X 100".
        var item = Enumerable.Range(0, 6).Select(i => Wheel(g).GetChild(i)).Single(t => Quaternion.Angle(t.rotation, Quaternion.identity) < 0.1f);
        return item.Find("Title").GetComponent<UnityEngine.UI.Text>().text + " X " + item.Find("Count").GetComponent<UnityEngine.UI.Text>().text.Substring(1);
    }

    private static TestGame OpenWheel()
    {
        var g = new TestGame();
        g.Wait(3);
        g.Click("BigTurnTable");
        return g;
    }

    [Fact]
    public void SpinStopsOnPrizeSectorLowersSpinsAndGrantsPrize()
    {
        using var g = OpenWheel();
        var screen = g.Screen();
        Assert.Contains("Item5\n            Title \"金苹果种子\"\n            Count \"x1\"\n            Img <GoldenApple>", screen);
        Assert.Contains("HaveCount \"剩余次数：3\"", screen);
        g.Click("Window/Start");
        g.Wait(1);
        // This second Start press comes mid-spin; the spin count dropping only from 3 to 2 shows
        // it did not start another spin, and the Close button stays hidden while the wheel turns.
        g.Click("Window/Start");
        g.Click("BigTurnTablePanel(Clone)/BG");
        Assert.Null(EngineHost.Find("BigTurnTablePanel(Clone)/Window/Close"));
        g.Wait(9);
        // With the default seed 7 the draw lands on the 100-water sector.
        Assert.Equal("水滴 X 100", TopItem(g));
        Assert.Equal("水滴 X 100", g.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.Equal("剩余次数：2", g.Text("HaveCount"));
        Assert.Equal(2, Counts(g).TurntableCount);
        Assert.Equal(400, g.Data.WaterCoin);
        g.Click("Confirm");
        g.Click("BigTurnTablePanel(Clone)/Window/Close");
        g.Wait(0.5f);
        Assert.DoesNotContain("BigTurnTablePanel", g.Screen());
    }

    [Fact]
    public void WeightDecidesThePrize()
    {
        using var g = OpenWheel();
        foreach (var config in SingletonBase<DataManager>.Instance.GetConfig<LuckDrawConfig>().Values)
        {
            // Only Id 4 keeps a nonzero weight, so the draw cannot land on any other sector.
            config.Weight = config.Id == 4 ? 1 : 0;
        }
        int steals = Counts(g).StealCount;
        g.Click("Window/Start");
        g.Wait(10);
        Assert.Equal("偷水次数 X 2", TopItem(g));
        Assert.Equal("偷水次数 X 2", g.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.Equal(steals + 2, Counts(g).StealCount);
    }

    [Fact]
    public void NoSpinsLeftOffersAdForTwoMore()
    {
        using var g = OpenWheel();
        // Reducing by 9 from 3 is expected to stop at 0 rather than go negative; AllUpdate then
        // refreshes the views so the red dot disappears.
        Counts(g).ReduceTurntableCount(9);
        ViewUpdate.AllUpdate();
        Assert.Null(EngineHost.Find("BigTurnTable/RedDot"));
        g.Click("Window/Start");
        Assert.Equal("观看广告免费获得2次机会！", g.Text("WelfarePanel(Clone)/Content"));
        g.Click("No");
        Assert.Equal(0, Counts(g).TurntableCount);
        g.Click("Window/Start");
        g.Click("Yes");
        g.Wait(0.5f);
        Assert.Equal(2, Counts(g).TurntableCount);
        Assert.Equal("剩余次数：2", g.Text("HaveCount"));
        Assert.Equal("转盘次数x2", g.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.DoesNotContain("WelfarePanel", g.Screen());
        g.Click("Confirm");
        g.Click("BigTurnTablePanel(Clone)/Window/Close");
        g.Wait(0.5f);
        g.Find("BigTurnTable/RedDot");
    }

    [Fact]
    public void RewardsPanelShowsEachRewardInTurn()
    {
        using var g = new TestGame();
        g.Wait(3);
        // Key L grants two rewards, which the panel shows one at a time, each Confirm advancing to
        // the next; the spin count ends at 3 + 2 = 5.
        g.Keys(KeyCode.L);
        Assert.Equal("转盘次数x2", g.Text("GetGoodsPanel(Clone)/Text1"));
        Assert.Null(EngineHost.Find("GetGoodsPanel(Clone)/Text2"));
        g.Click("Confirm");
        g.Wait(0.5f);
        Assert.Equal("金苹果种子x1", g.Text("GetGoodsPanel(Clone)/Text1"));
        g.Click("Confirm");
        g.Wait(0.5f);
        Assert.DoesNotContain("GetGoodsPanel", g.Screen());
        Assert.Equal(5, Counts(g).TurntableCount);
        Assert.Equal(1, g.Data.GoldenApple.Count);
    }

    [Fact]
    public void KeyYSpinsToRandomSectorWithoutPrizeAndLightTurns()
    {
        using var g = OpenWheel();
        var light = g.Find("Window/Light").transform;
        var before = light.rotation;
        g.Wait(0.5f);
        // The light turns about 50 degrees in half a second.
        Assert.InRange(Quaternion.Angle(before, light.rotation), 45, 55);
        int water = g.Data.WaterCoin;
        g.Keys(KeyCode.Y);
        g.Wait(10);
        Assert.InRange(Quaternion.Angle(Wheel(g).rotation, Quaternion.identity), 1, 180);
        // Six sectors put every stop on a multiple of 60 degrees, and the range check above rules
        // out stopping back at zero.
        Assert.Equal(0, Quaternion.Angle(Wheel(g).rotation, Quaternion.identity) % 60, 1);
        Assert.Equal(water, g.Data.WaterCoin);
        Assert.Equal(0, Counts(g).DefenseCount);
        Assert.Equal(0, g.Data.GoldenApple.Count);
    }
}
