// Stand-in for the Android local-notification plug-in: a scheduled notification goes to the log.
using UnityEngine;

public static class LocalNotification {
	public enum NotificationExecuteMode {
		Inexact,
		Exact,
		ExactAndAllowWhileIdle
	}

	public static void SendNotification(int id, long delaySeconds, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode) {
		UnityEngine.Debug.Log("Notification " + id + " in " + delaySeconds + " s: " + title + ": " + message);
	}
}
