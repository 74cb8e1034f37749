// Push service stand-in for OneSignal: it records the app id and the handler that the game
// registers; no notification arrives.
public class OneSignal
{
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType;
    public static string appId;
    public static NotificationOpened notificationOpened;
    public static bool initialized;

    public static OneSignal StartInit(string appId)
    {
        OneSignal.appId = appId;
        return new OneSignal();
    }

    public OneSignal HandleNotificationOpened(NotificationOpened handler)
    {
        notificationOpened = handler;
        return this;
    }

    public void EndInit()
    {
        initialized = true;
    }
}

public class OSNotificationOpenedResult
{
}

namespace OneSignalPush.MiniJSON
{
    /// <summary>Empty: the game imports the namespace and calls nothing in it.</summary>
    public static class Json
    {
    }
}
