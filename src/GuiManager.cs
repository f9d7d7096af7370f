/*
 * Drives the main HUD: level bar, rank, level, points, money texts, avatar, username and a marker
 * for newly unlocked cases. It listens to static events from LevelManager, MoneyManager,
 * CaseRequirementsManager, UM_GameServiceManager and Purchaser, adding handlers in OnEnable and
 * removing them in OnDisable. LaunchMainScene raises OnClosingCase, shows the loading image and,
 * 0.1 s later, saves the case and loads "Main".
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GuiManager : MonoBehaviour
{
    public static GuiManager Instance;

    public EnergyBar LevelBar;

    public Image AvatarImage;
    public Image SmallAvatar;
    public TextMeshProUGUI UsernameText;

    public TextMeshProUGUI RankText;
    public TextMeshProUGUI LevelText;
    public TextMeshProUGUI PointsText;
    public Image RankImage;

    public TextMeshProUGUI MoneyText;
    public TextMeshProUGUI MoneyPerSecText;

    public static float UIReferenceResolutionY;

    public delegate void ClosingCase();
    public static event ClosingCase OnClosingCase;

    public GameObject NewCaseExclamation;

    /// <summary>
    /// Reads GlobalManager.Instance, so that object must exist and have run its Awake first.
    /// </summary>
    void Awake() {
        GuiManager.Instance = this;

        GuiManager.UIReferenceResolutionY = GlobalManager.Instance.ReferenceResolutionY;
	}
	
	void Start ()
	{
		// Without a connection the name is filled later by the player-connected event.
		if(SocialManager.Instance.IsConnected) {
			UsernameText.text = SocialManager.Instance.PlayerName;
		}

		SetupLevelHUD();
		SetupAvatar();
    }

    public void SetupAvatar()
    {
        // With a banner only the small avatar shows; without it the large avatar and name show.
        this.AvatarImage.gameObject.SetActive(!AdsManager.Instance.ShouldShowBanner);
        this.SmallAvatar.gameObject.SetActive(AdsManager.Instance.ShouldShowBanner);
        this.UsernameText.gameObject.SetActive(!AdsManager.Instance.ShouldShowBanner);
    }

    void OnEnable() {
		LevelManager.OnPointsChanged += LevelManager_OnPointsChanged;
		LevelManager.OnLevelUp += LevelManager_OnLevelUp;
		MoneyManager.OnMoneyChanged += MoneyManager_OnMoneyChanged;
        MoneyManager.OnMoneyPerSecChanged += MoneyManager_OnMoneyPerSecChanged;
        CaseRequirementsManager.OnCaseUnlocked += CaseRequirementsManager_OnCaseUnlocked;
        UM_GameServiceManager.OnPlayerConnected += UM_GameServiceManager_OnPlayerConnected;

        Purchaser.OnIAPDone += Purchaser_OnIAPDone;
	}

	/// <summary>
	/// Removing handlers stops static events from reaching a disabled or destroyed object.
	/// </summary>
	void OnDisable() {
		LevelManager.OnPointsChanged -= LevelManager_OnPointsChanged;
		LevelManager.OnLevelUp -= LevelManager_OnLevelUp;
		MoneyManager.OnMoneyChanged -= MoneyManager_OnMoneyChanged;
        MoneyManager.OnMoneyPerSecChanged -= MoneyManager_OnMoneyPerSecChanged;
        CaseRequirementsManager.OnCaseUnlocked -= CaseRequirementsManager_OnCaseUnlocked;
        UM_GameServiceManager.OnPlayerConnected -= UM_GameServiceManager_OnPlayerConnected;

        Purchaser.OnIAPDone -= Purchaser_OnIAPDone;
    }

    private void Purchaser_OnIAPDone(string ProductName) {
        SetupAvatar();
    }

    private void UM_GameServiceManager_OnPlayerConnected() {
        UsernameText.text = SocialManager.Instance.PlayerName;
    }

    private void LevelManager_OnLevelUp(int currentLevel) {
        SetupLevelHUD();
    }

	private void LevelManager_OnPointsChanged() {
		SetupLevelHUD();
	}

    public void LaunchMainScene()
    {
        if(OnClosingCase != null) {
            OnClosingCase();
        }

        LoadingImage.Instance.LaunchLoadingImage(false, 0);
        // Invoke finds the method by its name string, so renaming LaunchMain breaks this call.
        Invoke("LaunchMain", 0.1f);
    }

    void LaunchMain() {
        // Saves before the scene changes so case progress is kept.
        SaveManager.Instance.SaveCase();
        SceneManager.LoadScene("Main");
    }
	
	void MoneyManager_OnMoneyChanged()
	{
		this.MoneyText.text = NumbersTools.Format(MoneyManager.Instance.Money);
	}

	void MoneyManager_OnMoneyPerSecChanged()
	{
		this.MoneyPerSecText.text = string.Format("{0}/SEC", NumbersTools.Format(MoneyManager.Instance.MoneyPerSec));
	}
	
	void SetupLevelHUD()
	{
		// The cast makes the division floating-point: 30 of 120 points fills a quarter of the bar.
		LevelBar.SetValueF((float)LevelManager.Instance.CurrentPoints / LevelManager.Instance.PointForNextLevel);
		this.RankText.text = LevelManager.Instance.CurrentRankName.ToUpper();
		this.LevelText.text = string.Format("Level {0}", LevelManager.Instance.CurrentLevel);
		this.PointsText.text = string.Format("{0}/{1}", LevelManager.Instance.CurrentPoints, LevelManager.Instance.PointForNextLevel);
        this.RankImage.sprite = LevelManager.Instance.CurrentRankImage;
	}

    public void PlayGuiTouch() {
        SfxManager.Instance.GUITouch.Play();
    }

    public void PlayGuiError() {
        SfxManager.Instance.GUIWrong.Play();
    }

    /// <summary>
    /// Any unlocked case shows the marker; the number is not used.
    /// </summary>
    private void CaseRequirementsManager_OnCaseUnlocked(int caseNumber) {
        NewCaseExclamation.SetActive(true);
    }
}
