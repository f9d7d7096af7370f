using System;
using System.Collections.Generic;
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

    /// <summary>Runs the commands and returns what was printed since the last call (or the start).</summary>
    protected string Play(params string[] commands)
    {
        foreach (var c in commands) Player.Run(c);
        var printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>A restart: the app leaves and the program starts again on the same PlayerPrefs.</summary>
    protected void Restart()
    {
        Player.Quit();
        Player.Boot(prefs);
    }

    /// <summary>The board as show prints it: tile number to what stands on it.</summary>
    protected Dictionary<int, string> Board()
    {
        return Play("show").Split('\n').SkipWhile(l => l != "Board:").Skip(1).Where(l => l.Contains(':'))
            .ToDictionary(l => int.Parse(l.Split(':')[0]), l => l.Substring(l.IndexOf(':') + 1).Trim());
    }

    /// <summary>A stored case: weapons of the given tiers on tiles 0, 1, 2, ...</summary>
    protected static SaveManager.CaseSave Stored(int level = 1, int maxTier = 0, double money = 0, params int[] tiers)
    {
        var save = new SaveManager.CaseSave { Level = level, MaxWeaponTier = maxTier, Money = money };
        for (int i = 0; i < tiers.Length; i++) save.Weapons.Add(new SaveManager.WeaponSave(tiers[i], i));
        return save;
    }

    /// <summary>Stores a case's progress as the game would, through SaveManager's own bytes.</summary>
    protected static void Seed(int caseNumber, SaveManager.CaseSave save)
    {
        var seeder = new GameObject("Seeder").AddComponent<SaveManager>();
        PlayerPrefs.SetString("case" + caseNumber, Convert.ToBase64String(seeder.CaseToBytes(save)));
        UnityEngine.Object.DestroyImmediate(seeder.gameObject);
    }

    /// <summary>Stores a case stamped with the device's clock, then the app is away for the given seconds.</summary>
    protected void SeedAndLeave(int caseNumber, SaveManager.CaseSave save, float seconds)
    {
        save.DeviceUptime = IdleTimer.GetElapsedTime();
        Seed(caseNumber, save);
        Play("pause " + seconds);
    }

    protected string Open(int caseNumber) { return Play("click OpenCase" + caseNumber, "wait 1"); }
}
