/*
 * Drives the title screen. The play button slides the background and logo away to reveal a picker
 * of four floors, each with a left and a right side. Picking one fades to black, points the app
 * camera at that floor and side, and then swaps the intro object for the game object. Back, Escape
 * and the reverse tweens restore the title state. The static m_CanLoadLevel flag is cleared after
 * each pick and set again in OnEnable, so only one load starts per visit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Audio;

public class Intro : MonoBehaviour
{
	[System.Serializable]
	public struct FloorButtons
	{
		public GameObject m_LeftButton;
		public GameObject m_RightButton;
	}

	public CustomPushNotificationOpen m_Notification;

	public bool m_IsLiteVersion = false;

	private bool m_PlayClicked = false;
	public AudioClip m_ButtonSound;

	/// <summary>
	/// Static, so the flag is shared by every instance and read inside the click closures
	/// registered in Start.
	/// </summary>
	private static bool m_CanLoadLevel = true;

	public static Intro m_Instance;

	public List<FloorButtons> m_FloorButtons;

	public Button m_PlayButton, m_MoreAppsButton, m_GrownUpsButton, m_ReloadButton, m_BackButton;

	public GameObject m_GUI, m_Game, m_Intro;

    public App m_App;

    public TweenScale m_BackgroundScale;
	public TweenLocalPosition m_BackgroundPosition;

	public TweenLocalPosition m_LogoPosition;
	public TweenSpriteColor m_LogoShadow;
	public TweenSpriteColor m_LiteShadow;

	/// <summary>
	/// Despite the name, this only gates LoadLevel; the buttons stay visible and clickable.
	/// </summary>
	public static void EnableFloorButtons(bool value)
	{
		m_CanLoadLevel = value;
	}

	void OnEnable()
	{
		if (App._CanReload)
		{
			EnableReloadButton(true);
        }

		EnableFloorButtons(true);

		// Back from the game with the floor picker still out: a floor may have been bought there.
		if (m_PlayClicked) EnableNeededLocks();
	}

	void Update()
	{
		// Escape first closes the floor picker. It quits only from the bare title screen, with no
		// store, grown-ups or lock dialog open and the game object inactive.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (m_PlayClicked)
			{
				BackButtonAnimation();
				m_PlayClicked = false;
			}
			else if (!MoreAppsIOS.m_Instance.m_IsOpened && !GrownUps.m_Instance.m_Opened && !KidLock._Instance.m_Opened &&
				!m_Game.activeSelf)
			{
				Application.Quit();
			}
		}
	}

    void Start()
    {
		m_Instance = this;

		SetupButtonScales(m_PlayButton.gameObject, 1.35F, 1.25F);

		// Assumes m_FloorButtons holds at least four entries, indexed 0 to 3.
		for (int i = 0; i < 4; i++)
		{
			// A fresh copy per iteration gives each closure its own floor. Capturing i directly
			// would leave every closure reading the shared loop variable, which ends at 4.
			int floorNumber = i;

			SetupButtonScales(m_FloorButtons[i].m_LeftButton, 1F, 1F);
			SetupButtonScales(m_FloorButtons[i].m_RightButton, 1F, 1F);

			// Disabling after LoadLevel lets this click pass the m_CanLoadLevel check, while later
			// clicks are refused until OnEnable runs again.
			AddEventTrigger(m_FloorButtons[i].m_LeftButton, () => { LoadLevel(floorNumber, FloorSide.Left); EnableFloorButtons(false); }, EventTriggerType.PointerClick);
			AddEventTrigger(m_FloorButtons[i].m_RightButton, () => { LoadLevel(floorNumber, FloorSide.Right); EnableFloorButtons(false); }, EventTriggerType.PointerClick);
		}

		SetupButtons();

		EnablePlayButton(true);
		EnableGrownUpsButton(true);
		EnableMoreAppsButton(true);

		m_LogoPosition.transform.Find("HospitalLiteSign").gameObject.SetActive(m_IsLiteVersion);
		m_LiteShadow.gameObject.SetActive(m_IsLiteVersion);
	}

	void SetupButtons()
	{
		// Scene 0 is reloaded behind the black fade. App._CanReload is then cleared, so
		// EnableReloadButton leaves the reload tab alone from then on.
		m_ReloadButton.onClick.AddListener(() => 
		{
			ButtonSound();
			Fader.ToBlack(() => 
			{
				SceneManager.LoadScene(0);
				Fader.ToAlpha();
				
                App._CanReload = false;
			});
		});

		m_BackButton.onClick.AddListener(() => 
		{
			ButtonSound();
			BackButtonAnimation();
			m_PlayClicked = false;
		});

        m_PlayButton.onClick.AddListener(() =>
        {
            ButtonSound();
            PlayButtonAnimation();
        });

        m_MoreAppsButton.onClick.AddListener(() =>
        {
            ButtonSound();
            EnablePlayButton(false);
            EnableGrownUpsButton(false);
            EnableMoreAppsButton(false);
            MoreAppsIOS.m_Instance.OpenStore();
            EnableReloadButton(false);
        });

        m_GrownUpsButton.onClick.AddListener(() =>
        {
            ButtonSound();
            GrownUps.m_Instance.SaveDialogOpen();
        });
    }

    /// <summary>
    /// Plays each title tween forward. The floor picker appears, the play button is deactivated and
    /// the back button slides in only when the background scale tween finishes, through onFinished.
    /// </summary>
    void PlayButtonAnimation()
	{ 
		m_Notification.CloseBanner();
        m_PlayClicked = true;

        m_PlayButton.GetComponent<TweenScale>().Play(true);

        m_BackgroundPosition.Play(true);
        m_BackgroundScale.Play(true);

        m_LogoPosition.Play(true);
        m_LogoShadow.Play(true);
        m_LiteShadow.Play(true);

        EnableGrownUpsButton(false);
        EnableMoreAppsButton(false);
        EnableReloadButton(true);
		
        // Refreshed each time the picker opens, so the lock icons match the IAP state at that
        // moment.
        EnableNeededLocks();

        m_BackgroundScale.onFinished = delegate
        {
            EnableLevels(true);
            EnablePlayButton(false);
            EnableBackButton(true);
        };
    }

    void BackButtonAnimation()
    {
        m_Notification.ShowBanner();
        EnablePlayButton(true);

        m_PlayButton.GetComponent<TweenScale>().Play(false);

        m_BackgroundPosition.Play(false);
        m_BackgroundScale.Play(false);

        m_LogoPosition.Play(false);
        m_LogoShadow.Play(false);
        m_LiteShadow.Play(false);

        EnableLevels(false);

		EnableGrownUpsButton(true);
		EnableMoreAppsButton(true);
        EnableReloadButton(false);
		EnableBackButton(false);

        // Swaps out the picker handler set in PlayButtonAnimation, so it is not left attached
        // while the tweens run backwards.
        m_BackgroundScale.onFinished = delegate
        {

        };
    }

    /// <summary>
    /// Camera floor, elevator and side are set before the fade starts. The game is therefore
    /// already positioned when m_Game is activated behind the black screen. For example, the left
    /// button of the third row passes floor 2 and FloorSide.Left.
    /// </summary>
    void LoadLevel(int floor, FloorSide side)
    {
		if (!m_CanLoadLevel) return;

		ButtonSound();

		m_App.m_Camera.m_CurrentFloor = floor;
        m_App.m_Camera.FastElevatorSwitch(floor);
		m_App.ReactivateButtons();
		m_App.m_Camera.SetFloorSide(side);

		Fader.ToBlack(delegate 
		{ 
			m_Intro.SetActive(false);
			m_Game.SetActive(true);
			Fader.ToAlpha();
		});
    }

	void ButtonSound()
	{
		AudioSource.PlayClipAtPoint(m_ButtonSound, transform.position);
	}

    /// <summary>
    /// These lookups depend on the child names under m_GUI staying exactly as written.
    /// </summary>
    public void EnableLevels(bool value)
    {
        m_GUI.transform.Find("Levels").gameObject.SetActive(value);
    }

    public void EnablePlayButton(bool value)
    {
        m_GUI.transform.Find("PlayScale/Play").gameObject.SetActive(value);
    }

	public void EnableBackButton(bool value)
	{
		m_BackButton.GetComponent<TweenAnchorPosition>().Play(value);
	}

	public void EnableMoreAppsButton(bool value)
	{
		m_MoreAppsButton.GetComponent<TweenAnchorPosition>().Play(value);
	}

	public void EnableGrownUpsButton(bool value)
	{
		m_GrownUpsButton.GetComponent<TweenAnchorPosition>().Play(value);
	}

	/// <summary>
	/// Does nothing once App._CanReload is false, even when asked to hide the tab.
	/// </summary>
	public void EnableReloadButton(bool value)
	{
		if (App._CanReload) m_ReloadButton.GetComponent<TweenAnchorPosition>().Play(value);
	}

    /// <summary>
    /// Appends a new entry to the object's existing EventTrigger, so repeated calls stack listeners
    /// rather than replacing them. The event data is dropped.
    /// </summary>
    void AddEventTrigger(GameObject o, UnityEngine.Events.UnityAction action, EventTriggerType triggerType)
    {
        EventTrigger trigger = o.GetComponent<EventTrigger>();
        EventTrigger.TriggerEvent trg = new EventTrigger.TriggerEvent();
        trg.AddListener((eventData) =>
        {
            action();
        });
        EventTrigger.Entry entry = new EventTrigger.Entry
        {
            callback = trg,
            eventID = triggerType
        };

        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Pressing scales to sizeClicked and releasing returns to sizeNormal. The play button uses
    /// 1.35 and 1.25, so it rests larger than the floor buttons, which use 1 and 1.
    /// </summary>
    void SetupButtonScales(GameObject g, float sizeClicked = 1.2F, float sizeNormal = 1F)
    {
        AddEventTrigger(g, () => ScaleUp(g, sizeClicked), EventTriggerType.PointerDown);
        AddEventTrigger(g, () => ScaleUp(g, sizeNormal), EventTriggerType.PointerUp);
    }

    /// <summary>
    /// Uses the last TweenScale on the object, while the play animation takes the first through
    /// GetComponent, so with two attached the two animations do not share one. Starting from the
    /// current scale lets a release mid-press tween on from wherever the press had reached.
    /// </summary>
    void ScaleUp(GameObject g, float target)
    {
        TweenScale[] tws = g.GetComponents<TweenScale>();
        tws[tws.Length - 1].from = g.transform.localScale;
        tws[tws.Length - 1].to = Vector3.one * target;
        tws[tws.Length - 1].Reset();
        tws[tws.Length - 1].Play(true);
    }

	/// <summary>
	/// While the all-floors product is locked, each floor follows its own product id. For example,
	/// floor 3 checks "unlock_3_floor", or the H-prefixed form under IAP's alternate store flag.
	/// Otherwise every floor shows unlocked. Both sides of a floor always share one state.
	/// </summary>
	public void EnableNeededLocks()
	{
		string check = IAP.m_Instance.m_Amazon ? "Hunlock_all_floors" : "unlock_all_floors";

		if (IAP.m_Instance.IsFloorLocked(check))
		{
			for (int i = 1; i <= 4; i++)
			{
				string product = IAP.m_Instance.m_Amazon ? "Hunlock_" + i + "_floor" : "unlock_" + i + "_floor";
				Debug.Log(product);
				bool locked = IAP.m_Instance.IsFloorLocked(product);

				m_GUI.transform.Find("Levels/Floor" + i + "_Left/Locked").gameObject.SetActive(locked);
				m_GUI.transform.Find("Levels/Floor" + i + "_Right/Locked").gameObject.SetActive(locked);

				m_GUI.transform.Find("Levels/Floor" + i + "_Left/Unlocked").gameObject.SetActive(!locked);
				m_GUI.transform.Find("Levels/Floor" + i + "_Right/Unlocked").gameObject.SetActive(!locked);
			}
		}
		else
		{
			for (int i = 1; i <= 4; i++)
			{
				m_GUI.transform.Find("Levels/Floor" + i + "_Left/Locked").gameObject.SetActive(false);
				m_GUI.transform.Find("Levels/Floor" + i + "_Right/Locked").gameObject.SetActive(false);

				m_GUI.transform.Find("Levels/Floor" + i + "_Left/Unlocked").gameObject.SetActive(true);
				m_GUI.transform.Find("Levels/Floor" + i + "_Right/Unlocked").gameObject.SetActive(true);
			}
		}
	}


	/// <summary>
	/// Passed to the camera's SetFloorSide.
	/// </summary>
	public enum FloorSide { Left, Right };
}
