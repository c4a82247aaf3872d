/*
 * Groups a range of skins under one "Basic" card that has next and previous buttons. Start marks
 * the skins in the range as opened and picks the shown skin from the current selection. The
 * buttons then step through the range, and while this card is selected they raise the select event
 * again so the chosen skin follows the shown one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MultipleSkinItem : SkinItem
{
	private void Start()
	{
		// Each pass sets skinIndex so that Opened writes the flag for that skin; the loop stops
		// before endSkinIndex.
		for (int i = this.startSkinIndex; i < this.endSkinIndex; i++)
		{
			this.skinIndex = i;
			this.Opened = true;
		}
		if (this.selected)
		{
			this.SelectItem();
			this.skinIndex = GameManager.Instance.SelectedSkinIndex;
		}
		else
		{
			this.DeselectItem();
			this.skinIndex = this.startSkinIndex;
		}
		this.itemImage.sprite = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinSprite;
		this.itemName.text = "Basic";
		this.nextButton.onClick.AddListener(delegate()
		{
			this.skinIndex++;
			// Stepping wraps inclusively: with a range of 0 to 3, next from 3 gives 4 > 3 and so
			// 0, and prev from 0 gives 3.
			if (this.skinIndex > this.endSkinIndex)
			{
				this.skinIndex = this.startSkinIndex;
			}
			this.itemImage.sprite = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinSprite;
			if (this.selected)
			{
				this.FireItemSelectEvent();
			}
		});
		this.prevButton.onClick.AddListener(delegate()
		{
			this.skinIndex--;
			if (this.skinIndex < this.startSkinIndex)
			{
				this.skinIndex = this.endSkinIndex;
			}
			this.itemImage.sprite = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinSprite;
			if (this.selected)
			{
				this.FireItemSelectEvent();
			}
		});
	}

	public int startSkinIndex;

	public int endSkinIndex;

	private int currentIndex;

	public Button nextButton;

	public Button prevButton;
}
