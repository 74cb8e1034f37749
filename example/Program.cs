/*
 * Runs the game from the console. It builds the scene, runs one frame so every active script has
 * had Start, then reads one command a line. Each command presses a panel button through
 * UIController, sets an input axis that PlayerController reads, or runs whole seconds of frames.
 * After each command it prints the visible panels, the ad counts and, during a round, the
 * leaderboard.
 */
using System;
using System.Linq;
using Heyzap;
using UnityEngine;

/// <summary>
/// Starts the game in the console: reads the player's actions from standard input, one a line,
/// runs the frame loop and prints what the screen shows.
/// </summary>
public static class Program
{
    const string ACTIONS = "actions: play | steer H V (each -1..1) | wait N (seconds) | watch | nothanks | ok | quit";

    public static void Main()
    {
        Scene.build();
        Engine.RunFrame();
        Console.WriteLine("You paint in " + hex(SkinManager.instance.getPlayerColor()) + ". " + ACTIONS);
        show();
        var ui = UIController.instance;
        string line;
        // Input ends on end of stream or on a trimmed "quit".
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Splitting drops repeated spaces, and the appended empty word keeps short lines in
            // range. For example, "steer 1" gives steer, 1 and "", so v fails to parse and the
            // usage line is printed instead of an index error.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
            if (words[0] == "play") press(ui.mainMenuPanel, ui.playClicked);
            else if (words[0] == "watch") press(ui.secondPanel, ui.watchAdClicked);
            else if (words[0] == "nothanks") press(ui.secondPanel, ui.noThanksClicked);
            else if (words[0] == "ok") press(ui.gameOverPanel, ui.gameOverContinueClicked);
            else if (words[0] == "steer" && float.TryParse(words[1], out var h) && float.TryParse(words[2], out var v))
            {
                // Clamping matters because the player keeps only the direction. "steer 5 1"
                // becomes 1, 1, a diagonal heading, not the flatter one that 5, 1 would give.
                Input.SetAxis("Horizontal", Math.Clamp(h, -1, 1));
                Input.SetAxis("Vertical", Math.Clamp(v, -1, 1));
            }
            else if (words[0] == "wait" && int.TryParse(words[1], out var seconds))
            {
                // Each second is 32 frames of 1/32 s, and the screen is printed after each second.
                // A zero or negative count runs nothing.
                for (int i = 0; i < seconds; i++)
                {
                    Scene.run(1);
                    show();
                }
            }
            else if (words[0] != "") Console.WriteLine(ACTIONS);
        }
    }

    /// <summary>A button can be pressed only while its panel is on screen.</summary>
    static void press(GameObject panel, Action handler)
    {
        if (!panel.activeInHierarchy)
        {
            Console.WriteLine("That button is not on screen.");
            return;
        }
        handler();
        show();
    }

    static void show()
    {
        var ui = UIController.instance;
        var panels = new[] { ui.mainMenuPanel, ui.inGamePanel, ui.secondPanel, ui.gameOverPanel }.Where(p => p.activeInHierarchy);
        Console.WriteLine("[" + Time.time.ToString("0.0") + " s] " + string.Join(", ", panels.Select(p => p.name))
            + "; ads shown: " + HZInterstitialAd.shownCount + " interstitial, " + HZIncentivizedAd.shownCount + " rewarded");
        if (ui.inGamePanel.activeInHierarchy)
        {
            var rows = LeaderBoardManager.instance.leaderBoardRowInfoList;
            Console.WriteLine("  " + string.Join(" | ", rows.Select(r => r.playerImage.gameObject.activeInHierarchy ? hex(r.playerImage.color) + " " + r.playerText.text : "out")));
            foreach (var row in rows.Where(r => r.eliminationImage.gameObject.activeInHierarchy))
                Console.WriteLine("  " + row.playerEliminationText.text);
        }
        if (ui.gameOverPanel.activeInHierarchy) Console.WriteLine("  " + ui.gameOverText.text);
    }

    static string hex(Color c)
    {
        // Each channel is scaled to 0..255 and truncated: 0.5 gives 127, so orange (1, 0.5, 0)
        // prints as #FF7F00.
        return $"#{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}";
    }
}
