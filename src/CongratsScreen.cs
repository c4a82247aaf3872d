/*
 * Shows newly unlocked skins one at a time, taking each from the front of the shared
 * SkinCollection.Instance.IndexList and removing it so it is not shown twice. The close button
 * moves on to the next queued skin. Once the queue is empty, it opens the screenshot screen if a
 * screenshot was taken, and the menu otherwise. The share buttons post the skin texture now on
 * screen with a message and log an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CongratsScreen : UIScreen {
    public GameObject panel;
    public RawImage skinImage;
    public Image skinOutlineImage;
    public Button closeButton, fbButton, twButton;

	Texture2D tex;
	string nameOfSkin;

	public void Awake(){
        closeButton.onClick.AddListener(ChangeStatus);
		fbButton.onClick.AddListener(ShareOnFacebook);
		twButton.onClick.AddListener(ShareOnTwitter);
	}

	public override void ShowScreen()
	{
		base.ShowScreen();

		// Removing the front entry here means the first close press shows the second queued skin
		// rather than this one again.
		if(SkinCollection.Instance.IndexList.Count > 0)
		{
			skinImage.texture = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].skinSprite.texture; 
			skinOutlineImage.color = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].outlineColor;
            nameOfSkin = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].name;
            SkinCollection.Instance.IndexList.RemoveAt(0);
		}
	}
	public void ChangeStatus(){

		if(SkinCollection.Instance.IndexList.Count > 0)
		{
			skinImage.texture = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].skinSprite.texture;
			skinOutlineImage.color = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].outlineColor;
            nameOfSkin = GameManager.Instance.SkinStore.Skins[SkinCollection.Instance.IndexList[0]].name;
			SkinCollection.Instance.IndexList.RemoveAt(0);
		}
		else
		{
			// Set by the game screen's screenshot button and cleared again when the screenshot
			// screen hides.
			if (!GameManager.Instance.screenshotTaken)
			{
				UIScreenController.Instance.OpenMenu();
			}
			else
			{
				UIScreenController.Instance.OpenScreenshot();
			}
		}
	}

	public void ShareOnTwitter(){
		if (skinImage.texture != null) {
            UM_ShareUtility.TwitterShare ("Hey! Check out #dotzio. I've got a new skin! " + Utils.StorePageURL, (Texture2D)skinImage.texture);
			AnalyticManager.SendEvent (AnalyticManager.ShareSkinOnTwitter);
		}
	}

	public void ShareOnFacebook(){
		if (skinImage.texture != null) {
			UM_ShareUtility.FacebookShare ("Hey! Check out #dotzio. I've got a new skin! " + Utils.StorePageURL, (Texture2D)skinImage.texture);
			AnalyticManager.SendEvent (AnalyticManager.ShareSkinOnFacebook);
		}
	}
}
