// Stand-in for the phone's local notification service (Unity's mobile notifications for Android):
// scheduled notifications are kept in a list, which the console player prints; nothing is shown.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
	public class AndroidNotification
	{
		public string Title, Text;
		public DateTime FireTime;
	}

	public static class AndroidNotificationCenter
	{
		public static readonly List<AndroidNotification> Scheduled = new List<AndroidNotification>();

		public static int SendNotification(AndroidNotification notification, string channelId)
		{
			Scheduled.Add(notification);
			return Scheduled.Count;
		}

		public static void CancelAllScheduledNotifications() { Scheduled.Clear(); }
	}
}
