using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Token: 0x020000E2 RID: 226
public class SkinItem : MonoBehaviour
{
	// Token: 0x14000011 RID: 17
	// (add) Token: 0x060006A9 RID: 1705 RVA: 0x00027874 File Offset: 0x00025A74
	// (remove) Token: 0x060006AA RID: 1706 RVA: 0x000278AC File Offset: 0x00025AAC
	public static event SkinItem.SkinItemAction OnSkinItemSelected;

	// Token: 0x060006AB RID: 1707 RVA: 0x000278E1 File Offset: 0x00025AE1
	public void FireItemSelectEvent()
	{
		if (SkinItem.OnSkinItemSelected != null)
		{
			SkinItem.OnSkinItemSelected(this.itemIndex, this.skinIndex);
		}
	}

	// Token: 0x1700009C RID: 156
	// (get) Token: 0x060006AC RID: 1708 RVA: 0x00027901 File Offset: 0x00025B01
	protected string openedTag
	{
		get
		{
			return string.Format("Skin_{0}", GameManager.Instance.SkinStore.Skins[this.skinIndex].name);
		}
	}

	// Token: 0x1700009D RID: 157
	// (get) Token: 0x060006AD RID: 1709 RVA: 0x0002792D File Offset: 0x00025B2D
	// (set) Token: 0x060006AE RID: 1710 RVA: 0x0002793A File Offset: 0x00025B3A
	public bool Opened
	{
		get
		{
			return PlayerPrefs.GetInt(this.openedTag, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(this.openedTag, value ? 1 : 0);
		}
	}

	// Token: 0x17000084 RID: 132
	// (get) Token: 0x060006AF RID: 1711 RVA: 0x0002794F File Offset: 0x00025B4F
	public bool selected
	{
		get
		{
			return GameManager.Instance.SelectedItemIndex == this.itemIndex;
		}
	}

	// Token: 0x060006B0 RID: 1712 RVA: 0x00027968 File Offset: 0x00025B68
	protected virtual void Awake()
	{
		this.itemImage.sprite = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinSprite;
		this.itemName.text = GameManager.Instance.SkinStore.Skins[this.skinIndex].name;
		this.itemOutlineImage.color = GameManager.Instance.SkinStore.Skins[this.skinIndex].outlineColor;
		this.selectButton.onClick.AddListener(new UnityAction(this.FireItemSelectEvent));
	}

	// Token: 0x060006B1 RID: 1713 RVA: 0x00027A13 File Offset: 0x00025C13
	public virtual void OpenItem()
	{
		this.Opened = true;
		this.FireItemSelectEvent();
		SkinCollection.Instance.IndexList.Add(this.skinIndex);
		AnalyticManager.SendEvent(string.Format("Opened_Skin_{0}", GameManager.Instance.SkinStore.Skins[this.skinIndex].name));
	}

	// Token: 0x060006B2 RID: 1714 RVA: 0x00027A4F File Offset: 0x00025C4F
	public virtual void SelectItem()
	{
		this.itemBackImage.sprite = this.itemBackHoverSprite;
		this.selectedPanel.SetActive(true);
		this.selectButton.gameObject.SetActive(false);
	}

	// Token: 0x060006B3 RID: 1715 RVA: 0x00027A7B File Offset: 0x00025C7B
	public virtual void DeselectItem()
	{
		this.itemBackImage.sprite = this.itemBackSprite;
		this.selectedPanel.SetActive(false);
		this.selectButton.gameObject.SetActive(true);
	}

	// Token: 0x04000836 RID: 2102
	public SkinType skinType;

	// Token: 0x04000837 RID: 2103
	public TextMeshProUGUI itemName;

	// Token: 0x04000838 RID: 2104
	public Image itemBackImage;

	// Token: 0x04000839 RID: 2105
	public Sprite itemBackSprite;

	// Token: 0x0400083A RID: 2106
	public Sprite itemBackHoverSprite;

	// Token: 0x0400083B RID: 2107
	public Button selectButton;

	// Token: 0x0400083C RID: 2108
	public Image itemImage;

	// Token: 0x0400083D RID: 2109
	public Image itemOutlineImage;

	// Token: 0x0400083E RID: 2110
	public GameObject selectedPanel;

	// Token: 0x0400083F RID: 2111
	public int itemIndex;

	// Token: 0x04000840 RID: 2112
	public int skinIndex;

	// Token: 0x020000E3 RID: 227
	// (Invoke) Token: 0x060006B5 RID: 1717
	public delegate void SkinItemAction(int itemIndex, int skinIndex);
}
