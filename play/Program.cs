/*
 * Drives the race scene from a script of typed commands and prints a log of what happens in it.
 * Main registers and loads the scene, reads the commands, and hands each one to Run. Run turns a
 * command into mouse input, key input or direct calls on the scene's scripts, then advances
 * frames. Every frame goes through Frame, which steps the host and compares the scene against
 * values kept in static fields, so that only changes are printed. Status prints the whole screen
 * after each command and once per game second, and the sceneLoaded handler resets the remembered
 * values so a reloaded scene is reported afresh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dreamteck.Splines;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine host's part for the race: loads the race scene, delivers the player's commands from
/// standard input, runs the frames and prints what the screen shows.
/// </summary>
static class Program
{
    const string Usage = "commands: tap | hold X | release | wait S | key D | pause | resume | revive | restart";

    /// <summary>
    /// Last pointer x, kept so that release and later presses land where hold put the pointer.
    /// </summary>
    static float mouseX = Screen.width / 2f;
    /// <summary>
    /// lastSecond is the last whole game second that printed a status; events and ads count the log
    /// entries already printed.
    /// </summary>
    static int lastSecond, events, ads;
    /// <summary>
    /// Values seen on the previous frame, used to report changes only; a null means nothing has
    /// been seen yet in this scene.
    /// </summary>
    static bool wasAlive = true;
    static string kills, levelPassed;

    static void Main()
    {
        // A fixed seed, so draws from UnityEngine.Random repeat from run to run.
        UnityEngine.Random.InitState(4);
        RaceScene.Register();
        // Resets the remembered values on each load, so a crash or a level message in the new
        // scene is reported again and its first kill text is not taken for a knock.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Say("scene loaded: " + scene.name);
            wasAlive = true;
            kills = levelPassed = null;
        };
        Host.Load(RaceScene.Name);
        // Commands come only from redirected input, one per line, trimmed, with blank lines
        // dropped.
        List<string> commands = Console.IsInputRedirected
            ? Console.In.ReadToEnd().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList()
            : new List<string>();
        // Without input the run taps once and watches for 40 seconds.
        if (commands.Count == 0) commands = new List<string> { "tap", "wait 40" };
        foreach (string command in commands)
        {
            Console.WriteLine("> " + command);
            // A line of one or more words always reaches Run, because blank lines were filtered
            // out, so words[0] exists.
            if (!Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.Error.WriteLine("unknown command '" + command + "'; " + Usage);
            Status();
        }
    }

    static bool Run(string[] words)
    {
        // Presses always use mid-height; only x varies.
        float y = Screen.height / 2f;
        switch (words[0])
        {
            case "tap":
                // A tap always presses at the centre, and later releases use the centre too.
                mouseX = Screen.width / 2f;
                Host.Mouse(true, mouseX, y);
                Frame();
                Host.Mouse(false, mouseX, y);
                break;
            // A missing or unparsable number fails the when clause and falls through to default,
            // so the command is reported as unknown.
            case "hold" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x):
                mouseX = x;
                Host.Mouse(true, mouseX, y);
                break;
            case "release":
                Host.Mouse(false, mouseX, y);
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // The loop runs one frame short of the rounded count, and the Frame after the
                // switch makes it up; if FrameTime were 1/60, wait 2 gives 120, so the loop runs
                // 119 times. A wait of 0 still runs that one frame.
                for (int i = Mathf.FloorToInt(seconds / Host.FrameTime + 0.5f); i > 1; i--) Frame();
                break;
            // Enum.TryParse here is case-sensitive and also accepts numeric values.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Host.Key(key);
                break;
            case "pause":
                RaceScene.Controls.Pause();
                break;
            case "resume":
                RaceScene.Controls.Play();
                break;
            case "revive":
                // Goes through the manager that outlives scene loads, not through the scene's UI.
                RaceScene.Manager.ShowRewardBasedVideo();
                break;
            case "restart":
                RaceScene.PreTap.TapToPlayOrContinue();
                break;
            default:
                return false;
        }
        // Every known command ends with at least one frame, so its effect is visible before Status
        // runs.
        Frame();
        return true;
    }

    /// <summary>One frame, then a line for each thing that happened in it, and the screen once a game second.</summary>
    static void Frame()
    {
        // Step runs first so the checks below see this frame's state; the two loops use events and
        // ads as cursors, so each log entry prints exactly once.
        Host.Step();
        while (events < GameAnalytics.Events.Count) Say("analytics: " + GameAnalytics.Events[events++]);
        while (ads < AdLog.Shown.Count) Say("ad shown: " + AdLog.Shown[ads++]);
        // Fires only on the frame alive turns false, not on every frame the kart stays crashed.
        if (wasAlive && !RaceScene.Controls.alive) Say("crash at " + Distance().ToString("F0", CultureInfo.InvariantCulture));
        wasAlive = RaceScene.Controls.alive;
        string killText = RaceScene.Kart.killText.text;
        // The first frame after a load only records the text.
        if (kills != null && killText != kills) Say("rival knocked, " + killText);
        kills = killText;
        UnityEngine.UI.Text passed = RaceScene.Kart.levelPassedText;
        // Reported when the panel is showing a text not yet reported; while the panel is hidden
        // the last text is kept, so the same text shown again is not repeated.
        if (passed.gameObject.activeSelf && passed.text != levelPassed) Say(passed.text + ", level saved: CL " + PlayerPrefs.GetInt("CL"));
        levelPassed = passed.gameObject.activeSelf ? passed.text : levelPassed;
        // Compares whole seconds, so at most one status line prints per game second, even if a
        // frame spans several.
        if (Mathf.FloorToInt(Time.time) > lastSecond)
        {
            lastSecond = Mathf.FloorToInt(Time.time);
            Status();
        }
    }

    /// <summary>
    /// Distance in road units, not percent.
    /// </summary>
    static float Distance() => RaceScene.At(RaceScene.Follower);

    static void Status()
    {
        UI ui = RaceScene.Ui;
        // When several panels are active, game over wins, then in game, then tap to play.
        string panel = ui.gameOver.activeSelf ? "game over" : ui.inGame.activeSelf ? "in game" : RaceScene.TapToPlay.activeSelf ? "tap to play" : "-";
        // A disabled follower does not move, so its speed shows as 0 before the race starts.
        float speed = RaceScene.Follower.enabled ? RaceScene.Follower.followSpeed : 0f;
        Say(string.Format(CultureInfo.InvariantCulture,
            "[{0}] {1} | score {2} | best {3} | {4} | speed {5:F0} | road {6:F0}/{7:F0} | x {8:F1} | {9} | {10}",
            RaceScene.StartText.text, RaceScene.LevelText.text, RaceScene.Score.score, PlayerPrefs.GetInt("HighScore"),
            RaceScene.Kart.killText.text, speed, Distance(), RaceScene.Road.CalculateLength(),
            RaceScene.Kart.transform.localPosition.x, panel, Ahead()));
    }

    /// <summary>The nearest wall ahead, with its gap lanes (-1 left, 0 middle, 1 right), and the rivals on the road.</summary>
    static string Ahead()
    {
        // Walls are compared with the kart by percent, which is cheaper than distance and keeps
        // the same order.
        double kart = RaceScene.Follower.result.percent;
        // Obstacles and rivals are read as direct children of the generator object.
        Transform[] spawned = RaceScene.Generator.transform.Cast<Transform>().ToArray();
        // Strictly ahead: a wall at exactly the kart's percent counts as passed. The nearest wall
        // is the one with the smallest percent; FirstOrDefault yields null when none is left.
        ObstacleDoor wall = spawned.Select(t => t.GetComponent<ObstacleDoor>())
            .Where(d => d != null && d.GetComponent<SplinePositioner>().result.percent > kart)
            .OrderBy(d => d.GetComponent<SplinePositioner>().result.percent).FirstOrDefault();
        // Gap lanes are joined with slashes, so a wall built with gaps -1 and 1 prints "gap -1/1".
        string next = wall == null ? "no wall ahead" : string.Format(CultureInfo.InvariantCulture, "wall at {0:F0} gap {1}",
            RaceScene.At(wall.GetComponent<SplinePositioner>()), string.Join("/", wall.door));
        // Counts every rival child, whether ahead of or behind the kart.
        return next + " | rivals " + spawned.Count(t => t.GetComponent<CompetitorController>() != null);
    }

    /// <summary>
    /// The game time is padded to six characters, so 3.5 prints as "  3.50s" and the log columns
    /// line up.
    /// </summary>
    static void Say(string line) => Console.WriteLine(Time.time.ToString("F2", CultureInfo.InvariantCulture).PadLeft(6) + "s  " + line);
}
