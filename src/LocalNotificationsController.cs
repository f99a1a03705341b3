/*
 * Schedules local notifications through UTNotifications. All pending ones are cancelled at start
 * and whenever the app resumes, and a fixed series is scheduled each time it pauses. Each
 * notification takes its id from a static counter shared by every instance, and its title is
 * looked up through LocalisationController, so that must already hold its data.
 */
using UnityEngine;
using System;
using UTNotifications;

public class LocalNotificationsController : MonoBehaviour {
    public const string NOTIFICATION_PREFIX = "notification_";

    /// <summary>
    /// Never reset, so ids keep rising across pauses within one run.
    /// </summary>
    private static int s_NotificationID = 0;

    private int GetNotificationId() {
        int returnValue = s_NotificationID;
        s_NotificationID++;
        return returnValue;
    }

    void Start() {
        UTNotifications.Manager.Instance.Initialize(false, 0, false);
        UTNotifications.Manager.Instance.CancelAllNotifications();
    }

    void OnApplicationPause(bool pause) {
        if (pause) {
            SetupInactivityNotifications();
        } else {
            UTNotifications.Manager.Instance.CancelAllNotifications();
        }
    }

    public void ScheduleNotification(int seconds, string title) {
        ScheduleBasedOnPlatform(seconds, title, GetNotificationId());
    }

    private void SetupInactivityNotifications() {
        // Random.Range on ints excludes its upper bound, so this first notice lands 1 to 24 hours
        // out, titled from key notification_1, notification_2 or notification_3.
        MakeNotification(1 + UnityEngine.Random.Range(0, 24), GetNotificationBetween(1, 3));

        for (int i = 0; i < 5; i++) {
            // One notice per day at 24, 48, 72, 96 and 120 hours; for example i = 4 picks
            // notification_12 or notification_13.
            MakeNotification(24 * (i + 1), GetNotificationBetween(4 + i * 2, 5 + i * 2));
        }
    }
    private void MakeNotification(int hours, string titleId) {
        int seconds = GetSecondsFromHours(hours);
        string title = LocalisationController.GetString(titleId);
        int id = GetNotificationId();

        ScheduleBasedOnPlatform(seconds, title, id);
    }

    private void ScheduleBasedOnPlatform(int seconds, string title, int id) {
        UTNotifications.Manager.Instance.ScheduleNotification(seconds,
                                                              title: title,
                                                              body: string.Empty,
                                                              id: id,
                                                              extra: null,
                                                              iconName: null);
    }

    private string GetNotificationBetween(int x, int y) {
        // Adding one makes y inclusive, so (4, 5) yields notification_4 or notification_5.
        return NOTIFICATION_PREFIX + UnityEngine.Random.Range(x, y + 1);
    }

    private int GetSecondsFromHours(int hours) {
        return (int)new TimeSpan(hours, 0, 0).TotalSeconds;
    }
}
