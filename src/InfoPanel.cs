/*
 * Shows a message panel over a curtain and hides both together. The one-argument Show keeps the
 * previous header. Double closes the panel and asks OfflineManager to add double money.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InfoPanel : MonoBehaviour {

    public Transform panel;
    public TextMeshProUGUI HeaderText;
    public TextMeshProUGUI InfoText;
    public TextMeshProUGUI ButtonText;

    public void Show(string text)
    {
        this.InfoText.text = text;
        this.Show();
    }

    public void Show(string header, string text) {
        this.HeaderText.text = header;
        this.InfoText.text = text;
        this.Show();
    }

    private void Show()
    {
        this.panel.gameObject.SetActive(true);
        Curtain.Instance.ShowCurtain();
    }

    public void Hide()
    {
        this.panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();
    }

    public void Double()
    {
        this.Hide();
        OfflineManager.Instance.AddDoubleMoney();
    }
}
