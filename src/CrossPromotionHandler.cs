using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrossPromotionHandler : MonoBehaviour
{
	public delegate void CrossPromotionEvent(CrossPromotionResult result);
	public static event CrossPromotionEvent OnCrossPromotionSuccess;

	public void CrossPromotionSuccess(CrossPromotionResult result)
	{
		if (OnCrossPromotionSuccess != null)
		{
			OnCrossPromotionSuccess(result);
		}
	}

	private const string crossPromotionURL = "http://cross.example";

	private static Dictionary<string, string> headers = new Dictionary<string, string>();
	private static string advertisingId = null;

	private static bool crosspromoLoaded;

	public static bool CrosspromoLoaded
	{
		get
		{
			return crosspromoLoaded;
		}
	}

	private static CrossPromotionResult result;
	public static CrossPromotionResult Result
	{
		get
		{
			return result;
		}
	}

	private static string runtimePlatform;

	private void Awake()
	{
		advertisingId = null;

		headers["Content-Type"] = "application/json";
		runtimePlatform = Application.platform.ToString();

#if UNITY_IOS
		runtimePlatform = RuntimePlatform.IPhonePlayer.ToString();

#elif UNITY_ANDROID
		runtimePlatform = RuntimePlatform.Android.ToString();
#endif

		Application.RequestAdvertisingIdentifierAsync(HandleAdvertisingIdentifierCallback);
	}

    private void HandleAdvertisingIdentifierCallback (string advertisingID, bool trackingEnabled, string errorMsg)

    {
        advertisingId = advertisingID;
        if (advertisingId == null)
        {
            advertisingId = string.Empty;
        }
    }

	void OnEnable()
	{
		Utils.OnSessionCountChanged += Handle_OnSessionCountChanged;
	}

	void OnDisable()
	{
		Utils.OnSessionCountChanged -= Handle_OnSessionCountChanged;
	}

	private void Handle_OnSessionCountChanged()
	{
		StopAllCoroutines();
		StartCoroutine(DataFromServer(5f));
	}

	IEnumerator DataFromServer(float timeOut)
	{
		if (advertisingId == null)
		{
			yield return new WaitUntil(() => advertisingId != null);
		}

		crosspromoLoaded = false;
		result = null;

		CrossPromotionHandler.CrossPromotionGetData getData = new CrossPromotionHandler.CrossPromotionGetData(SystemInfo.deviceUniqueIdentifier,
																											  advertisingId,                              
                                                                                                              runtimePlatform, 
                                                                                                              Application.identifier,
                                                                                                              Utils.instance.SessionCount);

		string data   = JsonUtility.ToJson(getData);
		string dataString = "{\"data\":\"" + Security.EncryptStringAES(data) + "\"}";
		byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(dataString);

		using var www = new WWW(crossPromotionURL + "/api/ads", dataBytes, headers);

		float time = 0f;
		bool timedOut = false;

		while (!www.isDone)
		{
			time += Time.deltaTime;

			yield return null;

			if (time > timeOut)
			{
				timedOut = true;
				break ;
			}
		}

		if (timedOut)
		{
			www.Dispose();            
        } 
		else 
		{
			if (!string.IsNullOrEmpty(www.error)) 
			{
				yield break ;
			} 

			if (!string.IsNullOrEmpty(www.text))
			{
				Data resultData = JsonUtility.FromJson<Data>(www.text);

				CrossPromotionServiceResult cpsr = JsonUtility.FromJson<CrossPromotionServiceResult>(Security.DecryptStringAES(resultData.data));

				yield return StartCoroutine(DownloadImageOrLoadFromCache(cpsr.imageUrl, cpsr.appBundleId, cpsr.version, texture =>
				{
					if (texture != null)
					{
						crosspromoLoaded = true;
						result = new CrossPromotionResult(cpsr.appName, cpsr.appUrl, cpsr.appBundleId, texture);
						CrossPromotionSuccess(new CrossPromotionResult(cpsr.appName, cpsr.appUrl, cpsr.appBundleId, texture));
					}
				}));
			}
		}
	}

	[System.Serializable]
	struct Data
	{
		public string data;
	}

	[System.Serializable]
	struct CrossPromotionGetData 
	{
		public string udid;
		public string os;
		public string bundleId;
		public int sessionId;
		public string advertisingID;

		public CrossPromotionGetData(string udid, string advertisingID, string platform, string bundleId, int sessionId)
		{
			this.udid = udid;
			this.os = platform;
			this.bundleId = bundleId;
			this.sessionId = sessionId;
			this.advertisingID = advertisingID;
		}
	}

	[System.Serializable]
	struct CrossPromotionPostData 
	{
		public string udid;
		public string os;
		public string bundleId;
		public int sessionId;
		public string type;
		public string appBundleId;
		public string advertisingID;

		public CrossPromotionPostData(string udid, string advertisingID, string platform, string bundleId, int sessionId, string type, string appBundleId)
		{
			this.udid = udid;
			this.os = platform;
			this.bundleId = bundleId;
			this.sessionId = sessionId;
			this.type = type;
			this.appBundleId = appBundleId;
			this.advertisingID = advertisingID;
		}
	}

	[System.Serializable]
	struct CrossPromotionServiceResult
	{
		public string imageUrl;
		public string appName;
		public string appUrl;
		public string appBundleId;
		public int version;
	}

	public static IEnumerator DownloadImageOrLoadFromCache(string url, string bundleId, int version, System.Action<Texture2D> callback)
	{
		Texture2D texture = new Texture2D(2, 2);

		string filename = bundleId + "-" + System.IO.Path.GetFileNameWithoutExtension(url) + "-" + version;

		if (PlayerPrefs.HasKey(filename))
		{
			texture.LoadImage(System.Convert.FromBase64String(PlayerPrefs.GetString(filename)));
			while (texture == null)
			{
				yield return 0;
			}

			callback(texture);
		}
		else
		{
			using WWW www = new WWW(url);

			yield return www;

			if (string.IsNullOrEmpty(www.error) && texture.LoadImage(www.bytes))
			{
				PlayerPrefs.SetString(filename, System.Convert.ToBase64String(texture.EncodeToPNG()));                
				callback(texture);
			}
			else
			{
				Debug.Log(www.error);
				callback(null);
			}
		}

	}

	public static IEnumerator SendClickToServer(string url, string appBundleId, float timeOut)
	{
		CrossPromotionHandler.CrossPromotionPostData postData = new CrossPromotionHandler.CrossPromotionPostData(SystemInfo.deviceUniqueIdentifier,
        advertisingId,
        runtimePlatform, 
                                                                                                               Application.identifier,
                                                                                                               Utils.instance.SessionCount,
                                                                                                               "click",
                                                                                                               appBundleId);
		string data   = JsonUtility.ToJson(postData);
		string dataString = "{\"data\":\"" + Security.EncryptStringAES(data) + "\"}";
		byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(dataString);

		using var www = new WWW(crossPromotionURL + "/api/action", dataBytes, headers);

		float time = 0f;
		bool timedOut = false;

		while (!www.isDone)
		{
			time += Time.deltaTime;

			yield return null;

			if (time > timeOut)
			{
				timedOut = true;
				break ;
			}
		}
		Application.OpenURL(url);
	}
}
