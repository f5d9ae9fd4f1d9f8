/*
 * Checks the first-launch flow and both guides: the tip panel shown on first launch, the planting
 * guide that lets clicks through only to its current target, the help banners, and the guide that
 * follows the first fruit sale. Finished guides must stay finished across a restart, so a
 * restarted game shows neither the tip panel nor the guide.
 */
using UnityEngine;
using Xunit;

public class GuideTests
{
    /// <summary>
    /// A panel counts as open when its clone name appears in the screen dump.
    /// </summary>
    private static bool Shown(TestGame g, string panel) => g.Screen().Contains(panel + "(Clone)");

    [Fact]
    public void FirstLaunchTipPanelThenGuideTakesOnlyItsTargets()
    {
        using var g = new TestGame(firstLaunch: true);
        g.Wait(2.5f);
        // The tip panel is not up at 2.5 seconds but is there to close a second later.
        Assert.False(Shown(g, "TipPanel"));
        g.Wait(1);
        g.Click("TipPanel(Clone)/Window/Close");
        Assert.True(Shown(g, "Guide"));
        // While the guide is up, a click on the fruit shop lands on the guide overlay and not on
        // the button.
        Assert.Equal("Guide(Clone)", EngineHost.Click(g.Find("FruitShop")).name);
        g.Click("SeedShop");
        Assert.False(Shown(g, "SeedShopPanel"));
        g.Click("BillboardImg");
        g.Wait(0.3f);
        // Only the first seed is accepted; pressing the second leaves the seed unset at 0.
        g.Click("ShopItem_2/AppleButton");
        Assert.Equal(0, g.Data.CurrentSeedID);
        g.Click("ShopItem_1/AppleButton");
        Assert.Equal(1, g.Data.CurrentSeedID);
        g.Click("FruitShop");
        Assert.False(Shown(g, "FruitShopPanel"));
        // Watering is the last step; afterwards the guide is gone and 280 water coins remain.
        g.Click("Watering/BackGround");
        g.Wait(1.5f);
        Assert.False(Shown(g, "Guide"));
        Assert.Equal(280, g.Data.WaterCoin);

        g.Restart();
        g.Wait(4);
        // After a restart neither the tip panel nor the guide comes back, and the fruit shop opens
        // freely.
        Assert.False(Shown(g, "TipPanel"));
        g.Click("FruitShop");
        Assert.True(Shown(g, "FruitShopPanel"));
        Assert.False(Shown(g, "Guide"));
    }

    [Fact]
    public void TipsButtonBannersStopAtTheEnds()
    {
        using var g = new TestGame();
        g.Wait(3);
        g.Click("Top/Help");
        // Pressing Left on the first banner keeps it there.
        g.Click("Window/Left");
        g.Wait(0.5f);
        Assert.Contains("Toggle1 [on]", g.Screen());
        Assert.Equal("种植", g.Text("Window/Title"));
        g.Click("Window/Right");
        g.Wait(0.5f);
        Assert.Equal("养成", g.Text("Window/Title"));
        g.Click("Window/Right");
        // Two more Right presses from the second banner stop at the third, the last one.
        g.Click("Window/Right");
        g.Wait(0.5f);
        Assert.Equal("收获", g.Text("Window/Title"));
        Assert.Contains("卖出的果实会以红包币的形式", g.Text("Window/Content"));
        Assert.Contains("Toggle2 [off]\n          Toggle3 [on]", g.Screen());
        // The banner strip rests at -1800, within 1, on the last banner.
        Assert.Equal(-1800, g.Find("Window/Banners").GetComponent<RectTransform>().anchoredPosition.x, 1);
        g.Click("Window/Left");
        g.Wait(0.5f);
        Assert.Equal("养成", g.Text("Window/Title"));
        g.Click("TipPanel(Clone)/Window/Close");
        g.Wait(0.5f);
        Assert.False(Shown(g, "TipPanel"));
        Assert.False(Shown(g, "Guide"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FirstSaleGuidesToTreasureWhichOpensBonusPage(bool quitFirstLaunchEarly)
    {
        // With true, the first launch is cut short by a restart before its guide is done; with
        // false, the launch is not a first one. Both runs must show the sale guide.
        using var g = new TestGame(firstLaunch: quitFirstLaunchEarly);
        if (quitFirstLaunchEarly)
        {
            g.Restart();
        }
        g.Wait(3);
        g.Keys(KeyCode.P);
        g.Water(12);
        g.Click("HavestButton");
        g.Wait(2);
        g.Click("FruitShop");
        g.Click("FruitShopItem(Clone)/Button");
        g.Click("FruitShopPanel(Clone)/Window/Close");
        g.Wait(0.5f);
        // Closing the fruit shop after the first sale starts the guide.
        Assert.True(Shown(g, "Guide"));
        g.Click("SeedShop");
        Assert.False(Shown(g, "SeedShopPanel"));
        // The seed shop stays blocked; only the Treasure target ends the guide.
        g.Click("Top/Treasure");
        Assert.False(Shown(g, "Guide"));
        g.Click("FruitShop");
        g.Click("FruitShopPanel(Clone)/Window/Close");
        g.Wait(0.5f);
        // A second sale does not bring the guide back.
        Assert.False(Shown(g, "Guide"));
        g.Click("SeedShop");
        Assert.True(Shown(g, "SeedShopPanel"));
    }
}
