using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Token: 0x020000EA RID: 234
public class ShareableSkinItem : SkinItem
{
	// Token: 0x060006CA RID: 1738 RVA: 0x0002815C File Offset: 0x0002635C
	private void Start()
	{
		this.platform = GameManager.Instance.SkinStore.Skins[this.skinIndex].skinPlatform;
		if (!this.Opened)
		{
			this.openButton.onClick.AddListener(delegate()
			{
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

	// Token: 0x060006CB RID: 1739 RVA: 0x000281DE File Offset: 0x000263DE
	public override void SelectItem()
	{
		base.SelectItem();
		this.openButton.gameObject.SetActive(false);
	}

	// Token: 0x060006CC RID: 1740 RVA: 0x000281F7 File Offset: 0x000263F7
	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			this.leftApp = true;
		}
	}

	// Token: 0x060006CD RID: 1741 RVA: 0x00028203 File Offset: 0x00026403
	private IEnumerator OpenFacebookPageRoutine()
	{
		this.pageOpening = true;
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
		this.OpenItem();
		this.pageOpening = false;
		UIScreenController.Instance.OpenCongrats();
		yield break;
	}

	// Token: 0x060006CE RID: 1742 RVA: 0x00028212 File Offset: 0x00026412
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
		yield break;
	}

	// Token: 0x0400084E RID: 2126
	public SkinPlatform platform;

	// Token: 0x0400084F RID: 2127
	public Button openButton;

	// Token: 0x04000850 RID: 2128
	private bool pageOpening;

	// Token: 0x04000851 RID: 2129
	private bool leftApp;
}
