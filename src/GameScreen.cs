/*
 * In-game HUD, kept as one static instance. Showing it enables the controller for the selected
 * type, starts a slide-in of the screenshot button and records a start time. Hiding it disables
 * that controller and stores the run's survive time and the player unit's score, kills, level and
 * mass in ScoreManager for the screens that follow. Both transitions raise static events for other
 * listeners, and a boost slider can be set directly or filled over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class GameScreen : UIScreen {
    private static GameScreen instance;
    public Unit PlayerUnit;
    public Button takeScreenshot;
    RectTransform ssButtonRect;
    Vector2 startingPos;
    Vector2 endPos;

    public delegate void GameScreenAction();
    public static event GameScreenAction OnGameScreenOpened;
    public static event GameScreenAction OnGameScreenClosed;

    [SerializeField]
    private Slider m_Slider;

    public static GameScreen Instance
    {
        get
        {
            return instance;
        }
    }

	public GameObject staticController, dynamicController, boostButton;

	public GameObject CountDownArea;

	public TextMeshProUGUI countDownText;

	/// <summary>
	/// ShowScreen sets this to Time.time minus GameManager.Instance.GameLenght: with Time.time 100
	/// and GameLenght 20 it is 80, and hiding at 130 records 50 seconds.
	/// </summary>
	float startTime;

    WaitForEndOfFrame wfef = new WaitForEndOfFrame();
    WaitForSeconds wfbs = new WaitForSeconds(5f);

    void Awake()
    {
        // A later copy destroys its GameObject, but Destroy is deferred, so the rest of Awake
        // still runs on that copy this frame.
        if (instance == null)
        {
            instance = this;
            
        }
        else
        {
            Destroy(this.gameObject);
        }

        takeScreenshot.onClick.AddListener(() => {
            CaptureScreenshot.instance.TakeScreenshotWithLogo();
            GameManager.Instance.screenshotTaken = true;
            ssButtonRect.anchoredPosition = startingPos;
        });

        ssButtonRect = (RectTransform)takeScreenshot.transform;
        // The editor-set position is where the button rests; endPos keeps its y and moves x to 0,
        // where the slide-in ends.
        startingPos = ssButtonRect.anchoredPosition;
        endPos = new Vector2(0, startingPos.y);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void ShowScreen()
    {
        FollowingCamera.instance.ResetSize();
        ssButtonRect.anchoredPosition = startingPos;
        // Waits 5 seconds, slides the button to endPos over 0.3 seconds, waits 5 more, then slides
        // it back.
        StartCoroutine(WaitForButtonMove(endPos, 0.3f));
		if (GameManager.Instance.SelectedControllerType == ControllerType.STATIC)
		{
			staticController.SetActive (true);
		}
		else
		{
			dynamicController.SetActive(true);
		}

        //timer for analytics
        startTime = Time.time - GameManager.Instance.GameLenght;

        if (OnGameScreenOpened != null){
            OnGameScreenOpened.Invoke();
        }
    }

	public override void HideScreen ()
	{
		if (GameManager.Instance.SelectedControllerType == ControllerType.STATIC)
		{
			staticController.SetActive(false);
		}
		else
		{
			dynamicController.SetActive(false);
		}

        //timer for analytics
        var timer = Time.time - startTime;

        // Read after this screen closes: the menu uses these values for analytics and rating, and
        // the revive screen uses them for its offer.
        ScoreManager.LastSurviveTime = timer;
        ScoreManager.LastScore = PlayerUnit.Point;
        ScoreManager.LastKill = PlayerUnit.KillCount; 
        ScoreManager.LastLevel = PlayerUnit.Level;
        ScoreManager.LastMass = PlayerUnit.Mass;

        if(OnGameScreenClosed != null){
            OnGameScreenClosed.Invoke();
        }
	}

	public void SetCountDownStatus(bool status){
		CountDownArea.SetActive (status);
	}

	public void UpdateCountDown(float countDown){
		countDownText.SetText (string.Format("{0} sec.", countDown.ToString ("F1")));
	}

    IEnumerator WaitForButtonMove(Vector2 end, float seconds)
    {
        yield return wfbs;
        yield return StartCoroutine(MoveOverSeconds(startingPos, end, seconds));
        yield return wfbs;
        yield return StartCoroutine(MoveOverSeconds(end, startingPos, seconds));
    }
    IEnumerator MoveOverSeconds(Vector2 start, Vector2 end, float seconds)
    {
        float elapsedTime = 0f;
        while (elapsedTime <= seconds)
        {
            ssButtonRect.anchoredPosition = Vector2.Lerp(start, end, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yield return wfef;
        }
        // The loop can stop before the lerp factor reaches 1, so this lands exactly on end.
        ssButtonRect.anchoredPosition = end;
    }

    public void SetBoostBarFill(float val)
    {
        m_Slider.value = val;
    }

    public void SetFullBoost()
    {
        StartCoroutine(FillInTime());
    }

    IEnumerator FillInTime()
    {
        // MoveTowards never overshoots 1, so the exact comparison ends the loop; starting from 0.4
        // at 1.5 per second, the fill takes 0.4 seconds.
        while(m_Slider.value != 1)
        {
            yield return wfef;
            m_Slider.value = Mathf.MoveTowards(m_Slider.value, 1, Time.deltaTime*1.5f);
        }
    }
}
