/*
 * Main menu. Showing it fills in the saved player name, the controller type label and the best
 * score, kill and level. When the previous screen was the screenshot or dead screen, it first
 * sends the last run's analytics and then offers either the rate popup or an interstitial ad. Play
 * saves the typed name and leads to the tutorial if it has not been shown yet, to the start offer
 * screen if a rewarded ad is available, and otherwise straight into a game. The other buttons open
 * the leaderboard, skins or tutorial, or switch the controller type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

public class MenuScreen : UIScreen
{
    public CanvasGroup canvasGroup;
    public InputField nameInput;
    public Button playButton;
    public Button leaderboardButton;
    public Button skinsButton;
    public Button tutorialButton;
    public Button controllerToggleButton;
    public TextMeshProUGUI controllerToggleText;

    public TextMeshProUGUI bestScoreText, bestKillText, bestLevelText;

    public Transform notSoDirty, notDirty;

    void Awake()
    {
        
    }

    void Start()
    {
        playButton.onClick.AddListener(Handle_PlayButtonClick);

        leaderboardButton.onClick.AddListener(() =>
        {
            SocialPlatformsManager.instance.ShowLeaderboard();
        });
        controllerToggleButton.onClick.AddListener(() =>
        {
            // Toggles between the two controller types and logs which one was picked; the label
            // shows the enum name.
            if (GameManager.Instance.SelectedControllerType == ControllerType.STATIC)
            {
                GameManager.Instance.SelectedControllerType = ControllerType.DYNAMIC;
                AnalyticManager.SendEvent(AnalyticManager.SwitchControllerDynamic);
            }
            else
            {
                GameManager.Instance.SelectedControllerType = ControllerType.STATIC;
                AnalyticManager.SendEvent(AnalyticManager.SwitchControllerStatic);
            }
            controllerToggleText.text = GameManager.Instance.SelectedControllerType.ToString();
        });
        skinsButton.onClick.AddListener(() =>
        {
            UIScreenController.Instance.OpenSkins();
        });
        tutorialButton.onClick.AddListener(() =>
        {
			TutorialScreen.from = 0;
			UIScreenController.Instance.OpenTutorial();
        });
    }

    void Handle_PlayButtonClick()
    {
        Values.Instance.PlayerName = nameInput.text;

        // TutorialScreen.from is set to 1 here, the same value the first screen uses, and not 0 as
        // the tutorial button sets.
        if(TutorialScreen.TutorialShowed){
            if(!AdManager.Instance.CanShowRewardedAd()){
                GameManager.Instance.StartGame(1, 16.7f, 0, false);
                AnalyticManager.SendEvent(AnalyticManager.PlayButtonClicked);
            }
            else{
                UIScreenController.Instance.OpenStartOfferScreen();
            }
        }else{
			TutorialScreen.from = 1;
            UIScreenController.Instance.OpenTutorial();
        }
    }

    public override void ShowScreen()
    {
        // Runs only after a finished run; the rate popup takes priority, so an interstitial is not
        // offered on the same visit.
        if ((UIScreenController.Instance.PreviousScreenType == UIScreenType.Screenshot || UIScreenController.Instance.PreviousScreenType == UIScreenType.Dead))
        {
            SendGameAnalytics();
            if (RatePopup.instance.CanShowRate(ScoreManager.LastSurviveTime))
            {
                RatePopup.instance.ShowPopup();
            }
            else if (AdManager.Instance.CanShowInterstitialAd(ScoreManager.LastSurviveTime))
            {
                // Blocks menu input for 3 seconds of unscaled time, so a zero time scale does not
                // stall the wait.
                StartCoroutine(WaitForAd());
                AdManager.Instance.ShowInterstitialAd();
            }
        }

        nameInput.text = Values.Instance.PlayerName;
        controllerToggleText.text = GameManager.Instance.SelectedControllerType.ToString();

        bestScoreText.text = ScoreManager.BestScore.ToString();
        bestKillText.text = ScoreManager.BestKill.ToString();
        bestLevelText.text = ScoreManager.BestLevel.ToString();
    }

    IEnumerator WaitForAd()
    {
        canvasGroup.interactable = false;
        yield return new WaitForSecondsRealtime(3f);
        canvasGroup.interactable = true;
    }

    void SendGameAnalytics()
    {
        //game analytics
        AnalyticManager.SendEvent(AnalyticManager.PlayTime, ScoreManager.LastSurviveTime);
        AnalyticManager.SendEvent(AnalyticManager.LastScore, ScoreManager.LastScore);
        AnalyticManager.SendEvent(AnalyticManager.LastLevel, ScoreManager.LastLevel);
        AnalyticManager.SendEvent(AnalyticManager.LastKill, ScoreManager.LastKill);

		if(GameManager.Instance.SelectedControllerType == ControllerType.STATIC){
			AnalyticManager.SendEvent(AnalyticManager.ControllerTypeStatic);
		}else{
			AnalyticManager.SendEvent(AnalyticManager.ControllerTypeDynamic);
		}
    }
}
