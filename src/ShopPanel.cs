/*
 * Controls the shop window: Start shows the shop button only once the item limit reaches
 * MinItemLevel and creates one row per tier from 1 to WeaponsCount - 1. Each raise of the max
 * weapon tier can reveal the button with an exclamation mark, which opening the panel clears.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour {
    public Transform panel;
    public Transform ScrollContent;
    public ShopItemElement ShopItemElementPrefab;

    public GameObject Exclamation;
    public GameObject ShopButton;

	// Use this for initialization
	void Start () {

        HideExclamation();
        DeactivateShopButton();

        // Reached when MaxWeaponTier is at least 5, since MaxItemLevel is MaxWeaponTier minus 4.
        if (ShopManager.Instance.MaxItemLevel >= ShopManager.MinItemLevel)
            ActivateShopButton();

        SetupItems();
	}
	
    void OnEnable()
    {
        LevelManager.OnMaxWeaponTierChanged += ShowExclamation;
    }

    void OnDisable()
    {
        LevelManager.OnMaxWeaponTierChanged -= ShowExclamation;
    }

    public void Show()
    {
        HideExclamation();
        panel.gameObject.SetActive(true);
        Curtain.Instance.ShowCurtain();
    }

    void ShowExclamation()
    {
        if (ShopManager.Instance.MaxItemLevel >= ShopManager.MinItemLevel)
        {
            ActivateShopButton();
            Exclamation.SetActive(true);
        }
    }

    void HideExclamation()
    {
        Exclamation.SetActive(false);
    }

    void ActivateShopButton()
    {
        ShopButton.SetActive(true);
    }

    void DeactivateShopButton()
    {
        ShopButton.SetActive(false);
    }

    public void Hide()
    {
        panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();

        // Closing the panel always asks the ads manager for an interstitial.
        AdsManager.Instance.ShowInterstitial();
    }

    void SetupItems()
    {
        for (int i = ShopManager.MinItemLevel; i <= WeaponsBase.Instance.WeaponsCount-1;  i++)
        {
            ShopItemElement item = Object.Instantiate(ShopItemElementPrefab);
            item.transform.SetParent(ScrollContent, false);
            item.Setup(i);
        }    
    }
}
