// Stand-in for Simple Android Notifications: there is no device notification area here, so local notifications are neither shown nor kept.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Event
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        public static void SendCustom(NotificationParams notificationParams)
        {
        }

        public static void Cancel(int id)
        {
        }

        public static void CancelAll()
        {
        }
    }
}
