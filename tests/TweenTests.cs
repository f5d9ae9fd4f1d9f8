/*
 * Drives the Utils tween helpers on throwaway UI objects inside a fresh TestGame. It checks that
 * each target sits strictly between its start and end values half a second in, then holds exactly
 * its end value once the one-second tweens have run out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenTests
{
    [Fact]
    public void UtilsTweensChangeTheirTargetsOverTheFramesAndEndOnTheEndValue()
    {
        using var game = new TestGame();
        var root = HelperTests.Ui("Tweens").transform;
        Text Label(string text)
        {
            var label = HelperTests.Ui("Label", root).AddComponent<Text>();
            label.text = text;
            return label;
        }
        var plain = Label("1");
        var coins = Label("¥3.50元");
        var typed = Label("");
        var killed = Label("old");
        var rect = (RectTransform)HelperTests.Ui("Rect", root).transform;
        rect.sizeDelta = new Vector2(100, 100);
        var image = HelperTests.Ui("Fade", root).AddComponent<Image>();
        var child = HelperTests.Ui("Text", image.transform).AddComponent<Text>();
        // An inactive child image: the fade is expected to cover only the image and its active
        // text, which is why two tweens come back and this alpha stays 1.
        var hidden = HelperTests.Ui("Hidden", image.transform, false).AddComponent<Image>();

        Utils.DOFloat(plain, 5f, 1f, 1f);
        Utils.DOFloat(coins, 0f, 1f, "¥", "元");
        // Overwriting the text after the tween has started does not change its course: the label
        // still counts down from 3.50, so the start value is read when DOFloat is called.
        coins.text = "7";
        int updates = 0;
        Utils.DOText(typed, "Hello", 1f, () => updates++);
        Utils.DOText(killed, "new", 1f);
        // The tween is killed before any time passes, so the label keeps "old" to the end.
        DOTween.Kill(killed);
        Utils.DOHeight(rect, 300f, 1f);
        Assert.Equal(2, Utils.DoFades(image.gameObject, 0f, 1f).Length);
        Assert.Null(Utils.DOFloat(null, 1f, 1f, "", ""));

        game.Wait(0.5f);
        Assert.InRange(float.Parse(plain.text), 1.1f, 4.9f);
        Assert.Matches(@"^¥\d+\.\d\d元$", coins.text);
        Assert.InRange(float.Parse(coins.text.Trim('¥', '元')), 0.01f, 3.49f);
        Assert.InRange(typed.text.Length, 1, 4);
        Assert.StartsWith(typed.text, "Hello");
        Assert.InRange(rect.rect.height, 101f, 299f);
        Assert.InRange(image.color.a, 0.01f, 0.99f);
        Assert.InRange(child.color.a, 0.01f, 0.99f);

        // Together with the earlier wait, 0.5 + 0.6 = 1.1 seconds passes the 1-second duration, so
        // every tween has finished.
        game.Wait(0.6f);
        Assert.Equal("5.0", plain.text);
        Assert.Equal("¥0.00元", coins.text);
        Assert.Equal("Hello", typed.text);
        Assert.True(updates > 1);
        Assert.Equal("old", killed.text);
        Assert.Equal(300f, rect.rect.height);
        Assert.Equal(0f, image.color.a);
        Assert.Equal(0f, child.color.a);
        Assert.Equal(1f, hidden.color.a);
    }
}
