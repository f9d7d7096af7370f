using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The board of a case: crates, weapons, merging, earnings, levels, saving.</summary>
public class BoardTests : TestGame
{
    [Fact]
    public void CratesDropOnTheTimerUntilTheBoardIsFull()
    {
        Seed(0, Stored(tiers: new[] { 0, 1, 2, 3 }));
        Open(0);

        Assert.Contains("BoxCounter: 10", Play("show"));
        Play("wait 9.5");
        Assert.Equal(1, Board().Values.Count(v => v == "crate of level 1"));
        Play("wait 10");
        Assert.Equal(2, Board().Values.Count(v => v == "crate of level 1"));

        var shown = Play("wait 10", "show");

        Assert.Contains("BoxCounter: 10", shown);
        Assert.DoesNotContain("empty", shown);
        Assert.True(Object.FindObjectOfType<BoxButton>().SlotsFullImage.enabled);
    }

    [Fact]
    public void TappingTheCrateButtonTakesASecondOffTheTimer()
    {
        Seed(0, Stored(tiers: new[] { 0 }));
        Open(0);

        Play(Enumerable.Repeat("click BoxButton", 9).ToArray());

        Assert.Contains("crate of level 1", Board().Values);
        Assert.InRange(StatsManager.Instance.BoxButtonTapped, 8, 9);
    }

    [Fact]
    public void TappingACrateOpensItIntoAWeaponOfAtLeastTheBetterCasesLevel()
    {
        var save = Stored(tiers: new[] { 0 });
        save.Boxes.Add(new SaveManager.BoxSave(1, 1, false));
        save.Boxes.Add(new SaveManager.BoxSave(0, 2, false));
        Seed(0, save);
        Open(0);

        Play("tap 1", "wait 0.5");
        Assert.StartsWith("Pistols 2", Board()[1]);
        GlobalManager.Instance.BoughtBetterCases2();
        Play("tap 2", "wait 0.5");

        var board = Board();
        Assert.StartsWith("Pistols 3", board[0]);
        Assert.StartsWith("Pistols 3", board[1]);
        Assert.StartsWith("Pistols 3", board[2]);
        Assert.Equal(2, StatsManager.Instance.BoxesOpened);
    }

    [Fact]
    public void DraggingMergesEqualWeaponsMovesToEmptyTilesAndSwapsOthers()
    {
        Seed(0, Stored(maxTier: 2, tiers: new[] { 0, 0, 2, 1 }));
        Open(0);

        Play("drag 0 1", "wait 0.2");
        var board = Board();
        Assert.Equal("empty", board[0]);
        Assert.StartsWith("Pistols 2", board[1]);
        Assert.Equal(1, StatsManager.Instance.MergesDone);

        Play("drag 1 4", "wait 0.2");
        board = Board();
        Assert.Equal("empty", board[1]);
        Assert.StartsWith("Pistols 2", board[4]);

        Play("drag 2 4", "wait 0.2");
        board = Board();
        Assert.StartsWith("Pistols 2", board[2]);
        Assert.StartsWith("Pistols 3", board[4]);
    }

    [Fact]
    public void WeaponsEarnEveryThreeSecondsAndTheHudShowsMoney()
    {
        Seed(0, Stored(maxTier: 3, tiers: new[] { 3 }));
        Open(0);

        var shown = Play("wait 3.1", "show");

        Assert.Contains("Money: 8\n", shown);
        Assert.Contains("MoneyPerSec: 2.66/SEC", shown);
        Assert.Equal(8, MoneyManager.Instance.Money);

        var firstStats = StatsManager.Instance;
        Play("key Escape", "wait 1");
        Seed(0, Stored(tiers: new[] { 0, 0 }));
        Open(0);
        var raised = 0;
        MoneyManager.OnMoneyPerSecChanged += () => raised++;
        Assert.Contains("MoneyPerSec: 0.66/SEC", Play("drag 0 1", "wait 0.2", "show"));
        Assert.Equal(1, raised);
        Assert.Equal(0, firstStats.MergesDone);
    }

    [Fact]
    public void MergingToTheNextLevelAddsATileTheRankPanelAndTheHud()
    {
        var save = Stored(maxTier: 4, tiers: new[] { 4, 4 });
        save.Points = 6;
        Seed(0, save);
        Open(0);

        var shown = Play("drag 0 1", "wait 0.5", "show");

        Assert.Contains("NewRankName: Rank 2 <color=#4C4C5A>(2)", shown);
        Assert.Contains("Level: Level 2", shown);
        Assert.Contains("Points: 1/20", shown);
        Assert.Contains("Rank: RANK 2", shown);
        Assert.Equal(7, Board().Count);
    }

    [Fact]
    public void ANewHighestTierIsShownRecordedAndReported()
    {
        Seed(0, Stored(maxTier: 2, tiers: new[] { 2, 2 }));
        Open(0);

        var played = Play("drag 0 1", "show");

        Assert.Contains("NewItemName: Pistols 4", played);
        Assert.Contains("Game services: score 4 submitted to cm_unlockedweapons", played);
        Assert.Contains("Analytics: Complete Case0 Tier3", played);
        Assert.Contains("Analytics: Complete WeaponsUnlocked score 4", played);
        Assert.Equal(3, GlobalStatsManager.Instance.LastItem.ID);
        Assert.Equal(4, GlobalStatsManager.Instance.CountForCase(0));

        Play("key Escape", "wait 1");
        Seed(0, Stored(maxTier: 1, tiers: new[] { 1, 1 }));
        Open(0);
        Play("drag 0 1");
        Assert.Equal(4, GlobalStatsManager.Instance.CountForCase(0));
    }

