/*
 * Drives a robot whose functions are cycled with Next and Prev child buttons, each function being
 * an animator bool named in m_AnimationStates. A change runs DisableFunction, which clears the
 * current bool and its effects, and then ApplyFunction, which copies m_NextState into
 * m_CurrentState and starts the new function. The slide of the function icon and a delayed change
 * of face run alongside. In "Follow", Update moves the robot along the current floor's waypoint
 * path toward the waypoint nearest the camera, one waypoint at a time, leaning the body and
 * scrolling the wheel texture. A static instance lets FloorChange reset the robot to Idle, and
 * Start switches it into Follow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Robot : GravityObject
{
	public Material m_WheelsMaterial;
	public bool m_IsFollowingValue;
	public RobotPath[] m_FloorPaths;
	public float m_FollowSpeed = 1;

	int m_CurrentWayPointIndex;
	int m_TargetWayPointIndex;

	Transform m_Body;
	GameObject m_FaceColor;

	Animator m_Animator;

	/// <summary>
	/// A state's index here is also used by SwitchFace to index m_FaceObjs, m_Colors and m_Sound,
	/// so those need an entry for every state.
	/// </summary>
	List<string> m_AnimationStates = new List<string>	{
															"Idle",
															"Clothes",
															"Vacum",
															"HearBeat",
															"AirMask",
															"Music",
															"Follow"
														};

	List<string> m_AnimationStatesPlay = new List<string>	{
																"Idle",
																"RobotClothesOpen",
																"RobotVacumOpen",
																"RobotHearBeatOpen",
																"RobotAirMaskOpen",
																"RobotMusicOpen",
                                                                "Follow"
															};

	List<GameObject> m_IconObjs = new List<GameObject>();
	List<SpriteRenderer> m_FaceObjs = new List<SpriteRenderer>();

	public Color[] m_Colors;

	public int m_CurrentState;
	public int m_NextState;

    BreathMaskCar m_BreathMask;

	public bool m_IsFollowing
	{
		get
		{
			return m_IsFollowingValue;
		}
		set
		{
			m_IsFollowingValue = value;
		}
	}

	/// <summary>
	/// The setter passes the floor to every OrderedObject on this object and its children, inactive
	/// ones included, before storing it.
	/// </summary>
	public override int m_Floor
	{
		get
		{
			return m_PFloor;
		}
		set
		{
			OrderedObject[] orderedObjects1 = gameObject.GetComponents<OrderedObject>();
			OrderedObject[] orderedObjects2 = gameObject.GetComponentsInChildren<OrderedObject>(true);

			for (int i = 0; i < orderedObjects2.Length; i++)
			{
				orderedObjects2[i].m_PFloor = value;
			}

			for (int i = 0; i < orderedObjects1.Length; i++)
			{
				orderedObjects1[i].m_PFloor = value;
			}

			m_PFloor = value;
		}
	}

	private int m_Index;

	/// <summary>
	/// Set by Start, so FloorChange acts on the most recently started robot.
	/// </summary>
	static Robot m_Instance;

	/// <summary>
	/// Stops the current function, switches to Idle (state 0), changes the face without sound and
	/// moves the icon back to the first one.
	/// </summary>
	public static void FloorChange()
	{
		if (m_Instance && m_Instance.gameObject.activeInHierarchy)
		{
			m_Instance.DisableFunction();

			m_Instance.m_NextState = 0;

			m_Instance.StartCoroutine(m_Instance.SwitchFace(false));

			m_Instance.ApplyFunction();

			m_Instance.ResetLogo();
		}
	}

	protected override void Start()
	{
		base.Start();

		m_Instance = this;

		m_Body = transform.Find("Robot_Body");
		m_FaceColor = m_Body.Find("Robot_Head/Robot_FaceColor").gameObject;

		m_Animator = m_Body.GetComponent<Animator>();

		transform.Find("NextFunction").GetComponent<InteractableObject>().AddEvent(ActionType.Down, gameObject, NextFunction);
		transform.Find("PrevFunction").GetComponent<InteractableObject>().AddEvent(ActionType.Down, gameObject, PrevFunction);
		
        m_BreathMask = m_Body.transform.Find("AirMask/Arm1/Robot_AirMask1/Robot_AirMask2/Robot_AirMask3/Robot_AirMask4/Breath/BreathMask").GetComponent<BreathMaskCar>();

        m_RideSound = GetComponent<AudioSource>();

        Transform iconsParent = m_Body.Find("Icons");

		for (int i = 0; i < iconsParent.childCount; i++)
		{
			// Icons must be named Robot_Icon1 to Robot_IconN, one for each child, because m_Index
			// picks them by position in this list.
			m_IconObjs.Add (iconsParent.Find ("Robot_Icon" + (i + 1)).gameObject);
		}

		Transform facesParent = m_Body.Find("Robot_Head/Robot_Face");

		for (int i = 0; i < facesParent.childCount; i++)
		{
			m_FaceObjs.Add(facesParent.Find("Robot_Smile" + (i + 1)).GetComponent<SpriteRenderer>());
		}

		InitPosition();

		SwitchToFollow();

	}

	void InitPosition()
	{
		m_TargetWayPointIndex = GetClosestWayPoint();
		Vector3 initalPosition = m_FloorPaths[m_Floor].m_WayPoints [m_TargetWayPointIndex].position;
		// Subtracting the bottom centre puts the robot's base, not its pivot, on the waypoint.
		transform.position = initalPosition - m_Bottom.m_Center;
		m_CurrentWayPointIndex = m_TargetWayPointIndex;
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
		// The drag radius is limited only while the breath mask is mounted.
		LimitRadius(m_BreathMask.m_IsMounted);
		m_LimitRadius = m_BreathMask.m_IsMounted;
	}

	float m_ButtonPressedTime;

    public AudioClip[] m_Sound;

	public void NextFunction()
	{
        if (!CanChangeFunction())
        {
			return;
        }

        m_ButtonPressedTime = Time.time;

		App._Instance.m_Sounds.PlayOneShot(CustomSoundType.RobotClick);

		// With 7 states, moving on from state 6 wraps to 0.
		m_NextState = (m_NextState + 1) % m_AnimationStates.Count;

        m_Animator.SetBool(m_AnimationStates[m_CurrentState], true);

        SwitchLogo(1);
		StartCoroutine(SwitchFace(true));

        DisableFunction();
		ApplyFunction();
	}

	public void PrevFunction()
	{
		if (!CanChangeFunction())
		{
			return;
		}

		m_ButtonPressedTime = Time.time;

		App._Instance.m_Sounds.PlayOneShot(CustomSoundType.RobotClick);

		// Moving back from state 0 wraps to the last state, 6.
		m_NextState = m_NextState-1;

		if (m_NextState < 0)
		{
			m_NextState = m_AnimationStates.Count - 1;
		}
		SwitchLogo(-1);
		StartCoroutine (SwitchFace( true ));

        DisableFunction();
		ApplyFunction();
	}

	public void DisableFunction()
	{

		// This has to run before ApplyFunction, because it reads m_CurrentState to find the
		// function to turn off.
		m_Animator.SetBool(m_AnimationStates[m_CurrentState], false);
 
        m_IsFollowing = false;

		m_RideSound.Stop();

        // Reset the vacuum position if Vacum
        if (m_AnimationStates[m_CurrentState] == "Vacum")
        {
            // Tweens the vacuum head back to its local origin.
            TweenLocalPosition.Begin(transform.Find("Robot_Body/VacumCleaner/Arm1/Robot_Vacum/Robot_Vacum2/Robot_Vacum").gameObject, 0.4f, Vector3.zero);
        }

        // When the breath mask is on a character, it is detached: the mount is removed, the mask
        // is released, the face is set to neutral, the mask's events are cleared and a release is
        // simulated.
        if (m_BreathMask.m_Trigger != null)
        {
            CharacterTrigger characterTrigger = m_BreathMask.m_Trigger;

            characterTrigger.RemoveCurrentMount();

            characterTrigger.ReleaseObject(m_BreathMask, false);

            characterTrigger.m_Parent.PlayFacialExpressionFast(ExpressionType.Neutral, new Color());

            m_BreathMask.RemoveAllEvents(ActionType.Down);
            m_BreathMask.RemoveAllEvents(ActionType.Up);

            characterTrigger.m_MountedObject = null;

            m_BreathMask.ActionUp(Input.mousePosition);
            
        }

	}

	public override void ActionUp(Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);

		// Sets both indexes to the nearest waypoint, so Follow starts again from where the robot
		// was dropped.
		m_TargetWayPointIndex = GetClosestWayPoint();
		Vector3 targetPosition = m_FloorPaths[m_Floor].m_WayPoints [m_TargetWayPointIndex].position;
		m_CurrentWayPointIndex = m_TargetWayPointIndex;
	}

	public void ApplyFunction()
	{
		m_CurrentState = m_NextState;

		m_Animator.SetBool(m_AnimationStates[m_CurrentState], true);

        if (m_AnimationStates[m_CurrentState] == "Follow")
        {
            m_IsFollowing = true;

			m_RideSound.pitch = 0.6f;

			m_RideSound.Play();

			m_CurrentWayPointIndex = GetClosestWayPoint();
			m_TargetWayPointIndex = GetClosestWayPoint();
		}
	}

	public void SwitchLogo (int step)
	{
		// temp keeps the old index for the callback, which runs after m_Index has changed.
		var temp = m_Index;

		// The old icon tweens out toward 0.85 * step and is then hidden; the new icon is placed at
		// -0.85 * step and tweens to zero.
		var initialPos = new Vector3(0.85f * step, 0, 0);
		var finalPos = Vector3.zero;

		TweenLocalPosition.Begin(m_IconObjs[m_Index], 0.3f, 0, finalPos, initialPos, ()=>
		{
			m_IconObjs[temp].SetActive(false);
		});

		// s keeps the original direction, because step may be changed below.
		var s = step;
		
		// C# % keeps the sign, so negative steps are lifted first; with 7 icons, m_Index 0 and
		// step -1, step becomes 6 and the new index is 6.
		if (m_Index+step < 0)
		{
			step += m_IconObjs.Count;
		}
		
		m_Index = (m_Index+step) % m_IconObjs.Count;

		initialPos = Vector3.zero;
		finalPos = new Vector3(-0.85f * s, 0, 0);

		m_IconObjs[m_Index].SetActive(true);
		m_IconObjs[m_Index].transform.localPosition = finalPos;
		TweenLocalPosition.Begin(m_IconObjs[m_Index], 0.3f, 0.5f, finalPos, initialPos);
	}
	
	
	/// <summary>
	/// Always brings back icon 0, sliding it in from the right.
	/// </summary>
	public void ResetLogo()
	{
		var temp = m_Index;
		
		var initialPos = new Vector3(0.85f, 0, 0);
		var finalPos = Vector3.zero;
		
		TweenLocalPosition.Begin(m_IconObjs[m_Index], 0.3f, 0, finalPos, initialPos, ()=>
		{
			m_IconObjs[temp].SetActive(false);
		});
		
		initialPos = Vector3.zero;
		finalPos = new Vector3(0.85f, 0, 0);

		m_Index = 0;
		
		m_IconObjs[m_Index].SetActive(true);
		m_IconObjs[m_Index].transform.localPosition = finalPos;
		TweenLocalPosition.Begin(m_IconObjs[m_Index], 0.3f, 0.5f, finalPos, initialPos);
	}

	bool CanChangeFunction ()
	{
		// Changes are allowed 1.5 s apart; m_ButtonPressedTime starts at 0, so the first change
		// needs 1.5 s of game time.
		return Time.time - m_ButtonPressedTime > 1.5f;
	}

	IEnumerator SwitchFace (bool useSound)
	{
		// The state is read before the 1.3 s wait, so a later change does not alter the face this
		// call shows.
		int nextIndex = m_NextState;
		yield return new WaitForSeconds (1.3F);

		if (useSound)
		{
			App._Instance.m_Sounds.PlayOneShot(m_Sound[nextIndex]);
		}

		for (int i = 0; i < m_FaceObjs.Count ; i++)
		{
			m_FaceObjs [i].enabled = false;
		}

		m_FaceObjs[nextIndex].enabled = true;

		TweenSpriteColor.Begin(m_FaceColor, 0.5f, m_Colors[nextIndex]);
	}

	void Update ()
	{
		ProcessFollow ();
		ProcessLean ();
	}

	void ProcessFollow ()
	{
		if (!m_IsFollowing)
			return;

		if (m_Pressed)
			return;

		// If the Robot is snapped to something
		if (GetComponent<Snapper>() && GetComponent<Snapper>().m_Parent != null)
        {
			return;
        }

		// Clamping to neighbouring waypoints makes the robot walk the path step by step; with
		// current 3 and closest 7, the target is 4.
		m_TargetWayPointIndex = Mathf.Clamp (GetClosestWayPoint(), m_CurrentWayPointIndex-1, m_CurrentWayPointIndex+1);

		// On arrival the robot stops riding and the ride sound drops to the idle pitch.
		if (m_CurrentWayPointIndex == m_TargetWayPointIndex)
		{
			if (m_Riding)
			{
				m_Riding = false;

				m_RideSound.pitch = 0.6f;
			}
			
			return;
		}

		if (!m_Riding)
		{
			m_Riding = true;

			m_RideSound.pitch = 1;
		}

		// The robot is parented to whatever the second ray returned by GetRays hits, so it moves
		// with that object.
		List<RaycastHit2D> raycasts = App._Instance.m_Gravity.GetRays(this, Vector3.zero);

		if (transform.parent != raycasts[1].transform)
		{
			transform.SetParent(raycasts[1].transform);
		}


		Vector3 targetPosition = m_FloorPaths[m_Floor].m_WayPoints [m_TargetWayPointIndex].position - m_Bottom.m_Center;

		transform.position = Vector2.MoveTowards(transform.position, targetPosition, Time.deltaTime * m_FollowSpeed);
		// Keeps the sorting z from GetOrdered for the current floor.
		transform.position = new Vector3(transform.position.x, transform.position.y, GetOrdered(transform.position, ZLayer.Idle, m_Floor).z);

		// Coming within 0.1 units counts as arrival, which lets the next clamped step begin.
		if (Vector2.Distance(m_Bottom.GetCenterPoint() - m_Bottom.m_Center, targetPosition) < 0.1f)
		{
			m_CurrentWayPointIndex = m_TargetWayPointIndex;
		}

		float m_WheelRotationSpeed = 8;
		float currentOffset = m_WheelsMaterial.mainTextureOffset.x;
		// The sign of the index difference sets the scroll direction; for example, current 3 and
		// target 4 raise the offset by deltaTime * 8, and % 1 keeps it within (-1, 1).
		m_WheelsMaterial.mainTextureOffset = new Vector2((currentOffset - Time.deltaTime * (m_CurrentWayPointIndex - m_TargetWayPointIndex) * m_WheelRotationSpeed) % 1, 0);
	}

	void ProcessLean ()
	{
		float targetAngle = 0;

		// The body leans 5 degrees when heading to a lower index and -5 when heading to a higher
		// one, eased at 20 degrees per second.
		if (m_CurrentWayPointIndex > m_TargetWayPointIndex)
		{
			targetAngle = 5;
		}

		if (m_CurrentWayPointIndex < m_TargetWayPointIndex)
		{
			targetAngle = -5;
		}

		if (!m_IsFollowing)
		{
			targetAngle = 0;
		}

		float angleZ = Mathf.MoveTowardsAngle(m_Body.localEulerAngles.z, targetAngle, Time.deltaTime * 20);

		m_Body.localEulerAngles = new Vector3(0, 0, angleZ);
	}

	int GetClosestWayPoint ()
	{
		// Distance is measured from the camera position, not from the robot, and ties keep the
		// lower index.
		Vector2 characterPosition = App._Instance.m_Camera.GetCameraPosition();
		float closestDistance = float.MaxValue;
		int closestIndex = 0;

		for (int i = 0; i < m_FloorPaths[m_Floor].m_WayPoints.Length; i++)
		{
			float distance = Vector2.Distance (m_FloorPaths[m_Floor].m_WayPoints [i].position, characterPosition);

			if (distance < closestDistance)
			{
				closestDistance = distance;
				closestIndex = i;
			}
		}

		return closestIndex;
	}

	private AudioSource m_RideSound;
	private bool m_Riding;

	void SwitchToFollow ()
	{
		// 6 is the index of "Follow".
		m_NextState = 6;

		SwitchLogo (-1);
		StartCoroutine (SwitchFace (false));

		DisableFunction ();
		ApplyFunction ();
	}
}
