/*
 * Scene-wide switcher that keeps at most one screen object active. Each Open method passes a type
 * and a GameObject to ChangeCanvas. ChangeCanvas records the previous and current types,
 * deactivates the last opened object and activates the new one, which through UIScreen also runs
 * each screen's show and hide logic. Start opens the menu once a best survive time exists, and the
 * first screen otherwise.
 */
using System;
using UnityEngine;

public class UIScreenController : MonoBehaviour
{
	public static UIScreenController Instance
	{
		get
		{
			return UIScreenController.instance;
		}
	}

	public UIScreenType PreviousScreenType
	{
		get
		{
			return this.previousScreenType;
		}
	}

	public UIScreenType CurrentScreenType
	{
		get
		{
			return this.currentScreenType;
		}
	}

	private void Awake()
	{
		if (UIScreenController.instance == null)
		{
			UIScreenController.instance = this;
			return;
		}
		// Only a different instance is destroyed; Awake on the kept instance does nothing further.
		if (UIScreenController.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		// A best survive time above zero means a game has been played, so the first-run screen is
		// skipped.
		if (ScoreManager.BestSurviveTime > 0f)
		{
			this.OpenMenu();
			return;
		}
		this.OpenFirst();
	}

	public void ChangeCanvas(UIScreenType type, GameObject screenObject)
	{
		this.previousScreenType = this.currentScreenType;
		this.currentScreenType = type;
		// Null-checked, so the first call, with nothing opened yet, only activates the new screen.
		if (this.openedScreen != null)
		{
			this.openedScreen.SetActive(false);
		}
		if (screenObject != null)
		{
			screenObject.SetActive(true);
		}
		this.openedScreen = screenObject;
	}

	public void OpenDead()
	{
		// Passing null hides the current screen and leaves none open, while the Dead type is still
		// recorded.
		this.ChangeCanvas(UIScreenType.Dead, null);
	}

	public void OpenRevive()
	{
		this.ChangeCanvas(UIScreenType.Revive, this.reviveScreen);
	}

	public void OpenMenu()
	{
		this.ChangeCanvas(UIScreenType.Menu, this.menuScreen);
	}

	public void OpenFirst()
	{
		this.ChangeCanvas(UIScreenType.First, this.firstScreen);
	}

	public void OpenGame()
	{
		this.ChangeCanvas(UIScreenType.Game, this.gameScreen);
	}

	public void OpenScreenshot()
	{
		this.ChangeCanvas(UIScreenType.Screenshot, this.screenshotScreen);
	}

	public void OpenStartOfferScreen()
	{
		this.ChangeCanvas(UIScreenType.StartOffer, this.startOfferScreen);
	}

	public void OpenSkins()
	{
		this.ChangeCanvas(UIScreenType.Skins, this.skinsScreen);
	}

	public void OpenCongrats()
	{
		this.ChangeCanvas(UIScreenType.Congrats, this.congratsScreen);
	}

	public void OpenTutorial()
	{
		this.ChangeCanvas(UIScreenType.Tutorial, this.tutorialScreen);
	}

	private static UIScreenController instance;

	private UIScreenType previousScreenType;

	private UIScreenType currentScreenType;

	private GameObject openedScreen;

	public GameObject firstScreen;

	public GameObject menuScreen;

	public GameObject gameScreen;

	public GameObject screenshotScreen;

	public GameObject deadScreen;

	public GameObject startOfferScreen;

	public GameObject reviveScreen;

	public GameObject skinsScreen;

	public GameObject congratsScreen;

	public GameObject tutorialScreen;
}
