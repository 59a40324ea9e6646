using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from scene 0 with fresh saved prefs and plays typed commands as the example does.</summary>
public abstract class GameTest : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter console = Console.Out;
    private int read;

    protected GameTest() : this("") { }

    /// <summary>savedPrefs: lines of the prefs file that the start reads, e.g. "int coins=400".</summary>
    protected GameTest(string savedPrefs)
    {
        Player.prefsFile = Path.GetTempFileName();
        File.WriteAllText(Player.prefsFile, savedPrefs.Replace("; ", "\n"));
        Console.SetOut(output);
        Scenes.Register();
        Player.Start();
        Play("wait 0.1");
    }

    /// <summary>Runs commands separated by "; " and returns what they printed.</summary>
    protected string Play(string commands)
    {
        foreach (string line in commands.Split("; ")) Program.Run(line);
        string all = output.ToString(), printed = all.Substring(read);
        read = all.Length;
        return printed;
    }

    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>Quits and starts again; returns what the new start printed.</summary>
    protected string Restart()
    {
        Player.Quit();
        Player.Start();
        return Play("wait 0.1");
    }

    public void Dispose()
    {
        Player.Quit();
        Console.SetOut(console);
        File.Delete(Player.prefsFile);
        Assert.DoesNotContain("Exception", output.ToString());
        Assert.DoesNotContain("error:", output.ToString());
    }
}
