/*
 * Rating prompt kept as one static instance, with its state saved in PlayerPrefs: a status, the
 * session count when the player last answered, and the day of the last "later" answer. CanShowRate
 * uses that state, the game length and configured thresholds to decide whether the menu may show
 * the popup. Each answer button updates the state, logs analytics and hides the popup once its
 * animation ends. A separate menu rate button is shown or hidden whenever the session count
 * changes or an answer is given.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class RatePopup : MonoBehaviour {
	public GameObject panel;
	public static RatePopup instance = null;

	public TextMeshProUGUI titleText, messageText, rateText, laterText, noText;
    
	public Button rateButton, laterButton, noButton, rateButtonAtMenu;

	string title = "Do you enjoy playing dotz.io?";
	string message = "Your support with ratings and reviews can help us grow the game.";
	string rate = "Rate Now", later= "Later", no = "No, thanks";

	[SerializeField]
	private Animator m_Anim;

	/// <summary>
	/// Session count saved when the player answered later or no; the thresholds compare the current
	/// count against it.
	/// </summary>
	public int RateSessionCount
    {
        get
        {
			return PlayerPrefs.GetInt("RateSessionCount",0);
        }
        set
        {
			PlayerPrefs.SetInt("RateSessionCount",value);
        }
    }

    public RatePopupStatus RateStatus
    {
        get
        {
			// Stored as the enum name and parsed back; when nothing is stored it reads as None.
			return (RatePopupStatus)Enum.Parse (typeof(RatePopupStatus) ,PlayerPrefs.GetString("RateStatus",RatePopupStatus.None.ToString()));
        }
        private set
        {
            PlayerPrefs.SetString("RateStatus",value.ToString());
        }
    }

    public string RemindDate
    {
        get
        {
            // Compared as an M/d/yyyy string with today's date, so only the calendar day counts,
            // not the time.
            return PlayerPrefs.GetString("RemindDate",DateTime.Now.ToString("M/d/yyyy"));
        }
        set
        {
            PlayerPrefs.SetString("RemindDate",value);
        }
    }

	void Awake()
    {
        if (instance == null)
        {
            instance = this;           
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

		titleText.text = title;
		messageText.text = message;
		rateText.text = rate;
		laterText.text = later;
		noText.text = no;

		rateButton.onClick.AddListener ( () => {
			RateStatus = RatePopupStatus.Showed;
			AnalyticManager.SendEvent ("RateMyApp_PopupRate_Yes");
			Utils_OnSessionCountChanged();
			Application.OpenURL(Utils.StorePageURLRate);
			HidePopup();
		});

		laterButton.onClick.AddListener ( () => {
			RateStatus = RatePopupStatus.Remind;
			AnalyticManager.SendEvent ("RateMyApp_PopupRate_Later");
            RateSessionCount = Utils.instance.SessionCount;
            RemindDate = DateTime.Now.ToString("M/d/yyyy");
			Utils_OnSessionCountChanged();
			HidePopup();
		});

		noButton.onClick.AddListener ( () => {
			RateStatus = RatePopupStatus.Ignore;
			RateSessionCount = Utils.instance.SessionCount;
			AnalyticManager.SendEvent ("RateMyApp_PopupRate_No");
			Utils_OnSessionCountChanged();
			HidePopup();
		});

		if (rateButtonAtMenu != null) {
			rateButtonAtMenu.onClick.AddListener ( () => {
				RateStatus = RatePopupStatus.Showed;
				Application.OpenURL(Utils.StorePageURLRate);
				AnalyticManager.SendEvent ("RateMyApp_FromMainMenu");
				rateButtonAtMenu.gameObject.SetActive(false);
			});
		}
	}

    void OnEnable()
    {
        Utils.OnSessionCountChanged += Utils_OnSessionCountChanged;
    }

    void OnDisable()
    {
        Utils.OnSessionCountChanged -= Utils_OnSessionCountChanged;
    }

	void Utils_OnSessionCountChanged()
	{
		if (rateButtonAtMenu != null) {
			// Remind always shows the menu button. Ignore shows it only after 6 sessions have
			// passed since the answer: answered at session 10, it is shown from session 16.
			if(RateStatus == RatePopupStatus.Remind){
				rateButtonAtMenu.gameObject.SetActive (true);
			}
			else if(RateStatus == RatePopupStatus.Ignore && Utils.instance.SessionCount - RateSessionCount >= 6){
				rateButtonAtMenu.gameObject.SetActive (true);
			}else{
				rateButtonAtMenu.gameObject.SetActive (false);
			}
		}
	}

	public void ShowPopup(){
		panel.SetActive (true);
		m_Anim.Play ("Show", 0, 0f);
	}

	public void HidePopup(){
		m_Anim.Play ("Hide", 0, 0f);
		StartCoroutine (HidePanel());
	}

    public bool CanShowRate(float gameLenght)
    {
		// First ask needs no answer yet, a game longer than the minimum and enough sessions since
		// the stored count. After "later", the remind thresholds apply instead, and the stored day
		// must differ from today, so the popup does not return on the day the player chose later.
		if ((RateStatus == RatePopupStatus.None) && (gameLenght > Values.Instance.rate.MinGameTime) && ((Utils.instance.SessionCount - RateSessionCount) >= Values.Instance.rate.AfterSession))
        {
            return true;
        }
		else if ((RateStatus == RatePopupStatus.Remind) && (gameLenght > Values.Instance.laterRate.MinGameTime) && ((Utils.instance.SessionCount - RateSessionCount) >= Values.Instance.laterRate.AfterSession))
		{
            if (!RemindDate.Equals(DateTime.Now.ToString("M/d/yyyy")))
            {
                return true;
            }
		}

        return false;
    }

	IEnumerator HidePanel()
	{
		yield return new WaitForEndOfFrame ();

		// The first frame wait lets the Hide state started by Play become current. The loop then
		// waits until that state finishes its clip before the panel is disabled.
		while (m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
			yield return new WaitForEndOfFrame ();
		}

		panel.SetActive (false);
	}

	public enum RatePopupStatus{
		None,
		Showed,
		Remind,
		Ignore
	}
}
