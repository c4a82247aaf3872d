using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

// Token: 0x0200013B RID: 315
public class TutorialScreen : UIScreen
{
	// Token: 0x17000100 RID: 256
	// (get) Token: 0x06000995 RID: 2453 RVA: 0x00039256 File Offset: 0x00037456
	// (set) Token: 0x06000996 RID: 2454 RVA: 0x0003925D File Offset: 0x0003745D
	public static bool TutorialShowed
	{
		get
		{
			return PlayerPrefs.GetInt("TutorialShowed", 0) > 0;
		}
		private set
		{
			PlayerPrefs.SetInt("TutorialShowed", value ? 1 : 0);
		}
	}

	// Token: 0x06000997 RID: 2455 RVA: 0x00039270 File Offset: 0x00037470
	public override void ShowScreen()
	{
		if (!TutorialScreen.TutorialShowed)
		{
			TutorialScreen.TutorialShowed = true;
		}
		if (TutorialScreen.from == 0)
		{
			this.CloseButton.onClick.AddListener(delegate()
			{
				UIScreenController.Instance.OpenMenu();
			});
			this.CloseButtonText.text = "Close";
		}
		else
		{
			this.CloseButton.onClick.AddListener(delegate()
			{
				GameManager.Instance.StartGame(1, 16.7f, 0, false);
			});
			this.CloseButtonText.text = "Start Game";
		}
		base.StartCoroutine(this.VideoRoutine());
	}

	// Token: 0x06000998 RID: 2456 RVA: 0x00039329 File Offset: 0x00037529
	public override void HideScreen()
	{
		this.TutorialVideo.frame = 0L;
		this.CloseButton.onClick.RemoveAllListeners();
	}

	// Token: 0x06000999 RID: 2457 RVA: 0x00039347 File Offset: 0x00037547
	private IEnumerator VideoRoutine()
	{
		for (;;)
		{
			yield return null;
			this.TutorialDuration.value = (float)this.TutorialVideo.frame / (float)this.TutorialVideo.frameCount;
		}
	}

	// Token: 0x04000BB7 RID: 2999
	public VideoPlayer TutorialVideo;

	// Token: 0x04000BB8 RID: 3000
	public Slider TutorialDuration;

	// Token: 0x04000BB9 RID: 3001
	public Button CloseButton;

	// Token: 0x04000BBA RID: 3002
	public TextMeshProUGUI CloseButtonText;

	// Token: 0x04000BBB RID: 3003
	public static int from;
}
