/*
 * These tests call UIManager directly after EnterGame and check where the percentage marks and the
 * best line are placed and when they are hidden. They also check which continue panel layout a
 * remote config value selects.
 */
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>UIManager's progress lines and continue layouts.</summary>
public class UIRulesTests : GameTest
{
    static UIManager UI => GameManager.instance.uiManager;

    [Fact]
    public void PercentageLinesParkTheMarksAlreadyPassed()
    {
        EnterGame();
        // At height 60 of 100, the 25% and 50% marks are already passed and are parked at y = -20.
        UI.setPercentageLinesHeight(60, 100);
        Assert.Equal(-20, UI.txts.line25.transform.position.y);
        Assert.Equal(-20, UI.txts.line50.transform.position.y);
        // Traced: 1.83 * 25 (the same as 75 * 0.61) + 5.25 + 2.35 - 60 * 0.61 = 16.75.
        Assert.Equal(1.83f * 25 + 5.25f + 2.35f - 60 * 0.61f, UI.txts.line75.transform.position.y, 3);
        // Traced: 7 * 1080 / 1920 - 0.05 = 3.8875.
        Assert.Equal(7 * 1080 / 1920f - 0.05f, UI.txts.line75.transform.position.x, 3);
    }

    [Fact]
    public void BestLineHidesAtZeroAndHidesTheMarkNearIt()
    {
        EnterGame();
        // A best value of 0 hides the best line and leaves the 25% mark shown.
        UI.setBestPercentageLineHeight(0, 100, Color.red, 0);
        Assert.False(UI.txts.bestLine.gameObject.activeSelf);
        Assert.True(UI.txts.line25.gameObject.activeSelf);
        UI.setBestPercentageLineHeight(0, 100, Color.red, 26);
        Assert.True(UI.txts.bestLine.gameObject.activeSelf);
        Assert.Equal("Best: 26%", UI.txts.bestLine.text);
        Assert.Equal(Color.red, UI.txts.bestLine.color);
        // Traced: 26 * 0.61 + 7.6 is about 23.46. The 25% mark next to it is hidden, but the 50%
        // mark stays.
        Assert.Equal(26 * 0.61f + 5.25f + 2.35f, UI.txts.bestLine.transform.position.y, 3);
        Assert.False(UI.txts.line25.gameObject.activeSelf);
        Assert.True(UI.txts.line50.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("1", "1")]
    [InlineData("2", "2")]
    [InlineData("3", "3")]
    [InlineData("9", "")]
    public void ContinueScreenPicksTheLayout(string continueScreen, string layout)
    {
        FirebaseRemoteConfig.SetValue("continue_screen", continueScreen);
        EnterGame();
        UI.openContinuePanel();
        Assert.Equal(new[] { "menu", "continue" + layout }, Host.Shown());
        Assert.Equal("10", GameObject.Find("txt_timer" + layout).GetComponent<Text>().text);
        Assert.Equal("STAGE 1", GameObject.Find("txt_continueStage" + layout).GetComponent<Text>().text);
    }
}
