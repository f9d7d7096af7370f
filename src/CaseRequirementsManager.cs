/*
 * Decides which cases have become unlocked and announces each one only the first time. A player
 * connection, a completed purchase or a new max weapon tier each start a coroutine. It waits two
 * frames and then checks every number in casesToCheck. A passing case gets a PlayerPrefs key and
 * is raised through OnCaseUnlocked and reported to SocialManager. Once the key exists, later
 * checks skip the event. On the player-connected check, cases that already have a key are reported
 * to SocialManager again.
 */
using System.Collections;
using UnityEngine;

//Заготовочка проверки условий открытия кейсов
public class CaseRequirementsManager : MonoBehaviour
{
    public static CaseRequirementsManager Instance;

    public delegate void CaseUnlocked(int caseNumber);
    public static event CaseUnlocked OnCaseUnlocked;

    /// <summary>
    /// Case 0 is always open and is not listed. Cases 5 to 10 share one rule, so 5 is the only one
    /// of them checked here.
    /// </summary>
    private int[] casesToCheck = { 1, 2, 3, 4, 5
    };

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        UM_GameServiceManager.OnPlayerConnected += UM_GameServiceManager_OnPlayerConnected;
        Purchaser.OnIAPDone += Purchaser_OnIAPDone;
        LevelManager.OnMaxWeaponTierChanged += LevelManager_OnMaxWeaponTierChanged;
    }

    private void OnDisable()
    {
        UM_GameServiceManager.OnPlayerConnected -= UM_GameServiceManager_OnPlayerConnected;
        Purchaser.OnIAPDone -= Purchaser_OnIAPDone;
        LevelManager.OnMaxWeaponTierChanged -= LevelManager_OnMaxWeaponTierChanged;
    }

    void UM_GameServiceManager_OnPlayerConnected() { StartCoroutine(CheckCasesNextFrame(true)); }

    void Purchaser_OnIAPDone(string ProductName) { StartCoroutine(CheckCasesNextFrame(false)); }

    void LevelManager_OnMaxWeaponTierChanged() { StartCoroutine(CheckCasesNextFrame(false)); }

    IEnumerator CheckCasesNextFrame(bool startup)
    {
        yield return null;
        yield return null;
        CheckCases(startup);
    }

    private void CheckCases(bool startup)
    {
        Debug.Log("Checking cases");
        foreach(int i in casesToCheck)
        {
            if (CheckIfIsAvailable(i))
                Notify(i, startup);

        }
    }

    /// <summary>
    /// Cases 1 to 4 open when the previous case's count reaches 8, 10, 12 or 14, or once the case
    /// itself is recorded as opened. Every case from 5 to 10 depends on case 5 being opened or on
    /// unlocked weapons reaching PremiumCasesPanel.REQUIRED. Any other number returns false.
    /// </summary>
    public bool CheckIfIsAvailable (int caseNumber)
    {
        if (caseNumber == 0)
            return true;

        if (caseNumber == 1)
        {
            if (GlobalStatsManager.Instance.CountForCase(0) >= 8)
                return true;

            if (GlobalStatsManager.Instance.IsCaseOpened(1))
                return true;

            return false;
        }

        if (caseNumber == 2)
        {
            if (GlobalStatsManager.Instance.CountForCase(1) >= 10)
                return true;

            if (GlobalStatsManager.Instance.IsCaseOpened(2))
                return true;

            return false;
        }

        if (caseNumber == 3)
        {
            if (GlobalStatsManager.Instance.CountForCase(2) >= 12)
                return true;

            if (GlobalStatsManager.Instance.IsCaseOpened(3))
                return true;

            return false;
        }
        if (caseNumber == 4)
        {
            if (GlobalStatsManager.Instance.CountForCase(3) >= 14)
                return true;

            if (GlobalStatsManager.Instance.IsCaseOpened(4))
                return true;

            return false;
        }
        if (caseNumber >= 5 && caseNumber <= 10)
        {
            if (GlobalStatsManager.Instance.IsCaseOpened(5))
                return true;

            if (GlobalStatsManager.Instance.UnlockedWeapons >= PremiumCasesPanel.REQUIRED)
                return true;

            return false;
        }

        return false;
    }

    private bool WasNotified(int caseNumber)
    {
        // Notify writes this same key, so the two strings must stay identical.
        string key = "case_notified_" + caseNumber;
        return PlayerPrefs.HasKey(key);
    }

    private void Notify(int caseNumber, bool shouldReportNotified)
    {
        // At startup, an already recorded case is reported to SocialManager again without raising
        // the event. An unrecorded case falls through and is handled below.
        if (shouldReportNotified)
        {
            if (WasNotified(caseNumber) == true)
            {
                SocialManager.Instance.CaseUnlocked(caseNumber);
                Debug.LogFormat("Reporting Unlocked {0} Case at startup", caseNumber);
            }
        }

        if (WasNotified(caseNumber) == true)
        {
            return;
        }

        string key = "case_notified_" + caseNumber;
        // The key is stored before the event is raised, so a later check in the same session
        // returns early instead of announcing the case again.
        PlayerPrefs.SetInt(key, 1);

        // The null check skips raising the event when nothing has subscribed.
        if (OnCaseUnlocked != null)
            OnCaseUnlocked(caseNumber);

        SocialManager.Instance.CaseUnlocked(caseNumber);
        Debug.LogFormat("Reporting Unlocked {0} Case.", caseNumber);
    }
}
