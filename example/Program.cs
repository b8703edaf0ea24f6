// The console host: starts the game on the engine stand-in, then takes one command a line and
// prints the screen after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed once at start and again for any line that matches no command; only tap, back, click,
    /// wait and quit are recognised.
    /// </summary>
    const string HELP = "commands: tap, back, click NAME, wait SECONDS, quit";

    public static void Main(string[] args)
    {
        Engine.Clear();
        // Seeded from the tick count, so random choices differ from run to run.
        UnityEngine.Random.InitState(Environment.TickCount);
        // Each option reads its values with ++i, so the loop steps over them. An unknown word, or
        // an option short of values, prints usage and exits before anything is built. For example,
        // --push needs three more words: with four arguments, i + 3 < 4 holds at i = 0.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length)
            {
                Engine.UsePrefs(args[++i]);
            }
            else if (args[i] == "--push" && i + 3 < args.Length)
            {
                // Set before Build, so the message is already in place when the scene is built.
                PushService.launchNotification = new PushMessage { title = args[++i], message = args[++i], amount = int.Parse(args[++i]) };
            }
            else
            {
                Console.WriteLine("usage: [--prefs FILE] [--push TITLE MESSAGE COINS]");
                return;
            }
        }
        var scene = Scene.Build();
        // The engine runs for one second, in the same unit wait takes, before the first screen is
        // printed.
        Engine.Run(1);
        Console.WriteLine(HELP);
        Print(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps everything after the first space as one
            // argument. An empty line gives an empty first word, which ends in the help text.
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "quit")
            {
                return;
            }
            else if (words[0] == "tap")
            {
                Engine.Tap();
            }
            else if (words[0] == "back")
            {
                Engine.Back();
            }
            else if (words[0] == "click" && words.Length == 2)
            {
                if (!Scene.Click(words[1]))
                {
                    Console.WriteLine("no button named " + words[1] + " on the screen");
                }
            }
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
            {
                Engine.Run(seconds);
            }
            else
            {
                Console.WriteLine(HELP);
                // Skips the settling run and the screen print.
                continue;
            }
            // Every accepted command is followed by 0.6 more seconds, so wait 2 advances 2.6
            // seconds in all.
            Engine.Run(0.6f);
            if (Engine.quit)
            {
                Console.WriteLine("the game has quit");
                return;
            }
            Print(scene);
        }
    }

    /// <summary>
    /// What is open, the texts and buttons on show, and during a round where the player is.
    /// </summary>
    static void Print(Scene scene)
    {
        // Top gives null only while the more-games overlay is showing.
        Transform top = Scene.Top();
        Console.WriteLine("== " + (top == null ? "more games overlay" : top.name) + " ==  coins " + scene.menu.balance.text);
        if (scene.gameplay.IsOpen())
        {
            Vector3 p = scene.player.transform.position;
            // Dying is reported before standing, and standing before in the air.
            string state = scene.player.isDying ? "dying" : scene.player.isPlayerOnPlatform ? "standing" : "in the air";
            Console.WriteLine($"  player at ({p.x:0.0}, {p.y:0.0}) {state}{(scene.player.shieldActivated ? ", shielded" : "")}, camera at {scene.camera.transform.position.y:0.0}");
        }
        foreach (var t in Engine.Active<Transform>().Where(t => t is RectTransform && Scene.Shown(t)))
        {
            var text = t.GetComponent<Text>();
            var tile = t.GetComponent<InventoryUiItem>();
            // Labels inside a button are indented deeper, under that button's line.
            bool onButton = t.parent != null && t.parent.GetComponent<UnityEngine.UI.Button>() != null;
            if (t.GetComponent<UnityEngine.UI.Button>() != null)
            {
                Sprite sprite = t.GetComponent<Image>().sprite;
                Console.WriteLine("  [" + t.name + "]" + (sprite == null ? "" : " (" + sprite.name + ")"));
            }
            else if (tile != null)
            {
                // A visible lock background wins; otherwise an enabled animator marks the selected
                // tile.
                Console.WriteLine("  [" + t.name + "] " + (tile.lockBg.activeSelf ? "locked" : tile.animator.enabled ? "selected" : "owned"));
            }
            else if (text != null && text.text != "")
            {
                Console.WriteLine((onButton ? "      " : "    ") + text.text.Replace("\n", " "));
            }
        }
    }
}
