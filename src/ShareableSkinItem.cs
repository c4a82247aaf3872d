/*
 * Unlocks a skin once the player visits a social page. While the skin is locked, the open button
 * starts a routine for the skin's platform. The routine tries the app link first and waits 0.75
 * seconds, then opens the web page only if the game never paused. It then opens the item and shows
 * the congrats screen; skins already opened just apply their selection state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShareableSkinItem : SkinItem
{
	private void Start()
	{
		this.platform = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinPlatform;
		if (!this.Opened)
		{
			this.openButton.onClick.AddListener(delegate()
			{
				// pageOpening stops a second routine from starting while one is still running.
				if (!this.pageOpening)
				{
					if (this.platform == SkinPlatform.Facebook)
					{
						base.StartCoroutine(this.OpenFacebookPageRoutine());
						return;
					}
					if (this.platform == SkinPlatform.Twitter)
					{
						base.StartCoroutine(this.OpenTwitterPageRoutine());
					}
				}
			});
			this.openButton.gameObject.SetActive(true);
			this.selectedPanel.SetActive(false);
			this.selectButton.gameObject.SetActive(false);
			return;
		}
		if (this.selected)
		{
			this.SelectItem();
			return;
		}
		this.DeselectItem();
	}

	public override void SelectItem()
	{
		base.SelectItem();
		this.openButton.gameObject.SetActive(false);
	}

	private void OnApplicationPause(bool paused)
	{
		// A pause during the wait is taken as the app link having left the game, so the fallback
		// page is skipped.
		if (paused)
		{
			this.leftApp = true;
		}
	}

	private IEnumerator OpenFacebookPageRoutine()
	{
		this.pageOpening = true;
		// Cleared before the link opens so that a pause from earlier does not count.
		this.leftApp = false;
		AnalyticManager.SendEvent(AnalyticManager.OpenFacebookPageForSkin);
		Application.OpenURL(Utils.FacebookAppURL);
		yield return new WaitForSeconds(0.75f);
		if (this.leftApp)
		{
			this.leftApp = false;
		}
		else
		{
			Application.OpenURL(Utils.FacebookPageURL);
			yield return new WaitForSeconds(0.1f);
		}
		// The item opens after either branch, whether or not a page was actually shown.
		this.OpenItem();
		this.pageOpening = false;
		UIScreenController.Instance.OpenCongrats();
	}

	private IEnumerator OpenTwitterPageRoutine()
	{
		this.pageOpening = true;
		this.leftApp = false;
		AnalyticManager.SendEvent(AnalyticManager.OpenTwitterPageForSkin);
		Application.OpenURL(Utils.TwitterAppURL);
		yield return new WaitForSeconds(0.75f);
		if (this.leftApp)
		{
			this.leftApp = false;
		}
		else
		{
			Application.OpenURL(Utils.TwitterPageURL);
			yield return new WaitForSeconds(0.1f);
		}
		this.OpenItem();
		this.pageOpening = false;
		UIScreenController.Instance.OpenCongrats();
	}

	public SkinPlatform platform;

	public Button openButton;

	private bool pageOpening;

	private bool leftApp;
}
