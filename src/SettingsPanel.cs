/*
 * Shows and toggles the sound-effects and notification settings, and forwards the panel's other
 * buttons to singletons for rating, achievements, leaderboards, restoring purchases and a support
 * email. Setup reads both flags from their managers and paints each label "ON" or "OFF" in OnColor
 * or OffColor. Each toggle flips its flag and then calls Setup again, so the labels always follow
 * the stored value. Show and Hide pair the panel's active state with the shared Curtain.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour
{
    public Transform panel;

    public TextMeshProUGUI SFXText;
    public TextMeshProUGUI NotificationsText;

    public Color OnColor;
    public Color OffColor;

    void Start()
    {
        Setup();
    }

    void Setup()
    {
        NotificationsText.text = NotificationsManager.Instance.ShowNotifications ? "ON" : "OFF";
        NotificationsText.color = NotificationsManager.Instance.ShowNotifications ? OnColor : OffColor;
        SFXText.text = SettingsManager.Instance.SFX ? "ON" : "OFF";
        SFXText.color = SettingsManager.Instance.SFX ? OnColor : OffColor;
    }

    public void SetSFX()
    {
        SettingsManager.Instance.SFX = !SettingsManager.Instance.SFX;
        // The SFX toggle is persisted through GlobalManager right after the flip, before the
        // labels are refreshed.
        GlobalManager.Instance.Save();
        Setup();
    }

    public void SetNotifications()
    {
        NotificationsManager.Instance.ShowNotifications = !NotificationsManager.Instance.ShowNotifications;
        Setup();
    }

    
    public void Show()
    {
        panel.gameObject.SetActive(true);
        Curtain.Instance.ShowCurtain();
    }

    public void Hide()
    {
        panel.gameObject.SetActive(false);
        Curtain.Instance.HideCurtain();
        // Any path through Hide requests an interstitial, including RestorePurchases below.
        AdsManager.Instance.ShowInterstitial();
    }

    public void Rate()
    {
        RateManager.Instance.Rate();
    }

    public void Email()
    {
        string email = "support@caldevio.example";
        string subject = MyEscapeURL("Case Merge!");
        string body = MyEscapeURL("Hello CaldeVio!");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void ShowAchievements()
    {
        SocialManager.Instance.ShowAchievementsUI();
    }

    public void ShowLeaderboards()
    {
        SocialManager.Instance.ShowLeaderboardUI();
    }

    public void RestorePurchases()
    {
        // The panel is closed, and an interstitial requested, before the restore call starts.
        Hide();
        Purchaser.Instance.RestorePurchases();
    }
}
