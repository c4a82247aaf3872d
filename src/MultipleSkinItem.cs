using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x020000E5 RID: 229
public class MultipleSkinItem : SkinItem
{
	// Token: 0x060006A7 RID: 1703 RVA: 0x00027764 File Offset: 0x00025964
	private void Start()
	{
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

	// Token: 0x04000831 RID: 2097
	public int startSkinIndex;

	// Token: 0x04000832 RID: 2098
	public int endSkinIndex;

	// Token: 0x04000833 RID: 2099
	private int currentIndex;

	// Token: 0x04000834 RID: 2100
	public Button nextButton;

	// Token: 0x04000835 RID: 2101
	public Button prevButton;
}
