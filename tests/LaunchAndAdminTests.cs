/*
 * Drives the game through host commands (wait, click, type) from the splash scene and checks the
 * values SaveLoadManager stores, along with the host's description and its list of shown panels.
 * The admin tests show the order of taps the toggle needs and which admin-only buttons the stored
 * value turns on. The rate tests cover the cooldown table and the status that each panel button
 * saves.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The splash, the admin tools, the rate prompt and the no-ads button.</summary>
public class LaunchAndAdminTests : GameTest
{
    static UIManager UI => GameManager.instance.uiManager;

    [Fact]
    public void SplashResetsRateStatusOneAndLoadsTheGameAfterFourSeconds()
    {
        // The splash turns a stored rate status of 1 back to 0 within 3.9 s, and the scene changes
        // between 3.9 and 4.1 s.
        SaveLoadManager.setRateStatus(1);
        Run("wait 3.9");
        Assert.Equal(0, SaveLoadManager.getRateStatus());
        Assert.Equal("splash", Host.scene);
        Run("wait 0.2");
        Assert.Equal("game", Host.scene);
    }

    [Fact]
    public void FourTapsThenOneToggleAdminRights()
    {
        // Three threeTap clicks before a oneTap toggle nothing, so the value still reads 12 and
        // the indicator stays hidden; the next line shows the four clicks the toggle needs.
        Run("click btn_threeTap", "click btn_threeTap", "click btn_threeTap", "click btn_oneTap", "click btn_threeTap", "click btn_oneTap");
        Assert.Equal(12, SaveLoadManager.getAdminRights());
        Assert.Contains("admin indicator hidden", Host.Describe());
        // Each run of four threeTap clicks and one oneTap flips the value between 55 and 12, and
        // the indicator turns white for 55 and red for 12.
        for (int i = 0; i < 4; i++) Run("click btn_threeTap");
        Run("click btn_oneTap");
        Assert.Equal(55, SaveLoadManager.getAdminRights());
        Assert.Contains("admin indicator white", Host.Describe());
        for (int i = 0; i < 4; i++) Run("click btn_threeTap");
        Run("click btn_oneTap");
        Assert.Equal(12, SaveLoadManager.getAdminRights());
        Assert.Contains("admin indicator red", Host.Describe());
        // With the value at 55, the game scene shows the fps indicator and the build and restart
        // buttons.
        SaveLoadManager.setAdminRights(55);
        EnterGame();
        Assert.True(UI.fpsIndicator.activeSelf && UI.buildButton.activeSelf && UI.restartButton.activeSelf);
    }

    [Fact]
    public void BuildModePlaysTheTypedLevelInTheme00()
    {
        SaveLoadManager.setAdminRights(55);
        EnterGame();
        // In build mode the typed text replaces the level, so one H2 cell gives a single obstacle,
        // coloured by theme 00.
        Run(@"type inp_build H2;;;;;;;;;;;;;\n1;;;;;;;K0;;;;;;", "click btn_build");
        Obstacle single = Assert.Single(Obstacles);
        Assert.Equal(Html("#FFFFFF"), single.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Html("#4A4A4A"), GameManager.instance.playerController.spriteRenderer.color);
        // Empty input leaves build mode, and the normal level with 25 obstacles is built again.
        Run("type inp_build", "click btn_build");
        Assert.False(BuildManager.isBuildModeActive);
        Assert.Equal(25, Obstacles.Length);
    }

    [Fact]
    public void LevelButtonSavesTheNextLevelForTheNextRebuild()
    {
        SaveLoadManager.setAdminRights(55);
        EnterGame();
        // btn_level saves level 2 while the current level keeps number "101"; only the rebuild
        // through btn_adminRestart shows "001".
        Run("click btn_level");
        Assert.Equal(2, SaveLoadManager.getLevel());
        Assert.Equal("101", GameManager.instance.levelGenerator.levelNumber);
        Run("click btn_adminRestart");
        Assert.Equal("001", GameManager.instance.levelGenerator.levelNumber);
    }

    [Fact]
    public void NoAdsPurchaseHidesTheNoAdsButton()
    {
        EnterGame();
        Assert.True(UI.btns.btn_noAds.gameObject.activeSelf);
        SaveLoadManager.setNoAds(1);
        // The scene is reloaded so the no-ads check runs again, and the short wait lets the new
        // scene start.
        SceneManager.LoadScene("game");
        Run("wait 0.1");
        Assert.False(UI.btns.btn_noAds.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(2, 13, false)]
    [InlineData(2, 14, true)]
    [InlineData(1, 0, false)]
    [InlineData(1, 1, true)]
    [InlineData(0, 6, false)]
    [InlineData(0, 7, true)]
    [InlineData(3, 400, false)]
    public void RatePromptCoolsDownByStatus(int status, int daysAgo, bool cooledDown)
    {
        // With nothing stored, the prompt counts as cooled down. Status 0 needs 7 days, 1 needs 1
        // day, 2 needs 14 days, and 3 never cools down, even after 400 days.
        Assert.True(RateManager.isCooledDown());
        SaveLoadManager.setRateStatus(status);
        SaveLoadManager.setLastRate(DateTime.Now.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
        Assert.Equal(cooledDown, RateManager.isCooledDown());
    }

    [Fact]
    public void RatePanelButtonsSaveTheirStatusAndOpenTheStore()
    {
        EnterGame();
        GameManager.instance.rateManager.Rate();
        Assert.Equal(1, SaveLoadManager.getRateStatus());
        Assert.Contains("rate", Host.Shown());
        Run("click btn_rateLater", "wait 0.5");
        Assert.Equal(0, SaveLoadManager.getRateStatus());
        Assert.DoesNotContain("rate", Host.Shown());
        GameManager.instance.rateManager.Rate();
        // Console output is captured because OpenURL only prints in the host. It is restored
        // before the asserts so that failures print normally.
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Run("click btn_rateNow", "wait 0.5");
        Console.SetOut(console);
        Assert.Equal(2, SaveLoadManager.getRateStatus());
        Assert.DoesNotContain("rate", Host.Shown());
        Assert.Contains("OpenURL market://details?id=com.studio.shapeclimb", output.ToString());
    }
}
