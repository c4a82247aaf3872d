/*
 * Starts the Facebook SDK on wake and on each resume if it is not ready yet, then reports app
 * activation and asks for app-link and deferred deep-link data, logging a GameAnalytics design
 * event when either returns a URL.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class FacebookAnalytic : MonoBehaviour {

	/// <summary>
	/// Set while an FB.Init call is pending, so a resume during startup does not start a second
	/// one. The init callback clears it.
	/// </summary>
	bool initCalled = false;

	void Awake()
	{
		if (FB.IsInitialized)
		{
			ActivateFacebook();
		}
		else
		{
			initCalled = true;
			FB.Init(()=>{
				ActivateFacebook();
				initCalled = false;
			});
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus) {
			if (FB.IsInitialized)
			{
				ActivateFacebook();
			} 
			else 
			{
				if(!initCalled)
				{
					initCalled = true;
					FB.Init(()=>{
						ActivateFacebook();
						initCalled = false;
					});
				}
			}
		}
	}

	private void ActivateFacebook()
	{
		FB.ActivateApp();
		FB.GetAppLink(GetAppLinkCallback);
		FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);
	}

	public void LogEvent(string eventName, float? valToSum = null, Dictionary<string, object> parameters = null)
	{
		FB.LogAppEvent(eventName, valToSum, parameters);
	}

	void DeepLinkCallback(IAppLinkResult result) {
		if (!string.IsNullOrEmpty(result.Url)) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("FromDeepLink");
		}
	}

	void GetAppLinkCallback(IAppLinkResult result) {
		if (!string.IsNullOrEmpty(result.Url)) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GetLinkCallback");
		}
	}
}
