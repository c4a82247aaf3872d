/*
 * Shows the last captured screenshot with its logo and lets the player share it with a message or
 * close back to the menu. Hiding the screen clears GameManager's screenshotTaken flag, so the next
 * congrats close goes to the menu.
 */
using UnityEngine.UI;
using UnityEngine;

public class ShareScreenshotScreen : UIScreen {
    public Button tweetButton, closeButton;
    public RawImage ssImage;

    private Texture2D texture;

    void Start()
    {
        tweetButton.onClick.AddListener(ShareOnTwitter);

        closeButton.onClick.AddListener(() =>
        {
            UIScreenController.Instance.OpenMenu();
        });
    }

    public override void ShowScreen()
    {
        ssImage.texture = CaptureScreenshot.instance.ScreenshotWithLogoTexture;
		// Keeps the image height and sets the width to the texture's aspect ratio: a 1920 by 1080
		// texture at height 300 gets a width of about 533.
		ssImage.rectTransform.sizeDelta = new Vector2 (ssImage.rectTransform.sizeDelta.y * ((float)(ssImage.texture).width / (float)(ssImage.texture).height), ssImage.rectTransform.sizeDelta.y);
    }

    public override void HideScreen(){
        base.HideScreen();
        GameManager.Instance.screenshotTaken = false;
    }

    public void ShareOnTwitter()
    {
        if (ssImage.texture != null)
        {
            UM_ShareUtility.TwitterShare("Hey! Look at that awesome screenshot from #dotzio ! " + Utils.StorePageURL, CaptureScreenshot.instance.ScreenshotWithLogoTexture);
            Debug.Log("Share image");
        }
        else
        {
            Debug.Log("null");
        }
    }
}
