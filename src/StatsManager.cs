/*
 * Counts player actions by listening to static game events while enabled. SaveManager reads these
 * counters into each save and writes them back on load, and two properties derive further stats
 * from the level manager.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour {
    public static StatsManager Instance;

    public int BoxesBought;
    public int MergesDone;
    public int BoxButtonTapped;
    public int BoxesOpened;
    public int MysteryBoxesOpened;

    public int SkinsDiscovered
    {
        get
        {
            // Tiers count from 0, so a max tier of 4 means 5 skins; the -1 set for a fresh save
            // gives 0.
            return LevelManager.Instance.MaxWeaponTier + 1;
        }
    }

    public int RankLevel
    {
        get
        {
            return LevelManager.Instance.CurrentLevel;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        ShopManager.OnItemBought += ShopManager_OnItemBought;
        Weapon.OnWeaponUpgrade += Weapon_OnWeaponUpgrade;
        BoxButton.OnBoxButtonTapped += BoxButton_OnBoxButtonTapped;
        Weapon.OnWeaponOpened += Weapon_OnWeaponOpened;
        Box.OnMysteryBoxOpened += Box_OnMysteryBoxOpened;
    }

    void OnDisable()
    {
        ShopManager.OnItemBought -= ShopManager_OnItemBought;
        Weapon.OnWeaponUpgrade -= Weapon_OnWeaponUpgrade;
        BoxButton.OnBoxButtonTapped -= BoxButton_OnBoxButtonTapped;
        Weapon.OnWeaponOpened -= Weapon_OnWeaponOpened;
        Box.OnMysteryBoxOpened -= Box_OnMysteryBoxOpened;
    }

    /// <summary>
    /// Each handler ignores its argument and only adds one to its counter.
    /// </summary>
    void ShopManager_OnItemBought(int tier) { BoxesBought++; }
    void Weapon_OnWeaponUpgrade(int Tier) { MergesDone++; }
    void BoxButton_OnBoxButtonTapped() { BoxButtonTapped++; }
    void Weapon_OnWeaponOpened(int Tier) { BoxesOpened++; }
    void Box_OnMysteryBoxOpened(Box box) { MysteryBoxesOpened++; }
}
