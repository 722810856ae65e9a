/*
 * Routes touches to the objects they grab and to the camera. Each frame CaptureMouseStates stores
 * every active finger's position and down/hold/up flags by fingerId. It then dispatches Began to
 * MouseDown, Moved and Stationary to MouseHold, and Ended and Canceled to MouseUp. MouseDown binds
 * the finger to the InteractableObject components under it, which receive ActionDown, ActionStay
 * and ActionUp until release clears the slot. Update then hands camera input to fingers whose slot
 * is empty or null, and edge-scrolls the camera for fingers dragging a falling object. All
 * per-finger lists are indexed by fingerId and need an entry for every id that arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputProcess : MainComponent 
{
	/// <summary>
	/// Per-finger slot: an empty array before any grab or after a miss, null after release, the
	/// grabbed components while held.
	/// </summary>
	public List<InteractableObject[]> m_Components = new List<InteractableObject[]>();

	Ray m_Ray;
	RaycastHit2D m_Hit;

	public List<Vector3> m_MousePos = new List<Vector3>();
	public List<GameObject> m_CurrentObject = new List<GameObject>();
	public List<bool> down = new List<bool>();
	public List<bool> hold = new List<bool>();
	public List<bool> up = new List<bool>();
	public List<int> fingers = new List<int>();
	public bool m_Dragging = false;

	bool m_InputsEnabled = true;

	void Start()
	{
		// Five slots, so fingerIds 0–4.
		m_Components.Add(new InteractableObject[0]);
		m_Components.Add(new InteractableObject[0]);
		m_Components.Add(new InteractableObject[0]);
		m_Components.Add(new InteractableObject[0]);
		m_Components.Add(new InteractableObject[0]);
	}

	void Update () 
	{	
		if(m_InputsEnabled == false) return;
		CaptureMouseStates();
		m_Dragging = false;
		bool m_DraggingCamera = false;
		// The character-selection camera always gets finger 0's flags.
		App._Instance.m_CharSelectionR.CameraProcess(down[0], hold[0], up[0]);
		for(int i = 0; i < m_Components.Count; i++)
		{
			if(m_Components[i] != null)
			{
				// Among empty slots only the first feeds the camera each frame; null slots all do.
				if(m_Components[i].Length == 0)
				{
					if(m_DraggingCamera == false)
					{
						m_DraggingCamera = true;
						App._Instance.m_Camera.CameraProcess(down[i], hold[i], up[i], i);
						m_Dragging = true;
					}
				} else
				{

                    Character c = m_Components[i][0].GetComponent<Character>();
					bool fall = false;
					foreach(InteractableObject iO_ in m_Components[i])
					{
						// Dragging a gravity or child-collider object outside the GUI pushes the
						// camera when that object nears the viewport edges.
						if(iO_.GetComponent<GravityObject>() != null || iO_.GetComponent<ChildCollider>())
						{
							fall = true;
						}
					}
					if(c == null || (c != null && !c.m_InGUI))
					{
						if(fall)
						{
							Vector3 screenPos = Camera.main.WorldToViewportPoint(m_Components[i][0].transform.position);
							App._Instance.m_Camera.ProcessDragToEgdes(screenPos);
						}
					}
				}
			} else
			{
				App._Instance.m_Camera.CameraProcess(down[i], hold[i], up[i], i);
			}
		}
	}

	public void EnableInputs(bool value) 
	{
		m_InputsEnabled = value;
    }

	void CaptureMouseStates()
	{
		// Flags are cleared only when no touch exists; a lifted finger keeps its last flags while
		// others stay down.
		if(Input.touchCount == 0) 
		{
			for(int i = 0; i < down.Count; i++)
			{
				down[i] = false;
				hold[i] = false;
				up[i] = false;
			}
		}

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			m_MousePos[touch.fingerId] = touch.position;
			down[touch.fingerId] = touch.phase == TouchPhase.Began;
			hold[touch.fingerId] = touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved;
			up[touch.fingerId] = touch.phase == TouchPhase.Ended;
			switch(touch.phase)
			{
				case TouchPhase.Began:
					MouseDown(touch.fingerId);
					break;
				case TouchPhase.Moved:
					MouseHold(touch.fingerId);
					break;
				case TouchPhase.Stationary:
					MouseHold(touch.fingerId);
					break;
				case TouchPhase.Ended:
					MouseUp(touch.fingerId);
					break;
				case TouchPhase.Canceled:
					MouseUp(touch.fingerId);
					break;
			}
		}
	}

	/// <summary>
	/// True when the newest touch, or the mouse if none, is in the bottom 30% of the screen.
	/// </summary>
	public bool IsInGUIArea()
	{
		Vector3 screenTouchPos = Input.mousePosition;
		if(Input.touchCount > 0) screenTouchPos = Input.GetTouch(Input.touchCount -1).position;
		float y = screenTouchPos.y / Screen.height;
		return (y < 0.3f);
	}

	/// <summary>
	/// Which camera projects the point depends on inGUI: the character-selection one when true, the
	/// main one otherwise.
	/// </summary>
	public bool IsInGUIArea(Vector3 WorlsPos, bool inGUI)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(WorlsPos);
        Vector3 newScreenPos = App._Instance.m_CharSelectionR.m_Camera.WorldToScreenPoint(WorlsPos);
        float y = screenPos.y / Screen.height;
        float y3 = newScreenPos.y / Screen.height;
        if (inGUI)
        {
            return (y3 < 0.3f);
        }
        else
        {
            return (y < 0.3f);
        }
    }

	bool MouseDown(int index)
	{
		// The GUI strip is checked at this finger's own position, not at the newest touch's.
		if(m_MousePos[index].y / Screen.height < 0.3f && App._Instance.m_CharSelectionR.m_Opened)
		{
			m_Ray = App._Instance.m_CharSelectionR.m_Camera.ScreenPointToRay(m_MousePos[index]);
		} else
		{
			m_Ray = Camera.main.ScreenPointToRay(m_MousePos[index]);
		}
        m_Hit = Physics2D.GetRayIntersection(m_Ray);
		if(m_Hit.collider == null) {return false;}
		m_CurrentObject[index] = m_Hit.collider.gameObject;
		// A hit object without InteractableObject leaves the slot empty, so Update treats the
		// finger as camera input.
		m_Components[index] = m_CurrentObject[index].GetComponents<InteractableObject>();
		if(m_Components[index].Length == 0) {
			m_CurrentObject[index] = null;
			return false;
		}
		if(m_CurrentObject[index] != null)
		{ 
			for(int i = 0; i < m_Components[index].Length; i++)
			{
				if(m_Components[index][i].enabled)
				m_Components[index][i].ActionDown(m_MousePos[index]);
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the position in the touch array of the first touch over g through the main camera,
	/// or 0 if none is.
	/// </summary>
	public int GetDraggID(GameObject g)
	{
		for(int i = 0; i < Input.touchCount; i++)
		{
			m_Ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
			m_Hit = Physics2D.GetRayIntersection(m_Ray);
			if(m_Hit.collider != null) 
			{
				if(m_Hit.collider.gameObject == g)
				{
					return i;
				}
			}
		}
		return 0;
	}

	bool MouseUp(int index)
	{
		if(m_CurrentObject[index] == null) {return false;}
		if(m_Components[index] == null) {return false;}
		if(m_Components[index].Length == 0) {return false;}
			
		int len = m_Components[index].Length;
		for(int i = 0; i < len; i++)
		{
			if(m_Components[index][i].enabled)
			m_Components[index][i].ActionUp(m_MousePos[index]);
		}
		// Nulling the slot ends the grab; later Hold and Up calls for this finger return early.
		m_Components[index] = null;

		m_CurrentObject[index] = null;
		return false;
	}

	bool MouseHold(int index)
	{
		if(m_CurrentObject[index] == null) {return false;}
		if(m_Components[index].Length == 0) {return false;}

		for(int i = 0; i < m_Components[index].Length; i++)
		{
			if(m_Components[index][i].enabled)
			m_Components[index][i].ActionStay(m_MousePos[index]);
		}
		return true;
	}

	/// <summary>
	/// Needs at least one active touch. States are captured first, which may dispatch this frame's
	/// events; the newest finger is then bound to g and g gets ActionDown.
	/// </summary>
	public void ForceObjectDown(GameObject g)
	{
		int index = 0;
		index = Input.GetTouch(Input.touchCount - 1).fingerId;
		CaptureMouseStates();
		m_CurrentObject[index] = g;
		m_Components[index] = m_CurrentObject[index].GetComponents<InteractableObject>();
		if(m_CurrentObject[index] != null)
		{ 
			for(int i = 0; i < m_Components[index].Length; i++)
			{
				if(m_Components[index][i].enabled)
				m_Components[index][i].ActionDown(m_MousePos[index]);
			}
		}
		m_Dragging = true;
	}

	/// <summary>
	/// Clears flags and releases every active finger's grab.
	/// </summary>
	public void ForceUpAll()	
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			m_MousePos[touch.fingerId] = touch.position;
			down[touch.fingerId] = false;
			hold[touch.fingerId] = false;
			up[touch.fingerId] = false;
			MouseUp(touch.fingerId);
		}
	}
}
