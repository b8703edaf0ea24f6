using UnityApp.Foundation;

namespace com.ralvetro.services.PushNotificationService
{
    /// <summary>
    /// Holds the notification the app was launched from until PushNotification shows it.
    /// </summary>
    public static class PushNotificationHandler
    {
        public static bool isPushNotificationPending;
        public static string title;
        public static string message;
        public static int amount;

        public static void Initialize()
        {
            PushMessage notification = PushService.launchNotification;
            // Pending only when the app was launched from a notification.
            isPushNotificationPending = notification != null;
            if (notification != null)
            {
                title = notification.title;
                message = notification.message;
                amount = notification.amount;
            }
        }

        public static bool IsToShowNow()
        {
            // Shown only outside a round.
            return !GameManager.IsPlay();
        }

        /// <summary>
        /// Clear after showing so it is not shown twice.
        /// </summary>
        public static void ResetVariables()
        {
            isPushNotificationPending = false;
            title = null;
            message = null;
            amount = 0;
        }
    }
}
