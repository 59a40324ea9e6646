// The host's part: starts scene 0, the menu, as a build of the game does, then reads typed commands,
// one a line, that stand for what a player does (see README.md). At the end of input the game quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player.Start();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        Player.Quit();
    }

    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "call": Find(w[1]).SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null); break;
                case "key": Player.Press(Enum.Parse<KeyCode>(w[1])); break;
                case "wait": Player.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "hit": Player.Collide(Find(w[1]), Find(w[2])); break;
                case "enter": Player.Trigger(Find(w[1]), Find(w[2])); break;
                case "break": Player.BreakJoint(Find(w[1])); break;
                case "select": Player.Select(Find(w[1])); break;
                case "prefs": Player.PrintPrefs(); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) { Console.WriteLine("error: " + e.Message); }
    }

    private static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
    }

    private static object Arg(string text)
    {
        if (bool.TryParse(text, out bool b)) return b;
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
        return text;
    }
}
