// The host: what the Unity player does for the game. It registers and loads the two scenes, runs
// frames (60 a second), and passes touches and button clicks read from standard input, one a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Name of the scene last built; the builders registered in Start set it before building.
    /// </summary>
    public static string scene;

    public static void Main()
    {
        Start();
        Console.WriteLine(Describe());
        string line;
        // Runs until standard input ends; blank lines are skipped and print nothing.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Run(line);
            Console.WriteLine(Describe());
        }
    }

    public static void Start()
    {
        Application.version = "1.0.0";
        Application.identifier = "com.studio.shapeclimb";
        SceneManager.scenes["splash"] = () => { scene = "splash"; Scenes.Splash(); };
        SceneManager.scenes["game"] = () => { scene = "game"; Scenes.Game(); };
        SceneManager.LoadScene("splash");
        // LoadScene only marks the scene as pending, so this frame is needed to build the splash,
        // at the frame's end, before the first Describe.
        Engine.Frame();
    }

    /// <summary>wait S | down X Y | drag X Y | up | click NAME | type NAME TEXT</summary>
    public static void Run(string command)
    {
        string[] words = command.Trim().Split(' ');
        switch (words[0])
        {
            case "wait":
                // Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames, "wait
                // 0.01" runs 1, and zero or a negative time runs none.
                for (int i = (int)Math.Round(float.Parse(words[1]) * 60); i > 0; i--) Engine.Frame();
                break;
            case "down":
            case "drag":
            case "up":
                // Touches reach the player only in the game scene while no panel other than the
                // menu is shown, so an open continue or restart panel swallows them.
                if (scene != "game" || Shown().Any(p => p != "menu")) return;
                // Without both coordinates the last position stays, so a bare "up" lets go where
                // the drag ended.
                if (words.Length == 3) Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                if (words[0] == "down") TouchController.instance.OnDown();
                else if (words[0] == "drag") TouchController.instance.OnDrag();
                else TouchController.instance.OnUp();
                break;
            case "click":
                // The first interactable button found with that name is clicked, so same-named
                // buttons on hidden panels are passed over; no match does nothing.
                UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1] && b.interactable)?.onClick.Invoke();
                break;
            case "type":
                // The words after the field name are joined with single spaces and each written \n
                // becomes a newline, so a multi-line CSV level fits on one input line; an unknown
                // field name throws.
                UnityEngine.Object.FindObjectsOfType<InputField>().First(f => f.name == words[1]).text =
                    string.Join(" ", words.Skip(2)).Replace("\\n", "\n");
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>The panels on the screen: those whose own image is on.</summary>
    public static string[] Shown()
    {
        UIManager.Panels p = GameManager.instance.uiManager.panels;
        return new[] { ("menu", p.pnl_menu), ("restart", p.pnl_restart), ("continue", p.pnl_continue), ("continue1", p.pnl_continue1),
                ("continue2", p.pnl_continue2), ("continue3", p.pnl_continue3), ("rate", p.pnl_rate) }
            .Where(x => x.Item2.GetComponent<Image>().enabled).Select(x => x.Item1).ToArray();
    }

    public static string Describe()
    {
        string head = $"[{Time.realtimeSinceStartup:0.00}s] {scene}";
        // Outside the game scene, or while GameManager.instance is null, only the admin indicator
        // is described: hidden when missing or inactive, white when its green channel is above
        // zero, otherwise red.
        if (scene != "game" || GameManager.instance == null)
        {
            GameObject indicator = UnityEngine.Object.FindObjectsOfType<SceneTransmission>().FirstOrDefault()?.adminIndicator;
            return head + " | admin indicator " + (indicator == null || !indicator.activeSelf ? "hidden"
                : indicator.GetComponent<SpriteRenderer>().color.g > 0 ? "white" : "red");
        }
        UIManager ui = GameManager.instance.uiManager;
        string[] shown = Shown();
        // The first continue panel shown picks its timer text by suffix: "continue2" gives
        // txt_timer2, and "continue" gives txt_timer.
        string panel = shown.FirstOrDefault(p => p.StartsWith("continue"));
        string countdown = panel == null ? ""
            : " | countdown " + UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == "txt_timer" + panel.Substring(8)).text;
        return head + $" | stage {SaveLoadManager.getLevel()} | bar {ui.imgs.img_bar.fillAmount:0.00}"
            + $" | camera {Camera.main.transform.position} | player {GameManager.instance.playerController.transform.position}"
            + $" | running {(GameManager.isRunning ? "yes" : "no")} | panels [{string.Join(",", shown)}]{countdown}"
            + $" | obstacles {UnityEngine.Object.FindObjectsOfType<Obstacle>().Length}";
    }
}
