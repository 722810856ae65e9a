/*
 * Hub of the scene. Awake publishes this object as App._Instance, fixes the frame rate at 60 and
 * initializes the z-order, camera, input, clothes, sound and gravity managers in that order. Start
 * wires the GUI: Home fades back to the intro, Up and Down move the elevator one floor through
 * CameraControll, and each listed button gets a press sound and a scale pop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Poly2Tri;
using UnityEngine.SceneManagement;

public class App : MonoBehaviour 
{
	public static App _Instance;

    public Zorder m_Zorder;
	public CameraControll m_Camera;
	public InputProcess m_Inputs;
    public ClothesManager m_Clothes;
	public SoundManager m_Sounds;
	public GravityManager m_Gravity;

	public CharSelectionRefactor m_CharSelectionR;

	public GameObject m_Intro;

	public CharRepositioning m_Reposition;
	public Particles m_Particles;
	public BubblesController m_BubblesController;

	public List<GameObject> m_FloorObjects = new List<GameObject>();

	public static bool _CanReload = false;

	private void Awake()
	{
		// Set before the Init calls, so anything reached through App._Instance during them finds
		// this object.
		_Instance = this;
        Application.targetFrameRate = 60;

        m_Zorder.Init();
        m_Camera.Init();
		m_Inputs.Init();
        m_Clothes.Init();
		m_Sounds.Init();
		m_Gravity.Init();
	}

	void OnEnable()
	{
		transform.Find("GUI/Home").GetComponent<Button>().onClick.AddListener(() => 
		{
			// Listeners are removed before LoadMenu, so further clicks during the fade do nothing.
			transform.Find("GUI/Home").GetComponent<Button>().onClick.RemoveAllListeners();
			LoadMenu();
		});
	}

	private void Start()
	{	
		transform.Find("GUI/Home").GetComponent<Button>().onClick.AddListener(() => 
		{
			transform.Find("GUI/Home").GetComponent<Button>().onClick.RemoveAllListeners();
			LoadMenu();
		});

		transform.Find("GUI/Down/Down").GetComponent<Button>().onClick.AddListener(LowerFloor);
		transform.Find("GUI/Up/Up").GetComponent<Button>().onClick.AddListener(UpperFloor);
		SetUpButton("GUI/Home");
		SetUpButton("GUI/Down/Down");
		SetUpButton("GUI/Up/Up");
		SetUpButton("GUI/Selection/Button");
	}

	/// <summary>
	/// Expects an EventTrigger at path. Pointer down plays the plastic sound and tweens scale to
	/// 1.2, and pointer up tweens it back to 1.
	/// </summary>
	private void SetUpButton(string path)
	{
		EventTrigger et = transform.Find(path).GetComponent<EventTrigger>();
		AddEventTrigger(et, () => 
		{
			m_Sounds.PlayOneShot(PickSoundType.Plastic);
			ScaleUp(et.gameObject, 1.2f);
		}, EventTriggerType.PointerDown);

		AddEventTrigger(et, () => 
		{
			ScaleUp(et.gameObject, 1);
		}, EventTriggerType.PointerUp);
	}

	private void LowerFloor()
	{
		int curr = m_Camera.m_CurrentFloor;
		// Delay 0 makes ElevatorSwitchFloor skip its 0.7 second wait. A floor below 0 is ignored
		// there, leaving the floor unchanged.
		_Instance.m_Camera.ElevatorSwitchFloor(curr - 1, 0);
		ReactivateButtons();
	}

	private void UpperFloor()
	{
		int curr = m_Camera.m_CurrentFloor;
		_Instance.m_Camera.ElevatorSwitchFloor(curr + 1, 0);
		ReactivateButtons();
	}

	public void ReactivateButtons()
	{
		// Floors 0 and 3 are the ends. On floor 3, Up is hidden and Up_Deactivated shown, and on
		// floor 0 the same happens for Down. m_CurrentFloor already holds the new floor because
		// SwitchFloor sets it before its tween starts.
		transform.Find("GUI/Up/Up").gameObject.SetActive(!(m_Camera.m_CurrentFloor == 3));
		transform.Find("GUI/Down/Down").gameObject.SetActive(!(m_Camera.m_CurrentFloor == 0));
		transform.Find("GUI/Up/Up_Deactivated").gameObject.SetActive(m_Camera.m_CurrentFloor == 3);
		transform.Find("GUI/Down/Down_Deactivated").gameObject.SetActive(m_Camera.m_CurrentFloor == 0);
	}

	public void EnableElevatorButton(bool value)
	{
		TweenAnchorPosition t = transform.Find("GUI/Up").GetComponent<TweenAnchorPosition>();
		// true slides both buttons from x 80 to -80 at fixed heights (216 for Up, 94 for Down),
		// and false slides them back.
		t.from = value ?  new Vector3(80, 216, 0) : new Vector3(-80, 216, 0);
		t.to = value ?  new Vector3(-80, 216, 0) : new Vector3(80, 216, 0);
		t.Reset();
		t.Play(true);

		t = transform.Find("GUI/Down").GetComponent<TweenAnchorPosition>();
		t.from = value ? new Vector3(80, 94, 0) : new Vector3(-80, 94, 0);
		t.to =  value ? new Vector3(-80, 94, 0) : new Vector3(80, 94, 0);
		t.Reset();
		t.Play(true);
	}

	public int GetCurrentFloor()
	{
		return m_Camera.m_CurrentFloor;
	}

	public GameObject GetCurrentFloorObject()
	{
		return m_Camera.m_FloorObjects[GetCurrentFloor()];
	}

	private void LoadMenu()
	{
		if(m_CharSelectionR.m_Opened)
		{
			m_CharSelectionR.TogglePanel();
		}

		_CanReload = true;
		// Once the screen is black, the current floor and App's parent object are hidden, the
		// intro is shown, and the fade is reversed.
		Fader.ToBlack(() => 
		{
			m_Camera.m_FloorObjects[m_Camera.m_CurrentFloor].SetActive(false);
			transform.parent.gameObject.SetActive(false);
			m_Intro.SetActive(true);
			Fader.ToAlpha(null);
		});
	}

	private void ScaleUp(GameObject g, float target)
	{
		TweenScale t = g.GetComponent<TweenScale>();
		// Starting from the current scale lets a press or release mid-tween continue without a
		// jump.
		t.from = g.transform.localScale;
		t.to = Vector3.one * target;
		t.Reset();
		t.Play(true);
	}

	private void AddEventTrigger(EventTrigger et, UnityEngine.Events.UnityAction action, EventTriggerType triggerType)
	{
		EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
		// Wraps the parameterless action in a BaseEventData listener and appends a new entry, so
		// entries already on the trigger stay.
		triggerEvent.AddListener((BaseEventData eventData) => {action.Invoke();});
		EventTrigger.Entry entry = new EventTrigger.Entry { callback =  triggerEvent, eventID =  triggerType};
		et.triggers.Add(entry);
	}
}
