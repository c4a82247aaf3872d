/*
 * Keeps game results in PlayerPrefs as static properties, pairing each last-game value with a best
 * value. Setting a Last value also raises its Best when the new value is better. The Best score,
 * kill and level setters also send the value to the social leaderboards. A key that was never
 * written reads as 0, or 1000 for ranks.
 */
using UnityEngine;

public class ScoreManager
{
	public static int LastScore {
		get{ return PlayerPrefs.GetInt("LastScore", 0); }
		set{ 
			PlayerPrefs.SetInt ("LastScore", value);
			// Strict comparison: equalling the best does not rewrite BestScore, so no repeat
			// leaderboard report is sent.
			if (value > BestScore) {
				BestScore = value;
			}
		}
	}

	public static int BestScore
	{
		get{ return PlayerPrefs.GetInt ("BestScore", 0); }
		set{ 
			PlayerPrefs.SetInt ("BestScore", value);
			// Runs on every BestScore set, including the one from LastScore.
			// SocialPlatformsManager.instance must already exist, or this throws
			// NullReferenceException.
			SocialPlatformsManager.instance.SendHighscore (value);
		}
	}

	public static int LastMass {
		get{ return PlayerPrefs.GetInt ("LastMass", 0); }
		set{ 
			PlayerPrefs.SetInt ("LastMass", value);
			if (value > BestMass) {
				BestMass = value;
			}
		}
	}

	public static int BestMass
	{
		get{ return PlayerPrefs.GetInt ("BestMass", 0); }
		set{ 
			PlayerPrefs.SetInt ("BestMass", value);
		}
	}

	public static int LastKill {
		get{ return PlayerPrefs.GetInt ("LastKill", 0); }
		set{ 
			PlayerPrefs.SetInt ("LastKill", value);
			if (value > BestKill) {
				BestKill = value;
			}
		}
	}

	public static int BestKill
	{
		get{ return PlayerPrefs.GetInt ("BestKill", 0); }
		set{ 
			PlayerPrefs.SetInt ("BestKill", value);
			SocialPlatformsManager.instance.SendKill (value);
		}
	}

	public static int TotalKillCount {
		get{ return PlayerPrefs.GetInt ("TotalKillCount", 0); }
		set{ 
			PlayerPrefs.SetInt ("TotalKillCount", value);
		}
	}

	public static int LastRank {
		// A lower rank is better, so the default is a high 1000 and the comparison below is
		// inverted. For example, LastRank = 5 with BestRank 12 sets BestRank to 5.
		get{ return PlayerPrefs.GetInt ("LastRank", 1000); }
		set{ 
			PlayerPrefs.SetInt ("LastRank", value);
			if (value < BestRank) {
				BestRank = value;
			}
		}
	}

	public static int BestRank
	{
		get{ return PlayerPrefs.GetInt ("BestRank", 1000); }
		set{ 
			PlayerPrefs.SetInt ("BestRank", value);
		}
	}

	public static float LastSurviveTime {
		get{ return PlayerPrefs.GetFloat ("LastSurviveTime", 0f); }
		set{ 
			PlayerPrefs.SetFloat ("LastSurviveTime", value);
			if (value > BestSurviveTime) {
				BestSurviveTime = value;
			}
		}
	}

	public static float BestSurviveTime
	{
		get{ return PlayerPrefs.GetFloat ("BestSurviveTime", 0f); }
		set{ 
			PlayerPrefs.SetFloat ("BestSurviveTime", value);
		}
	}

	public static int LastLevel {
		get{ return PlayerPrefs.GetInt ("LastLevel", 0); }
		set{ 
			PlayerPrefs.SetInt ("LastLevel", value);
			if (value > BestLevel) {
				BestLevel = value;
			}
		}
	}

	public static int BestLevel
	{
		get{ return PlayerPrefs.GetInt ("BestLevel", 0); }
		set{ 
			PlayerPrefs.SetInt ("BestLevel", value);
			SocialPlatformsManager.instance.SendBestLevel (value);
		}
	}
}
