/*
 * Plays the tutorial video and updates a slider with its progress every frame. The static from
 * field decides where the close button leads: 0 returns to the menu, and any other value starts a
 * default game. The shown flag is kept in PlayerPrefs.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public class TutorialScreen : UIScreen
{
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

	public override void ShowScreen()
	{
		if (!TutorialScreen.TutorialShowed)
		{
			TutorialScreen.TutorialShowed = true;
		}
		// Listeners are added on every show and all removed in HideScreen, so they do not pile up.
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

	public override void HideScreen()
	{
		// Rewinds the video to its first frame for the next showing.
		this.TutorialVideo.frame = 0L;
		this.CloseButton.onClick.RemoveAllListeners();
	}

	private IEnumerator VideoRoutine()
	{
		for (;;)
		{
			yield return null;
			// Progress is the frame ratio, so frame 150 of 300 gives 0.5.
			this.TutorialDuration.value = (float)this.TutorialVideo.frame / (float)this.TutorialVideo.frameCount;
		}
	}

	public VideoPlayer TutorialVideo;

	public Slider TutorialDuration;

	public Button CloseButton;

	public TextMeshProUGUI CloseButtonText;

	public static int from;
}
