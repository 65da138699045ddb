/*
 * Drives the in-game HUD and overlay panels. A progress bar is filled from the camera's height,
 * and stage labels and percentage marker lines are placed in world space. The menu, restart,
 * continue and rate panels fade in and out, and a ten-second continue countdown runs. Start reads
 * the "continue_screen" remote config value to pick one of four continue variants, and every later
 * switch on it falls back to variant 0. Game over slows time; the countdown then either calls
 * GameManager.resetGame or stops early when play resumes or a rewarded ad completes.
 */
using com.adjust.sdk;
using DG.Tweening;
using Firebase.RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SaveLoadManager;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// LateUpdate divides the camera's y by this, so it is the height at which the bar reaches 1.
    /// </summary>
    public static float max_Y = 0;

    [System.Serializable]
    public class Texts
    {
        public Text txt_lvlStart;
        public Text txt_lvlEnd;
        public Text txt_timer;
        public Text txt_timer1;
        public Text txt_timer2;
        public Text txt_timer3;
        public Text txt_restartStage;
        public Text txt_continueStage;
        public Text txt_continueStage1;
        public Text txt_continueStage2;
        public Text txt_continueStage3;
        public Text txt_csvCode;
        public TextMesh txt_welcome;
        public TextMesh line25;
        public TextMesh line50;
        public TextMesh line75;
        public TextMesh bestLine;
    }
    public Texts txts;

    [System.Serializable]
    public class Buttons
    {
        public Button btn_noAds;
    }
    public Buttons btns;

    [System.Serializable]
    public class Images
    {
        public Image img_bar;
        public Image img_flash;
        public Image img_continueCountDownBar;
        public Image img_continueCountDownBar1;
        public Image img_continueCountDownBar2;
        public Image img_continueCountDownBar3;
    }
    public Images imgs;

    [System.Serializable]
    public class Panels
    {
        public GameObject pnl_menu;
        public GameObject pnl_restart;
        public GameObject pnl_continue;
        public GameObject pnl_continue1;
        public GameObject pnl_continue2;
        public GameObject pnl_continue3;
        public GameObject pnl_rate;
    }
    public Panels panels;

    public GameObject handAnimation;
    public IEnumerator coroutine;
    public ParticleSystem ps_confetti;

    public GameObject fpsIndicator;
    public GameObject buildButton;
    public GameObject restartButton;

    /// <summary>
    /// Fraction of the bar already counted as filled at camera y 0; the remaining 1 - alreadyFilled
    /// is spread across 0..max_Y.
    /// </summary>
    public static float alreadyFilled;
    float fillRate;


    /// <summary>
    /// Selects continue panel variant 0 to 3; every switch below treats any other value like 0.
    /// </summary>
    int continuePanelType;

    void LateUpdate()
    {
        // Example: alreadyFilled 0.2, max_Y 100 and camera y 50 give 0.2 + 0.8 * 0.5 = 0.6.
        fillRate = alreadyFilled + (1 - alreadyFilled) * (Camera.main.transform.position.y / max_Y);
        // Past max_Y the rate exceeds 1 and the bar is left as is; while the game is not running
        // the last value also stays.
        if (fillRate <= 1 && GameManager.isRunning)
        {
            imgs.img_bar.fillAmount = fillRate;
        }
    }

    void Start()
    {
        try
        {
            // TryParse leaves 0 when the value is not numeric, and the catch also falls back to 0
            // if reading remote config throws.
            int.TryParse(FirebaseRemoteConfig.GetValue("continue_screen").StringValue, out continuePanelType);
        }
        catch
        {
            continuePanelType = 0;
        }

        if (SaveLoadManager.isAdmin())
        {
            fpsIndicator.SetActive(true);
            buildButton.SetActive(true);
            restartButton.SetActive(true);
        }
        if (SaveLoadManager.hasNoAds())
        {
            btns.btn_noAds.gameObject.SetActive(false);
        }
    }

    public void startGameAnim()
    {
        handAnimation.SetActive(false);
        setActivePanel(panels.pnl_menu, false);
    }

    public void resetFillAmount()
    {
        fillRate = alreadyFilled;
        imgs.img_bar.fillAmount = alreadyFilled;
    }

    #region Panels and GameObjects Show/Hide

    /// <summary>
    /// Shows or hides a panel by tweening the alpha of every Button, Image and Text under pnl,
    /// including pnl's own, over 0.45 real seconds; bg_a is the alpha the panel's own Image reaches
    /// when shown.
    /// </summary>
    public void setActivePanel(GameObject pnl, bool isActive, float bg_a = 1)
    {
        Button[] buttons = pnl.GetComponentsInChildren<Button>(); //Buttons

        if (buttons.Length > 0)
        {
            foreach (Button button in buttons)
            {
                // Each element gets its own coroutine, so the delay on btn_noThanks holds back
                // only that element.
                StartCoroutine(ActivateButton(button, isActive));
            }
        }

        Image[] images = pnl.GetComponentsInChildren<Image>(); //Images
        // Null when the panel has no Image of its own; then no child matches bg and all reach full
        // alpha.
        Image bg = pnl.GetComponent<Image>();

        if (images.Length > 0)
        {
            foreach (Image image in images)
            {
                StartCoroutine(ActivateImage(image, isActive, bg, bg_a));
            }
        }

        Text[] texts = pnl.GetComponentsInChildren<Text>(); //Texts
        if (texts.Length > 0)
        {
            foreach (Text text in texts)
            {
                StartCoroutine(ActivateText(text, isActive));
            }
        }
    }

    IEnumerator ActivateButton(Button b, bool isActive)
    {
        // WaitForSeconds uses scaled time, so multiplying by timeScale keeps the real delay at 2
        // seconds; at timeScale 0.2 it waits 0.4 scaled seconds.
        if (b.gameObject.name == "btn_noThanks" && isActive)
        {
            yield return new WaitForSeconds(2 * Time.timeScale);
        }
        // Interactivity switches at once, so a hiding button stops taking clicks before its fade
        // ends.
        b.interactable = isActive;
        // Shown buttons enable now; hidden ones keep their state until the tween's OnComplete
        // turns them off.
        b.enabled = b.enabled || isActive;
        Color color = new Color(b.image.color.r, b.image.color.g, b.image.color.b, (isActive ? 1 : 0));

        // DOTween runs on scaled time by default, so 0.45 * timeScale is 0.45 real seconds.
        b.image.DOColor(color, 0.45f * Time.timeScale).OnComplete(() => b.enabled = b.enabled && isActive); //Tween
    }

    IEnumerator ActivateImage(Image i, bool isActive, Image bg, float bg_a)
    {
        if (i.gameObject.name == "btn_noThanks" && isActive)
        {
            yield return new WaitForSeconds(2 * Time.timeScale);
        }
        i.enabled = i.enabled || isActive;
        Color color = new Color(i.color.r, i.color.g, i.color.b, (isActive ? 1 : 0));
        // The panel's own background uses bg_a instead of 1, so the scene behind can stay partly
        // visible.
        if (i == bg && isActive)
        {
            color.a = bg_a;
        }
        i.DOColor(color, 0.45f * Time.timeScale).OnComplete(() => i.enabled = i.enabled && isActive); //Tween
    }

    IEnumerator ActivateText(Text t, bool isActive)
    {
        // Checks the parent's name because the label is a child of the button object.
        if (t.transform.parent.name == "btn_noThanks" && isActive)
        {
            yield return new WaitForSeconds(2 * Time.timeScale);
        }
        t.enabled = t.enabled || isActive;
        // txt_csvCode fades in to half alpha; every other text goes to 1.
        Color color = new Color(t.color.r, t.color.g, t.color.b, isActive ? (t.transform.name == "txt_csvCode" ? .5f : 1) : 0);
        t.DOColor(color, 0.45f * Time.timeScale).OnComplete(() => t.enabled = t.enabled && isActive); //Tween
    }

    #endregion

    #region Texts

    /// <summary>
    /// i and i + 1 label the bar's ends, while the stage texts use the saved level instead of i.
    /// </summary>
    public void setLevelTexts(int i)
    {
        txts.txt_lvlStart.text = i.ToString();
        txts.txt_lvlEnd.text = (i + 1).ToString();
        txts.txt_welcome.text = txts.txt_restartStage.text = "STAGE " + SaveLoadManager.getLevel();
        txts.txt_csvCode.text = GameManager.instance.levelGenerator.levelNumber;
        // Only the label of the active continue variant is updated.
        switch (continuePanelType)
        {
            case 0:
                txts.txt_continueStage.text = "STAGE " + SaveLoadManager.getLevel();
                break;
            case 1:
                txts.txt_continueStage1.text = "STAGE " + SaveLoadManager.getLevel();
                break;
            case 2:
                txts.txt_continueStage2.text = "STAGE " + SaveLoadManager.getLevel();
                break;
            case 3:
                txts.txt_continueStage3.text = "STAGE " + SaveLoadManager.getLevel();
                break;
            default:
                txts.txt_continueStage.text = "STAGE " + SaveLoadManager.getLevel();
                break;
        }
    }

    public void setWelcomeTextHeight(float f)
    {
        // Places the welcome label at world height f with x 0; the marker lines below measure from
        // this position.
        txts.txt_welcome.gameObject.transform.position = Vector2.up * f;
        txts.txt_welcome.text = "STAGE " + SaveLoadManager.getLevel();
    }

    /// <summary>
    /// Places the 25/50/75% markers just inside the right edge of the view, with each row 0.61
    /// world units. A marker whose fraction startRow has already reached moves to y -20, out of the
    /// way.
    /// </summary>
    public void setPercentageLinesHeight(float startRow, float fullLength)
    {
        float offset = GameManager.isContinueUsed ? 4.1f : 2.35f;
        // Half the orthographic view's width, so x - 0.05 is just inside the right edge.
        float x = (Camera.main.orthographicSize * Camera.main.aspect);
        Vector2 p = txts.txt_welcome.gameObject.transform.position;

        if (startRow / fullLength < 0.25f)
        {
            // Example: fullLength 100, startRow 10, p.y 0, offset 2.35 gives 15.25 + 2.35 - 6.1 =
            // 11.5.
            txts.line25.gameObject.transform.position = Vector2.up * (fullLength * 0.61f / 4 + p.y + offset - startRow * 0.61f) + Vector2.right * (x - 0.05f);
        }
        else
        {
            txts.line25.gameObject.transform.position = Vector2.up * (-20) + Vector2.right * (x - 0.05f);
        }

        if (startRow / fullLength < 0.50f)
        {
            txts.line50.gameObject.transform.position = Vector2.up * (fullLength * 0.61f / 2 + p.y + offset - startRow * 0.61f) + Vector2.right * (x - 0.05f);
        }
        else
        {
            txts.line50.gameObject.transform.position = Vector2.up * (-20) + Vector2.right * (x - 0.05f);
        }

        if (startRow / fullLength < 0.75f)
        {
            // 1.83 is 0.61 * 3, so this is the 75% row in the same units as the other two markers.
            txts.line75.gameObject.transform.position = Vector2.up * (1.83f * fullLength / 4 + p.y + offset - startRow * 0.61f) + Vector2.right * (x - 0.05f);
        }
        else
        {
            txts.line75.gameObject.transform.position = Vector2.up * (-20) + Vector2.right * (x - 0.05f);
        }
    }

    public void setBestPercentageLineHeight(float startRow, float fullLength, Color color, float best)
    {
        float offset = GameManager.isContinueUsed ? 4.1f : 2.35f;
        float x = (Camera.main.orthographicSize * Camera.main.aspect);
        Vector2 p = txts.txt_welcome.gameObject.transform.position;

        // best is a row count placed with the same formula as the markers.
        txts.bestLine.gameObject.transform.position = Vector2.up * (best * 0.61f + p.y + offset - startRow * 0.61f) + Vector2.right * (x - 0.05f);
        txts.bestLine.color = color;
        // Example: best 48 of 100 gives 48%, so line50 is hidden (|48 - 49| = 1) and the best line
        // shows.
        int bestPercent = (int)(100 * best / fullLength);
        txts.bestLine.gameObject.SetActive(bestPercent > 0);
        // A fixed marker within 3 points of the best percentage is hidden, so the best label
        // stands in for it.
        txts.line25.gameObject.SetActive(Mathf.Abs(bestPercent - 24) > 3);
        txts.line50.gameObject.SetActive(Mathf.Abs(bestPercent - 49) > 3);
        txts.line75.gameObject.SetActive(Mathf.Abs(bestPercent - 74) > 3);
        txts.bestLine.text = "Best: " + bestPercent + "%";
    }

    #endregion

    #region Animation&Timer
    public void gameOverAnimation(Action onComplete)
    {
        // Time is slowed first, so the 1.5 * 0.2 scaled-second flash still lasts 1.5 real seconds.
        slowDownTimer();

        imgs.img_flash.enabled = true;
        imgs.img_flash.DOColor(new Color(1, 1, 1, 0), 1.5f * Time.timeScale)
            .OnComplete(() =>
             {
                 imgs.img_flash.enabled = false;
                 // Resets to opaque white so the next flash starts fully visible.
                 imgs.img_flash.color = Color.white;
                 onComplete();
             });
    }

    public void slowDownTimer()
    {
        Time.timeScale = 0.2f;
        // Multiplied rather than set, so the result depends on the current value; speedUpTimer
        // sets it back to 0.02.
        Time.fixedDeltaTime *= 0.4f;
    }

    public void speedUpTimer()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.005f * 4;
    }

    #endregion

    #region Buttons

    public void openRestartPanel()
    {
        setActivePanel(panels.pnl_restart, true, .95f);
    }

    /// <summary>
    /// Resets the active variant's bar to full and its label to "10", fades the panel in and starts
    /// the countdown; variant 3 gets a 0.6 background alpha.
    /// </summary>
    public void openContinuePanel()
    {
        switch (continuePanelType)
        {
            case 0:
                imgs.img_continueCountDownBar.fillAmount = 1f;
                txts.txt_timer.text = "10";
                setActivePanel(panels.pnl_continue, true, .95f);
                break;
            case 1:
                imgs.img_continueCountDownBar1.fillAmount = 1f;
                txts.txt_timer1.text = "10";
                setActivePanel(panels.pnl_continue1, true, .95f);
                break;
            case 2:
                imgs.img_continueCountDownBar2.fillAmount = 1f;
                txts.txt_timer2.text = "10";
                setActivePanel(panels.pnl_continue2, true, .95f);
                break;
            case 3:
                imgs.img_continueCountDownBar3.fillAmount = 1f;
                txts.txt_timer3.text = "10";
                setActivePanel(panels.pnl_continue3, true, 0.6f);
                break;
            default:
                imgs.img_continueCountDownBar.fillAmount = 1f;
                txts.txt_timer.text = "10";
                setActivePanel(panels.pnl_continue, true, .95f);
                break;
        }
        startTimer();
    }

    public void openRatePanel()
    {
        setActivePanel(panels.pnl_rate, true);
    }

    public void closeRatePanel()
    {
        setActivePanel(panels.pnl_rate, false);
    }

    void startTimer()
    {
        coroutine = countDownForContinue();
        StartCoroutine(countDownForContinue());
    }

    /// <summary>
    /// Waits out the 0.45 s fade-in, tweens the bar to empty over 10 real seconds, then lowers the
    /// label once per real second from 9 to 0.
    /// </summary>
    IEnumerator countDownForContinue()
    {
        yield return new WaitForSeconds(0.45f * Time.timeScale);

        switch (continuePanelType)
        {
            case 0:
                imgs.img_continueCountDownBar.DOFillAmount(0, 10 * Time.timeScale);
                break;
            case 1:
                imgs.img_continueCountDownBar1.DOFillAmount(0, 10 * Time.timeScale);
                break;
            case 2:
                imgs.img_continueCountDownBar2.DOFillAmount(0, 10 * Time.timeScale);
                break;
            case 3:
                imgs.img_continueCountDownBar3.DOFillAmount(0, 10 * Time.timeScale);
                break;
            default:
                imgs.img_continueCountDownBar.DOFillAmount(0, 10 * Time.timeScale);
                break;
        }

        // Realtime waits keep the ticks at one second despite the slowed timeScale.
        yield return new WaitForSecondsRealtime(1f);
        for (int i = 9; i >= 0; i--)
        {
            switch (continuePanelType)
            {
                case 0:
                    txts.txt_timer.text = i.ToString();
                    break;
                case 1:
                    txts.txt_timer1.text = i.ToString();
                    break;
                case 2:
                    txts.txt_timer2.text = i.ToString();
                    break;
                case 3:
                    txts.txt_timer3.text = i.ToString();
                    break;
                default:
                    txts.txt_timer.text = i.ToString();
                    break;
            }

            // Stops counting once play has resumed or a rewarded ad has completed; closing the
            // panel is left to those paths.
            if (GameManager.isRunning || AdManager.rewardedCompleted)
            {
                break;
            }
            yield return new WaitForSecondsRealtime(1f);
            // After 0 has shown for a second, the panel closes without continuing unless a
            // rewarded ad is open.
            if (i == 0 && !AdManager.rewardedOpened)
            {
                closeContinuePanel(false);
            }
        }
    }

    #endregion

    #region GameMechanic
    /// <summary>
    /// StopAllCoroutines halts the countdown and any fade coroutines still waiting, but DOTween
    /// tweens already started keep running. Then both panels fade out, and the game is reset only
    /// if it is not already running.
    /// </summary>
    public void closeContinuePanel(bool isContinue)
    {
        StopAllCoroutines();

        setActivePanel(panels.pnl_restart, false);
        switch (continuePanelType)
        {
            case 0:
                setActivePanel(panels.pnl_continue, false);
                break;
            case 1:
                setActivePanel(panels.pnl_continue1, false);
                break;
            case 2:
                setActivePanel(panels.pnl_continue2, false);
                break;
            case 3:
                setActivePanel(panels.pnl_continue3, false);
                break;
            default:
                setActivePanel(panels.pnl_continue, false);
                break;
        }
        if (!GameManager.isRunning)
        {
            GameManager.instance.resetGame(isContinue);
        }
    }

    /// <summary>
    /// Always resets the game with no continue.
    /// </summary>
    public void closeRestartPanel()
    {
        setActivePanel(panels.pnl_restart, false);
        GameManager.instance.resetGame(false);
    }
    #endregion
}
