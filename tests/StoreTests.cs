/*
 * Checks upgrades bought through the in-app purchase client. OpenStore seeds case 0 with twelve
 * weapons found and opens the upgrades panel. PayWith sets the transaction id a later purchase or
 * restore completes with, and without it the purchase fails. Results are read from the response
 * panel and from GlobalManager, PlayerPrefs and the ad and purchase managers, including after a
 * restart.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Upgrades sold through the store, their effects, restoring and the global save.</summary>
public class StoreTests : TestGame
{
    /// <summary>A case with 12 weapons found, so that every upgrade is on offer.</summary>
    string OpenStore()
    {
        // Index 11 marks twelve weapons found, enough to list every upgrade.
        GlobalStatsManager.Instance.SetupLastItem(0, 1, 11);
        Seed(0, Stored(tiers: new[] { 0, 1 }));
        Open(0);
        return Play("click IAPs", "show");
    }

    [Fact]
    public void TheUpgradesPanelOffersEachUpgradeAndTheUnpaidStoreFails()
    {
        var shown = OpenStore();

        Assert.Contains("BetterCasesTitle: Better Cases", shown);
        Assert.Contains("BetterCasesDescription: Level 1 -> Level 2 / Deliver level 2 weapons", shown);
        Assert.Contains("FasterCasesTitle: Faster Cases", shown);
        Assert.Contains("MoreMysteryTitle: More Random", shown);

        // No PayWith call precedes the click, so the purchase fails, no level is added and the
        // global key is never written.
        shown = Play("click BuyBetterCases", "show");

        Assert.Contains("ResponseTitle: purchase Failed", shown);
        Assert.Contains("ResponseDescription: Sorry, purchase failed", shown);
        Assert.Equal(0, GlobalManager.Instance.BetterCases);
        Assert.False(PlayerPrefs.HasKey("global"));
    }

    [Fact]
    public void APaidUpgradeAppliesSavesHidesTheBannerAndSaysSuccess()
    {
        OpenStore();
        // This id has the GPA. prefix and is accepted. The id without that prefix in the next fact
        // is reported as a hack attempt and adds no level.
        UM_InAppPurchaseManager.Client.PayWith("GPA.1234-5678");

        var shown = Play("click BuyBetterCases", "show");

        Assert.Contains("ResponseTitle: Success", shown);
        Assert.Contains("ResponseDescription: Purchased permanent / cm_bettercases1", shown);
        Assert.Contains("Ad: banner hidden", shown);
        // After the first Better Cases level, LevelInfo reads X2 and the avatar image turns on.
        // The panel title then counts level 2.
        Assert.Contains("LevelInfo: X2", shown);
        Assert.Equal(1, GlobalManager.Instance.BetterCases);
        Assert.True(PlayerPrefs.HasKey("global"));
        Assert.True(GuiManager.Instance.AvatarImage.gameObject.activeSelf);

        shown = Play("click ResponseOK", "click IAPs", "show");
        Assert.Contains("BetterCasesTitle: Better Cases (2)", shown);
    }

    [Fact]
    public void ATransactionThatIsNotTheStoresIsAHackAttempt()
    {
        OpenStore();
        UM_InAppPurchaseManager.Client.PayWith("1234-5678");

        var shown = Play("click BuyFasterCases", "show");

        Assert.Contains("ResponseDescription: Hack attempt detected!", shown);
        Assert.Equal(0, GlobalManager.Instance.FasterCases);
    }

    [Fact]
    public void RestoringReportsTheCountOrTheFailure()
    {
        UM_InAppPurchaseManager.Client.PayWith("GPA.1");
        // A paid case purchase gives one purchase to restore, and disconnecting the client makes
        // the next restore fail.
        Play("click OpenCase1", "click BuyCase", "wait 0.1", "click ResponseOK");

        var shown = Play("click Settings", "click Restore", "show");
        Assert.Contains("ResponseDescription: Restored 1 purchases.", shown);

        UM_InAppPurchaseManager.Client.IsConnected = false;
        shown = Play("click ResponseOK", "click Settings", "click Restore", "show");
        Assert.Contains("ResponseTitle: Restore Failed", shown);
    }

    [Fact]
    public void UpgradesFloorCratesLiftWeaponsHalveTheTimerAndRaiseTheMysteryChance()
    {
        // The upgrades are bought before the case is seeded, so it opens with them: a crate
        // counter of 5 and a multiplier of 1.5, shown as +50%.
        GlobalManager.Instance.BoughtFasterCases();
        GlobalManager.Instance.BoughtMoreMystery1();
        Seed(0, Stored(tiers: new[] { 0 }));
        Open(0);

        var shown = Play("show");
        Assert.Contains("BoxCounter: 5", shown);
        Assert.Contains("MysteryInfo: +50%", shown);
        Assert.Contains("LevelInfo: X1", shown);
        Assert.Equal(1.5f, GlobalManager.Instance.MysteryMultiplier);

        GlobalManager.Instance.BoughtBetterCases1();
        // Better Cases lifts the tier 0 weapon to Pistols 2, earning 2/3 per second, shown as
        // 0.66. A crate opened afterwards also yields Pistols 2.
        Assert.Contains("MoneyPerSec: 0.66/SEC", Play("show"));
        Play("wait 5");
        var crate = Board().First(t => t.Value.StartsWith("crate")).Key;
        Play("tap " + crate, "wait 0.5");

        var board = Board();
        Assert.StartsWith("Pistols 2", board[0]);
        Assert.StartsWith("Pistols 2", board[crate]);
    }

    [Fact]
    public void TheGlobalSaveKeepsUpgradesSettingsAndThePurchaseAcrossARestart()
    {
        UM_InAppPurchaseManager.Client.PayWith("GPA.9");
        // SFX off, a premium case purchase and level 2 More Mystery are saved, and the restart
        // must reload all three.
        Play("click Settings", "click SFX", "click SettingsClose", "click OpenCase5", "click PremiumBuy", "wait 0.1");
        GlobalManager.Instance.BoughtMoreMystery2();
        GlobalManager.Instance.Save();

        Restart();

        Assert.Equal(2, GlobalManager.Instance.MoreMystery);
        Assert.False(SettingsManager.Instance.SFX);
        Assert.True(Purchaser.Instance.IapDone);
        Assert.False(AdsManager.Instance.ShouldShowBanner);
        // After the restart, show still prints Premium 4 for CaseName8.
        Assert.Contains("CaseName8: Premium 4\n", Play("show"));
    }
}
