using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the game: starts the climb on the first touch, ends it on an enemy or at the finish line,
/// and rebuilds the level for a restart, a continue or the next level.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static bool isRunning;
    public static bool isContinueUsed;
    public static bool isAnimatingNextLevel;

    public UIManager uiManager;
    public LevelGenerator levelGenerator;
    public PlayerController playerController;
    public RateManager rateManager;
    public Rigidbody2D cameraRigid;
    public float climbSpeed = 2.5f;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The level is finished once the player is above the finish line.
        if (isRunning && playerController.transform.position.y > levelGenerator.finishLine.transform.position.y)
        {
            isRunning = false;
            cameraRigid.velocity = Vector2.zero;
            uiManager.ps_confetti.Play();
            SaveLoadManager.increaseLevel();
            levelGenerator.bestHeight = 0;
            isAnimatingNextLevel = true;
            StartCoroutine(nextLevel());
        }
    }

    IEnumerator nextLevel()
    {
        yield return new WaitForSeconds(1f);
        resetGame(false);
        if (RateManager.isCooledDown())
        {
            rateManager.Rate();
        }
    }

    public void startGame()
    {
        uiManager.startGameAnim();
        isRunning = true;
        // TouchController copies this velocity to the player right after.
        cameraRigid.velocity = Vector2.up * climbSpeed;
    }

    public void gameOver()
    {
        // The player fades out only while the run is still on.
        playerController.gameOverAnimation();
        isRunning = false;
        cameraRigid.velocity = Vector2.zero;
        uiManager.gameOverAnimation(isContinueUsed ? (Action)uiManager.openRestartPanel : uiManager.openContinuePanel);
    }

    public void resetGame(bool isContinue)
    {
        isContinueUsed = isContinue;
        AdManager.rewardedOpened = false;
        AdManager.rewardedCompleted = false;
        uiManager.speedUpTimer();
        // The camera goes back before anything is placed: the player's position is local to it.
        cameraRigid.transform.position = new Vector3(0, 0, -10);
        cameraRigid.velocity = Vector2.zero;
        levelGenerator.destroyLevel();
        playerController.setActive(true);
        uiManager.resetFillAmount();
        uiManager.setActivePanel(uiManager.panels.pnl_menu, true);
        uiManager.handAnimation.SetActive(true);
    }
}
