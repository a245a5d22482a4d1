using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: registers the build's scenes, loads scene 0 and turns each input line
/// into frames, key presses, clicks and messages.
/// </summary>
public static class Host
{
    static readonly string[] panels = { "PauseMenu", "WaveEnd", "LevelEnd", "Defeat" };

    public static void Start()
    {
        Scenes.Register();
        Engine.Load(0);
        // The first step runs Awake and Start on the menu's objects before any command arrives.
        Engine.Step();
    }

    /// <summary>Runs one command: wait SECONDS, press KEY, click NAME, send NAME METHOD [ARG], show.</summary>
    public static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var target = words.Length > 1 ? Engine.FindAny(words[1]) : null;
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "press":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                // Step turns the queued key or click on and clears it at the end of the frame, so
                // it is down for exactly this one frame.
                Engine.Step();
                break;
            case "click" when target != null:
                Engine.Click(Camera.main.WorldToScreenPoint(target.transform.position));
                Engine.Step();
                break;
            case "send" when target != null && words.Length > 3:
                target.SendMessage(words[2], Argument(words[3]));
                break;
            case "send" when target != null && words.Length == 3:
                target.SendMessage(words[2]);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine(target == null && words.Length > 1 ? "no object named " + words[1] : "unknown command: " + line);
                break;
        }
    }

    static object Argument(string word)
    {
        // An int is tried before a float, so "3" arrives as int 3 and "2.5" as float 2.5. Any
        // other word is looked up as an object name, which can give null.
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int whole)) return whole;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) return number;
        return Engine.FindAny(word);
    }

    static void Show()
    {
        foreach (var go in Engine.Objects)
            if (go.GetComponent<Text>() is Text text)
                Console.WriteLine("  " + go.name + ": " + text.text + (text.enabled && go.activeInHierarchy ? "" : " (hidden)"));
        var open = panels.Where(p => Engine.FindAny(p) is GameObject panel && panel.activeInHierarchy).ToArray();
        Console.WriteLine("  panels open: " + (open.Length > 0 ? string.Join(", ", open) : "none"));
    }
}
