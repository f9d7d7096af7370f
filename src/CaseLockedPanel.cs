/*
 * Shows a modal panel for a locked case, with a curtain shown and hidden alongside it. The header
 * comes from Cases, and the case number goes to the unlock-progress and buy sections. Awake sets
 * Instance so other scripts can open the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CaseLockedPanel : MonoBehaviour
{
    public static CaseLockedPanel Instance;

    public GameObject panel;

    public TextMeshProUGUI Header;

    public Button Continue;
    public TextMeshProUGUI ButtonText;

    public CaseLockedUnlock Unlock;
    public CaseLockedBuy Buy;

    private void Awake()
    {
        Instance = this;
    }

    public void Show(int caseNumber)
    {
        Header.text = Cases.Instance.cases[caseNumber].Name;

        Unlock.Setup(caseNumber);
        Buy.Setup(caseNumber);

        panel.gameObject.SetActive(true);

        Curtain.Instance.ShowCurtain();
    }

    public void Hide()
    {
        panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();
    }
}
