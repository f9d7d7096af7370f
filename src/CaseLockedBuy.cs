/*
 * Fills the purchase side of the locked-case panel for cases 1 to 4 and buys the matching in-app
 * product. Setup maps the case number to a product ID, then reads the case's sprite and name from
 * Cases and the localized price from Purchaser. Buy reuses the stored ID and closes the enclosing
 * CaseLockedPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CaseLockedBuy : MonoBehaviour
{
    public Image CaseImage;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    public TextMeshProUGUI Price;

    private string productID = string.Empty;
    public void Setup(int caseNumber)
    {
        // Out-of-range numbers leave every field untouched, so a later Buy uses the ID from the
        // previous Setup, or the empty string if there was none.
        if (caseNumber < 1 || caseNumber > 4)
            return;

        switch (caseNumber)
        {
            case 1:
                productID = "cm_smgscase";
                break;
            case 2:
                productID = "cm_riflescase";
                break;
            case 3:
                productID = "cm_sniperscase";
                break;
            case 4:
                productID = "cm_knivescase";
                break;
        }

        CaseData caseData = Cases.Instance.cases[caseNumber];
        CaseImage.sprite = caseData.Image;
        Title.text = string.Format("{0} case", caseData.Name);
        Description.text = string.Format("Unlock {0} now!", caseData.Name);
        Price.text = Purchaser.Instance.LocalizedPrice(productID);
    }

    public void Buy()
    {
        Purchaser.Instance.BuyProductID(productID);
        GetComponentInParent<CaseLockedPanel>().Hide();
    }
}
