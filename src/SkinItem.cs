/*
 * Base card for one skin. Awake fills the image, name and outline from the skin store entry at
 * skinIndex, and wires the select button to raise a static event carrying the card and skin
 * indices. Unlock state lives in PlayerPrefs under a key built from the skin name. Selection is
 * derived from GameManager's selected item index, and SelectItem and DeselectItem swap the
 * background and toggle the panels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
	public static event SkinItem.SkinItemAction OnSkinItemSelected;

	public void FireItemSelectEvent()
	{
		if (SkinItem.OnSkinItemSelected != null)
		{
			SkinItem.OnSkinItemSelected(this.itemIndex, this.skinIndex);
		}
	}

	protected string openedTag
	{
		get
		{
			// The key is built from the name, so skins sharing a name share one unlock flag.
			return string.Format("Skin_{0}", GameManager.Instance.SkinStore.Skins[this.skinIndex].name);
		}
	}

	public bool Opened
	{
		get
		{
			// Any stored value other than 1 reads as locked.
			return PlayerPrefs.GetInt(this.openedTag, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(this.openedTag, value ? 1 : 0);
		}
	}

	public bool selected
	{
		get
		{
			return GameManager.Instance.SelectedItemIndex == this.itemIndex;
		}
	}

	protected virtual void Awake()
	{
		this.itemImage.sprite = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinSprite;
		this.itemName.text = GameManager.Instance.SkinStore.Skins[this.skinIndex].name;
		this.itemOutlineImage.color = GameManager.Instance.SkinStore.Skins[this.skinIndex].outlineColor;
		this.selectButton.onClick.AddListener(this.FireItemSelectEvent);
	}

	public virtual void OpenItem()
	{
		this.Opened = true;
		// Opening also selects the card, through the same event the select button raises.
		this.FireItemSelectEvent();
		SkinCollection.Instance.IndexList.Add(this.skinIndex);
		AnalyticManager.SendEvent(string.Format("Opened_Skin_{0}", GameManager.Instance.SkinStore.Skins[this.skinIndex].name));
	}

	public virtual void SelectItem()
	{
		this.itemBackImage.sprite = this.itemBackHoverSprite;
		this.selectedPanel.SetActive(true);
		this.selectButton.gameObject.SetActive(false);
	}

	public virtual void DeselectItem()
	{
		this.itemBackImage.sprite = this.itemBackSprite;
		this.selectedPanel.SetActive(false);
		this.selectButton.gameObject.SetActive(true);
	}

	public SkinType skinType;

	public TextMeshProUGUI itemName;

	public Image itemBackImage;

	public Sprite itemBackSprite;

	public Sprite itemBackHoverSprite;

	public Button selectButton;

	public Image itemImage;

	public Image itemOutlineImage;

	public GameObject selectedPanel;

	public int itemIndex;

	public int skinIndex;

	/// <summary>
	/// Receives the card's index and the skin index it currently shows.
	/// </summary>
	public delegate void SkinItemAction(int itemIndex, int skinIndex);
}
