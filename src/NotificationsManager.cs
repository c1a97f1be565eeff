/*
 * Schedules local notifications under keys chosen by the caller. Each returned id is stored in
 * PlayerPrefs, so a later session can cancel it by the same key.
 */
using UnityEngine;

public static class NotificationsManager {
	public static void CreateNotification (string key, string title, string message, int seconds) {
		int notificationId = UM_NotificationController.Instance.ScheduleLocalNotification(title, message, seconds);
		PlayerPrefs.SetInt("LocalNotification_"+key,notificationId);
	}
	public static void CancelNotification (string key) {
		// -1 marks a key that was never scheduled, and the check skips it.
		int notificationId = PlayerPrefs.GetInt("LocalNotification_"+key,-1);
		if(notificationId>=0){
			UM_NotificationController.Instance.CancelLocalNotification(notificationId);
		}
	}
	public static void CancelAllNotifications () {
		UM_NotificationController.Instance.CancelAllLocalNotifications();
	}
}
