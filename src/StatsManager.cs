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
            // Tiers start at 0, so a max tier of -1 means no skins found yet.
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
        // These lambdas cannot be unsubscribed and no OnDisable exists, so each re-enable adds
        // another handler and counts twice.
        ShopManager.OnItemBought += (int tier) => BoxesBought++;
        Weapon.OnWeaponUpgrade += (int Tier) => MergesDone++;
        BoxButton.OnBoxButtonTapped += () => BoxButtonTapped++;
        Weapon.OnWeaponOpened += (int Tier) => BoxesOpened++;
        Box.OnMysteryBoxOpened += (Box tier) => MysteryBoxesOpened++;
    }
}
