/*
 * One shop row for a weapon tier: Setup(tier) stores the tier and shows the row's content only
 * while the tier is within the shop's item limit, and every purchase event refreshes the row so
 * its price follows the new item level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemElement : MonoBehaviour {

    public Image WeaponImage;
    public TextMeshProUGUI WeaponName;
    public TextMeshProUGUI WeaponSkin;
    public TextMeshProUGUI BuyPrice;
    public Button BuyButton;
    public GameObject Content;
    public Image RarityImage;

    /// <summary>
    /// -1 means no tier is assigned yet, so OnEnable skips refreshing until Setup(tier) has run.
    /// </summary>
    private int _tier = -1;

    public void Buy()
    {
        ShopManager.Instance.BuyItem(_tier);
    }

    void OnEnable()
    {
        if (_tier >= 0)
            Setup();

        ShopManager.OnItemBought += ShopManager_OnItemBought;
    }

    void OnDisable()
    {
        ShopManager.OnItemBought -= ShopManager_OnItemBought;
    }

    void ShopManager_OnItemBought(int tier)
    {
        Setup();
    }

    public void Setup(int tier)
    {
        _tier = tier;
        Setup();
    }

    void Setup()
    {
        // With MaxWeaponTier 6 the limit is 2, so tiers 1 and 2 show and higher rows stay hidden.
        if (_tier <= ShopManager.Instance.MaxItemLevel)
        {
            SetupAvailable(_tier);
            Content.SetActive(true);
        }
        else
        {
            Content.SetActive(false);
        }
    }

    void SetupAvailable(int tier)
    {
        if (tier == -1)
            return;
        WeaponData w = WeaponsBase.Instance.GetWeapon(tier);
        WeaponImage.sprite = w.Image;
        WeaponName.text = w.WeaponName;
        WeaponSkin.text = w.SkinName;
        BuyPrice.text = NumbersTools.Format(ShopManager.Instance.Price(tier));
        BuyButton.gameObject.SetActive(true);  
    }
}
