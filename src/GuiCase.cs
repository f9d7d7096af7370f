/*
 * Shows one case button: its image, name, reached tiers out of its weapon count, and 0.3 alpha
 * when locked. It refreshes after any purchase, since that can change availability. OpenCase
 * either stores the case ID in GlobalManager and starts the loading image, or shows a panel saying
 * why the case is locked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuiCase : MonoBehaviour {

    public int CaseNumber;

    public Image CaseImage;
    public TextMeshProUGUI CaseName;
    public TextMeshProUGUI CaseCounter;
    public CanvasGroup CanvasGroup;

    void Start()
    {
        this.Setup();
    }

    void Setup() {
        CaseImage.sprite = Cases.Instance.cases[CaseNumber].Image;
        this.CaseName.text = Cases.Instance.cases[CaseNumber].Name;
        // Example text: 3 tiers reached in a case of 8 weapons shows "3/8".
        this.CaseCounter.text = string.Format("{0}/{1}", GlobalStatsManager.Instance.CountForCase(CaseNumber),
            Cases.Instance.cases[CaseNumber].Weapons.Count);
        this.CanvasGroup.alpha = CaseAvailable() ? 1.0f : 0.3f;
    }

    void OnEnable() {
        Purchaser.OnIAPDone += Purchaser_OnIAPDone;
    }

    void OnDisable() {
        Purchaser.OnIAPDone -= Purchaser_OnIAPDone;
    }

    private void Purchaser_OnIAPDone(string ProductName) {
        Setup();
    }

    public void OpenCase()
    {
        if(CaseAvailable()) {
            GlobalManager.Instance.LoadingCase(CaseNumber);
            LoadingImage.Instance.LaunchLoadingImage(true, CaseNumber);
        } else {
            // Cases up to 4 unlock in a chain: when the previous case is open the requirements
            // panel shows, otherwise the message names the previous case.
            if (CaseNumber <= 4) {
                if (CaseRequirementsManager.Instance.CheckIfIsAvailable(CaseNumber - 1)) {
                    CaseLockedPanel.Instance.Show(CaseNumber);
                } else {
                    FindObjectOfType<InfoPanel>().Show(Cases.Instance.cases[CaseNumber].Name, "Unlock " + Cases.Instance.cases[CaseNumber - 1].Name + " first.");
                }
            }

            // Cases 5 to 10 point to the premium panel; higher numbers show nothing.
            if (CaseNumber >= 5 && CaseNumber <= 10) {
                PremiumCasesPanel.Instance.Show();
            }
        }
    }

    public bool CaseAvailable() {
        return CaseRequirementsManager.Instance.CheckIfIsAvailable(CaseNumber);
    }
}
