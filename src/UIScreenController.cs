using System;
using UnityEngine;

// Token: 0x0200010B RID: 267
public class UIScreenController : MonoBehaviour
{
	// Token: 0x170000C0 RID: 192
	// (get) Token: 0x06000790 RID: 1936 RVA: 0x0002ADC7 File Offset: 0x00028FC7
	public static UIScreenController Instance
	{
		get
		{
			return UIScreenController.instance;
		}
	}

	// Token: 0x170000C1 RID: 193
	// (get) Token: 0x06000791 RID: 1937 RVA: 0x0002ADCE File Offset: 0x00028FCE
	public UIScreenType PreviousScreenType
	{
		get
		{
			return this.previousScreenType;
		}
	}

	// Token: 0x170000C2 RID: 194
	// (get) Token: 0x06000792 RID: 1938 RVA: 0x0002ADD6 File Offset: 0x00028FD6
	public UIScreenType CurrentScreenType
	{
		get
		{
			return this.currentScreenType;
		}
	}

	// Token: 0x06000793 RID: 1939 RVA: 0x0002ADDE File Offset: 0x00028FDE
	private void Awake()
	{
		if (UIScreenController.instance == null)
		{
			UIScreenController.instance = this;
			return;
		}
		if (UIScreenController.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	// Token: 0x06000794 RID: 1940 RVA: 0x0002AE10 File Offset: 0x00029010
	private void Start()
	{
		if (ScoreManager.BestSurviveTime > 0f)
		{
			this.OpenMenu();
			return;
		}
		this.OpenFirst();
	}

	// Token: 0x06000795 RID: 1941 RVA: 0x0002AE2A File Offset: 0x0002902A
	public void ChangeCanvas(UIScreenType type, GameObject screenObject)
	{
		this.previousScreenType = this.currentScreenType;
		this.currentScreenType = type;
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

	// Token: 0x06000796 RID: 1942 RVA: 0x0002AE66 File Offset: 0x00029066
	public void OpenDead()
	{
		this.ChangeCanvas(UIScreenType.Dead, null);
	}

	// Token: 0x06000797 RID: 1943 RVA: 0x0002AE70 File Offset: 0x00029070
	public void OpenRevive()
	{
		this.ChangeCanvas(UIScreenType.Revive, this.reviveScreen);
	}

	// Token: 0x06000798 RID: 1944 RVA: 0x0002AE7E File Offset: 0x0002907E
	public void OpenMenu()
	{
		this.ChangeCanvas(UIScreenType.Menu, this.menuScreen);
	}

	// Token: 0x06000799 RID: 1945 RVA: 0x0002AE8D File Offset: 0x0002908D
	public void OpenFirst()
	{
		this.ChangeCanvas(UIScreenType.First, this.firstScreen);
	}

	// Token: 0x0600079A RID: 1946 RVA: 0x0002AE9C File Offset: 0x0002909C
	public void OpenGame()
	{
		this.ChangeCanvas(UIScreenType.Game, this.gameScreen);
	}

	// Token: 0x0600079B RID: 1947 RVA: 0x0002AEAB File Offset: 0x000290AB
	public void OpenScreenshot()
	{
		this.ChangeCanvas(UIScreenType.Screenshot, this.screenshotScreen);
	}

	// Token: 0x0600079C RID: 1948 RVA: 0x0002AEBA File Offset: 0x000290BA
	public void OpenStartOfferScreen()
	{
		this.ChangeCanvas(UIScreenType.StartOffer, this.startOfferScreen);
	}

	// Token: 0x0600079D RID: 1949 RVA: 0x0002AEC9 File Offset: 0x000290C9
	public void OpenSkins()
	{
		this.ChangeCanvas(UIScreenType.Skins, this.skinsScreen);
	}

	// Token: 0x0600079E RID: 1950 RVA: 0x0002AED8 File Offset: 0x000290D8
	public void OpenCongrats()
	{
		this.ChangeCanvas(UIScreenType.Congrats, this.congratsScreen);
	}

	// Token: 0x0600079F RID: 1951 RVA: 0x0002AEE7 File Offset: 0x000290E7
	public void OpenTutorial()
	{
		this.ChangeCanvas(UIScreenType.Tutorial, this.tutorialScreen);
	}

	// Token: 0x04000920 RID: 2336
	private static UIScreenController instance;

	// Token: 0x04000921 RID: 2337
	private UIScreenType previousScreenType;

	// Token: 0x04000922 RID: 2338
	private UIScreenType currentScreenType;

	// Token: 0x04000923 RID: 2339
	private GameObject openedScreen;

	// Token: 0x04000924 RID: 2340
	public GameObject firstScreen;

	// Token: 0x04000925 RID: 2341
	public GameObject menuScreen;

	// Token: 0x04000926 RID: 2342
	public GameObject gameScreen;

	// Token: 0x04000927 RID: 2343
	public GameObject screenshotScreen;

	// Token: 0x04000928 RID: 2344
	public GameObject deadScreen;

	// Token: 0x04000929 RID: 2345
	public GameObject startOfferScreen;

	// Token: 0x0400092A RID: 2346
	public GameObject reviveScreen;

	// Token: 0x0400092B RID: 2347
	public GameObject skinsScreen;

	// Token: 0x0400092C RID: 2348
	public GameObject congratsScreen;

	// Token: 0x0400092D RID: 2349
	public GameObject tutorialScreen;
}
