/*
 * Shows a promoted app as a button that slides into view and periodically pulses its icon. A
 * result from CrossPromotionHandler, arriving by event or already loaded when enabled, fills in
 * the icon and name. It then slides the button to endPos over 0.5 s and starts the pulse loop.
 * Clicks report the result's url and bundle id to the server. A session count change parks the
 * button off to the left and stops its coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotionButton : MonoBehaviour
{
    public Button button;
    public Image appIcon;
    public Text appName;
    public RectTransform buttonRect;
    Vector2 endPos;
    private CrossPromotionResult crossPromotionResult;
    bool loaded;
    WaitForSeconds wfs = new WaitForSeconds(10);
    WaitForEndOfFrame wfef = new WaitForEndOfFrame();
    private void Awake()
    {
        buttonRect = (RectTransform)button.transform;
        button.onClick.AddListener(() =>
        {
            StartCoroutine(CrossPromotionHandler.SendClickToServer(crossPromotionResult.appUrl, crossPromotionResult.appBundleId, 5));
        });
        // The slide target is x 25 at the button's current y.
        endPos = new Vector2(25, buttonRect.anchoredPosition.y);
    }

    private void OnEnable()
    {
        CrossPromotionHandler.OnCrossPromotionSuccess += CrossPromotionHandler_OnCrossPromotionSuccess;
        Utils.OnSessionCountChanged += Utils_OnSessionCountChanged;
        // A result loaded before this object subscribed would be missed, so it is applied
        // directly; once loaded, re-enabling only restores the position and restarts the pulse.
        if (!loaded && CrossPromotionHandler.CrosspromoLoaded)
        {
            CrossPromotionHandler_OnCrossPromotionSuccess(CrossPromotionHandler.Result);
        }
        else if (loaded)
        {
            buttonRect.anchoredPosition = endPos;
            StartCoroutine(ScaleUpDown());
        }
    }

    private void OnDisable()
    {
        CrossPromotionHandler.OnCrossPromotionSuccess -= CrossPromotionHandler_OnCrossPromotionSuccess;
        Utils.OnSessionCountChanged -= Utils_OnSessionCountChanged;
    }

    void CrossPromotionHandler_OnCrossPromotionSuccess(CrossPromotionResult result)
    {
        crossPromotionResult = result;
        // The previous sprite's texture is destroyed before a sprite is built over the whole new
        // texture with a bottom-left pivot.
        if (appIcon.sprite != null && appIcon.sprite.texture != null)
            Destroy(appIcon.sprite.texture);
        appIcon.sprite =
            Sprite.Create(crossPromotionResult.texture,
            new Rect(0.0f, 0.0f, crossPromotionResult.texture.width, crossPromotionResult.texture.height),
            new Vector2(0.0f, 0.0f));
        appName.text = crossPromotionResult.appName;

        StartCoroutine(MoveOverSeconds(endPos, 0.5f));
        StartCoroutine(ScaleUpDown());
        loaded = true;
    }

    private void Utils_OnSessionCountChanged()
    {
        // Sets x to -(width + 20), for example -220 for a width of 200.
        buttonRect.anchoredPosition = new Vector2(-buttonRect.sizeDelta.x - 20, buttonRect.anchoredPosition.y);
        StopAllCoroutines();
    }

    /// <summary>
    /// Loops endlessly: every 10 seconds it scales up to 1.1 over 0.3 s and back over 0.3 s;
    /// yielding StartCoroutine waits for each step to finish.
    /// </summary>
    IEnumerator ScaleUpDown()
    {
        while (true)
        {
            yield return wfs;
            yield return StartCoroutine(ScaleOverSeconds(1.1f, 0.3f));
            yield return StartCoroutine(ScaleOverSeconds(1, 0.3f));
        }
    }

    IEnumerator ScaleOverSeconds(float end, float seconds)
    {
        float elapsedTime = 0;
        float startingScale = appIcon.transform.localScale.x;
        float currentScale = 0;
        // Interpolates from the current scale; the loop can stop short of 1, so the end value is
        // set afterwards.
        while (elapsedTime <= seconds)
        {
            currentScale = Mathf.Lerp(startingScale, end, elapsedTime / seconds);
            appIcon.transform.localScale = Vector3.one * currentScale;
            elapsedTime += Time.deltaTime;
            yield return wfef;
        }
        appIcon.transform.localScale = Vector3.one * end;
    }

    /// <summary>
    /// Same timing as ScaleOverSeconds, applied to the anchored position.
    /// </summary>
    IEnumerator MoveOverSeconds(Vector2 end, float seconds)
    {
        float elapsedTime = 0;
        Vector2 startingPos = buttonRect.anchoredPosition;
        while (elapsedTime <= seconds)
        {
            buttonRect.anchoredPosition = Vector2.Lerp(startingPos, end, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yield return wfef;
        }
        buttonRect.anchoredPosition = end;
    }
}
