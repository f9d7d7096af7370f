/*
 * Credits the player for time away, on start and when the app resumes with a case loaded. If the
 * saved uptime is valid, it grants capped money and drops boxes for the idle span. After a resume,
 * the offline panel opens only if the player was away for more than five minutes.
 */
using UnityEngine;

public class OfflineManager : MonoBehaviour
{

    public static OfflineManager Instance;

    [HideInInspector]
    public double LastSavedDeviceUptime;

    public double IdleTime
    {
        get
        {
            return IdleTimer.GetElapsedTime() - LastSavedDeviceUptime;
        }
    }


    public bool IdleTimeOK
    {
        get
        {
            // Valid only when an uptime was saved (above 0.1) and it is earlier than the timer's
            // current value.
            return LastSavedDeviceUptime > 0.1 && LastSavedDeviceUptime < IdleTimer.GetElapsedTime();
        }
    }

    [HideInInspector]
    public double IdleTimeMoney;

    const double maxIdleSec = 1080; //18 Minutes
    double idleEarningMultiplier = 0.1f;


    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        if (!IdleTimeOK)
            return;

        SetupWorld();
        LaunchOfflinePanel();

    }

    void OnApplicationPause(bool paused)
    {
        if (paused == false)
        {
            if (!GameManager.Instance.CaseLoaded)
                return;
            SaveManager.Instance.LoadIdleTime(GlobalManager.Instance.CaseNumber);
            if (!IdleTimeOK)
                return;

            SetupWorld();

            // check if we have been away for more than 5 mins
            if (IdleTime > 300)
            {
                LaunchOfflinePanel();
            }
        }
    }

    void LaunchOfflinePanel()
    {
        FindObjectOfType<OfflinePanel>().Show();
    }

    void SetupWorld()
    {

        // Idle time is capped at 1080 seconds and scaled by 0.1: at 50 per second and an hour
        // away, 0.1 × 50 × 1080 = 5400.
        IdleTimeMoney = idleEarningMultiplier * MoneyManager.Instance.MoneyPerSec * System.Math.Min(IdleTime, maxIdleSec);
        MoneyManager.Instance.AddMoney(IdleTimeMoney);

        SetupBoxes();
    }

    void SetupBoxes()
    {


        var leftoverSeconds = (float)IdleTime;
        // Drops one box per full BoxTime, while the ground accepts boxes; the test is strict, so
        // with BoxTime 10, 35 s gives three boxes and 30 s gives two.
        while (GroundManager.Instance.CanDropBox() && leftoverSeconds > BoxButton.BoxTime)
        {
            leftoverSeconds -= BoxButton.BoxTime;
            GroundManager.Instance.DropBox(0);
        }

    }

    /// <summary>
    /// Adds IdleTimeMoney a second time, so the total doubles.
    /// </summary>
    public void AddDoubleMoney()
    {
        MoneyManager.Instance.AddMoney(IdleTimeMoney);
    }

}
