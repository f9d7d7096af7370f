/*
 * Shows the more-random upgrade panel, which has two purchasable tiers followed by a max-level
 * state. Setup picks the first tier that IAPManager reports as showable, stores its productID for
 * Buy and writes the texts. Purchase completion events rebuild the panel while the component is
 * enabled.
 */
using UnityEngine;
using TMPro;
using System;

public class IAPMoreMystery : MonoBehaviour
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
        Purchaser.Instance.BuyProductID(productID);
        IAPsPanel.Hide();
    }

    void OnEnable()
    {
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
        // Tier 1 is checked before tier 2, so if both checks report true, cm_moremystery1 is
        // offered.
        if (IAPManager.Instance.ShouldShowMoreMystery1())
        {
            SetupLevel1();
            return;
        }

        if (IAPManager.Instance.ShouldShowMoreMystery2())
        {
            SetupLevel2();
            return;
        }

        // With no tier offered, a MoreMystery count below 1 hides the panel; otherwise the max
        // message is shown.
        if (GlobalManager.Instance.MoreMystery < 1)
        {
            SetupNotVisible();
            return;
        }

        SetupMax();
    }

    private void SetupLevel1()
    {
        productID = "cm_moremystery1";

        TitleText.text = "More Random";
        DescriptionText.text = "+50% Chance\nHigher chance of random cases";
        PrizeText.text = Purchaser.Instance.LocalizedPrice(productID);
        BuyText.text = "BUY";
        PanelGO.SetActive(true);
    }

    private void SetupLevel2()
    {
        productID = "cm_moremystery2";

        TitleText.text = "More Random (2)";
        // Same description as tier 1; only the title and product identifier differ.
        DescriptionText.text = "+50% Chance\nHigher chance of random cases";
        PrizeText.text = Purchaser.Instance.LocalizedPrice(productID);
        BuyText.text = "BUY";
        PanelGO.SetActive(true);
    }

    private void SetupMax()
    {
        productID = string.Empty;

        TitleText.text = "More Random";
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
