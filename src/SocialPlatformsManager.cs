using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using System.Collections.Generic;
using System;

public class SocialPlatformsManager : MonoBehaviour {

	public static SocialPlatformsManager instance;

	[HideInInspector]
	string scoreLeaderboardID;
	string levelLeaderboardID;
	string killCountboardID;

	bool IsAuthenticated
	{
		get{ return Social.localUser.authenticated; }
	}

	public bool isLogedin
	{
		get{ return PlayerPrefs.GetInt("Logedin", 0) == 1; }
		set{ PlayerPrefs.SetInt("Logedin", value ? 1 : 0); }
	}

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this.gameObject);
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (paused) {
			isLogedin = IsAuthenticated;
		}
	}
		
	void Start ()
	{
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate ();

		#if UNITY_IOS
		scoreLeaderboardID = "Score";
		levelLeaderboardID = "Level";
		killCountboardID = "KillCount";
		#else
		scoreLeaderboardID = "YOUR_SCORE_LEADERBOARD_ID";
		levelLeaderboardID = "YOUR_LEVEL_LEADERBOARD_ID";
		killCountboardID = "YOUR_KILLCOUNT_LEADERBOARD_ID";
		#endif

		if (isLogedin) {
			Authenticate ();
		}
	}
	
	public void Authenticate(Action<bool> callback = null)
	{
		if (!IsAuthenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					isLogedin = true;
				}
				if(callback != null)
				{
					callback(success);
				}
			});
		}
	}

	public void SendHighscore(int score, Action<bool> callback = null)
	{
		if (IsAuthenticated)
		{
			Social.ReportScore(score, scoreLeaderboardID, (bool sended) =>{
				if(callback != null)
				{
					callback(sended);
				}
			});
		}
	}

	public void SendBestLevel(int level, Action<bool> callback = null)
	{
		if (IsAuthenticated)
		{
			Social.ReportScore(level, levelLeaderboardID, (bool sended) =>{
				if(callback != null)
				{
					callback(sended);
				}
			});
		}
	}

	public void SendKill(int kill, Action<bool> callback = null)
	{
		if (IsAuthenticated)
		{
			Social.ReportScore(kill, killCountboardID, (bool sended) =>{
				if(callback != null)
				{
					callback(sended);
				}
			});
		}
	}

	public void ShowLeaderboard()
	{
		if(IsAuthenticated)
		{
			SendDatasToStore();
			Social.ShowLeaderboardUI();
		}
		else
		{
			Authenticate((bool authResult) => {
				if(authResult)
				{
					SendDatasToStore();
					Social.ShowLeaderboardUI();
				}
			});
		}
	}

	public void ShowAchievements()
	{
		if(IsAuthenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Authenticate((bool auth) => {
				if(auth)
				{
					Social.ShowAchievementsUI();
				}
			});
		}
	}

	public void ReportProgress(string achievemetId, float progress)
	{
		if(IsAuthenticated)
		{
			Social.ReportProgress(achievemetId, progress, (bool sended) => {
				if(sended)
				{
					Debug.Log("achivement progress : SUCCESS");
				}
				else
				{
					Debug.Log("achivement progress : FAIL");
				}
			});
		}
	}

	public void SendDatasToStore()
	{
		SendHighscore (ScoreManager.BestScore);
		SendBestLevel (ScoreManager.BestLevel);
		SendKill (ScoreManager.BestKill);
	}

	void ReportListedAchievements(Dictionary<string, int> dict, int count)
	{
		foreach (var item in dict) {
			if (item.Value <= count) {
				ReportProgress (item.Key, 100f);
			}
		}
	}
}
