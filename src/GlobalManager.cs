/*
 * Keeps one persistent object holding the bought upgrade levels (better cases, more mystery,
 * faster cases), the ID of the case being loaded and the canvas reference height. Awake keeps the
 * first instance as Instance and destroys later copies, then loads saved values and reads the
 * height from a CanvasScaler. Save packs the levels plus music, sound and purchase flags from
 * SettingsManager and Purchaser into a GlobalSave, written as Base64 of UTF-8 JSON under "global";
 * Load reverses that path. The Bought methods only ever raise a level, and pressing Escape twice
 * within one second quits.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GlobalManager : MonoBehaviour
{
    public static GlobalManager Instance;

    public delegate void BoughtBetterCases();
    public static event BoughtBetterCases OnBoughtBetterCases;

    private int currentCaseID = -1;
    public int CaseNumber { get { return currentCaseID; } }

    private int _betterCases = 0;
    public int BetterCases
    {
        get
        {
            // Both getter and setter clamp to the cap, so setting 5 stores 3 and reads back 3;
            // negative values are not raised.
            return Mathf.Min(_betterCases, _maxBetterCases);
        }
        set
        {
            _betterCases = Mathf.Min(_maxBetterCases, value);
        }
    }
    private int _maxBetterCases = 3;

    public const int _maxMoreMystery = 2;
    private int _moreMystery = 0;
    public int MoreMystery
    {
        get
        {
            return Mathf.Min(_moreMystery, _maxMoreMystery);
        }
        set
        {
            _moreMystery = Mathf.Min(_maxMoreMystery, value);
        }
    }
    public float MysteryMultiplier {
        get {
            // Each mystery level adds half: 0 gives 1.0, 1 gives 1.5, 2 gives 2.0.
            return 1f + MoreMystery * 0.5f;
        }
    }

    private const int _maxFasterCases = 1;
    private int _fasterCases = 0;
    public int FasterCases
    {
        get
        {
            return Mathf.Min(_fasterCases, _maxFasterCases);
        }
        set
        {
            _fasterCases = Mathf.Min(_maxFasterCases, value);
        }
    }
    public float FasterCasesMultiplier {
        get {
            // With the cap of 1 this is 1.0 before the purchase and 0.5 after it.
            return 1.0f / (1 + FasterCases);
        }
    }
    /// <summary>
    /// Copied by GuiManager in its Awake, so it must be filled before that runs.
    /// </summary>
    public float ReferenceResolutionY;

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A second press less than one second after the last one quits; because lastEsc starts
            // at 0, a press during the first second of play also quits.
            if ((lastEsc + 1) > Time.time)
            {
                Application.Quit();
            }

            lastEsc = Time.time;
        }
    }

    private float lastEsc = 0.0f;

    void Awake()
    {
        if (GlobalManager.Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        // Keeps the object alive across scene loads such as the switch to "Main".
        DontDestroyOnLoad(gameObject);
        Load();

        // Takes the reference height from the first CanvasScaler found in the loaded scene.
        ReferenceResolutionY = UnityEngine.Object.FindObjectOfType<CanvasScaler>().referenceResolution.y;
    }

    #region SAVE LOAD
    public void Save()
    {
        // Argument order must match the GlobalSave constructor, which copies them field by field.
        GlobalSave save = new GlobalSave(BetterCases, MoreMystery, FasterCases, SettingsManager.Instance.Music, SettingsManager.Instance.SFX, Purchaser.Instance.IapDone);
        PlayerPrefs.SetString("global", Convert.ToBase64String(GlobalToBytes(save)));
        PlayerPrefs.Save();
    }

    public void Load()
    {
        if (PlayerPrefs.HasKey("global"))
        {
            // Assignments below go through the setters, so stored levels above a cap come back
            // clamped; this needs SettingsManager.Instance and Purchaser.Instance already set.
            GlobalSave save = GlobalFromBytes(Convert.FromBase64String(PlayerPrefs.GetString("global")));
            this.BetterCases = save.BetterCases;
            this.MoreMystery = save.MoreMystery;
            this.FasterCases = save.FasterCases;

            SettingsManager.Instance.Music = save.SettingsMusic;
            SettingsManager.Instance.SFX = save.SettingsSFX;

            Purchaser.Instance.IapDone = save.IAPDone;
        }
    }

    #endregion
    #region LOADING CASES
    /// <summary>
    /// Stored ID is read back through CaseNumber; GuiCase calls this just before starting the
    /// loading image.
    /// </summary>
    public void LoadingCase(int caseNumber)
    {
        this.currentCaseID = caseNumber;
    }

    #region BOUGHT IAPS
    /// <summary>
    /// Raising only upward means buying level 1 while at 2 keeps 2, yet OnBoughtBetterCases still
    /// fires.
    /// </summary>
    public void BoughtBetterCases1() {
        if (this.BetterCases < 1) {
            this.BetterCases = 1;
        }

        if (OnBoughtBetterCases != null) {
            OnBoughtBetterCases();
        }
    }

    public void BoughtBetterCases2() {
        if (this.BetterCases < 2) {
            this.BetterCases = 2;
        }

        if (OnBoughtBetterCases != null)
        {
            OnBoughtBetterCases();
        }
    }

    public void BoughtBetterCases3() {
        if (this.BetterCases < 3) {
            this.BetterCases = 3;
        }

        if (OnBoughtBetterCases != null)
        {
            OnBoughtBetterCases();
        }
    }

    /// <summary>
    /// Unlike the better-cases purchases, mystery and faster purchases raise no event.
    /// </summary>
    public void BoughtMoreMystery1() {
        if (this.MoreMystery < 1) {
            this.MoreMystery = 1;
        }
    }

    public void BoughtMoreMystery2() {
        if (this.MoreMystery < 2) {
            this.MoreMystery = 2;
        }
    }

    public void BoughtFasterCases() {
        if(this.FasterCases < 1) {
            this.FasterCases = 1;
        }
    }
    #endregion
    #endregion

    #region SAVE_LOAD_HELPER
    byte[] GlobalToBytes(GlobalSave data)
    {
        return System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
    }
    
    GlobalSave GlobalFromBytes(byte[] data)
    {
        return JsonUtility.FromJson<GlobalSave>(System.Text.Encoding.UTF8.GetString(data));
    }

    /// <summary>
    /// JsonUtility needs the Serializable mark and public fields; the empty constructor serves
    /// deserialization.
    /// </summary>
    [Serializable]
    public class GlobalSave
    {
        public int BetterCases;
        public int MoreMystery;
        public int FasterCases;
        public bool SettingsMusic;
        public bool SettingsSFX;
        public bool IAPDone;

        public GlobalSave() {
        }

        public GlobalSave(int betterCases, int moreMystery, int fasterCases, bool settingsMusic, bool settingsSFX, bool iapDone)
        {
            this.BetterCases = betterCases;
            this.MoreMystery = moreMystery;
            this.FasterCases = fasterCases;

            this.SettingsMusic = settingsMusic;
            this.SettingsSFX = settingsSFX;

            this.IAPDone = iapDone;
        }
    }
    #endregion
}
