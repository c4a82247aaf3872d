/*
 * Offers to continue a lost run by watching a rewarded ad. Showing the screen fills the message
 * from the last score and level, resets the buttons and starts a countdown. When the countdown
 * ends, the watch button fades out, stops responding, and the close label changes. A finished ad
 * restarts the game from the last level, mass share and score, then requests the next rewarded ad.
 * Any other ad result, a missing ad or the close button ends the run through GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ReviveScreen : UIScreen {
    public Animator PanelAnim;
    public Button WatchButton, CloseButton;
    public CanvasGroup WatchButtonRenderer;

    public TextMeshProUGUI CloseButtonText, MessageText, WaitText;
    public GameObject OfferExpiredText;
    private const string CLOSE_OFFER_TEXT = "No, thanks";
    private const string CLOSE_EXPIRED_TEXT = "Close";

    private float m_WaitTime;

    WaitForSeconds wfs = new WaitForSeconds(1f);
    WaitForEndOfFrame wfef = new WaitForEndOfFrame();

    void Awake()
    {
        WatchButton.onClick.AddListener(() => {
            AnalyticManager.SendEvent(AnalyticManager.ReviveButtonClicked);
            if (AdManager.Instance.IsRewardedAdLoaded())
            {
                AdManager.Instance.ShowRewardedAd();
            }
            else
            {
                Notifier.instance.AddMessage("Ad can't be loaded!");
                GameManager.Instance.FinishGameFromRevive();
            }
        });

        CloseButton.onClick.AddListener(() => {
            AnalyticManager.SendEvent(AnalyticManager.CloseReviveButtonClicked);
            GameManager.Instance.FinishGameFromRevive();
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed only while enabled, so ad results that arrive while this screen is inactive
        // are not handled here.
        AdManager.OnRewardedAdResult += AdManager_OnRewardedAdResult;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        AdManager.OnRewardedAdResult -= AdManager_OnRewardedAdResult;
    }

    public override void ShowScreen()
    {
        AnalyticManager.SendEvent(AnalyticManager.ReviveScreenOpened);
        MessageText.text = string.Format("Keep your score {0} and \nLevel {1} by watching a video", ScoreManager.LastScore, ScoreManager.LastLevel);
        CloseButtonText.text = CLOSE_OFFER_TEXT;
        WatchButtonRenderer.interactable = true;
        WatchButtonRenderer.alpha = 1;
        WatchButton.gameObject.SetActive(true);
        OfferExpiredText.SetActive(false);
        PanelAnim.Play("Show", 0, 0f);
        StartCoroutine(WaitForDismiss());
    }

    void AdManager_OnRewardedAdResult(string placementId, AdManager.AdStatus status, AdManager.RewardedVideoResult result)
    {
        if(result == AdManager.RewardedVideoResult.CLOSE_FINISHED){
            // The second argument is the last mass as a percentage of level times LevelPoint: mass
            // 150 at level 3 with LevelPoint 100 gives 150 / 300 * 100 = 50. The cast makes the
            // division floating-point.
            GameManager.Instance.StartGame(ScoreManager.LastLevel, (float)ScoreManager.LastMass / (ScoreManager.LastLevel * Values.Instance.LevelPoint) * 100, ScoreManager.LastScore, true);
            AdManager.Instance.StartRewardedRequestRoutine();
        }else{
            Notifier.instance.AddMessage("You should finish the ad to revive!");
            GameManager.Instance.FinishGameFromRevive();
        }
    }

    IEnumerator WaitForDismiss()
    {
        m_WaitTime = Values.Instance.ReviveDuration;

        // Counts down in whole seconds from ReviveDuration; with 5, the text shows 5 down to 1 and
        // the offer expires about 5 seconds later.
        while (m_WaitTime > 0)
        {
            WaitText.text = string.Format("tap in {0} seconds", m_WaitTime.ToString());
            yield return wfs;
            m_WaitTime--;
        }

        OfferExpiredText.SetActive(true);
        WatchButtonRenderer.interactable = false;

        while (WatchButtonRenderer.alpha > 0)
        {
            // Fades at 2 alpha per second, so about half a second from fully visible.
            WatchButtonRenderer.alpha -= Time.deltaTime*2;
            yield return wfef;
        }
        CloseButtonText.text = CLOSE_EXPIRED_TEXT;
        WatchButton.gameObject.SetActive(false);
    }
}
