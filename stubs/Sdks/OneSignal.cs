// Stand-in for the OneSignal push SDK: the init builder keeps the handlers; Deliver (the host's `notify TEXT`)
// hands a notification to them: received, then opened. MiniJSON's Serialize is System.Text.Json.
using System.Collections.Generic;
using UnityEngine;

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotification
{
    public enum DisplayType { Notification, InAppAlert, None }
    public DisplayType displayType;
    public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

public class OneSignal
{
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }
    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    static NotificationReceived received;
    static NotificationOpened opened;

    public class UnityBuilder
    {
        internal string appId;
        internal NotificationReceived received;
        internal NotificationOpened opened;
        public UnityBuilder HandleNotificationReceived(NotificationReceived handler) { received = handler; return this; }
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler) { opened = handler; return this; }
        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display) => this;

        public void EndInit()
        {
            OneSignal.received = received;
            OneSignal.opened = opened;
            Engine.Print("[push] init " + appId);
        }
    }

    public static UnityBuilder StartInit(string appId, string googleProjectNumber = null) => new UnityBuilder { appId = appId };

    /// <summary>Delivers a notification with the given text: received, then opened.</summary>
    public static void Deliver(string text)
    {
        Engine.Print("[push] notification: " + text);
        var notification = new OSNotification
        {
            payload = new OSNotificationPayload { body = text, additionalData = new Dictionary<string, object> { { "text", text } } }
        };
        received?.Invoke(notification);
        opened?.Invoke(new OSNotificationOpenedResult { notification = notification });
    }
}

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) => System.Text.Json.JsonSerializer.Serialize(obj);
    }
}
