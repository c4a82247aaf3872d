/*
 * A single scene object that counts app sessions in PlayerPrefs and opens social and store pages.
 * Start sets the page links, counts a session and wires the share, Facebook and Twitter buttons. A
 * resume after at least 60 seconds away counts another session, and each count change raises
 * OnSessionCountChanged. The Facebook and Twitter routines first try the native app link, then use
 * a pause flag to tell whether the app was left; if it was not, they open the web page instead.
 * Each routine unlocks its shareable skin the first time it runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Utils : MonoBehaviour {
    
	public delegate void SessionEvent(); 
    public static event SessionEvent OnSessionCountChanged;

	private static string storePageURL;
    public static string StorePageURL
    {
        get{ return storePageURL; }
    }

    private static string storePageURLRate;
    public static string StorePageURLRate
    {
        get{ return storePageURLRate; }
    }

	private static string facebookPageURL;
	public static string FacebookPageURL
	{
		get{ return facebookPageURL; }
	}

	private static string facebookAppURL;
	public static string FacebookAppURL
	{
		get{ return facebookAppURL; }
	}

	private static string twitterPageURL;
	public static string TwitterPageURL
	{
		get{ return twitterPageURL; }
	}

	private static string twitterAppURL;
	public static string TwitterAppURL
	{
		get{ return twitterAppURL; }
	}

	/// <summary>
	/// Set by OnApplicationPause. Each open routine clears leftApp or leftAppForTwitter when it
	/// starts; if the app pauses, the flag is set again, and the routine takes that to mean the app
	/// link opened.
	/// </summary>
	System.DateTime pauseTime;
	bool leftApp;
	bool leftAppForTwitter;

	bool facebookPageOppening;
	bool twitterOppening;

	public Button shareButton;
	public Button twitterButton;
	public Button facebookButton;

	public ShareableSkinItem fbItem;
	public ShareableSkinItem twItem;

	public static Utils instance;
	void Awake()
	{
		// Keeps the first instance. Later copies destroy their whole GameObject, though Awake
		// still goes on to set the frame rate.
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this.gameObject);
		}

		Application.targetFrameRate = 60;
	}

	bool started;
	void Start()
	{
		facebookPageURL = "https://www.facebook.com/examplegame/";
		twitterPageURL = "https://www.twitter.com/examplegame/";
	    storePageURL = "http://play.google.com/store/apps/details?id="+Application.identifier;
		storePageURLRate =  "market://details?id="+Application.identifier;
		facebookAppURL = "fb://page/000000000000000";
		twitterAppURL = "twitter://user?screen_name=examplegame";
		// started guards the resume check, so a pause before Start has run cannot count a session.
		// The increment then fires OnSessionCountChanged for listeners.
		started = true;
		SessionCount++;

        shareButton.onClick.AddListener(ShareGame);
        facebookButton.onClick.AddListener(OpenFacebookPage);
		twitterButton.onClick.AddListener(OpenTwitterPage);
	}

	public int SessionCount
	{
		get { return PlayerPrefs.GetInt ("AppSessionCount", 0); }
		// Private setter: only this class changes the count, and each write saves it and notifies
		// subscribers.
		private set { 
			PlayerPrefs.SetInt ("AppSessionCount", value); 
			if (OnSessionCountChanged != null) 
			{
				OnSessionCountChanged ();
			}
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused) {
			pauseTime = System.DateTime.Now;
			leftApp = true;
			leftAppForTwitter = true;
		} else {
			if (started) {
				double timeDiff = (System.DateTime.Now - pauseTime).TotalSeconds;
				// Only absences of 60 seconds or more count. For example, a 90 s pause counts a
				// new session and a 30 s pause does not.
				if (timeDiff >= 60) {
					SessionCount++;
				}
			}
		}
	}

    public void ShareGame()
    {
		AnalyticManager.SendEvent (AnalyticManager.ShareGame);
        UM_ShareUtility.ShareMedia("Share...", "Hey! I've just found this awesome game! #dotzio "+StorePageURL);
    }

	public void OpenFacebookPage()
	{
		if (!facebookPageOppening) {
			StartCoroutine (OpenFacebookPageRoutine ());
		}
	}

	public void OpenTwitterPage()
	{
		if (!twitterOppening) {
			StartCoroutine (OpenTwitterPageRoutine ());
		}
	}

	IEnumerator OpenFacebookPageRoutine()
	{
		facebookPageOppening = true;
		leftApp = false;
		AnalyticManager.SendEvent (AnalyticManager.OpenFacebookPage);
		Application.OpenURL (Utils.FacebookAppURL);
		// Gives the native app time to open. If it did, the pause handler sets leftApp during this
		// wait.
		yield return new WaitForSeconds (0.75f);

		if (leftApp) {
			leftApp = false;
		} else {
			Application.OpenURL(Utils.FacebookPageURL);
			yield return new WaitForSeconds (0.1f);
		}
		// After Facebook, the Twitter button is shown in its place; the Twitter routine swaps them
		// back.
		twitterButton.gameObject.SetActive (true);
		facebookButton.gameObject.SetActive (false);
		facebookPageOppening = false;

		if (!fbItem.Opened) {
			yield return new WaitForSeconds (0.1f);
			fbItem.OpenItem ();
			UIScreenController.Instance.OpenCongrats ();
		}
	}

	IEnumerator OpenTwitterPageRoutine()
	{
		twitterOppening = true;
		leftAppForTwitter = false;
		AnalyticManager.SendEvent (AnalyticManager.OpenTwitterPage);
		Application.OpenURL (Utils.TwitterAppURL);
		yield return new WaitForSeconds (0.75f);
		if (leftAppForTwitter) {
			leftAppForTwitter = false;
		} else {
			Application.OpenURL(Utils.TwitterPageURL);
			yield return new WaitForSeconds (0.1f);
		}

		facebookButton.gameObject.SetActive (true);
		twitterButton.gameObject.SetActive (false);

		twitterOppening = false;

		if (!twItem.Opened) {
			yield return new WaitForSeconds (0.1f);
			twItem.OpenItem ();
			UIScreenController.Instance.OpenCongrats ();
		}
	}

	public void OpenRatePage()
	{
		AnalyticManager.SendEvent (AnalyticManager.RateGame);
		Application.OpenURL (storePageURLRate);
	}
}
