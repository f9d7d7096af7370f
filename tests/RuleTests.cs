using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : TestGame
{
    [Fact]
    public void CasesUnlockAtEightTenTwelveAndFourteenFindsOfTheCaseBeforeOrSixtyWeapons()
    {
        var rules = CaseRequirementsManager.Instance;
        var stats = GlobalStatsManager.Instance;
        int[] needed = { 8, 10, 12, 14 };
        for (int i = 0; i < 4; i++)
        {
            stats.SetupLastItem(0, i, needed[i] - 2);
            Assert.False(rules.CheckIfIsAvailable(i + 1));
            stats.SetupLastItem(0, i, needed[i] - 1);
            Assert.True(rules.CheckIfIsAvailable(i + 1));
        }
        Assert.Equal(5, stats.UnlockedCases);

        stats.SetupLastItem(0, 4, 14);
        Assert.Equal(59, stats.UnlockedWeapons);
        Assert.False(rules.CheckIfIsAvailable(5));
        stats.SetupLastItem(0, 4, 15);
        Assert.True(rules.CheckIfIsAvailable(8));
        Assert.False(rules.CheckIfIsAvailable(11));
        Assert.Equal(9, stats.UnlockedCases);
    }

    [Fact]
    public void UpgradeLevelsAreClampedAndNeverLowered()
    {
        var global = GlobalManager.Instance;
        global.BetterCases = 7;
        global.MoreMystery = 5;
        global.FasterCases = 4;
        Assert.Equal((3, 2, 1), (global.BetterCases, global.MoreMystery, global.FasterCases));
        Assert.Equal(2f, global.MysteryMultiplier);
        Assert.Equal(0.5f, global.FasterCasesMultiplier);

        global.BoughtBetterCases1();
        global.BoughtMoreMystery1();
        Assert.Equal((3, 2), (global.BetterCases, global.MoreMystery));

        var stored = new GlobalManager.GlobalSave(9, 9, 9, true, true, false);
        PlayerPrefs.SetString("global", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(stored))));
        Restart();
        Assert.Equal((3, 2, 1), (GlobalManager.Instance.BetterCases, GlobalManager.Instance.MoreMystery, GlobalManager.Instance.FasterCases));
    }

    [Fact]
    public void OfflineEarningsStopAtEighteenMinutesAndNeedAnEarlierSave()
    {
        var save = Stored(maxTier: 3, tiers: new[] { 3, 3, 3 });
        SeedAndLeave(0, save, 5000);
        Open(0);
        Assert.Equal(0.1 * 8 * 1080, OfflineManager.Instance.IdleTimeMoney, 3);

        save.DeviceUptime = IdleTimer.GetElapsedTime() + 100;
        Seed(1, save);
        GlobalStatsManager.Instance.OpenCase(1);
        Play("key Escape", "wait 1");
        Assert.DoesNotContain("OfflineEarning", Open(1) + Play("show"));
    }

    [Fact]
    public void TheSaveBinderRefusesForeignTypesInsideCollectionsToo()
    {
        var manager = new GameObject("Saves").AddComponent<SaveManager>();
        var stream = new System.IO.MemoryStream();
#pragma warning disable SYSLIB0011
        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new List<System.Collections.ArrayList> { new System.Collections.ArrayList() });
#pragma warning restore SYSLIB0011

        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => manager.CaseFromBytes(stream.ToArray()));
    }

    [Fact]
    public void AchievementProgressIsTheShareOfTheStepAndOnlyAFullStepCompletes()
    {
        var save = Stored(maxTier: 6, tiers: new[] { 0 });
        save.StatsBoxesOpened = 450;
        Seed(0, save);
        Open(0);
        var achievements = AchievementsManager.Instance;
        var unlocker = achievements.Achievements.Find(a => a.AchievementType == AchievementType.BoxesOpened);

        Assert.Equal(1.5f, achievements.AchievementCompleted(unlocker));
        achievements.CompleteAchievement(unlocker);
        Assert.Equal(1, unlocker.Level);
        Assert.Equal(0.15f, achievements.AchievementCompleted(unlocker), 3);
        achievements.CompleteAchievement(unlocker);
        Assert.Equal(1, unlocker.Level);

        unlocker.Level = 3;
        Assert.Equal(0, achievements.AchievementCompleted(unlocker));
        Assert.Contains("AchievementDescription: Well done!", Play("click Achievements", "show"));
    }

    [Fact]
    public void MysteryCratesDropFromShopLevelThreeOnly()
    {
        Seed(0, Stored(maxTier: 6, tiers: new[] { 0 }));
        Open(0);
        var button = UnityEngine.Object.FindObjectOfType<BoxButton>();
        Assert.False(button.MysteryBoxAvailable);

        LevelManager.Instance.MaxWeaponTier = 7;
        Assert.True(button.MysteryBoxAvailable);
    }

    [Fact]
    public void MoneyIsShortenedWithUnitsAndTwoDecimalsCut()
    {
        Assert.Equal("0.66", NumbersTools.Format(2 / 3.0));
        Assert.Equal("999.99", NumbersTools.Format(999.999));
        Assert.Equal("1.23K", NumbersTools.Format(1234));
        Assert.Equal("999.99K", NumbersTools.Format(999999));
        Assert.Equal("1M", NumbersTools.Format(1000000));
        Assert.Equal("2.5B", NumbersTools.Format(2.5e9));
        Assert.Equal("1500T", NumbersTools.Format(1.5e15));
        Assert.Equal("460", NumbersTools.Format(400 * 1.15));
    }
}
