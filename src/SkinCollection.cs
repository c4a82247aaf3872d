using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x020000E0 RID: 224
public class SkinCollection : MonoBehaviour
{
	// Token: 0x1700009B RID: 155
	// (get) Token: 0x060006A0 RID: 1696 RVA: 0x000276A1 File Offset: 0x000258A1
	public static SkinCollection Instance
	{
		get
		{
			return SkinCollection.instance;
		}
	}

	// Token: 0x060006A1 RID: 1697 RVA: 0x000276A8 File Offset: 0x000258A8
	private void Awake()
	{
		if (SkinCollection.instance == null)
		{
			SkinCollection.instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.IndexList = new List<int>();
	}

	// Token: 0x060006A2 RID: 1698 RVA: 0x000276D6 File Offset: 0x000258D6
	private void Start()
	{
		this.skinItems = this.skinContainer.GetComponentsInChildren<SkinItem>(true);
	}

	// Token: 0x060006A3 RID: 1699 RVA: 0x000276E7 File Offset: 0x000258E7
	private void OnEnable()
	{
		SkinItem.OnSkinItemSelected += this.SkinItem_OnSkinItemSelected;
	}

	// Token: 0x060006A4 RID: 1700 RVA: 0x000276FA File Offset: 0x000258FA
	private void OnDisable()
	{
		SkinItem.OnSkinItemSelected -= this.SkinItem_OnSkinItemSelected;
	}

	// Token: 0x060006A5 RID: 1701 RVA: 0x0002770D File Offset: 0x0002590D
	public void CheckItems()
	{
		this.CheckItem(SkinCondition.Level, ScoreManager.LastLevel);
		this.CheckItem(SkinCondition.Kill, ScoreManager.LastKill);
		this.CheckItem(SkinCondition.Survive, (int)ScoreManager.LastSurviveTime);
		this.CheckItem(SkinCondition.TotalKill, ScoreManager.TotalKillCount);
	}

	// Token: 0x060006A6 RID: 1702 RVA: 0x0002773C File Offset: 0x0002593C
	private void CheckItem(SkinCondition condition, int value)
	{
		for (int i = 0; i < this.skinItems.Length; i++)
		{
			if (this.skinItems[i].skinType == SkinType.Condition && !this.skinItems[i].Opened && GameManager.Instance.SkinStore.Skins[this.skinItems[i].skinIndex].skinCondition == condition && GameManager.Instance.SkinStore.Skins[this.skinItems[i].skinIndex].limit <= value)
			{
				this.skinItems[i].OpenItem();
			}
		}
	}

	// Token: 0x060006A8 RID: 1704 RVA: 0x000277FC File Offset: 0x000259FC
	private void SkinItem_OnSkinItemSelected(int itemIndex, int skinIndex)
	{
		this.skinItems[GameManager.Instance.SelectedItemIndex].DeselectItem();
		GameManager.Instance.SelectedItemIndex = itemIndex;
		GameManager.Instance.SelectedSkinIndex = skinIndex;
		this.skinItems[itemIndex].SelectItem();
	}

	// Token: 0x0400082B RID: 2091
	private static SkinCollection instance;

	// Token: 0x0400082C RID: 2092
	public Transform skinContainer;

	// Token: 0x0400082D RID: 2093
	public SkinItem[] skinItems;

	// Token: 0x0400082E RID: 2094
	public Dictionary<SkinCondition, string> conditionLabelTexts = new Dictionary<SkinCondition, string>
	{
		{
			SkinCondition.Kill,
			"Make {0} Kills in a single game to unlock!"
		},
		{
			SkinCondition.Level,
			"Reach {0}. Level in a single game to unlock!"
		},
		{
			SkinCondition.Survive,
			"Survive for {0} seconds in a single game to unlock!"
		},
		{
			SkinCondition.TotalKill,
			"Get a total of {0} Kills to unlock!"
		}
	};

	// Token: 0x0400082F RID: 2095
	public List<int> IndexList;
}
