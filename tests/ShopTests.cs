using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop, achievements and offline earnings of a case.</summary>
public class ShopTests : TestGame
{
    static bool Playing(SfxManager.SfxSound sound)
    {
        return AudioSourcePoolManager.Instance._audioSources.Any(s => s.clip == sound.Clip && s.isPlaying);
    }

    [Fact]
    public void TheShopSellsCratesUpToItsLevelAndRaisesPrices()
    {
        Seed(0, Stored(maxTier: 6, money: 1000, tiers: new[] { 0, 0, 0 }));
        Open(0);

        var shown = Play("click Shop", "show");
        Assert.Contains("ItemName: Pistols 2", shown);
        Assert.Contains("ItemPrice: 200", shown);
        Assert.Contains("ItemName: Pistols 3", shown);
        Assert.DoesNotContain("Pistols 4", shown);
        Assert.Contains("[Buy3]", shown);

        shown = Play("click Buy3", "show");
        Assert.Contains("ItemPrice: 460", shown);
        Assert.Equal(600, MoneyManager.Instance.Money, 6);
        Assert.Contains("crate of level 3", Board().Values);
        Assert.Equal(1, StatsManager.Instance.BoxesBought);

        Play("click Buy3", "click Buy3");
        Assert.Equal(140, MoneyManager.Instance.Money, 6);
        Assert.True(Playing(SfxManager.Instance.GUIWrong));

        shown = Play("wait 10", "click Buy2", "show");
        Assert.Contains("InfoText: Not enough slots.", shown);
        Assert.Equal(2, StatsManager.Instance.BoxesBought);
    }

    [Fact]
    public void AchievementsShowProgressAndClaimPaysPrizeTimesIncome()
    {
        var save = Stored(maxTier: 9, tiers: new[] { 9 });
        save.StatsMergesDone = 600;
        Seed(0, save);
        Open(0);

        Assert.Contains("AchievementsExclamation: !", Play("show"));
        var shown = Play("click Achievements", "show");
        Assert.Contains("AchievementName: Explorer", shown);
        Assert.Contains("AchievementDescription: Merge 1200 Weapons", shown);
        Assert.Contains("Prize: 17.06K", shown);
        Assert.Contains("[ClaimMerger] (can't be pressed)", shown);
        Assert.Equal(0.5f, Object.FindObjectsOfType<AchievementItemElement>()[3].PercentDoneBar.ValueF);

        var money = MoneyManager.Instance.Money;
        shown = Play("click ClaimExplorer", "show");

        Assert.Equal(money + 100 * 512 / 3.0, MoneyManager.Instance.Money, 3);
        Assert.Equal(1, AchievementsManager.Instance.Achievements[0].Level);
        Assert.Contains("AchievementDescription: Discover 15 Skins", shown);
        Assert.True(Playing(SfxManager.Instance.Milestone1));
        Assert.DoesNotContain("AchievementsExclamation", Play("click AchievementsClose", "wait 1.1", "show"));
    }

    [Fact]
    public void OfflineEarningsPayATenthOfIncomeAndDropCratesAndDoubleThroughAnAd()
    {
        SeedAndLeave(0, Stored(maxTier: 3, tiers: new[] { 3, 3 }), 600);

        var shown = Play("click OpenCase0", "wait 0.5", "show");

        Assert.Contains("OfflineEarning: You earned : 320 / Watch an ad to double it to / 640", shown);
        Assert.Equal(4, Board().Values.Count(v => v.StartsWith("crate")));
        Play("click Double", "click Yes");
        Assert.Equal(640, MoneyManager.Instance.Money, 3);

        Play("wait 1", "pause 3000");
        shown = Play("show");
        Assert.Contains("OfflineEarning: You earned : 576 / Watch an ad to double it to / 1.15K", shown);
    }
}
