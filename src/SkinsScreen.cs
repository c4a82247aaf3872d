/*
 * Skins screen whose close button returns to the menu and whose play button starts a default game.
 */
using UnityEngine.UI;

public class SkinsScreen : UIScreen
{
	private void Start()
	{
		this.closeButton.onClick.AddListener(UIScreenController.Instance.OpenMenu);
		this.playButton.onClick.AddListener(this.Handle_PlayButtonClick);
	}

	private void Handle_PlayButtonClick()
	{
		GameManager.Instance.StartGame(1, 16.7f, 0, false);
		AnalyticManager.SendEvent(AnalyticManager.PlayButtonClicked);
	}

	public Button playButton;

	public Button closeButton;
}
