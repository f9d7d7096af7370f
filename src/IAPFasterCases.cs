/*
 * Shows the single faster-cases upgrade offer, or a finished state, in a shop panel. It uses the
 * same flow as the other upgrade panels: it refreshes on enable and after each purchase completion
 * event, and Buy purchases the productID that the latest Setup stored.
 */
using UnityEngine;
using TMPro;

public class IAPFasterCases : MonoBehaviour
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

    /// <summary>
    /// Ignores which product finished and just rebuilds the panel from the current state.
    /// </summary>
    private void Purchaser_OnIAPDone(string productName)
    {
        Setup();
    }

    public void Setup()
    {
        if (IAPManager.Instance.ShouldShowFasterCases())
        {
            SetupLevel1();
            return;
        }

        // With no offer, a FasterCases count below 1 hides the panel; a count of 1 or more shows
        // the max message with an empty productID.
        if (GlobalManager.Instance.FasterCases < 1)
        {
            SetupNotVisible();
            return;
        }

        SetupMax();
    }

    private void SetupLevel1()
    {
        productID = "cm_fastercases";

        TitleText.text = "Faster Cases";
        DescriptionText.text = "+100% Speed\nDeliver cases faster";
        PrizeText.text = Purchaser.Instance.LocalizedPrice(productID);
        BuyText.text = "BUY";
        PanelGO.SetActive(true);
    }

    private void SetupMax()
    {
        productID = string.Empty;

        TitleText.text = "Faster Cases";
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
