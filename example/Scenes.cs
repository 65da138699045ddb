// The two scenes that the game names, built in code as Unity would load them (engine scenes are
// not written here). Sprites are blank placeholders; buttons are wired as the scenes would be.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Number of obstacle shapes: index i gets a sprite, an inner-fill sprite, an obstacle prefab
    /// and a collider prefab, and the sprite at 0 is the player's first shape.
    /// </summary>
    const int shapeCount = 11;

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        // With a null parent the object stays at the root, where its local position is also its
        // world position.
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    static Collider2D Box(GameObject o, float width, float height, bool isTrigger)
    {
        // The Collider2D here carries a size and acts as an axis-aligned box; isTrigger decides
        // whether overlaps give trigger or collision messages.
        var box = o.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return box;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Image Picture(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Image>();
    }

    static Button MakeButton(string name, GameObject parent, Action onClick)
    {
        GameObject o = Make(name, parent);
        o.AddComponent<Image>();
        var button = o.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        // Every button gets a child Text called label, which Hidden also fades and turns off.
        Label("label", o);
        return button;
    }

    /// <summary>A hidden panel: faded out and its components off, as UIManager leaves it.</summary>
    static GameObject Hidden(GameObject panel)
    {
        // Alpha drops to 0 and every Image, Text and Button under the panel is switched off;
        // GetComponentsInChildren includes the panel's own Image, the one Host.Shown checks, so a
        // hidden panel does not count as shown.
        foreach (Image i in panel.GetComponentsInChildren<Image>())
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, 0);
            i.enabled = false;
        }
        foreach (Text t in panel.GetComponentsInChildren<Text>())
        {
            t.color = new Color(t.color.r, t.color.g, t.color.b, 0);
            t.enabled = false;
        }
        foreach (Button b in panel.GetComponentsInChildren<Button>())
            b.interactable = b.enabled = false;
        return panel;
    }

    public static void Splash()
    {
        var transmission = Make("SceneTransmission").AddComponent<SceneTransmission>();
        transmission.adminIndicator = Make("adminIndicator");
        transmission.adminIndicator.AddComponent<SpriteRenderer>();
        // The indicator starts inactive, so Describe reports it hidden until SceneTransmission
        // activates it.
        transmission.adminIndicator.SetActive(false);
        // The two tap buttons sit at the root, outside any canvas, and call SceneTransmission's
        // handlers directly.
        MakeButton("btn_threeTap", null, transmission.OnThreeTapButton);
        MakeButton("btn_oneTap", null, transmission.OnOneTapButton);
    }

    public static void Game()
    {
        GameObject cameraObject = Make("Main Camera");
        // The tag lets Camera.main find this camera, which Host.Describe reads.
        cameraObject.tag = "MainCamera";
        // A z of -10 matches the position GameManager.resetGame returns the camera to.
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>().orthographicSize = 7;
        // The camera's body carries the climb: GameManager sets its velocity, and the player and
        // the strips below are its children.
        var cameraRigid = cameraObject.AddComponent<Rigidbody2D>();

        var shapes = new Sprite[shapeCount];
        var innerFills = new Sprite[shapeCount];
        var obstacles = new Obstacle[shapeCount];
        var colliders = new Collider2D[shapeCount];
        for (int i = 0; i < shapeCount; i++)
        {
            shapes[i] = new Sprite { name = "shape" + i };
            innerFills[i] = new Sprite { name = "innerFill" + i };
            GameObject o = Make("obstacle" + i);
            o.isAsset = true;
            o.AddComponent<SpriteRenderer>().sprite = shapes[i];
            // The obstacle's own 0.525 box starts disabled, and Physics2D.Step skips disabled
            // colliders, so until it is enabled only the 0.1 trigger child can touch anything.
            Box(o, 0.525f, 0.525f, false).enabled = false;
            var obstacle = o.AddComponent<Obstacle>();
            obstacle.rigid = o.AddComponent<Rigidbody2D>();
            // In Unity a child collider without its own body uses its parent's, and
            // Physics2D.Enter also messages the body's object, so the Obstacle on the parent hears
            // this trigger.
            Box(Make("trig", o), 0.1f, 0.1f, true);
            obstacles[i] = obstacle;
            GameObject c = Make("collider" + i);
            c.isAsset = true;
            colliders[i] = Box(c, 0.5f, 0.5f, false);
        }

        GameObject playerObject = Make("Player", cameraObject);
        // Local z 10 under the camera at z -10 puts the player at world z 0, 3.53 below the view's
        // centre.
        playerObject.transform.localPosition = new Vector3(0, -3.53f, 10);
        var player = playerObject.AddComponent<PlayerController>();
        var touch = playerObject.AddComponent<TouchController>();
        touch.player_rigid = playerObject.AddComponent<Rigidbody2D>();
        touch.camera_rigid = cameraRigid;
        player.touchController = touch;
        player.spriteRenderer = playerObject.AddComponent<SpriteRenderer>();
        player.spriteRenderer.sprite = shapes[0];
        player.innerFill = Make("innerFill", playerObject).AddComponent<SpriteRenderer>();
        player.particleMask = Make("particleMask", playerObject).AddComponent<SpriteMask>();
        player.gameOverParticle = Make("gameOverParticle", playerObject).AddComponent<ParticleSystem>();
        player.gameOverParticle2 = Make("gameOverParticle2", playerObject).AddComponent<ParticleSystem>();
        player.trailParticle = Make("trailParticle", playerObject).AddComponent<ParticleSystem>();
        // The player's collider is on a child, so its messages reach the player's scripts through
        // the player's body, as with the obstacle trigger.
        Box(Make("shapeCollider", playerObject), 0.5f, 0.5f, false);

        // The strips are 40 wide and 0.3 high and move with the camera; with orthographic size 7
        // the view spans y -7 to 7 about its centre, so MotionTrigger sits on the top edge,
        // LineSpawner 0.5 above it, and ObstacleDestroyer 1.5 below the bottom.
        Box(Make("MotionTrigger", cameraObject, 0, 7), 40, 0.3f, true).gameObject.AddComponent<MotionTrigger>();
        Box(Make("ObstacleDestroyer", cameraObject, 0, -8.5f), 40, 0.3f, true).gameObject.AddComponent<ObstacleDestroyer>();
        GameObject spawnerObject = Box(Make("LineSpawner", cameraObject, 0, 7.5f), 40, 0.3f, true).gameObject;
        var gradient = Make("GradientBG", cameraObject, 0, 0).AddComponent<SpriteRenderer>();
        gradient.material = new Material();

        var ui = Make("UIManager").AddComponent<UIManager>();
        var level = Make("LevelGenerator").AddComponent<LevelGenerator>();
        spawnerObject.AddComponent<LineSpawner>().levelGenerator = level;
        level.obstacles = obstacles;
        level.colliders = colliders;
        level.shapes = shapes;
        level.innerFills = innerFills;
        level.playerController = player;
        level.finishLine = Make("FinishLine");
        level.gradientBG = gradient;

        // The managers are added after the level objects; none has woken yet, since the engine
        // runs Awake on the next frame for every behaviour not yet woken.
        var game = Make("GameManager").AddComponent<GameManager>();
        var rate = Make("RateManager").AddComponent<RateManager>();
        var ads = Make("AdManager").AddComponent<AdManager>();
        var build = Make("BuildManager").AddComponent<BuildManager>();
        Make("EventSystem").AddComponent<EventSystem>();
        game.uiManager = ui;
        game.levelGenerator = level;
        game.playerController = player;
        game.rateManager = rate;
        game.cameraRigid = cameraRigid;

        GameObject canvas = Make("Canvas");
        // The UI groups start empty and are filled field by field below; any field not set here
        // stays unset.
        ui.txts = new UIManager.Texts();
        ui.btns = new UIManager.Buttons();
        ui.imgs = new UIManager.Images();
        ui.panels = new UIManager.Panels();
        ui.imgs.img_bar = Picture("img_bar", canvas);
        ui.imgs.img_bar.fillAmount = 0;
        ui.imgs.img_flash = Picture("img_flash", canvas);
        ui.imgs.img_flash.enabled = false;
        ui.txts.txt_lvlStart = Label("txt_lvlStart", canvas);
        ui.txts.txt_lvlEnd = Label("txt_lvlEnd", canvas);

        // The menu panel is not passed to Hidden, so it starts shown, and it is the one panel with
        // which Host still passes touches on.
        ui.panels.pnl_menu = Make("pnl_menu", canvas);
        ui.panels.pnl_menu.AddComponent<Image>();
        ui.txts.txt_csvCode = Label("txt_csvCode", ui.panels.pnl_menu);
        ui.btns.btn_noAds = MakeButton("btn_noAds", ui.panels.pnl_menu, null);
        ui.handAnimation = Make("hand", canvas);

        ui.panels.pnl_restart = Make("pnl_restart", canvas);
        ui.panels.pnl_restart.AddComponent<Image>();
        ui.txts.txt_restartStage = Label("txt_restartStage", ui.panels.pnl_restart);
        MakeButton("btn_restart", ui.panels.pnl_restart, ui.closeRestartPanel);
        Hidden(ui.panels.pnl_restart);

        var continuePanels = new GameObject[4];
        var timers = new Text[4];
        var stages = new Text[4];
        var bars = new Image[4];
        // A k of 0 gives no suffix, so the panels are pnl_continue and pnl_continue1 to
        // pnl_continue3, matching the names in Host.Shown and the txt_timer lookup.
        for (int k = 0; k < 4; k++)
        {
            string suffix = k == 0 ? "" : k.ToString();
            continuePanels[k] = Make("pnl_continue" + suffix, canvas);
            continuePanels[k].AddComponent<Image>();
            timers[k] = Label("txt_timer" + suffix, continuePanels[k]);
            stages[k] = Label("txt_continueStage" + suffix, continuePanels[k]);
            bars[k] = Picture("img_continueCountDownBar" + suffix, continuePanels[k]);
            // All four panels have buttons of the same two names; Hidden disables those on hidden
            // panels, so a click by name reaches the shown panel's.
            MakeButton("btn_continueAd", continuePanels[k], ads.ShowRewardedVideo);
            // No Thanks closes the panel with false, while the rewarded video closes it with true.
            MakeButton("btn_noThanks", continuePanels[k], () => ui.closeContinuePanel(false));
            Hidden(continuePanels[k]);
        }
        (ui.panels.pnl_continue, ui.panels.pnl_continue1, ui.panels.pnl_continue2, ui.panels.pnl_continue3) =
            (continuePanels[0], continuePanels[1], continuePanels[2], continuePanels[3]);
        (ui.txts.txt_timer, ui.txts.txt_timer1, ui.txts.txt_timer2, ui.txts.txt_timer3) = (timers[0], timers[1], timers[2], timers[3]);
        (ui.txts.txt_continueStage, ui.txts.txt_continueStage1, ui.txts.txt_continueStage2, ui.txts.txt_continueStage3) =
            (stages[0], stages[1], stages[2], stages[3]);
        (ui.imgs.img_continueCountDownBar, ui.imgs.img_continueCountDownBar1, ui.imgs.img_continueCountDownBar2, ui.imgs.img_continueCountDownBar3) =
            (bars[0], bars[1], bars[2], bars[3]);

        ui.panels.pnl_rate = Make("pnl_rate", canvas);
        ui.panels.pnl_rate.AddComponent<Image>();
        MakeButton("btn_rateNow", ui.panels.pnl_rate, rate.OpenPlayStore);
        MakeButton("btn_rateLater", ui.panels.pnl_rate, rate.CloseAndroidPopup);
        Hidden(ui.panels.pnl_rate);

        // The FPS indicator, build button and admin restart button start inactive; the input field
        // and level button are children of the build button and go with it.
        ui.fpsIndicator = Make("fpsIndicator", canvas);
        Label("txt_fps", ui.fpsIndicator);
        ui.fpsIndicator.SetActive(false);
        ui.buildButton = MakeButton("btn_build", canvas, build.OnBuildButtonClick).gameObject;
        build.inputField = Make("inp_build", ui.buildButton).AddComponent<InputField>();
        MakeButton("btn_level", ui.buildButton, level.OnLevelButtonClick);
        ui.buildButton.SetActive(false);
        ui.restartButton = MakeButton("btn_adminRestart", canvas, ui.closeRestartPanel).gameObject;
        ui.restartButton.SetActive(false);

        // These five are world-space TextMesh objects rather than canvas Text; only txt_welcome is
        // placed, at y 5.25.
        ui.txts.txt_welcome = Make("txt_welcome", null, 0, 5.25f).AddComponent<TextMesh>();
        ui.txts.line25 = Make("line25").AddComponent<TextMesh>();
        ui.txts.line50 = Make("line50").AddComponent<TextMesh>();
        ui.txts.line75 = Make("line75").AddComponent<TextMesh>();
        ui.txts.bestLine = Make("bestLine").AddComponent<TextMesh>();
        // GameManager plays this confetti when the player passes the finish line.
        ui.ps_confetti = Make("confetti").AddComponent<ParticleSystem>();
    }
}
