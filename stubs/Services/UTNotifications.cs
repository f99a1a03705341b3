// Stand-in for UTNotifications (UTNotifications.Manager): keeps and prints the local notifications
// scheduled, and cancels them; none is ever shown.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ScheduledNotification
    {
        public int seconds, id;
        public string title, body;
    }

    public class Manager
    {
        public static Manager Instance { get; } = new Manager();
        private readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

        public IReadOnlyList<ScheduledNotification> Scheduled { get { return scheduled; } }

        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            return true;
        }

        // A notification with the id of one already scheduled replaces it.
        public void ScheduleNotification(int triggerInSeconds, string title, string body, int id,
            IDictionary<string, string> extra = null, string iconName = null, int badgeNumber = -1)
        {
            scheduled.RemoveAll(n => n.id == id);
            scheduled.Add(new ScheduledNotification { seconds = triggerInSeconds, title = title, body = body, id = id });
            Debug.Log("[notification " + id + "] in " + triggerInSeconds + " s: " + title);
        }

        public void CancelAllNotifications()
        {
            scheduled.Clear();
            Debug.Log("[notifications] all cancelled");
        }
    }
}
