using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x020000E8 RID: 232
public class ConditionSkinItem : SkinItem
{
	// Token: 0x1700009E RID: 158
	// (get) Token: 0x060006B9 RID: 1721 RVA: 0x00027F13 File Offset: 0x00026113
	public int Limit
	{
		get
		{
			return this.limit;
		}
	}

	// Token: 0x060006BA RID: 1722 RVA: 0x00027F1B File Offset: 0x0002611B
	protected override void Awake()
	{
		base.Awake();
		this.condition = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinCondition;
		this.limit = GameManager.Instance.SkinStore.Skins[this.skinIndex].limit;
		this.conditionText.text = string.Format(SkinCollection.Instance.conditionLabelTexts[this.condition], this.limit);
	}

	// Token: 0x060006BB RID: 1723 RVA: 0x00027F60 File Offset: 0x00026160
	private void OnEnable()
	{
		if (!this.Opened)
		{
			SkinCondition skinCondition = this.condition;
			if (skinCondition == SkinCondition.TotalKill)
			{
				this.conditionRemaining.text = string.Format("{0}/{1}", ScoreManager.TotalKillCount, this.limit);
			}
			else
			{
				this.conditionRemaining.gameObject.SetActive(false);
			}
		}
	}

	// Token: 0x060006BC RID: 1724 RVA: 0x00027FAC File Offset: 0x000261AC
	private void Start()
	{
		if (this.Opened)
		{
			if (this.selected)
			{
				this.SelectItem();
				return;
			}
			this.DeselectItem();
			return;
		}
		else
		{
			this.conditionArea.SetActive(true);
		}
	}

	// Token: 0x060006BD RID: 1725 RVA: 0x00027FD4 File Offset: 0x000261D4
	public override void SelectItem()
	{
		base.SelectItem();
		this.conditionArea.SetActive(false);
	}

	// Token: 0x04000840 RID: 2112
	public SkinCondition condition;

	// Token: 0x04000841 RID: 2113
	public TextMeshProUGUI conditionText;

	// Token: 0x04000842 RID: 2114
	public TextMeshProUGUI conditionRemaining;

	// Token: 0x04000843 RID: 2115
	public GameObject conditionArea;

	// Token: 0x04000844 RID: 2116
	public GameObject onlyInMobile;

	// Token: 0x04000845 RID: 2117
	public Button googlePlayButton;

	// Token: 0x04000846 RID: 2118
	public Button appStoreButton;

	// Token: 0x04000847 RID: 2119
	private int limit;
}
