/*
 * Keeps at most one pending reminder on Android. Each UpdateNotification call clears every
 * scheduled notification and, unless the player disabled them, schedules one localized reminder.
 */
using UnityEngine;
using Unity.Notifications.Android;

public class LocalNotificationManager : MonoBehaviour {

    public static LocalNotificationManager instance = null;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Cancels what was scheduled and, unless notifications are off, schedules a reminder a day later.
    /// </summary>
    public void UpdateNotification() {
        AndroidNotificationCenter.CancelAllScheduledNotifications();
        if (!GameManager.instance.gameData.disableLocalNotification) {
            AndroidNotification notification = new AndroidNotification();
            notification.Title = GameString.getString("TEXT_LOCAL_NOTIFICATION_TITLE");
            notification.Text = GameString.getString("TEXT_LOCAL_NOTIFICATION_BODY");
            // Local time one day after this call, so each update pushes the reminder further out.
            notification.FireTime = System.DateTime.Now.AddDays(1);
            // The second argument is the id of the channel the notification is posted to.
            AndroidNotificationCenter.SendNotification(notification, "braintime");
        }
    }
}
