/*
 * Offers a stronger start in exchange for a rewarded ad. ShowScreen rolls a random level and
 * percentage and plays the show animation. The watch button plays the ad when one is loaded, and
 * the result handler, subscribed only while the screen is enabled, starts with the offered values
 * after a finished view. Any other result, closing, or having no ad ready starts a default game.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StartOfferScreen : UIScreen
{
	public int Level
	{
		get
		{
			return this.m_Level;
		}
		set
		{
			this.m_Level = value;
			// Each setter keeps its label in step with the stored value.
			this.LevelText.text = value.ToString();
		}
	}

	public int Percentage
	{
		get
		{
			return this.m_Percentage;
		}
		set
		{
			this.m_Percentage = value;
			// The percent sign comes before the number, so 65 shows "%65".
			this.PercentageText.text = string.Format("%{0}", value);
		}
	}

	private void Awake()
	{
		this.WatchButton.onClick.AddListener(delegate()
		{
			AnalyticManager.SendEvent(AnalyticManager.StartBiggerButtonClicked);
			if (AdManager.Instance.IsRewardedAdLoaded())
			{
				AdManager.Instance.ShowRewardedAd();
				return;
			}
			Notifier.instance.AddMessage("Ad can't be loaded!");
			GameManager.Instance.StartGame(1, 16.7f, 0, false);
		});
		this.CloseButton.onClick.AddListener(delegate()
		{
			AnalyticManager.SendEvent(AnalyticManager.CloseStartBiggerButtonClicked);
			GameManager.Instance.StartGame(1, 16.7f, 0, false);
		});
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		AdManager.OnRewardedAdResult += this.AdManager_OnRewardedAdResult;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		AdManager.OnRewardedAdResult -= this.AdManager_OnRewardedAdResult;
	}

	public override void ShowScreen()
	{
		// Unity's integer Range excludes the upper bound, giving a level of 4 to 6 and a
		// percentage of 60 to 79.
		this.Level = UnityEngine.Random.Range(4, 7);
		this.Percentage = UnityEngine.Random.Range(60, 80);
		AnalyticManager.SendEvent(AnalyticManager.StartBiggerScreenOpened);
		this.PanelAnim.Play("Show", 0, 0f);
	}

	private void AdManager_OnRewardedAdResult(string placementId, AdManager.AdStatus status, AdManager.RewardedVideoResult result)
	{
		// Any result other than a finished view falls back to the default start with a notice.
		if (result == AdManager.RewardedVideoResult.CLOSE_FINISHED)
		{
			GameManager.Instance.StartGame(this.Level, this.Percentage, 0, false);
			return;
		}
		Notifier.instance.AddMessage("You should finish the ad to start strong!");
		GameManager.Instance.StartGame(1, 16.7f, 0, false);
	}

	public Animator PanelAnim;

	public Button WatchButton;

	public Button CloseButton;

	public TextMeshProUGUI LevelText;

	public TextMeshProUGUI PercentageText;

	private int m_Level;

	private int m_Percentage;
}
