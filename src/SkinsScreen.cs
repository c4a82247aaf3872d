using UnityEngine.Events;
using UnityEngine.UI;

// Token: 0x02000143 RID: 323
public class SkinsScreen : UIScreen
{
	// Token: 0x060009B8 RID: 2488 RVA: 0x00039A0C File Offset: 0x00037C0C
	private void Start()
	{
		this.closeButton.onClick.AddListener(new UnityAction(UIScreenController.Instance.OpenMenu));
		this.playButton.onClick.AddListener(new UnityAction(this.Handle_PlayButtonClick));
	}

	// Token: 0x060009B9 RID: 2489 RVA: 0x00039A5D File Offset: 0x00037C5D
	private void Handle_PlayButtonClick()
	{
		GameManager.Instance.StartGame(1, 16.7f, 0, false);
		AnalyticManager.SendEvent(AnalyticManager.PlayButtonClicked);
	}

	// Token: 0x04000BCF RID: 3023
	public Button playButton;

	// Token: 0x04000BD0 RID: 3024
	public Button closeButton;
}
