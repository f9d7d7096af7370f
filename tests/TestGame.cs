using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from Preload on a reset engine with its own PlayerPrefs file, drives it
/// through the host's commands and reads what the host printed.
/// </summary>
public abstract class TestGame : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected TestGame()
    {
        Console.SetOut(output);
        Player.Boot(prefs);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Play(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var c in commands) Player.Run(c);
        return output.ToString();
    }

    /// <summary>A restart: the app leaves and the program starts again on the same PlayerPrefs.</summary>
    protected void Restart()
    {
        Player.Quit();
        Player.Boot(prefs);
    }
}
