using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Token: 0x020000C9 RID: 201
public class StartOfferScreen : UIScreen
{
	// Token: 0x17000087 RID: 135
	// (get) Token: 0x0600061F RID: 1567 RVA: 0x00024C29 File Offset: 0x00022E29
	// (set) Token: 0x06000620 RID: 1568 RVA: 0x00024C31 File Offset: 0x00022E31
	public int Level
	{
		get
		{
			return this.m_Level;
		}
		set
		{
			this.m_Level = value;
			this.LevelText.text = value.ToString();
		}
	}

	// Token: 0x17000088 RID: 136
	// (get) Token: 0x06000621 RID: 1569 RVA: 0x00024C4B File Offset: 0x00022E4B
	// (set) Token: 0x06000622 RID: 1570 RVA: 0x00024C53 File Offset: 0x00022E53
	public int Percentage
	{
		get
		{
			return this.m_Percentage;
		}
		set
		{
			this.m_Percentage = value;
			this.PercentageText.text = string.Format("%{0}", value);
		}
	}

	// Token: 0x06000623 RID: 1571 RVA: 0x00024C74 File Offset: 0x00022E74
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

	// Token: 0x06000624 RID: 1572 RVA: 0x00024CFE File Offset: 0x00022EFE
	protected override void OnEnable()
	{
		base.OnEnable();
		AdManager.OnRewardedAdResult += this.AdManager_OnRewardedAdResult;
	}

	// Token: 0x06000625 RID: 1573 RVA: 0x00024D17 File Offset: 0x00022F17
	protected override void OnDisable()
	{
		base.OnDisable();
		AdManager.OnRewardedAdResult -= this.AdManager_OnRewardedAdResult;
	}

	// Token: 0x06000626 RID: 1574 RVA: 0x00024D30 File Offset: 0x00022F30
	public override void ShowScreen()
	{
		this.Level = UnityEngine.Random.Range(4, 7);
		this.Percentage = UnityEngine.Random.Range(60, 80);
		AnalyticManager.SendEvent(AnalyticManager.StartBiggerScreenOpened);
		this.PanelAnim.Play("Show", 0, 0f);
	}

	// Token: 0x06000627 RID: 1575 RVA: 0x00024D70 File Offset: 0x00022F70
	private void AdManager_OnRewardedAdResult(string placementId, AdManager.AdStatus status, AdManager.RewardedVideoResult result)
	{
		if (result == AdManager.RewardedVideoResult.CLOSE_FINISHED)
		{
			GameManager.Instance.StartGame(this.Level, (float)this.Percentage, 0, false);
			return;
		}
		Notifier.instance.AddMessage("You should finish the ad to start strong!");
		GameManager.Instance.StartGame(1, 16.7f, 0, false);
	}

	// Token: 0x04000777 RID: 1911
	public Animator PanelAnim;

	// Token: 0x04000778 RID: 1912
	public Button WatchButton;

	// Token: 0x04000779 RID: 1913
	public Button CloseButton;

	// Token: 0x0400077A RID: 1914
	public TextMeshProUGUI LevelText;

	// Token: 0x0400077B RID: 1915
	public TextMeshProUGUI PercentageText;

	// Token: 0x0400077C RID: 1916
	private int m_Level;

	// Token: 0x0400077D RID: 1917
	private int m_Percentage;
}
