/*
 * Connects to the platform game service on Start and, on each connection, submits the
 * unlocked-weapon count to a leaderboard. It also unlocks one achievement per case number and
 * opens the service's achievement and leaderboard screens. Both reporting methods return without
 * effect while no player is connected.
 */
using UnityEngine;
using System;
using SA.Common.Pattern;

public class SocialManager : MonoBehaviour {

    public static SocialManager Instance;

    void Awake()
    {
        // A second instance destroys its object and leaves Instance to the first.
        if(Instance != null)
        {
            Debug.LogError("You can't make multiple instancies of Social Manager! Destroing...");
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void OnEnable()
    {
        // Paired with the removals in OnDisable so a disabled object receives no connection
        // events.
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
    }
    void OnDisable()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }    

    void Start () {
        Singleton<UM_GameServiceManager>.Instance.Connect();
    }

    void OnPlayerConnected()
    {
        Debug.Log("Player Connected");
        // Runs on every connection event, so the score is sent again after each reconnect.
        ReportUnlockedWeapons();
    }
    void OnPlayerDisconnected()
    {
        Debug.Log("Player Disconnected");
    }

    /// <summary>
    /// True only in the CONNECTED state; both reporting methods check it first.
    /// </summary>
    public bool IsConnected
    {
        get
        {
            return Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED;
        }
    }

    public string PlayerID
    {
        // Read straight from the service's player object at each access.
        get
        {
            return Singleton<UM_GameServiceManager>.Instance.Player.PlayerId;
        }
    }

    public string PlayerName
    {
        get
        {
            return Singleton<UM_GameServiceManager>.Instance.Player.Name;
        }
    }

    public Texture2D PlayerSmallPhoto
    {
        get
        {
            return Singleton<UM_GameServiceManager>.Instance.Player.SmallPhoto;
        }
    }

    public void ReportUnlockedWeapons()
    {
        if (!IsConnected)
            return;

        int score = GlobalStatsManager.Instance.UnlockedWeapons;
        // Uses the same leaderboard id that ShowLeaderboardUI opens.
        Singleton<UM_GameServiceManager>.Instance.SubmitScore("cm_unlockedweapons", score, 0);
    }

    public void CaseUnlocked(int caseNumber)
    {
        if (!IsConnected)
            return;

        string id = string.Empty;
        // Maps cases 1 to 5 to achievement ids, e.g. case 3 gives "cm_snipers"; any other number
        // returns with nothing unlocked.
        switch(caseNumber)
        {
            case 1:
                id = "cm_smgs";
                break;
            case 2:
                id = "cm_rifles";
                break;
            case 3:
                id = "cm_snipers";
                break;
            case 4:
                id = "cm_knives";
                break;
            case 5:
                id = "cm_premium";
                break;
            default: return;
        }

        if (String.IsNullOrEmpty(id))
            return;

        Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(id);
    }

    public void ShowAchievementsUI()
    {
        // Unlike the reporting methods, the two UI calls do not check the connection first.
        Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI("cm_unlockedweapons");
    }
}
