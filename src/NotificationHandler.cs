/*
 * Starts OneSignal push on Start with in-focus display turned off. It logs each received
 * notification's body and any additional data as JSON, and records a GameAnalytics design event
 * when the app is opened from a notification.
 */
using UnityEngine;
using OneSignalPush.MiniJSON;
using System.Collections.Generic;

public class NotificationHandler : MonoBehaviour {

	void Start()
	{
		extraMessage = null;
		OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER").HandleNotificationReceived (HandleNotificationReceived).HandleNotificationOpened (HandleNotificationOpened).InFocusDisplaying (OneSignal.OSInFocusDisplayOption.None).EndInit ();
	}

	/// <summary>
	/// Text of the latest received notification. It is static, reset to null on Start and written
	/// only by the received handler.
	/// </summary>
	private static string extraMessage;

	static void HandleNotificationReceived(OSNotification notification) {
		OSNotificationPayload payload = notification.payload;
		string message = payload.body;

		print("GameControllerExample:HandleNotificationReceived: " + message);
		print("displayType: " + notification.displayType);
		extraMessage = "Notification received with text: " + message;

		Dictionary<string, object> additionalData = payload.additionalData;
		// Payloads without additional data stop here after a log line, so the JSON dump below
		// never gets null.
		if (additionalData == null) {
			Debug.Log("[HandleNotificationReceived] Additional Data == null");
			return;
		}

		Debug.Log("[HandleNotificationReceived] message " + message + ", additionalData: " + Json.Serialize(additionalData));
	}

	public static void HandleNotificationOpened(OSNotificationOpenedResult result) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ApplicationOpenedWithNotification");

	}
}
