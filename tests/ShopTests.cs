/*
 * Checks the shop, achievements and offline earnings of case 0 through TestGame's commands. Prices
 * and texts are read from show output, and money, stats and sounds from the managers. Playing
 * tells whether a sound's clip is playing on any pool source, which is how a refused purchase and
 * an achievement claim are detected.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop, achievements and offline earnings of a case.</summary>
public class ShopTests : TestGame
{
    /// <summary>
    /// It matches by clip and playing state, so a source that has finished playing no longer
    /// counts.
    /// </summary>
    static bool Playing(SfxManager.SfxSound sound)
    {
        return AudioSourcePoolManager.Instance._audioSources.Any(s => s.clip == sound.Clip && s.isPlaying);
    }

    [Fact]
    public void TheShopSellsCratesUpToItsLevelAndRaisesPrices()
    {
        // Max tier 6, three tier 0 weapons and 1000 money; the shop lists crates up to Pistols 3
        // only.
        Seed(0, Stored(maxTier: 6, money: 1000, tiers: new[] { 0, 0, 0 }));
        Open(0);

        var shown = Play("click Shop", "show");
        Assert.Contains("ItemName: Pistols 2", shown);
        Assert.Contains("ItemPrice: 200", shown);
        Assert.Contains("ItemName: Pistols 3", shown);
        Assert.DoesNotContain("Pistols 4", shown);
        Assert.Contains("[Buy3]", shown);

        // Buying Pistols 3 costs 400 (1000 to 600), raises its next price to 460 and puts a level
        // 3 crate on the board.
        shown = Play("click Buy3", "show");
        Assert.Contains("ItemPrice: 460", shown);
        Assert.Equal(600, MoneyManager.Instance.Money, 6);
        Assert.Contains("crate of level 3", Board().Values);
        Assert.Equal(1, StatsManager.Instance.BoxesBought);

        // The first click pays 460 (600 to 140). The second cannot afford 460 and plays the wrong
        // sound.
        Play("click Buy3", "click Buy3");
        Assert.Equal(140, MoneyManager.Instance.Money, 6);
        Assert.True(Playing(SfxManager.Instance.GUIWrong));

        // With the board full, Buy2 is refused for lack of slots, and BoxesBought stays at 2.
        shown = Play("wait 10", "click Buy2", "show");
        Assert.Contains("InfoText: Not enough slots.", shown);
        Assert.Equal(2, StatsManager.Instance.BoxesBought);
    }

    [Fact]
    public void AchievementsShowProgressAndClaimPaysPrizeTimesIncome()
    {
        Seed(0, Stored(maxTier: 5, tiers: new[] { 5 }));
        Assert.Contains("[Achievements]", Open(0) + Play("show"));
        Play("key Escape", "wait 1");

        // 600 merges is half of the 1200 target, hence 0.5 on the bar. The prize 100 * 512 / 3 =
        // 17066.67 prints as 17.06K.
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

        // Claiming pays exactly that prize, raises the first achievement to level 1 and moves its
        // goal on to discovering 15 skins.
        Assert.Equal(money + 100 * 512 / 3.0, MoneyManager.Instance.Money, 3);
        Assert.Equal(1, AchievementsManager.Instance.Achievements[0].Level);
        Assert.Contains("AchievementDescription: Discover 15 Skins", shown);
        Assert.True(Playing(SfxManager.Instance.Milestone1));
        Assert.DoesNotContain("AchievementsExclamation", Play("click AchievementsClose", "wait 1.1", "show"));
    }

    [Fact]
    public void OfflineEarningsPayATenthOfIncomeAndDropCratesAndDoubleThroughAnAd()
    {
        // A case's first session: a third a second for 600 or 601 s away.
        var shown = Play("click OpenCase0", "wait 1", "tap 0", "wait 1", "pause 600", "show");
        // One tier 0 weapon earns a third per second, and a tenth of that over 600 s is 600 / 3 /
        // 10 = 20.
        Assert.Contains("OfflineEarning: You earned : 20", shown);
        Assert.Equal(5, Board().Values.Count(v => v.StartsWith("crate")));
        Play("click OfflineClose", "key Escape", "wait 1");

        SeedAndLeave(0, Stored(maxTier: 3, tiers: new[] { 3, 3 }), 600);
        shown = Play("click OpenCase0", "wait 0.5", "show");

        var earned = OfflineManager.Instance.IdleTimeMoney;
        // Two tier 3 weapons earn 16/3 per second, so dividing the earning by a tenth of that must
        // give about the 600 s away.
        Assert.InRange(earned / (0.1 * 16 / 3), 599.99, 601.01);
        Assert.Contains("OfflineEarning: You earned : " + NumbersTools.Format(earned) + " / Watch an ad to double it to / " + NumbersTools.Format(earned * 2), shown);
        Assert.Equal(4, Board().Values.Count(v => v.StartsWith("crate")));
        Play("click Double", "click Yes");
        // The case starts with no money, so after doubling through the ad it holds exactly twice
        // the earning.
        Assert.Equal(2 * earned, MoneyManager.Instance.Money, 3);

        Play("wait 1", "pause 3000");
        shown = Play("show");
        // A later 3000 s pause shows 576, doubled to 1.15K.
        Assert.Contains("OfflineEarning: You earned : 576 / Watch an ad to double it to / 1.15K", shown);
    }
}
