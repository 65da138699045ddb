/*
 * These tests set remote config values, the saved level and the app version before EnterGame, then
 * check what the level generator builds from them. The theme tests check colours on the camera,
 * the player, the obstacles and the gradient material. The order tests check when the remote level
 * order replaces the saved one, how the saved level index wraps, and which level is used when its
 * file is missing.
 */
using System.Linq;
using Firebase.RemoteConfig;
using UnityEngine;
using Xunit;

/// <summary>Colour themes and the level order.</summary>
public class ThemeAndOrderTests : GameTest
{
    static LevelGenerator Level => GameManager.instance.levelGenerator;

    [Fact]
    public void ChosenThemeSetPicksOneThemePerSavedLevel()
    {
        FirebaseRemoteConfig.SetValue("chosen_theme_set", "1");
        EnterGame();
        Color background = Camera.main.backgroundColor;
        // With theme set "1", the background is one of the two listed colours.
        Assert.Contains(background, new[] { Html("#1C1C28"), Html("#17BEBB") });
        for (int i = 0; i < 6; i++)
        {
            // Six resets with resetGame(false) keep the same background, so the theme stays fixed
            // for the saved level.
            GameManager.instance.resetGame(false);
            Assert.Equal(background, Camera.main.backgroundColor);
        }
    }

    [Fact]
    public void FourColourThemeIsTwoColourMode()
    {
        // Two raises make this the third level, which the test expects to be "022".
        SaveLoadManager.increaseLevel();
        SaveLoadManager.increaseLevel();
        EnterGame();
        Assert.Equal("022", Level.levelNumber);
        // In this four-colour theme the player and the Friend obstacle share one colour, while the
        // Enemy obstacle has its own.
        Assert.Equal(Html("#FFFFFF"), GameManager.instance.playerController.spriteRenderer.color);
        Obstacle friend = Obstacles.Single(o => o.i == 7 && o.j == 1);
        Assert.Equal("Friend", friend.tag);
        Assert.Equal(Html("#FFFFFF"), friend.GetComponent<SpriteRenderer>().color);
        Obstacle enemy = Obstacles.Single(o => o.i == 1 && o.j == 7);
        Assert.Equal("Enemy", enemy.tag);
        Assert.Equal(Html("#E4572E"), enemy.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Html("#17BEBB"), Camera.main.backgroundColor);
        Assert.Equal(Html("#0B3954"), Level.gradientBG.material.values["_Color2"]);
    }

    [Theory]
    [InlineData("0")]
    [InlineData("1")]
    public void ThemeOfUnderThreeColoursFallsBackToTheme01(string themeSet)
    {
        FirebaseRemoteConfig.SetValue("chosen_theme_set", themeSet);
        FirebaseRemoteConfig.SetValue("theme_set_1", "02");
        // theme_02 lists only two colours, so both theme set values fall back to theme 01's player
        // and background colours.
        FirebaseRemoteConfig.SetValue("theme_02", "#000000,#FFFFFF");
        SaveLoadManager.increaseLevel();
        EnterGame();
        Assert.Equal(Html("#42A4F2"), GameManager.instance.playerController.spriteRenderer.color);
        Assert.Equal(Html("#141414"), Camera.main.backgroundColor);
    }

    [Theory]
    [InlineData("1.0.0")]
    [InlineData("1.10.0")]
    public void MatchingVersionStoresTheRemoteOrder(string version)
    {
        Application.version = version;
        FirebaseRemoteConfig.SetValue("app_version", version);
        FirebaseRemoteConfig.SetValue("modify_version", version);
        EnterGame();
        Assert.Equal("101-01,001-02,022-03", SaveLoadManager.getLevelOrder());
    }

    [Fact]
    public void OlderVersionKeepsTheSavedOrderAndTheLevelWraps()
    {
        Application.version = "0.9.0";
        SaveLoadManager.setLevelOrder("001-01,022-01");
        // Two raises on a two-entry order wrap back to its first entry, "001".
        for (int i = 0; i < 2; i++) SaveLoadManager.increaseLevel();
        EnterGame();
        Assert.Equal("001-01,022-01", SaveLoadManager.getLevelOrder());
        Assert.Equal("001", Level.levelNumber);
    }

    [Fact]
    public void MissingLevelFileFallsBackToALevelFrom011To060()
    {
        Application.version = "0.9.0";
        // No file exists for "999", so a fallback level is built: 15 obstacles, with "H3" at
        // data[0, 0].
        SaveLoadManager.setLevelOrder("999-01");
        EnterGame();
        Assert.Equal(15, Obstacles.Length);
        Assert.Equal("H3", Level.data[0, 0]);
    }
}
