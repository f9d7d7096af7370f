// Stand-in for Ultimate Mobile's local notifications: the device's scheduler keeps each
// notification's title, text and delay, and prints them.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class UM_NotificationController : Singleton<UM_NotificationController>
{
    public readonly List<(string title, string message, int seconds)> Scheduled = new List<(string, string, int)>();

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        Scheduled.Add((title, message, seconds));
        Debug.Log(string.Format("Notification in {0} s: {1} - {2}", seconds, title, message));
        return Scheduled.Count;
    }

    public void CancelAllLocalNotifications() { Scheduled.Clear(); }
}
