/*
 * Popup offering premium cases. It shows progress toward discovering REQUIRED weapons and the
 * localized store price, and Buy starts the purchase.
 */
using TMPro;
using UnityEngine;

public class PremiumCasesPanel : MonoBehaviour
{
    public static PremiumCasesPanel Instance;

    public GameObject panel;

    public TextMeshProUGUI UnlockDescription;
    public TextMeshProUGUI UnlockCounter;

    public EnergyBar UnlockBar;

    public TextMeshProUGUI BuyPrice;

    public const int REQUIRED = 60;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        UnlockDescription.text = string.Format("Discover {0} Weapons", REQUIRED);
        UnlockCounter.text = string.Format("{0}/{1}", GlobalStatsManager.Instance.UnlockedWeapons, REQUIRED);

        // The bar takes a fraction: 30 of 60 weapons gives 0.5, and counts above 60 give more than
        // 1.
        UnlockBar.SetValueF(GlobalStatsManager.Instance.UnlockedWeapons/(float)REQUIRED);

        BuyPrice.text = Purchaser.Instance.LocalizedPrice("cm_premiumcases");

        panel.SetActive(true);
        Curtain.Instance.ShowCurtain();
    }

    public void Hide()
    {
        panel.SetActive(false);

        Curtain.Instance.HideCurtain();
    }

    public void Buy()
    {
        // The panel closes before the purchase starts, and Purchaser's events then drive any
        // feedback.
        Hide();
        
        Purchaser.Instance.BuyProductID("cm_premiumcases");
    }


}
