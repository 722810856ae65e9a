using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Owns the character selection panel: its own camera scrolls horizontally with inertia, characters
/// sit in a row spaced m_CharacterPlacementSpace apart, and the panel closes itself after 10
/// seconds without a drag or a pressed character.
/// </summary>
public class CharSelectionRefactor : MonoBehaviour {

	public Character m_LastChar;
	public bool m_NeedToMakeSpace;
	public int m_IndexToMakeSpace = -1;
	public float m_CharacterPlacementSpace = 1.5f;
	public bool m_Opened;
	private float m_TimerToClose;
	public Character[] m_Characters;

	public List<Character> m_CharactersInGUI;

	private Transform m_CameraTransform;
	[HideInInspector]
	public Camera m_Camera;
	[HideInInspector]
	public GameObject m_Parent;

	private float m_MinX;
	private float m_MaxX;
	private float m_CameraRatio;
	private Vector3 m_CameraStartPosition;
	private Vector3 m_Diference;
	private bool m_WasPressed;

	private bool m_ButtonEnabled = true;

	//Below, inertia variables;
	private bool m_InGUIBefore = true;
	private float m_MoveSpeed = 15;
	private float m_DragPower;
	private List<float> m_DragPowerList = new List<float>(30);

	//Camera animation variables
	private TweenPositionY_NoOrder m_CameraTween;
	public float m_OpenedHeight;
	public float m_ClosedHeight;

	private TweenAnchorPosition m_ButtonTween;
	private TweenAnchorPosition m_UpTween;
	private TweenAnchorPosition m_DownTween;

	void Start () {
		m_CameraRatio = 1f * Screen.width / Screen.height;

		//Get Components and set references
		m_Parent = transform.Find("Rig").gameObject;
		m_CameraTransform = transform.Find("Rig/Camera");
		m_Camera = m_CameraTransform.GetComponent<Camera>();
		m_CameraTween = m_CameraTransform.GetComponent<TweenPositionY_NoOrder>();
		m_ButtonTween = App._Instance.transform.Find("GUI/Selection/Button").GetComponent<TweenAnchorPosition>();
		m_UpTween = App._Instance.transform.Find("GUI/Up").GetComponent<TweenAnchorPosition>();
		m_DownTween = App._Instance.transform.Find("GUI/Down").GetComponent<TweenAnchorPosition>();
		
		//Add click event on the character select panel toggle button
		m_ButtonTween.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate { TogglePanel();	});

