/*
 * Shows a shop panel offering the next better-cases upgrade tier, or a finished state once no tier
 * is offered. Setup asks IAPManager about each tier in turn and fills the shared text fields and
 * productID from the first tier it reports as showable. Buy then starts a purchase of that stored
 * productID. The panel rebuilds itself when enabled and after each purchase completion event, so
 * the offer moves on once a tier is bought.
 */
using UnityEngine;
using TMPro;

public class IAPBetterCases : MonoBehaviour
{

    public GameObject PanelGO;

    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI DescriptionText;
    public TextMeshProUGUI PrizeText;
    public TextMeshProUGUI BuyText;

    public IAPsPanel IAPsPanel;

    private string productID = string.Empty;

	public void Buy()
	{
        // Buys whichever productID the most recent Setup stored; the panel is hidden once the
        // purchase call returns.
        Purchaser.Instance.BuyProductID(productID);
        IAPsPanel.Hide();
    }

    void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a disabled panel is not
        // refreshed by purchases.
        Purchaser.OnIAPDone += Purchaser_OnIAPDone;

        Setup();
    }

    private void OnDisable()
    {
        Purchaser.OnIAPDone -= Purchaser_OnIAPDone;
    }

    private void Purchaser_OnIAPDone(string productName)
    {
        Setup();
    }

    public void Setup()
    {
        // Tiers are checked lowest first and the first true check wins; for example, if tier 1
        // reports false and tier 2 true, the panel offers cm_bettercases2.
        if (IAPManager.Instance.ShouldShowBetterCases1())
        {
            SetupLevel1();
            return;
        }

        if (IAPManager.Instance.ShouldShowBetterCases2())
        {
            SetupLevel2();
            return;
        }

        if (IAPManager.Instance.ShouldShowBetterCases3())
        {
            SetupLevel3();
            return;
        }

        // Reached only when no tier is offered: a BetterCases count below 1 hides the panel, and
        // any other count shows the max-level message.
        if (GlobalManager.Instance.BetterCases < 1)
        {
            SetupNotVisible();
            return;
        }

        SetupMax();
    }

    private void SetupLevel1()
    {
        productID = "cm_bettercases1";

        TitleText.text = "Better Cases";
        DescriptionText.text = "Level 1 -> Level 2\nDeliver level 2 weapons";
        PrizeText.text = Purchaser.Instance.LocalizedPrice(productID);
        BuyText.text = "BUY";
        PanelGO.SetActive(true);
    }

    private void SetupLevel2()
    {
        productID = "cm_bettercases2";

        TitleText.text = "Better Cases (2)";
        DescriptionText.text = "Level 2 -> Level 3\nDeliver level 3 weapons";
        PrizeText.text = Purchaser.Instance.LocalizedPrice(productID);
        BuyText.text = "BUY";
        PanelGO.SetActive(true);
    }

    private void SetupLevel3()
    {
        productID = "cm_bettercases3";

        TitleText.text = "Better Cases (3)";
        DescriptionText.text = "Level 3 -> Level 4\nDeliver level 4 weapons";
        PrizeText.text = Purchaser.Instance.LocalizedPrice(productID);
        BuyText.text = "BUY";
        PanelGO.SetActive(true);
    }
    private void SetupMax()
    {
        // Cleared so the stored product no longer names any tier.
        productID = string.Empty;

        TitleText.text = "Better Cases";
        DescriptionText.text = "Max level\nWell Done!";
        PrizeText.text = "Good";
        BuyText.text = "JOB!";
        PanelGO.SetActive(true);
    }

    void SetupNotVisible()
    {
        PanelGO.SetActive(false);
    }

}
