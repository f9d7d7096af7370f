/*
 * Fills the main menu from the shared global stats once at start: the last item and case, unlocked
 * counts, and the unlocked-weapon fraction as a bar and a percent. While enabled, it updates the
 * player name when the game service connects, and the case count and avatar layout after a
 * purchase. It also provides the sound and premium-case button handlers.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainGui : MonoBehaviour {

    public TextMeshProUGUI LastItemText;
    public TextMeshProUGUI LastCaseText;
    public Image LastItemImage;
    public TextMeshProUGUI UnlockedCasesText;
    public TextMeshProUGUI UnlockedWeaponsText;
    public EnergyBar UnlockedBar;
    public TextMeshProUGUI UnlockedPercent;
    public TextMeshProUGUI UsernameText;
    public Image AvatarImage;
    public Image SmallAvatar;



	// Use this for initialization
	void Start () {
        LastItemText.text = string.Format("LAST ITEM: {0} | {1}", GlobalStatsManager.Instance.LastItem.WeaponName.ToUpper(), GlobalStatsManager.Instance.LastItem.SkinName.ToUpper());
        LastCaseText.text = string.Format("{0} Case",GlobalStatsManager.Instance.LastCase.Name);
        LastItemImage.sprite = GlobalStatsManager.Instance.LastItem.Image;
        UnlockedCasesText.text = string.Format("{0}/{1}", GlobalStatsManager.Instance.UnlockedCases, GlobalStatsManager.Instance.AllCases);
        UnlockedWeaponsText.text = string.Format("{0}/{1}", GlobalStatsManager.Instance.UnlockedWeapons, GlobalStatsManager.Instance.AllWeapons);
        // The float cast avoids integer division: 12 of 48 weapons gives 0.25, which "{0:0%}"
        // shows as 25%.
        var percentUnlocked = (float)GlobalStatsManager.Instance.UnlockedWeapons / GlobalStatsManager.Instance.AllWeapons;
        UnlockedBar.SetValueF(percentUnlocked);
        UnlockedPercent.text = string.Format("{0:0%}", percentUnlocked);

        // If the service is not connected yet, the name is filled later by
        // UM_GameServiceManager_OnPlayerConnected.
        if (SocialManager.Instance.IsConnected)
        {
            UsernameText.text = SocialManager.Instance.PlayerName;
        }        

        SetupAvatar();

    }
	

    /// <summary>
    /// While the banner shows, only the small avatar is visible; otherwise the large avatar and the
    /// name show instead.
    /// </summary>
    public void SetupAvatar()
    {
        AvatarImage.gameObject.SetActive(!AdsManager.Instance.ShouldShowBanner);
        SmallAvatar.gameObject.SetActive(AdsManager.Instance.ShouldShowBanner);
        UsernameText.gameObject.SetActive(!AdsManager.Instance.ShouldShowBanner);
    }

    void OnEnable()
    {
        UM_GameServiceManager.OnPlayerConnected += UM_GameServiceManager_OnPlayerConnected;
        Purchaser.OnIAPDone += Purchaser_OnIAPDone;

    }

    void OnDisable()
    {
        UM_GameServiceManager.OnPlayerConnected -= UM_GameServiceManager_OnPlayerConnected;
        Purchaser.OnIAPDone -= Purchaser_OnIAPDone;
    }

    void UM_GameServiceManager_OnPlayerConnected()
    {
        UsernameText.text = SocialManager.Instance.PlayerName;
    }


    void Purchaser_OnIAPDone(string ProductName)
    {
        // Only the case count and avatar layout refresh after a purchase, since a purchase can
        // open a case; the weapon stats stay as set in Start.
        UnlockedCasesText.text = string.Format("{0}/{1}", GlobalStatsManager.Instance.UnlockedCases, GlobalStatsManager.Instance.AllCases);
        SetupAvatar();
    }

    public void PlayGuiTouch()
    {
        SfxManager.Instance.GUITouch.Play();
    }


    public void PlayGuiError()
    {
        SfxManager.Instance.GUIWrong.Play();
    }


    public void PremiumCases()
    {
        // If case 5 is already available, the premium panel is not shown.
        if (CaseRequirementsManager.Instance.CheckIfIsAvailable(5))
            return;
       PremiumCasesPanel.Instance.Show();
    }

}