		RecalculateGUICharacterPositions();

	}

	void Update () {
		if(m_Opened){
			//Force kick characters out after some times

			foreach(Character c in m_CharactersInGUI){
				if(c.m_Pressed == true){
					// A pressed character in the panel keeps resetting the auto-close timer, so
					// the panel cannot close under a held character.
					m_TimerToClose = 10;
				}
			}

			m_TimerToClose -= Time.deltaTime;

			if(m_TimerToClose <= 0){
				TogglePanel();
			}
			if(!m_WasPressed){
				if(m_DragPower > 0.01f){
					// Inertia glide: the step is distance-to-target times speed times m_DragPower,
					// and the power is divided by 1.15 each frame, so it drops below 0.01 and
					// stops; from 1.0 that takes about 33 frames.
					float dist = Vector2.Distance(m_CameraTransform.position, LimitPosition(m_CameraTransform.position-m_Diference));
					m_CameraTransform.position = Vector3.MoveTowards(m_CameraTransform.position, LimitPosition(m_CameraTransform.position-m_Diference), dist*m_MoveSpeed*Time.deltaTime*m_DragPower);
					m_DragPower /= 1.15f;
				}
			}
			// While space is being made, characters slide toward their slots every frame until a
			// release clears the flag through the Up event.
			if(m_NeedToMakeSpace){
				ProcessGUICharacterPositions();
				//Place dragged character where the mouse is
				if(m_LastChar != null){
					FindPosition(m_LastChar, Vector3.zero);
				}
			}
		}
	}

	/// <summary>
	/// Takes the three input phases of one frame separately; down and up may both be true, and hold
	/// runs after up within the same call.
	/// </summary>
	public void CameraProcess(bool down, bool hold, bool up){
		if(down){// Mouse Down
			// A press that starts outside the panel area never drags it, because hold returns
			// early while m_WasPressed is false.
			if(!App._Instance.m_Inputs.IsInGUIArea()){
				m_WasPressed = false;
				return;
			}
			//We need to reset all the inertia parameters
			m_DragPowerList.Clear();
			m_DragPower = 0;
			m_CameraStartPosition = m_Camera.ScreenToWorldPoint(Input.mousePosition);
			m_WasPressed = true;
		}
		if(up){//Mouse Up
			m_WasPressed = false;
			//We need to calculate inertia movement so we can have smooth scrolling
			m_DragPower = GetAvarageDragPower();
			m_DragPower = Mathf.Clamp01(m_DragPower);

			m_DragPowerList.Clear();
		}
		if(hold){// We need to move the camera as dragged
			if(!m_WasPressed){
				return;
			}

			if(!App._Instance.m_Inputs.IsInGUIArea()){
				m_InGUIBefore = false;
				return;
			} else {
				// After the pointer leaves the panel and comes back, the drag anchor is reset so
				// the camera does not jump by the distance moved outside.
				if(!m_InGUIBefore){
					//When the mouse gets back in GUI zone, it calculates camera start position again so it starts moving smoothly
					m_CameraStartPosition = m_Camera.ScreenToWorldPoint(Input.mousePosition);
					m_InGUIBefore = true;
				}
			}
			//We add drag power to our list to calculate the avarage
			AddDragPower(Mathf.Abs(Input.GetAxis("Mouse X")));

			m_TimerToClose = 10;

			//Calculate current mouse position minus last mouse position to get the difference
			m_Diference.x = m_Camera.ScreenToWorldPoint(Input.mousePosition).x - m_CameraStartPosition.x;
			// Only horizontal scrolling; y and z of the offset stay zero so the panel camera keeps
			// its height.
			m_Diference.y = 0;
			m_Diference.z = 0;

			//Move camera by the diference
			float dist = Vector2.Distance(m_CameraTransform.transform.position, LimitPosition(m_CameraTransform.position-m_Diference));
			m_CameraTransform.position = Vector3.MoveTowards(m_CameraTransform.position, LimitPosition(m_CameraTransform.position-m_Diference), dist*m_MoveSpeed*Time.deltaTime);
		}
	}

	public void TogglePanel(){//Function to close and open GUI panel
		m_Opened = !m_Opened;
		TweenCamera(m_Opened);
		TweenButton(m_Opened);
		TweenMainCamera(m_Opened);
		// Every open or close restarts the 10 second auto-close countdown.
		m_TimerToClose = 10;
	}

	public void MoveCharactersToGame(Character c, Vector3 mousePosition){//Move characters to the game (disable GUI control)
		c.m_Floor = App._Instance.GetCurrentFloor();
		c.transform.SetParent(App._Instance.GetCurrentFloorObject().transform);
		//Remove shift in Z axis
		c.m_StartDragOffset.z = 0;
		//Enable gravity and order so we can control the character
		c.EnableGravity(true);
		c.EnableOrder(true);
		c.m_InGUI = false;
		c.m_CanOrderWhileDragging = true;
		//Remove character from the list of characters in GUI
		m_CharactersInGUI.Remove(c);
		//Recalculate space in the GUI
		m_NeedToMakeSpace = true;
		m_LastChar = null;
		m_IndexToMakeSpace = -1;
		//Animate character to the scale that we use outside of GUI
		TweenScale.Begin(c.gameObject, 0.3f, c.transform.localScale, new Vector3(3.92f, 3.92f, 3.92f), 0f, UITweener.Method.EaseInOut);
	}

	public void MoveCharacterToStretchers(Character c, CarBedAnimationSnapper s)
	{
		c.m_Floor = App._Instance.GetCurrentFloor();
		c.m_StartDragOffset.z = 0;
		//Enable gravity and order so we can control the character
		c.EnableGravity(true);
		c.EnableOrder(true);
		c.m_InGUI = false;
		c.m_CanOrderWhileDragging = true;
		//Remove character from the list of characters in GUI
		m_CharactersInGUI.Remove(c);
		//Recalculate space in the GUI
		m_NeedToMakeSpace = true;
		m_LastChar = null;
		m_IndexToMakeSpace = -1;

		//>>> modify character scale
		c.gameObject.transform.localScale = new Vector3(3.92f, 3.92f, 3.92f);

		s.SimulateSnap(c.transform.gameObject);

		// Only a healthy character gets a new illness; Random.Range with ints excludes 8, so the
		// type is one of 1 to 7.
		if (!c.m_SickMode.m_IsSick)
		{
			c.m_SickMode.m_SickType = (ConditionType)Random.Range(1, 8);
			c.m_SickMode.m_IsSick = true;
			c.m_SickMode.ApplyCondition(c.m_SickMode.m_SickType, true);
		}
	}

	public void MoveCharacterToGUI(Character c, Vector3 mousePosition){//Move characters from game to GUI (enabling GUI control)
		c.transform.SetParent(m_Parent.transform);
		//Remove shift in Z axis
		c.m_StartDragOffset.z = 0;
		//Disable gravity and order so it won't be affected by the physics and so the character will always show up on the front
		c.EnableGravity(false);
		c.EnableOrder(false);
		c.m_InGUI = true;
		c.m_CanOrderWhileDragging = false;
		//Add character to the list of characters in GUI
		m_CharactersInGUI.Add(c);
		//Choose new last character
		m_LastChar = c;
		//Recalculate space in the GUI
		m_NeedToMakeSpace = true;
		//Remove player click events, left over in the character
		c.RemoveAllEvents();
		//Animate character to the GUI scale
		TweenScale.Begin(c.gameObject, 0.3f, c.transform.localScale, new Vector3(2.5f, 2.5f, 2.5f), 0f, UITweener.Method.EaseInOut);
	}

	public void EnableButton(bool value){//Enable or desable "Add Guest" button
		// Nothing happens when the state is unchanged, so the slide tween never replays
		// needlessly.
		if(value == m_ButtonEnabled)
			return;

		m_ButtonEnabled = value;

		m_ButtonTween.from = value ? new Vector3(-94.5f, 87.5f, 0) : new Vector3(94.5f, 87.5f, 0);
		m_ButtonTween.to = value ? new Vector3(94.5f, 87.5f, 0) : new Vector3(-94.5f, 87.5f, 0);

		m_ButtonTween.Reset();
		m_ButtonTween.Play();
	}

	#region Tweens
	private void TweenCamera(bool open){//Animate the camera moving up and down depending if the GUI is open or closed
		m_CameraTween.from = open ? m_ClosedHeight : m_OpenedHeight;
		m_CameraTween.to = open ? m_OpenedHeight : m_ClosedHeight;

		if(open){
			m_CameraTween.onFinished = null;
			m_Parent.SetActive(true);
		} else {
			// The rig is hidden only once the close tween finishes, so the camera is still visible
			// while it slides away; opening shows it at once.
			m_CameraTween.onFinished = delegate { m_Parent.SetActive(false); };
		}

		m_CameraTween.Reset();
		m_CameraTween.enabled = true;
	}

	private void TweenButton(bool value){//Animate the "Add" and "Remove" buttons
		// The button keeps its x side from the enabled state and moves only vertically with the
		// panel.
		m_ButtonTween.to = new Vector3(m_ButtonEnabled ? 94.5f : -94.5f, value ? 459.5f : 87.5f, 0);
		m_ButtonTween.from = value ? new Vector3(94.5f, 87.5f, 0) : new Vector3(94.5f, 459.5f, 0);

		m_ButtonTween.Reset();
		m_ButtonTween.Play();

		m_UpTween.to = value ? new Vector3(-80, 588, 0) : new Vector3(-80, 216, 0);
		m_UpTween.from = value ? new Vector3(-80, 216, 0) : new Vector3(-80, 588, 0);

		m_UpTween.Reset();
		m_UpTween.Play();

		m_DownTween.to = value ? new Vector3(-80, 466, 0) : new Vector3(-80, 94, 0);
		m_DownTween.from = value ? new Vector3(-80, 94, 0) : new Vector3(-80, 466, 0);

		m_DownTween.Reset();
		m_DownTween.Play();
	}

	public void TweenMainCamera(bool value){//Animate the main camera
		Transform mainCamera = Camera.main.transform;

		TweenPosition tween = mainCamera.GetComponent<TweenPosition>();

		// The main camera's top position is the current floor's rect y plus its orthographic size;
		// opening lowers it by 2 units.
		float yValue = App._Instance.m_Camera.m_FloorRects[App._Instance.m_Camera.m_CurrentFloor].y + Camera.main.orthographicSize;

		tween.from = value ? new Vector3(mainCamera.position.x, yValue, mainCamera.position.z) : new Vector3(mainCamera.position.x, yValue-2, mainCamera.position.z);
		tween.to = value ? new Vector3(mainCamera.position.x, yValue-2, mainCamera.position.z) : new Vector3(mainCamera.position.x, yValue, mainCamera.position.z);
		tween.duration = 0.7f;
		tween.delay = 0f;

		tween.Reset();
		tween.Play();
	}
	#endregion
	//Add drag power to our avarage list
	private void AddDragPower(float value){
		// Fixed window of 10 samples: once full, older values shift left and the newest goes in
		// the last slot.
		if(m_DragPowerList.Count >= 10){
	    	for (int i = 0; i < m_DragPowerList.Count - 1; i++)
	    	{
	        	m_DragPowerList[i] = m_DragPowerList[i+1];
	    	}
	    	m_DragPowerList[9] = value; //Last index
		} else {
			m_DragPowerList.Add(value);
		}
	}

	private float GetAvarageDragPower(){//Get the list of avarage, so we calculate the inertia power
		float powerValue = 0;
		for (int i = 0; i < m_DragPowerList.Count; i++) {
			powerValue += m_DragPowerList[i];
		}
		// Guards division by zero when no samples were gathered.
		return powerValue/(m_DragPowerList.Count == 0 ? 1 : m_DragPowerList.Count);
	}
	//Function to process characters going back to the GUI
	private void MoveCharacterToPosition(Character c){
		// On release, the character ends any pending space-making; the callback is registered with
		// float.MaxValue.
		c.AddEvent(ActionType.Up, gameObject,delegate(){
			m_NeedToMakeSpace = false;
			m_IndexToMakeSpace = -1;
			m_LastChar = null;
		}, float.MaxValue);
	}

	public void FindPosition(Character c, Vector3 pos){//Finds position of characters
		// Keeps the list ordered by world x, so list order matches the row from left to right.
		m_CharactersInGUI = m_CharactersInGUI.OrderBy(x=>x.transform.position.x).ToList();
	}

	private void MoveElementIfNeeded(int index, Character c){//Moves characters so we can place the new character where we want
		// The character is reinserted only when the target slot differs from the reserved one.
		if(m_IndexToMakeSpace != index){
			m_CharactersInGUI.Remove(c);
			m_CharactersInGUI.Insert(index, c);
		}
	}

	private void ProcessGUICharacterPositions(){//Move Characters to their positions (to editables)
		for (int i = 0; i < m_CharactersInGUI.Count; i++) {
			// The slot being held open for a dragged character is skipped so it is not pulled into
			// place.
			if(i == m_IndexToMakeSpace)
				continue;
			// Slot i sits at x = i*spacing - 5; with spacing 1.5, slot 2 is at -2. Characters move
			// 4 units per second.
			m_CharactersInGUI[i].transform.localPosition = Vector3.MoveTowards(m_CharactersInGUI[i].transform.localPosition, new Vector3(i*m_CharacterPlacementSpace - 5, - 0.1f, 0), Time.deltaTime * 4);
		}
	}

	private void RecalculateGUICharacterPositions(){//Set Characters to their positions (to editables)
		for (int i = 0; i < m_CharactersInGUI.Count; i++) {
			m_CharactersInGUI[i].transform.localPosition = new Vector3(i*m_CharacterPlacementSpace - 5, -0.1f, 0);
			m_CharactersInGUI[i].transform.localScale = Vector3.one * 2.5f;
		}
	}

	public Vector3 LimitPosition(Vector3 pos){//Limit camera position so we don't neef to recalculate all the size
		m_MinX = 0;
		// Right bound grows with the row: 4 characters at spacing 1.5 give 8. If the row is
		// narrower than the view, the max clamp runs last and wins.
		m_MaxX = m_CharactersInGUI.Count * m_CharacterPlacementSpace + 2;

		// Half the view width is orthographicSize times the aspect ratio captured in Start; the
		// camera edge, not its centre, is kept inside the bounds.
		if((pos.x - m_Camera.orthographicSize*m_CameraRatio) < m_MinX){
			pos.x = m_MinX + m_Camera.orthographicSize*m_CameraRatio;
		}

		if((pos.x + m_Camera.orthographicSize*m_CameraRatio) > m_MaxX){
			pos.x = m_MaxX - m_Camera.orthographicSize*m_CameraRatio;
		}

		return pos;
	}
}
