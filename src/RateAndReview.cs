/*
 * Counts play time in this session, and once m_TimeWhenShowRate is reached it opens the rating
 * popup when the app is paused. It skips this if the player has already rated or if the popup was
 * shown less than three full days ago. Start checks both in PlayerPrefs and disables the component
 * if either one blocks. Yes opens the store page through KidLock and No just closes; both hide the
 * popup and disable the component. The popups and the fader animate with tweens.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class RateAndReview : MonoBehaviour 
{
	enum RatePopUps
	{
		None,
		Init,
		Liked,
		Disliked
	}
	/// <summary>
	/// Holds which popup is open; while it is anything but None, Update stops counting time.
	/// </summary>
	RatePopUps m_ActiveDialog = RatePopUps.None;
	//URL
	string m_FeedbackURL = "http://www.studio.example/feedback/#contact";
	string m_RateAndroidURL = "market://details?id=com.example.kidsgame";
	string m_RateAmazonURL = "https://www.amazon.com/gp/mas/dl/android?p=com.example.kidsgame";

	public bool m_Amazon = false;//TRUE. IF AMAZON
	
	public bool m_IsFree = false;//TRUE. IF FREE VERSION
	//DIALOG
	public GameObject m_Root;
	RatePopUp m_InitRate;
	RatePopUp m_LikedRate;
	RatePopUp m_DislikedRate;
	//FADER
	TweenTextColor m_Fader;
	//RATE TIME
	bool m_TimeToShow = false;
	/// <summary>
	/// Seconds of counted play before the popup may show, so 300 s is five minutes.
	/// </summary>
	float m_TimeWhenShowRate = 300f;
	public float m_TimePlayed = 0f;
	//LOCALIZED TEXT
	public LocalizedText[] m_TranslateText;

	public void SendFeedBack()
	{
		KidLock._Instance.SetAccessGrantedDelegate(() => 
		{
			Application.OpenURL(m_FeedbackURL);
		});
		KidLock._Instance.InitLock();
	}

	public void OpenRatePage()
	{
		KidLock._Instance.SetAccessGrantedDelegate(() => 
		{
			if(m_Amazon)
				Application.OpenURL(m_RateAmazonURL);
			else
				Application.OpenURL(m_RateAndroidURL);
			// Rated is recorded only when this delegate runs, so Start keeps offering the popup
			// until then.
			SetRated();
		});
		KidLock._Instance.InitLock();
	}

	void Start()
	{
		// A disabled component gets no Update calls, so m_TimeToShow stays false and
		// OnApplicationPause opens nothing.
		if(IsRated())
		{
			enabled = false;
			return;
		}

		if(!CanShowRate())
		{
			enabled = false;
			return;
		}

		//INITIAL RATE
		m_InitRate = new RatePopUp(m_Root.transform.Find("Canvas/Rate step 1").gameObject);
		m_Fader = m_Root.transform.Find("Canvas/Fader").GetComponent<TweenTextColor>();

		SetupButtons();
		TranslateText();
	}

	void SetupButtons()
	{
		m_InitRate.AddYesEvent(() => 
		{
			FirebaseAnalytics.LogEvent("Rate_OpenRatePage");
			OpenRatePage();
			HidePart(RatePopUps.Init,true);
			m_ActiveDialog = RatePopUps.None;
			enabled = false;
		});
		m_InitRate.AddNoDelegate(() => 
		{
			FirebaseAnalytics.LogEvent("Rate_Close");
			HidePart(RatePopUps.Init,true);
			m_ActiveDialog = RatePopUps.None;
			enabled = false;
		});
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Fires only when the app goes to the background; SetShowed stores the time, so
		// CanShowRate refuses again until three full days pass.
		if(pauseStatus && m_TimeToShow && CanShowRate())
		{
			OpenPart(RatePopUps.Init,true);
			SetShowed();
		}
	}

	void Update()
	{
		if(m_ActiveDialog != RatePopUps.None)
			return;

		// Counts up to the threshold and then only sets the flag; at 60 fps, for example, about
		// 18000 frames reach 300 s.
		if(m_TimePlayed < m_TimeWhenShowRate)
		{
			m_TimePlayed += Time.deltaTime;
		}
		else
		{
			m_TimeToShow = true;
		}
	}

	void TranslateText()
	{
		for(int i = 0; i < m_TranslateText.Length;i++)
		{
			if(m_TranslateText[i] != null)
				m_TranslateText[i].Translate(); 
		}
	}

	void OpenPart(RatePopUps type, bool activateFade = false)
	{
		m_ActiveDialog = type;
		
		if(activateFade)
			EnableFader(true);

		switch(type)
		{
		case RatePopUps.Init:
			m_InitRate.Enable(true);
			break;
		case RatePopUps.Liked:
			m_LikedRate.Enable(true);
			break;
		case RatePopUps.Disliked:
			m_DislikedRate.Enable(true);
			break;
		}
	}

	void HidePart(RatePopUps type, bool deactivateFade = false)
	{
		if(deactivateFade)
			EnableFader(false);

		switch(type)
		{
		case RatePopUps.Init:
			m_InitRate.Enable(false);
			break;
		case RatePopUps.Liked:
			m_LikedRate.Enable(false);
			break;
		case RatePopUps.Disliked:
			m_DislikedRate.Enable(false);
			break;
		}
	}

	#region PLAYER PREFS
	bool IsRated()
	{
		return PlayerPrefs.HasKey("Rated");
	}

	void SetRated()
	{
		PlayerPrefs.SetInt("Rated",1);
	}

	void SetShowed()
	{
		PlayerPrefs.SetString("TimeShowedRate",DateTime.Now.ToString());
	}

	bool CanShowRate()
	{
		if(!PlayerPrefs.HasKey("TimeShowedRate"))
			return true;
		else
		{
			TimeSpan ts = DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("TimeShowedRate"));
			// Days counts whole days only, so 2 days 23 hours gives 2 and returns false, while 3
			// days returns true.
			if(ts.Days > 2)
				return true;
		}
		return false;
	}
	#endregion

	#region UTILS
	void EnableFader(bool value)
	{
		//FADER
		m_Fader.from = value ? new Color(0,0,0,0) : new Color(0,0,0,0.5f);
		m_Fader.to = value ? new Color(0,0,0,0.5f) : new Color(0,0,0,0);
		if(!value)
		{
			// Fading out deactivates the fader only when the tween ends, and the callback clears
			// itself so that a later fade-in is not switched off.
			m_Fader.onFinished = () => { m_Fader.gameObject.SetActive(false); m_Fader.onFinished = null;};
		}
		else
		{
			m_Fader.gameObject.SetActive(value);
		}
		m_Fader.Reset();
		m_Fader.enabled = true;
	}

	class RatePopUp
	{
		public GameObject m_Panel;
		public GameObject m_Yes;
		public GameObject m_No;

		public RatePopUp(GameObject g)
		{
			this.m_Panel = g;
			m_Yes = m_Panel.transform.Find("YesButton").gameObject;
			m_No  = m_Panel.transform.Find("NoButton").gameObject;
		}

		public void AddYesEvent(ActionDelegate del)
		{
			// AddListener adds rather than replaces, so calling this twice runs del twice per
			// click.
			m_Yes.GetComponent<Button>().onClick.AddListener(() => 
			{
				del();
			});
		}

		public void AddNoDelegate(ActionDelegate del)
		{
			m_No.GetComponent<Button>().onClick.AddListener(() => 
			{
				del();
			});
		}

		public void Enable(bool value)
		{
			//PANEL
			TweenScale ts = m_Panel.GetComponent<TweenScale>();
			// Opening scales the panel from zero to one and closing scales it back to zero; the
			// panel is deactivated once the shrink ends.
			ts.from = value ? Vector3.zero : Vector3.one;
			ts.to = value ? Vector3.one : Vector3.zero;
			if(!value)
			{
				ts.onFinished = () => { m_Panel.SetActive(false); ts.onFinished = null;};
			}
			else
			{
				m_Panel.SetActive(value);
			}
			ts.Reset();
			ts.enabled = true;
		}
	}
	#endregion
}
