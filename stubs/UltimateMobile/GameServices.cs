// Stand-in for Ultimate Mobile's game services (Google Play Games on Android): Connect signs in a
// local player named after this machine's user; scores, achievements and the services' screens are
// printed instead of being sent or shown.
using System;
using SA.Common.Pattern;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_PlayerTemplate
{
    public string PlayerId;
    public string Name;
    public Texture2D SmallPhoto;
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;

    public UM_ConnectionState ConnectionSate { get; private set; }
    public UM_PlayerTemplate Player { get; private set; }

    public void Connect()
    {
        if (ConnectionSate == UM_ConnectionState.CONNECTED) return;
        Player = new UM_PlayerTemplate { PlayerId = "local", Name = Environment.UserName, SmallPhoto = new Texture2D { name = "photo" } };
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Debug.Log("Game services: signed in as " + Player.Name);
        OnPlayerConnected?.Invoke();
    }

    public void SubmitScore(string leaderboardId, long score, int context)
    {
        Debug.Log(string.Format("Game services: score {0} submitted to {1}", score, leaderboardId));
    }

    public void UnlockAchievement(string achievementId)
    {
        Debug.Log("Game services: achievement " + achievementId + " unlocked");
    }

    public void ShowAchievementsUI() { Debug.Log("Game services: achievements shown"); }

    public void ShowLeaderBoardUI(string leaderboardId) { Debug.Log("Game services: leaderboard " + leaderboardId + " shown"); }
}
