// Stand-in for the Simple Android Notifications asset's NotificationManager: the device's notification service, kept in memory.
using System;
using System.Collections.Generic;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>Keeps scheduled notifications as pending under their Id until cancelled.</summary>
    public static class NotificationManager
    {
        private static readonly Dictionary<int, NotificationParams> pending = new Dictionary<int, NotificationParams>();

        public static IReadOnlyDictionary<int, NotificationParams> Pending => pending;

        public static int SendCustom(NotificationParams notificationParams)
        {
            pending[notificationParams.Id] = notificationParams;
            Console.WriteLine("Notification " + notificationParams.Id + " scheduled in " + notificationParams.Delay + ": "
                + notificationParams.Title + " - " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static void Cancel(int id)
        {
            pending.Remove(id);
        }

        internal static void Reset()
        {
            pending.Clear();
        }
    }
}
