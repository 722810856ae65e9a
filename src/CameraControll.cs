/*
 * Moves the orthographic main camera horizontally by drag and vertically between floors. While a
 * press is held, CameraProcess drags toward the pointer offset within soft limits that allow
 * m_SoftOffset of overshoot. After release, Update coasts with a decaying drag power and pulls
 * back inside the hard limits. Floor changes go through SwitchFloor, which closes the selection
 * panel, swaps active floor objects, blocks input during a camera tween and moves the elevator
 * collider. ElevatorSwitchFloor adds door animations, and FastElevatorSwitch snaps without
 * tweening.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CameraControll : MainComponent 
{
	private Camera m_Camera;
	private bool m_WasDown;

	public Vector3 m_CameraStartPosition;
	public Vector3 m_StartDragPosition;

	private float m_CameraRatio;

	public Vector3 m_Diference;

	public float m_DragPower; 

	public float m_MinX;
	public float m_MaxX;
	public float m_SoftOffset;

	private List<float> m_DragPowerList = new List<float>(30);
	private TweenPosition m_Tween;

	public TweenLocalPosition m_ElevatorCollider;

	/// <summary>
	/// One pair of door tweens per floor, indexed by floor number like m_FloorRects and
	/// m_FloorObjects.
	/// </summary>
	[System.Serializable] public struct DoorTweens {public TweenLocalPosition d1; public TweenLocalPosition d2;}
	public List<DoorTweens> m_DoorTweens;
	public List<Rect> m_FloorRects;
	public List<GameObject> m_FloorObjects;
	public int m_CurrentFloor;

    public override void Init()
	{
		m_Camera = Camera.main;
		// Screen aspect. Multiplied by orthographicSize, it gives the view's half-width in world
		// units, as used by LimitPosition and IsOutOfScreen.
		m_CameraRatio = 1f * Screen.width / Screen.height;

		FastElevatorSwitch(m_CurrentFloor);

		for(int i = 0; i < m_FloorObjects.Count; i++)
		{
			if(m_CurrentFloor != i)
			{
				DeactivateLastFloor(i);
			}
		}
	}

    public bool m_EnabledMovement = true;
    public float m_MoveSpeed = 10f;

	public int m_Floor
	{
		set
		{
			SwitchFloor(value, 0, null);
		}
		get
		{
			return m_CurrentFloor;
		}
	}

	void Update()
	{
		if(!m_EnabledMovement) return;
		// Coasting after release. When the target lies past the hard limits, the camera eases
		// halfway per frame toward the limited target and the drag power is kept. Otherwise the
		// power is divided by 1.15 each frame and scales the step. Starting from 1, it falls below
		// 0.01 after 33 frames (1.15^33 ≈ 100.7).
		if(!m_WasDown && m_DragPower > 0.01f)
		{
			if(IsOutOfScreen(m_Camera.transform.position - m_Diference))
			{
				float dist = UnityEngine.Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false));
				m_Camera.transform.position = UnityEngine.Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false), (dist * m_MoveSpeed * Time.deltaTime) / 2);
			}
			else
			{
				m_WasDown = false;
				m_DragPower /= 1.15f;
				float dist = UnityEngine.Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false));
				m_Camera.transform.position = UnityEngine.Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, false), dist * m_MoveSpeed * Time.deltaTime * m_DragPower);
			}
		}
	}

    public void CameraProcess(bool down, bool hold, bool up, int touchID = -1)
	{
		if(!m_EnabledMovement) return;
		
		if(App._Instance.m_Inputs.IsInGUIArea() && App._Instance.m_CharSelectionR.m_Opened)
		{
			m_WasDown = false;
			return;
		}

		if (down)
		{
			m_DragPowerList.Clear();
			m_DragPower = 0;
			if(App._Instance.m_Inputs.IsInGUIArea() && App._Instance.m_CharSelectionR.m_Opened)
			{
				return;
			}
			m_WasDown = true;
			// Start point in world coordinates, taken from the mouse when touchID is -1 and from
			// that touch otherwise.
			m_CameraStartPosition = Camera.main.ScreenToWorldPoint(touchID == -1 ? Input.mousePosition : (Vector3)Input.GetTouch(touchID).position);
		}
		
		if (hold)
		{
			if(App._Instance.m_Inputs.IsInGUIArea() && App._Instance.m_CharSelectionR.m_Opened)
			{
				m_DragPowerList.Clear();
				m_DragPower = 0;
				return;
			}
			
			if(!m_WasDown) return;
			
			if(touchID == -1)
			{
				m_Diference = m_Camera.ScreenToWorldPoint(Input.mousePosition) - m_CameraStartPosition;
			}
			else
			{
				m_Diference = m_Camera.ScreenToWorldPoint(Input.GetTouch(touchID).position) - m_CameraStartPosition;
			}

			// Drag power is the clamped mean of the last 30 absolute Mouse X readings, so a fast
			// flick before release gives a larger, longer coast in Update.
			AddDragPower(Mathf.Abs(Input.GetAxis("Mouse X")));
			m_DragPower = GetAvarageDragPower();

			m_Diference.y = 0;
			m_Diference.z = 0;

			m_DragPower = Mathf.Clamp01(m_DragPower);

			float dist = UnityEngine.Vector2.Distance(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, true));
			// Uses the soft limits, so the view can be dragged m_SoftOffset past either edge.
			// Update later pulls it back with the hard limits.
			m_Camera.transform.position = UnityEngine.Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(m_Camera.transform.position - m_Diference, true), dist * m_MoveSpeed * Time.deltaTime);
		}

		if (up)
		{
			m_WasDown = false;
		}
	}

	public void ProcessDragToEgdes(UnityEngine.Vector2 v)
	{
		if(v.x > 0.85f)
		{
			// p is negative for both edges: v.x 0.9 gives (1 - 0.9/0.85)/2 ≈ -0.029 before speed
			// and delta time. MoveTowards with a negative step moves away from its target, so the
			// camera heads toward the edge being pointed at.
			float p = ((1 - (v.x / 0.85f)) / 2) * m_MoveSpeed * Time.deltaTime;
			m_Camera.transform.position = UnityEngine.Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(new Vector3(0, m_Camera.transform.position.y, m_Camera.transform.position.z), true), p);
		}
		else if(v.x < 0.15f)
		{
			float p = ((1 - ((1 - v.x) / 0.85f)) /  2) * m_MoveSpeed * Time.deltaTime;
			m_Camera.transform.position = UnityEngine.Vector3.MoveTowards(m_Camera.transform.position, LimitPosition(new Vector3(Screen.width, m_Camera.transform.position.y, m_Camera.transform.position.z), true), p);
		}

		// Counts as a press, which keeps Update's coast off while edge dragging.
		m_WasDown = true;	

	}

	public Vector3 LimitPosition(Vector3 pos, bool soft)
	{
		// With half width hw = orthographicSize * ratio, x is kept in [m_MinX + hw, m_MaxX - hw],
		// widened by m_SoftOffset on each side when soft. For example, with size 5, ratio 16/9 (hw
		// ≈ 8.89), m_MinX 0 and offset 1, the lowest x is 8.89 hard and 7.89 soft.
		if(pos.x - (m_Camera.orthographicSize * m_CameraRatio) + (soft ? m_SoftOffset : 0)  < m_MinX)
		{
			pos.x =  m_MinX + (m_Camera.orthographicSize * m_CameraRatio) - (soft ? m_SoftOffset : 0);
		}
		
		if(pos.x + (m_Camera.orthographicSize * m_CameraRatio) - (soft ? m_SoftOffset : 0) > m_MaxX)
		{
			pos.x = m_MaxX 	- (m_Camera.orthographicSize * m_CameraRatio) + (soft ? m_SoftOffset : 0);
		}

		return pos;
	}

	public bool IsOutOfScreen(Vector3 pos)
	{
		if(pos.x - (m_Camera.orthographicSize * m_CameraRatio) < m_MinX)
		{
			return true;
		}
		
		if(pos.x + (m_Camera.orthographicSize * m_CameraRatio) > m_MaxX)
		{
			return true;	
		}
		
		return false;
	}

	public GameObject GetCurrentFloorObject()
	{
		return m_FloorObjects[m_CurrentFloor];
	}

	public Rect GetCurrentFloorRect()
	{
		return m_FloorRects[m_CurrentFloor];
	}

	public Vector3 GetCameraPosition()
	{
		return m_Camera.transform.position;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		for(int i = 0; i < m_FloorRects.Count; i++)
		{
			DrawRect(m_FloorRects[i]);
		}
	}

	void DrawRect(Rect r)
	{
		Gizmos.DrawLine(new Vector3(r.x, r.y), new Vector3(r.x + r.width, r.y));
		Gizmos.DrawLine(new Vector3(r.x + r.width, r.y), new Vector3(r.x + r.width, r.y + r.height));
		Gizmos.DrawLine(new Vector3(r.x, r.y + r.height), new Vector3(r.x + r.width, r.y + r.height));
		Gizmos.DrawLine(new Vector3(r.x, r.y), new Vector3(r.x, r.y + r.height));
	}

	public void ElevatorSwitchFloor(int floor, float delay = -1)
	{
		// Out-of-range floors are ignored, leaving doors and camera as they are.
		if(floor < 0 || floor > m_FloorRects.Count - 1) 
		{
			Debug.Log("ret");
			return;
		}

		m_DoorTweens[m_CurrentFloor].d1.Play(false);
		m_DoorTweens[m_CurrentFloor].d2.Play(false);
		m_DoorTweens[floor].d1.Play(false);
		m_DoorTweens[floor].d2.Play(false);
		// Doors on both floors close first. Any delay other than 0, including the default -1,
		// waits 0.7 seconds, and the target doors open only after the camera arrives.
		SwitchFloor(floor, delay == 0 ? 0 : 0.7f, () => 
		{
			m_DoorTweens[floor].d1.Play(true);
			m_DoorTweens[floor].d2.Play(true);
		});
	}

	public void FastElevatorSwitch(int floor)
	{
		if(m_Camera != null)
		{
			DeactivateLastFloor(m_CurrentFloor);
			m_CurrentFloor = floor;
			ActivateCurrentFloor(m_CurrentFloor);

			// Puts the camera's bottom edge on the floor rect's y. The z comes from this
			// component's transform.
			m_Camera.transform.position = new Vector3(m_Camera.transform.position.x, (m_FloorRects[m_CurrentFloor].y) + m_Camera.orthographicSize, transform.position.z);
		}

		m_DoorTweens[floor].d1.Play(true);
		m_DoorTweens[floor].d2.Play(true);
		// Elevator height is the floor number times the first rect's height, plus 0.5 per floor.
		// With height 10, floor 2 sits at 21.
		m_ElevatorCollider.transform.localPosition = new Vector3(m_ElevatorCollider.transform.localPosition.x, floor * m_FloorRects[0].height + floor * 0.5f, m_ElevatorCollider.transform.localPosition.z);
	}

	public void SwitchFloor(int floor, float delay, UITweener.OnFinished del)
	{
		bool b = false;
		// The selection button is enabled when this floor or the all-floors product is unlocked.
		// The Amazon store uses its own product id.
		if(IAP.m_Instance.m_Amazon)
		{
			b = !IAP.m_Instance.IsFloorLocked(floor) || !IAP.m_Instance.IsFloorLocked("Hunlock_all_floors");
		}
		else
		{
			b = !IAP.m_Instance.IsFloorLocked(floor) || !IAP.m_Instance.IsFloorLocked("unlock_all_floors");
		}
		App._Instance.m_CharSelectionR.EnableButton(b);

		bool opened = false;
		if(App._Instance.m_CharSelectionR.m_Opened)
		{
			opened = true;
			App._Instance.m_CharSelectionR.TogglePanel();
		}

		if(m_Tween == null)
		{
			m_Tween = Camera.main.GetComponent<TweenPosition>();
		}

		int lastFloor = m_CurrentFloor;
		// Set before any tween starts, so callers such as App.ReactivateButtons read the new floor
		// immediately.
		m_CurrentFloor = Mathf.Clamp(floor, 0, m_FloorRects.Count - 1);
		ActivateCurrentFloor(m_CurrentFloor);
		Robot.FloorChange();

		// When no tween is running, the first stage tweens to the old floor's resting height,
		// lasting 0.7 seconds if the panel was open and delay otherwise, which acts as the wait.
		// Its finish starts a one-second tween to the new floor. If a tween is already running, it
		// is retargeted straight to the new floor.
		if(!m_Tween.isActiveAndEnabled)
		{
			App._Instance.m_Inputs.ForceUpAll();
			App._Instance.m_Inputs.EnableInputs(false);
			m_Tween.from = m_Camera.transform.position;
			m_Tween.to = new Vector3(m_Camera.transform.position.x, m_FloorRects[lastFloor].y + m_Camera.orthographicSize, m_Camera.transform.position.z);
			m_Tween.duration = opened ? 0.7f : delay;
			m_Tween.onFinished = () =>
			{
				m_Tween.from = m_Camera.transform.position;
				m_Tween.to = new Vector3(m_Camera.transform.position.x, m_FloorRects[m_CurrentFloor].y + m_Camera.orthographicSize, m_Camera.transform.position.z);
				m_Tween.delay = 0;
				m_Tween.duration =1f;
				m_Tween.onFinished = () =>
				{
					// Input stays off from the start of the move until here, and all other floor
					// objects are then deactivated.
					App._Instance.m_Inputs.EnableInputs(true);
					DeactivateUnneededFloors();
					if(del != null)
						del();
				};
				m_Tween.Reset();
				m_Tween.enabled = true;	
			};
		}
		else
		{
			m_Tween.from = m_Camera.transform.position;
			m_Tween.to = new Vector3(m_Camera.transform.position.x, m_FloorRects[m_CurrentFloor].y + m_Camera.orthographicSize, m_Camera.transform.position.z);
			m_Tween.delay = 0;
			m_Tween.duration =1f;
			m_Tween.onFinished = () =>
			{
				App._Instance.m_Inputs.EnableInputs(true);
				DeactivateUnneededFloors();
				if(del != null)
					del();
			};
		}

		m_Tween.Reset();
		m_Tween.enabled = true;

		// The collider follows after one second, using the same height formula as
		// FastElevatorSwitch.
		m_ElevatorCollider.delay = 1f;
		m_ElevatorCollider.from = m_ElevatorCollider.transform.localPosition;
		m_ElevatorCollider.to = new Vector3(m_ElevatorCollider.transform.localPosition.x, m_CurrentFloor * m_FloorRects[0].height + m_CurrentFloor * 0.5f, m_ElevatorCollider.transform.localPosition.z);
		m_ElevatorCollider.Reset();
		m_ElevatorCollider.enabled = true;

		OrderedObject[] ls = m_ElevatorCollider.GetComponentsInChildren<OrderedObject>();
		for(int i = 0; i < ls.Length; i++)
		{
			ls[i].m_Floor = m_CurrentFloor;
		}
	}

	public void SetFloorSide(Intro.FloorSide side)
	{
		if(m_Camera == null)
		{
			m_Camera = transform.parent.parent.Find("Main Camera").GetComponent<Camera>();
		}
		m_Camera.transform.localPosition = new Vector3(side == Intro.FloorSide.Right ? 30 : 9, m_Camera.transform.localPosition.y, m_Camera.transform.localPosition.z);
		// A new side ends what is left of an earlier drag's coast.
		m_DragPower = 0;
	}

	private void ActivateCurrentFloor(int num)
	{
		m_FloorObjects[num].SetActive(true);
	}

	private void DeactivateLastFloor(int num)
	{
		m_FloorObjects[num].SetActive(false);
	}

	private void DeactivateUnneededFloors()
	{
		for(int i = 0; i < m_FloorObjects.Count; i++)
		{
			m_FloorObjects[i].SetActive(m_CurrentFloor == i);
		}
	}

	private void AddDragPower(float value)
	{
		// Once 30 samples are held, all shift one slot toward the front, dropping the oldest, and
		// the new value goes last.
		if(m_DragPowerList.Count >= 30)
		{
			for(int i = 0; i < m_DragPowerList.Count - 1; i++)
			{
				m_DragPowerList[i] = m_DragPowerList[i + 1];
			}
			m_DragPowerList[29] = value;
		}
		else
		{
			m_DragPowerList.Add(value);
		}
	}

	private float GetAvarageDragPower()
	{
		float p = 0;
		for(int i = 0; i < m_DragPowerList.Count; i++)
		{
			p += m_DragPowerList[i];
		}

		// An empty window returns 0 rather than dividing by zero.
		return p / (m_DragPowerList.Count == 0 ? 1 : m_DragPowerList.Count);
	}
}
