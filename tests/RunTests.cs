/*
 * These tests drive one run end to end through scripted input: a touch at (540, 1500) starts the
 * climb, drags steer it, and waits advance game time. FailOnTheSecondLevel gives the failure cases
 * a shared start: it raises the saved level once, then holds the touch until the player hits an
 * enemy. From that failure the tests follow each way out: the countdown running out, the ad
 * continue, the restart panel and the no-thanks button. A last test follows a clean finish into
 * the next level. Each test reads state straight from the GameManager singleton, the UIManager and
 * Host.Shown().
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The run, from the first touch to the next level.</summary>
public class RunTests : GameTest
{
    /// <summary>
    /// Both properties read through GameManager.instance on every access, so they see the state of
    /// the current game.
    /// </summary>
    static UIManager UI => GameManager.instance.uiManager;
    static Vector3 PlayerPosition => GameManager.instance.playerController.transform.position;

    /// <summary>Level 2 has an enemy in the middle column: holding still runs into it.</summary>
    static void FailOnTheSecondLevel()
    {
        // The level is raised before EnterGame so the level that gets built is level 2.
        SaveLoadManager.increaseLevel();
        EnterGame();
        Run("down 540 1500", "wait 5.5");
    }

    [Fact]
    public void FirstTouchStartsTheClimbAndADragSteersByTheFingersOffset()
    {
        EnterGame();
        // The drag moves the finger 83 pixels to the right (623 minus 540).
        Run("down 540 1500", "drag 623 1500", "wait 1");
        Assert.True(GameManager.isRunning);
        Assert.False(UI.handAnimation.activeSelf);
        Assert.Empty(Host.Shown());
        // Traced: 83 * 7 * 2 / 1920 is about 0.605 units, compared to two decimals.
        Assert.Equal(83 * 7 * 2 / 1920f, PlayerPosition.x, 2);
        Run("wait 1");
        // After one more second with the finger still held, x is unchanged.
        Assert.Equal(83 * 7 * 2 / 1920f, PlayerPosition.x, 2);
        Assert.Equal(5, Camera.main.transform.position.y, 1);
        // The progress bar fill is the camera height of 5 divided by UIManager.max_Y.
        Assert.Equal(5 / UIManager.max_Y, UI.imgs.img_bar.fillAmount, 2);
    }

    [Fact]
    public void HoldingStillIntoAnEnemyEndsTheRunAndTheCountdownRebuildsTheLevel()
    {
        FailOnTheSecondLevel();
        Assert.False(GameManager.isRunning);
        Assert.Equal(11, LevelGenerator.gameOverLine);
        Assert.Equal(3, GameManager.instance.levelGenerator.bestHeight);
        // On failure, time is slowed to 0.2, the flash image shows and the game-over particles
        // play.
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(UI.imgs.img_flash.enabled);
        Assert.True(GameManager.instance.playerController.gameOverParticle.isPlaying);
        Run("wait 1.5");
        Assert.Equal(new[] { "continue" }, Host.Shown());
        // The countdown starts at "10" and shows "5" after the next six seconds of waiting.
        Assert.Equal("10", UI.txts.txt_timer.text);
        Run("wait 6");
        Assert.Equal("5", UI.txts.txt_timer.text);
        Run("wait 6");
        // When the countdown runs out, the menu returns, time scale goes back to 1 and the full 20
        // obstacles are rebuilt.
        Assert.Equal(new[] { "menu" }, Host.Shown());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(20, Obstacles.Length);
        Assert.False(GameManager.isContinueUsed);
    }

    [Fact]
    public void ContinueAfterTheAdRebuildsFromTheFailingRow()
    {
        FailOnTheSecondLevel();
        Run("wait 1.5", "click btn_continueAd", "wait 1");
        Assert.True(GameManager.isContinueUsed);
        Assert.Equal(new[] { "menu" }, Host.Shown());
        // Blocks added by the continue are picked out by their "CONTINUE_" name prefix.
        Obstacle[] blocks = Obstacles.Where(o => o.name.StartsWith("CONTINUE_")).ToArray();
        // They fill columns 6, 7 and 8 and are all tagged Friend.
        Assert.Equal(new[] { 6, 7, 8 }, blocks.Select(o => o.i).OrderBy(i => i));
        Assert.All(blocks, o => Assert.Equal("Friend", o.tag));
        // Every other obstacle sits below row 11, and 15 of the level's 20 obstacles are left.
        Assert.All(Obstacles.Except(blocks), o => Assert.True(o.j < 11));
        Assert.Equal(15, Obstacles.Length - blocks.Length);
        // The bar resumes at 3/14, about 0.214, checked to three decimals.
        Assert.Equal(3 / 14f, UI.imgs.img_bar.fillAmount, 3);
        Assert.True(blocks[0].transform.position.y > PlayerPosition.y);
        Run("down 540 1500", "wait 1");
        Assert.True(GameManager.isRunning);
        Assert.True(UI.imgs.img_bar.fillAmount > 3 / 14f);
    }

    [Fact]
    public void RestartPanelAndNoThanksRebuildTheWholeLevel()
    {
        FailOnTheSecondLevel();
        // The continue has already been used, so a second failure after seven seconds shows the
        // restart panel instead of the continue panel.
        Run("wait 1.5", "click btn_continueAd", "wait 1", "down 540 1500", "wait 7");
        Assert.Equal(new[] { "restart" }, Host.Shown());
        Run("click btn_restart", "wait 1");
        Assert.Equal(20, Obstacles.Length);
        Assert.False(GameManager.isContinueUsed);

        // After the restart, a fresh failure brings the continue panel back; a no-thanks click at
        // once leaves "continue" still shown.
        Run("down 540 1500", "wait 7", "click btn_noThanks");
        Assert.Contains("continue", Host.Shown());
        // Two seconds later, a second no-thanks click goes to the menu, rebuilds all 20 obstacles
        // and puts the camera back at height 0.
        Run("wait 2", "click btn_noThanks", "wait 1");
        Assert.Equal(new[] { "menu" }, Host.Shown());
        Assert.Equal(20, Obstacles.Length);
        Assert.Equal(0, Camera.main.transform.position.y);
    }

    [Fact]
    public void CrossingTheFinishBuildsTheNextLevelAndOpensTheRatePrompt()
    {
        EnterGame();
        // Holding still for nine seconds on level 1 crosses the finish, plays the confetti and
        // saves level 2.
        Run("down 540 1500", "wait 9");
        Assert.True(UI.ps_confetti.isPlaying);
        Assert.Equal(2, SaveLoadManager.getLevel());
        Run("down 540 1500");
        Assert.False(GameManager.isRunning);
        Run("wait 1");
        Assert.Equal("001", GameManager.instance.levelGenerator.levelNumber);
        Assert.Equal(20, Obstacles.Length);
        Assert.Contains("rate", Host.Shown());
    }
}
