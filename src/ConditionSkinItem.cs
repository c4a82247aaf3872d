/*
 * Shows a skin unlocked by a gameplay condition. Awake reads the condition and limit from the skin
 * store and fills the label, and OnEnable shows progress for locked skins. Start then applies the
 * selection state, or reveals the condition area while the skin is locked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConditionSkinItem : SkinItem
{
	public int Limit
	{
		get
		{
			return this.limit;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.condition = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinCondition;
		this.limit = GameManager.Instance.SkinStore.Skins[this.skinIndex].limit;
		// The label template takes the limit as {0}; a Kill limit of 50 gives "Make 50 Kills in a
		// single game to unlock!".
		this.conditionText.text = string.Format(SkinCollection.Instance.conditionLabelTexts[this.condition], this.limit);
	}

	private void OnEnable()
	{
		if (!this.Opened)
		{
			// Only total kills carry a running count, so 12 kills against a limit of 100 shows
			// "12/100"; the other conditions hide the counter.
			if (this.condition == SkinCondition.TotalKill)
			{
				this.conditionRemaining.text = string.Format("{0}/{1}", ScoreManager.TotalKillCount, this.limit);
			}
			else
			{
				this.conditionRemaining.gameObject.SetActive(false);
			}
		}
	}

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

	public override void SelectItem()
	{
		base.SelectItem();
		this.conditionArea.SetActive(false);
	}

	public SkinCondition condition;

	public TextMeshProUGUI conditionText;

	public TextMeshProUGUI conditionRemaining;

	public GameObject conditionArea;

	public GameObject onlyInMobile;

	public Button googlePlayButton;

	public Button appStoreButton;

	private int limit;
}
