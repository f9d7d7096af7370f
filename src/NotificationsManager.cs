/*
 * Schedules local reminder notifications when the app is paused, and clears them on Awake or when
 * the player turns them off. The on/off choice is stored in PlayerPrefs and defaults to on.
 * Scheduling cancels existing notifications first, so repeated pauses leave one set of three
 * reminders instead of stacking them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;

public class NotificationsManager : MonoBehaviour
{
    public static NotificationsManager Instance;

#region REFERENCES

    #region PUBLIC

    #endregion

    #region PRIVATE

    const string notifsKey = "notifs";

    #endregion
#endregion

    #region PROPERTIES
    public bool ShowNotifications
    {
        get
        {
            // A missing key is first written as true through the setter, so the first launch
            // counts as enabled.
            if (!PlayerPrefs.HasKey(notifsKey))
            {
                ShowNotifications = true;
            }

            return PlayerPrefs.GetInt(notifsKey) > 0;
        }
        set
        {
            // Turning notifications off also cancels those already scheduled; turning them on
            // schedules nothing until the next pause.
            if (!value)
            {
                RemoveNotifications();
            }

            PlayerPrefs.SetInt(notifsKey, value ? 1 : 0);
        }
    }
    #endregion

#region UNITY_CALLS
    private void Awake()
    {
		if (Instance != null)
        {
            Destroy(gameObject);
        }

        Instance = this;

        // Clearing on Awake drops reminders left over from the last pause when the app starts
        // again.
        RemoveNotifications();
    }


	// Use this for initialization
	void Start ()
	{

    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Only pausing schedules reminders. Resuming does not clear them; only a new Awake or
            // turning the setting off does.
            SetupNotifications();
        }
    }
    #endregion

    #region METHODS

    public void SetupNotifications()
    {
        if (ShowNotifications == false)
        {
            return;
        }

        RemoveNotifications();

        // Delays are in seconds from now: 23.5 hours is 84600, 3 days is 259200 and 3 hours is
        // 10800.
        UM_NotificationController.Instance.ScheduleLocalNotification("Case Merge!", 
                                                                     "It's been a while. Those weapons won't merge themselves!",
                                                                     (int)TimeSpan.FromHours(23.5f).TotalSeconds);
        
        UM_NotificationController.Instance.ScheduleLocalNotification("Case Merge!",
                                                             "It's been a while. Those weapons won't merge themselves!",
                                                             (int)TimeSpan.FromDays(3).TotalSeconds);

        UM_NotificationController.Instance.ScheduleLocalNotification("Case Merge!",
                                                             "Your bank is full. Come back to spend your coins and unlock new weapons.",
                                                             (int)TimeSpan.FromHours(3).TotalSeconds);
    }

    public void RemoveNotifications()
    {
        UM_NotificationController.Instance.CancelAllLocalNotifications();
    }
    #endregion
}
