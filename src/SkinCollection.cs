/*
 * Scene-wide owner of the skin cards. It gathers every SkinItem under the container and unlocks
 * condition skins against the latest scores. It handles the selection event by deselecting the
 * previously selected card, storing the new item and skin indices in GameManager and selecting the
 * new card. IndexList collects the skin indices opened through OpenItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkinCollection : MonoBehaviour
{
	public static SkinCollection Instance
	{
		get
		{
			return SkinCollection.instance;
		}
	}

	private void Awake()
	{
		if (SkinCollection.instance == null)
		{
			SkinCollection.instance = this;
		}
		else
		{
			// Later copies destroy their own GameObject, so Instance stays on the first one.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.IndexList = new List<int>();
	}

	private void Start()
	{
		// Passing true includes inactive cards; the selection handler indexes this array by
		// itemIndex, so positions must match each card's itemIndex.
		this.skinItems = this.skinContainer.GetComponentsInChildren<SkinItem>(true);
	}

	private void OnEnable()
	{
		SkinItem.OnSkinItemSelected += this.SkinItem_OnSkinItemSelected;
	}

	private void OnDisable()
	{
		SkinItem.OnSkinItemSelected -= this.SkinItem_OnSkinItemSelected;
	}

	public void CheckItems()
	{
		this.CheckItem(SkinCondition.Level, ScoreManager.LastLevel);
		this.CheckItem(SkinCondition.Kill, ScoreManager.LastKill);
		// The cast truncates, so 59.9 seconds counts as 59.
		this.CheckItem(SkinCondition.Survive, (int)ScoreManager.LastSurviveTime);
		this.CheckItem(SkinCondition.TotalKill, ScoreManager.TotalKillCount);
	}

	private void CheckItem(SkinCondition condition, int value)
	{
		for (int i = 0; i < this.skinItems.Length; i++)
		{
			// Opens a card only if it is a condition skin, still locked, of the given condition,
			// and its limit is at or below the value; a limit of 30 opens at 30 kills.
			if (this.skinItems[i].skinType == SkinType.Condition && !this.skinItems[i].Opened && GameManager.Instance.SkinStore.Skins[this.skinItems[i].skinIndex].skinCondition == condition && GameManager.Instance.SkinStore.Skins[this.skinItems[i].skinIndex].limit <= value)
			{
				this.skinItems[i].OpenItem();
			}
		}
	}

	private void SkinItem_OnSkinItemSelected(int itemIndex, int skinIndex)
	{
		// Runs before SelectedItemIndex changes, while it still points at the old card.
		this.skinItems[GameManager.Instance.SelectedItemIndex].DeselectItem();
		GameManager.Instance.SelectedItemIndex = itemIndex;
		GameManager.Instance.SelectedSkinIndex = skinIndex;
		this.skinItems[itemIndex].SelectItem();
	}

	private static SkinCollection instance;

	public Transform skinContainer;

	public SkinItem[] skinItems;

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

	public List<int> IndexList;
}
