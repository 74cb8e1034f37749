/*
 * Initializes the push-notification SDK at startup with an empty opened-notification handler, and
 * shows notifications that arrive while the app is in focus.
 */
using Heyzap;
using OneSignalPush.MiniJSON;
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    void Start()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
  .HandleNotificationOpened(HandleNotificationOpened)
  .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    // Gets called when a notification is opened.
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
