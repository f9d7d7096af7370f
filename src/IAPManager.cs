/*
 * Starts store purchases for six upgrades, each only when its ShouldShow check passes; the same
 * checks decide what is offered. Levels chain: better cases 1 needs level 0 and 8 unlocked tiers,
 * 2 needs exactly 1, 3 needs exactly 2; more mystery 1 needs 12 tiers and 2 needs level 1; faster
 * cases needs 10 tiers and level 0. The purchase is handed to Purchaser by product ID.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour {

    public static IAPManager Instance;

    void Awake() {
        IAPManager.Instance = this;
    }

    /// <summary>
    /// Returns silently when not offered, so tapping again for an owned level does nothing.
    /// </summary>
    public void BuyBetterCases1() {
        if (!ShouldShowBetterCases1()) {
            return;
        }

        Purchaser.Instance.BuyProductID("cm_bettercases1");
    }

    public void BuyBetterCases2() {
        if (!ShouldShowBetterCases2()) {
            return;
        }

        Purchaser.Instance.BuyProductID("cm_bettercases2");
    }

    public void BuyBetterCases3() {
        if (!ShouldShowBetterCases3()) {
            return;
        }

        Purchaser.Instance.BuyProductID("cm_bettercases3");
    }

    public void BuyFasterCases() {
        if (!ShouldShowFasterCases()) {
            return;
        }

        Purchaser.Instance.BuyProductID("cm_fastercases");
    }

    public void BuyMoreMystery1() {
        if (!ShouldShowMoreMystery1()) {
            return;
        }

        Purchaser.Instance.BuyProductID("cm_moremystery1");
    }

    public void BuyMoreMystery2() {
        if (!ShouldShowMoreMystery2()) {
            return;
        }

        Purchaser.Instance.BuyProductID("cm_moremystery2");
    }

    #region SHOULD_SHOW
    public bool ShouldShowBetterCases1() {
        return GlobalManager.Instance.BetterCases < 1 && (GlobalStatsManager.Instance.UnlockedWeapons >= 8);
    }

    public bool ShouldShowBetterCases2() {
        return GlobalManager.Instance.BetterCases == 1;
    }

    public bool ShouldShowBetterCases3() {
        return GlobalManager.Instance.BetterCases == 2;
    }

    public bool ShouldShowFasterCases() {
        return (GlobalStatsManager.Instance.UnlockedWeapons >= 10) && (GlobalManager.Instance.FasterCases < 1);
    }

    public bool ShouldShowMoreMystery1() {
        return GlobalManager.Instance.MoreMystery < 1 && (GlobalStatsManager.Instance.UnlockedWeapons >= 12);
    }

    public bool ShouldShowMoreMystery2() {
        return GlobalManager.Instance.MoreMystery == 1;
    }

    /// <summary>
    /// Same 8-tier threshold as the first better-cases offer.
    /// </summary>
    public bool ShouldShowIAPButton() {
        return GlobalStatsManager.Instance.UnlockedWeapons >= 8;
    }
    #endregion
}
