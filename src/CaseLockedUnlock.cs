/*
 * Fills the unlock-progress side of the locked-case panel with how many items of the previous case
 * must be discovered, the current count and a matching bar.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CaseLockedUnlock : MonoBehaviour
{
    public Image CaseImage;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    public TextMeshProUGUI CaseName;
    public TextMeshProUGUI Counter;
    public EnergyBar Bar;

    public void Setup(int caseNumber)
    {
        if (caseNumber < 1 || caseNumber > 4)
            return;

        // The requirement grows by two per case: case 1 needs 8 and case 4 needs 14. These match
        // the thresholds in CaseRequirementsManager.
        int count = caseNumber * 2 + 6;

        CaseData caseData = Cases.Instance.cases[caseNumber];
        CaseData prevCaseData = Cases.Instance.cases[caseNumber - 1];

        CaseImage.sprite = caseData.Image;
        Title.text = string.Format("{0} case", caseData.Name);
        Description.text = string.Format("Discover {0} {1}", count, prevCaseData.Name);
        CaseName.text = prevCaseData.Name;
        Counter.text = string.Format("{0}/{1}", GlobalStatsManager.Instance.CountForCase(prevCaseData.ID), count);
        // The float cast keeps the fraction, so 5 of 10 gives 0.5 rather than integer 0.
        Bar.SetValueF((float)GlobalStatsManager.Instance.CountForCase(prevCaseData.ID) / count);
    }
}
