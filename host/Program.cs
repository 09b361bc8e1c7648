/*
 * Runs the game from standard input as a line-by-line script. Main registers splash scene 0 and
 * scene 1, which is the sample project when --sample is given. It then loads scene 0 and reads
 * commands until "quit" or the end of input. "wait N" advances the engine by N seconds. Every
 * other line goes to Engine.Run as a delegate, and Run dispatches it by its first word. Press
 * calls a script method by reflection, and Show prints what is on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Device;

/// <summary>
/// Example program doing Unity's part: registers the scenes, loads scene 0, runs frames and feeds
/// the typed commands of standard input to the game.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        bool sample = args.Contains("--sample");
        Engine.RegisterScene(0, "OGSplash", Scenes.BuildSplash);
        if (sample)
        {
            Engine.RegisterScene(1, "_Project (Sample)", SampleScenes.BuildProject);
        }
        else
        {
            Engine.RegisterScene(1, "_Project", Scenes.BuildProject);
        }
        Engine.LoadScene(0);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped before the echo, so a script can
            // hold comments that never reach the game.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // The "> " prefix makes it possible to match output to the command that caused it.
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            if (line.StartsWith("wait "))
            {
                // The invariant culture makes "wait 1.5" mean one and a half seconds under any
                // locale.
                Engine.RunSeconds(float.Parse(line.Substring(5), System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                Engine.Run(delegate { Run(line); });
            }
        }
    }

    static void Run(string line)
    {
        // Splitting into at most two parts keeps the spaces in the argument: "backdoor Reset Data"
        // gives the command "backdoor" and the rest "Reset Data".
        string[] words = line.Split(new char[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "tap":
                GameScene gameScene = UnityEngine.Object.FindObjectOfType<GameScene>();
                // rest is a child index of the tile container, so "tap 3" touches its fourth
                // child.
                gameScene.OnTileTouchDown(gameScene.m_tileInstantiateImage.transform.GetChild(int.Parse(rest)).gameObject);
                break;
            case "press":
                Press(rest);
                break;
            case "toggle":
                Toggle toggle = UnityEngine.Object.FindObjectsOfType<Toggle>().First(x => x.name == rest);
                // The value is flipped before the handler is pressed, so the handler reads the new
                // value. The handler is looked up by the toggle's name in
                // SampleScenes.ToggleHandlers.
                toggle.isOn = !toggle.isOn;
                Press(SampleScenes.ToggleHandlers[rest]);
                break;
            case "alert":
                NativeDevice.PressAlertButton(int.Parse(rest));
                break;
            case "type":
                TouchScreenKeyboard.Finish(rest);
                break;
            case "knob":
                OG.Backdoor.PressKnob();
                break;
            case "backdoor":
                OG.Backdoor.PressButton(rest);
                break;
            case "background":
                Engine.SendApplicationPause(true);
                break;
            case "foreground":
                Engine.SendApplicationPause(false);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("[Host] unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// What a wired button does: calls the public method on the Nth active script of that type.
    /// </summary>
    static void Press(string target)
    {
        // target is "Type.Method" with an optional 1-based instance number.
        // "SettingSceneSample.OnSoundToggleClick 2" calls that method on the second script of that
        // type that is enabled and active in the hierarchy. With no number, the first such script
        // is used.
        string[] parts = target.Split(' ');
        string[] names = parts[0].Split('.');
        int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        Type type = typeof(OGRoot).Assembly.GetType(names[0]);
        MonoBehaviour script = UnityEngine.Object.FindObjectsOfType(type).Cast<MonoBehaviour>()
            .Where(x => x.enabled && x.gameObject.activeInHierarchy).ElementAt(nth - 1);
        // Invoke passes no arguments, so the method must be a public instance method without
        // parameters.
        type.GetMethod(names[1], BindingFlags.Public | BindingFlags.Instance).Invoke(script, null);
    }

    /// <summary>
    /// Prints the screen: the scenes shown, each active Text, the board and the alert on screen.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("== screen ==");
        var shown = UnityEngine.Object.FindObjectsOfType<OGBaseScene>()
            .Where(x => x.m_canvas != null && x.m_canvas.activeInHierarchy).Select(x => x.GetType().Name);
        Console.WriteLine("scenes: " + string.Join(", ", shown));
        GameScene gameScene = UnityEngine.Object.FindObjectOfType<GameScene>();
        Transform board = gameScene != null ? gameScene.m_tileInstantiateImage.transform : null;
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Texts under the board are left out because the board is printed as a grid below.
            // Empty texts are skipped. Newlines are written as a backslash and n, so each Text
            // stays on one line.
            if (!string.IsNullOrEmpty(text.text) && (board == null || !IsUnder(text.transform, board)))
            {
                Console.WriteLine(text.name + ": " + text.text.Replace("\n", "\\n"));
            }
        }
        if (board != null && board.gameObject.activeInHierarchy && board.childCount > 0)
        {
            // The column count is the board image width divided by the first tile's width,
            // rounded. A 300-wide board with 100-wide tiles gives 3 columns, so 9 tiles print as
            // three rows.
            int width = Mathf.RoundToInt(gameScene.m_boardImage.GetComponent<RectTransform>().sizeDelta.x / board.GetChild(0).GetComponent<RectTransform>().sizeDelta.x);
            Console.WriteLine("board:");
            for (int row = 0; row * width < board.childCount; row++)
            {
                List<string> cells = new List<string>();
                for (int i = row * width; i < Math.Min(board.childCount, (row + 1) * width); i++)
                {
                    // A tile's number is read from its name after "Tile Image ". The number
                    // childCount - 1 is the empty slot and prints as ".". Other numbers print
                    // one-based, so "Tile Image 0" shows 1.
                    int number = int.Parse(board.GetChild(i).name.Substring("Tile Image ".Length));
                    cells.Add(number == board.childCount - 1 ? "." : (number + 1).ToString());
                }
                Console.WriteLine("  " + string.Join(" ", cells));
            }
        }
        Alert alert = NativeDevice.CurrentAlert;
        if (alert != null)
        {
            Console.WriteLine("alert: " + alert.title + ": " + alert.message.Replace("\n", "\\n"));
            for (int i = 0; i < alert.buttons.Length; i++)
            {
                // The index printed here is the number the "alert" command takes.
                Console.WriteLine("  [" + i + "] " + alert.buttons[i]);
            }
        }
        Console.WriteLine("== end ==");
    }

    static bool IsUnder(Transform t, Transform ancestor)
    {
        // The walk starts at t itself, so a transform counts as under itself.
        for (; t != null; t = t.parent)
        {
            if (t == ancestor)
            {
                return true;
            }
        }
        return false;
    }
}
