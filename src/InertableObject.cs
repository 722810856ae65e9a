/*
 * A gravity object that can be flicked sideways and slide to a stop. While it is held, the last
 * four horizontal mouse movements are kept; on release their average, clamped to -1..1, becomes
 * the drag power. Update decays that power every frame, moves the object toward the predicted
 * stopping point, sets the slide sound volume and fires the start and stop callbacks once each.
 * ApplyGravity samples the ground along the slide path, and DropSound plays the slide audio for
 * strong throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class InertableObject : GravityObject 
{
    public float m_Friction = 25;

    public ActionDelegate m_StartRide;
    public ActionDelegate m_StopRide;
    public bool m_FreeRide;
    public List<float> m_DragPowerList = new List<float>(4);

    public float m_DragPower;
    public float m_InitialDragPower;
    
    public bool m_CanSlide;
    public AudioSource m_Source;

	protected override void Start () 
	{
		base.Start();
		
        if(m_Source == null)
        {
            m_Source = GetComponent<AudioSource>();
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (m_CanSlide)
        {
            if (Mathf.Abs(m_DragPower) > 0.01f && !m_Pressed)
            {
                // Equality holds only on the first frame after release, before the first decay, so
                // m_StartRide fires once and is then cleared.
                if (m_DragPower == m_InitialDragPower && m_StartRide != null)
                {
                    m_StartRide();
                    m_StartRide = null;
                }

                if (m_Source != null)
                {
                    // Volume follows the decaying power; for example, power 0.4 gives volume 0.8.
                    m_Source.volume = Mathf.Abs(m_DragPower * 2);
                }

                // Dividing by 1.05 each frame takes a power of 1 below 0.01 after about 95 frames.
                m_DragPower /= 1.05f;

                if (Mathf.Abs(m_InitialDragPower) <= 0.3f)
                    return;
                float dir = m_DragPower > 0 ? 1 : -1;
                // dir times power is always positive, so the step is 10 * deltaTime * |power|
                // toward a target recomputed from the current position.
                transform.position = Vector3.MoveTowards(transform.position, getOffsetPos(), dir * 10 * Time.deltaTime * m_DragPower);

                OrderObject(ZLayer.Idle);
            }
            else if (Mathf.Abs(m_DragPower) <= 0.01f)
            {
                if (m_Source != null && m_Source.isPlaying)
                    m_Source.Stop();

                if (m_StopRide != null)
                {
                    m_StopRide();
                    m_StopRide = null;
                }
            }
        }
    }    
   
	public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);

        // A new press discards earlier samples and stops any slide sound still playing.
        m_DragPowerList.Clear();
        m_DragPower = 0;

        if (m_Source != null)
        {
            if(m_Source.isPlaying)
                m_Source.Stop();
        }
	}
	
	public override void ActionStay (Vector3 mousePosition)
	{
        if (m_CanSlide)
        {
            AddDragPower(Input.GetAxis("Mouse X"));
            m_DragPower = GetAvarageDragPower();
            m_DragPower = Mathf.Clamp(m_DragPower, -1, 1);
        }

		base.ActionStay(mousePosition);
	}
	
	public override void ActionUp (Vector3 mousePosition)
	{
        // Pads to four samples so that short drags average toward zero; for example, one sample of
        // 0.8 gives 0.2.
        while (m_DragPowerList.Count < 4)
        {
            m_DragPowerList.Add(0);
        }

        m_DragPower = GetAvarageDragPower();
        m_DragPower = Mathf.Clamp(m_DragPower, -1, 1);
        // Keeps the power the slide starts with; above 0.3 in size it counts as a real throw.
        m_InitialDragPower = m_DragPower;

		base.ActionUp(mousePosition);
	}

    public override void ApplyGravity(bool withsound = true)
    {
        if (m_CanSlide && Mathf.Abs(m_InitialDragPower) > 0.3f)
        {
            // Horizontal offset from here to the predicted stopping point, with y and z set to
            // zero.
            Vector3 targetPos = new Vector3( getOffsetPos().x - transform.position.x, 0, 0);

            App._Instance.m_Gravity.EnableElevator(this, false);

            List<RaycastHit2D> hits = new List<RaycastHit2D>();

           // Casts rays at five evenly spaced points along the slide, from 1/5 to 5/5 of the
           // offset, and the gravity service picks its maximum-distance ray from them.
           for( int i = 1; i <=5; i++)
            {
                Vector3 pos = (targetPos*((float)i/5));

                hits.AddRange(App._Instance.m_Gravity.GetRays(this, pos));

            }

            var selectedDistanceRay = App._Instance.m_Gravity.GetMaximumDistanceRay(hits);

            App._Instance.m_Gravity.ApplyGravity(this, new List<RaycastHit2D>() { selectedDistanceRay }, selectedDistanceRay, withsound, targetPos);
            App._Instance.m_Gravity.EnableElevator(this, true);

        }
        else
        {
            App._Instance.m_Gravity.ApplyGravity(this, withsound);
        }
    }

    public override void DropSound()
    {
        var simple = true;
        // A strong throw plays the AudioSource in place of the one-shot, unless it is already
        // playing; a weak slide stops the source and uses the one-shot.
        if (m_CanSlide && Mathf.Abs(m_DragPower) > 0.01f && !m_Pressed)
        {
            if (Mathf.Abs(m_InitialDragPower) > 0.3f)
            {
                if (m_Source != null )
                {
                    if (!m_Source.isPlaying)
                    {
                        m_Source.Play();
                        simple = false;

                    }
                    
                }
            }
            else
            {
                if (m_Source != null)
                {
                    if (m_Source.isPlaying)
                        m_Source.Stop();
                }
            }                       
        }

        if (simple)
        {
            App._Instance.m_Sounds.PlayOneShot(m_DropSound);
        }
        
    }

    Vector3 getOffsetPos()
    {
        float power = m_DragPower;
        Vector3 target = transform.position;
        // Repeats Update's decay with the current frame's deltaTime to predict where the slide
        // ends, then clamps x to the camera's range.
        while(Mathf.Abs(power) > 0.01f)
        {
            power /= 1.05f;
            float dir = m_DragPower > 0 ? 1 : -1;
            target = Vector3.MoveTowards(target, target + new Vector3(dir * 4, 0, 0), dir * 10 * Time.deltaTime * power);
        }

        target.x = Mathf.Clamp(target.x, App._Instance.m_Camera.m_MinX, App._Instance.m_Camera.m_MaxX);

        return target;
    }

    void AddDragPower(float value)
    {
        // Keeps a window of the four latest samples by shifting left and writing the newest at
        // index 3.
        if (m_DragPowerList.Count >= 4)
        {
            for (int i = 0; i < m_DragPowerList.Count - 1; i++)
            {
                m_DragPowerList[i] = m_DragPowerList[i+1];
            }
            m_DragPowerList[3] = value;
        }
        else
        {
            m_DragPowerList.Add(value);
        }
    }

    float GetAvarageDragPower()
	{
        float power = 0;
        for (int i = 0; i < m_DragPowerList.Count; i++)
        {
            power += m_DragPowerList[i];
        }

        // The list is never empty here, because ActionStay adds a sample before averaging and
        // ActionUp pads the list to four.
        return power / m_DragPowerList.Count;
    }

}
