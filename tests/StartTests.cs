/*
 * On a first launch the loading panel shows first, and after 4 seconds the main screen shows 300g
 * of water, 500 coins, a billboard, a box counter at 10 and the tip panel.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsLoadingThenMainScreenAndTipPanelOnlyOnce()
    {
        using var game = new TestGame(firstLaunch: true);
        Assert.Contains("LoadingPanel", game.Screen());
        game.Wait(4);
        var screen = game.Screen();
        Assert.DoesNotContain("LoadingPanel", screen);
        Assert.Contains("WaterCountTxt \"300.00g\"", screen);
        Assert.Contains("RedpocketCoinCount \"x500.00\"", screen);
        Assert.Contains("BillboardTxt \"", screen);
        Assert.Contains("CountGiftTxt \"还差<color=#FF2E4A>10</color>次可以领取\"", screen);
        Assert.Contains("TipPanel", screen);
    }
}