    [Fact]
    public void AMysteryCrateRollsATierUpgradesThroughAnAdAndOpensIntoIt()
    {
        var save = Stored(maxTier: 15, tiers: new[] { 0 });
        save.Boxes.Add(new SaveManager.BoxSave(0, 1, true));
        Seed(0, save);
        Open(0);
        Random.InitState(7);

        var shown = Play("tap 1", "wait 2", "show");
        Assert.Contains("ContainerOpenText: <sprite=0>UPGRADE", shown);
        Assert.Equal(1, StatsManager.Instance.MysteryBoxesOpened);
        var first = Object.FindObjectOfType<UnlockingContainerPanel>().WeaponTiles[4].Tier;
        Assert.InRange(first, 2, 10);

        shown = Play("click ContainerOpen", "show");
        Assert.Contains("YesNoText: Do you want to watch", shown);
        Play("click Yes", "wait 2");
        var second = Object.FindObjectOfType<UnlockingContainerPanel>().WeaponTiles[4].Tier;
        Assert.InRange(second, first + 1, 11);

        Play("click ContainerClose", "wait 0.5");
        Assert.StartsWith("Pistols " + (second + 1), Board()[1]);

        Play("wait 10");
        Assert.Contains("crate of level 1", Board().Values);
        Play("key Escape", "wait 1");
        Open(0);
        Assert.Contains("crate of level 1", Board().Values);
    }

    [Fact]
    public void TheMysteryCrateAtTheTopTierOffersNoUpgrade()
    {
        var save = Stored(maxTier: 6, tiers: new[] { 0 });
        save.Boxes.Add(new SaveManager.BoxSave(0, 1, true));
        Seed(0, save);
        Open(0);

        var shown = Play("tap 1", "wait 2", "show");

        Assert.Contains("ContainerOpenText: MAX TIER", shown);
        Assert.Contains("[ContainerOpen] (can't be pressed)", shown);
    }

    [Fact]
    public void TheCaseIsSavedOnTimerPauseAndLeavingAndLoadsBack()
    {
        var save = Stored(level: 3, maxTier: 5, money: 500, tiers: new[] { 5, 1 });
        save.Boxes.Add(new SaveManager.BoxSave(2, 3, true));
        Seed(0, save);
        Open(0);
        Play("click BoxButton", "drag 1 7");
        var before = PlayerPrefs.GetString("case0");

        Play("wait 30");
        var timed = PlayerPrefs.GetString("case0");
        Assert.NotEqual(before, timed);
        Play("pause 1");
        Assert.NotEqual(timed, PlayerPrefs.GetString("case0"));

        Play("key Escape", "wait 1");
        Restart();
        Open(0);

        var board = Board();
        Assert.StartsWith("Pistols 6", board[0]);
        Assert.StartsWith("Pistols 2", board[7]);
        Assert.Equal("mystery crate", board[3]);
        Assert.Equal(3, LevelManager.Instance.CurrentLevel);
        Assert.Equal(5, LevelManager.Instance.MaxWeaponTier);
        Assert.Equal(1, StatsManager.Instance.BoxButtonTapped);
        Assert.True(MoneyManager.Instance.Money > 500);
    }

    [Fact]
    public void BackSavesAndGoesToMainAndTwoBacksWithinASecondQuit()
    {
        Seed(0, Stored(tiers: new[] { 0 }));
        Open(0);
        Play("tap 0");

        Play("click Back", "wait 0.5");

        Assert.Contains("Scene: Main", Play("show"));
        Assert.False(Engine.QuitRequested);
        Play("key Escape", "wait 0.5", "key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheTutorialRunsOnTheFirstStartOfTheFirstCase()
    {
        Open(0);

        var shown = Play("wait 0.6", "show");
        Assert.True(Object.FindObjectOfType<Tutorial>().Hand.activeSelf);
        Assert.Equal("crate of level 1", Board()[0]);
        Assert.DoesNotContain("[Back]", shown);

        Play("tap 0", "wait 1", "tap 1", "wait 1", "drag 0 1", "wait 2");

        Assert.Contains("[BoxButton]", Play("show"));
        Assert.StartsWith("Pistols 2", Board()[1]);
    }

    [Fact]
    public void TheCameraFramesTheActiveTilesAgainAfterALevelUp()
    {
        var save = Stored(level: 5, maxTier: 4, tiers: new[] { 4, 4 });
        save.Points = 46;
        Seed(0, save);
        Open(0);
        var camera = Camera.main;
        Assert.Equal((40f, -10f), (camera.transform.position.x, camera.transform.position.y));
        Assert.Equal(114 / 2 / camera.aspect, camera.orthographicSize, 3);

        Play("drag 0 1", "wait 1.5");

        Assert.Equal(6, LevelManager.Instance.CurrentLevel);
        Assert.Equal((40f, -20f), (camera.transform.position.x, camera.transform.position.y));
    }
}
