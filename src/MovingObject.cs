/*
 * Moves the object with the pointer while held, keeping the grab offset. It can clamp the position
 * to a rectangle and a circle, cap speed, and set z from position. ActionDown records the start
 * position and the pointer-to-object offset. Each ActionStay may start tweening that offset once
 * the drag begins, then moves the object. ActionUp reorders to the idle layer and resets the
 * offset. A click also requires moving less than 0.1 units.
 */
using UnityEngine;

public class MovingObject : InteractableObject {
    [HideInInspector]
    public bool m_CanDrag = true;
    [HideInInspector]
    public bool m_LimitRadius = false;
    [HideInInspector]
    public bool m_CanOrderWhileDragging = true;
    [HideInInspector]
    public bool m_LimitBorder = false;
    [HideInInspector]
    public bool m_CanBeHolding = true;
    [HideInInspector]
    public float m_Speed = 0.0f;
    [HideInInspector]
    public Transform m_CenterObj;
    [HideInInspector]
    public float m_Radius;
    [HideInInspector]
    public Vector2 m_MinXY;
    [HideInInspector]
    public Vector2 m_MaxXY;
    [HideInInspector]
    public bool m_LockPickPosition;
    [HideInInspector]
    public Vector3 m_PickOffset = new Vector3(0.0f, 0.2f, 0);
    [HideInInspector]
    public Vector3 m_StartDragOffset;
    
    /// <summary>
    /// Counts LimitRadius(true) calls not yet undone; the radius clamp applies while it is positive
    /// or m_LimitRadius is set.
    /// </summary>
    protected int m_LimiterCount = 0;

    private Vector3 m_StartDragPosition;
    /// <summary>
    /// Set once the pick-offset tween has started for the current drag, so it starts only once per
    /// drag.
    /// </summary>
    private bool m_StartedOffset = false;

    public override void ActionDown( Vector3 mousePosition )
    {
        base.ActionDown(mousePosition);
        // Recorded even when dragging is off: CanClick measures the move from here.
        m_StartDragPosition = transform.position;
        if (!m_CanDrag)
        {
            return;
        }

        // Keeps the grabbed point under the pointer instead of snapping the pivot to it.
        m_StartDragOffset = Camera.main.ScreenToWorldPoint(mousePosition) - transform.position;
    }

    public override void ActionUp( Vector3 mousePosition )
    {
        base.ActionUp(mousePosition);
        if (!m_CanDrag)
        {
            return;
        }

        // Skipped while ordering is turned off, for example after EnableOrder(false).
        if ( m_CanOrder )
        {
            OrderObject(ZLayer.Idle );
        }
        m_StartDragOffset = Vector3.zero;
        m_StartedOffset = false;
    }

    public override void ActionStay (Vector3 mousePosition)
    {
        base.ActionStay (mousePosition);
        ProcessOffset();
        ProcessMovement(mousePosition);
    }

    protected virtual void ProcessOffset()
    {
        if (!m_StartedOffset)
        {
            // A drag counts as started after 0.3 s or 0.05 units of movement, which mirrors
            // CanClick's time window.
            if (Time.time - m_PressedTime > 0.3f
                || Vector2.Distance(m_StartDragPosition, transform.position) > 0.05f)
            {
                m_StartedOffset = true;
                if (m_LockPickPosition)
                {
                    // Locked: the offset tweens to m_PickOffset, placing the object at pointer
                    // minus m_PickOffset. Otherwise the offset shifts by minus m_PickOffset, so
                    // with the default (0, 0.2, 0) the object rises 0.2 from where it was grabbed.
                    TweenStartDragOffset.Begin(gameObject, 0.2f, m_StartDragOffset, m_PickOffset);
                }
                else if (m_PickOffset != Vector3.zero)
                {
                    TweenStartDragOffset.Begin(gameObject, 0.2f, m_StartDragOffset, m_StartDragOffset + m_PickOffset * (-1));
                }
            }
        }
    }

    public override bool CanClick()
    {
        return base.CanClick() && Vector2.Distance(m_StartDragPosition, transform.position) < 0.1f;
    }

    protected virtual void ProcessMovement(Vector3 mousePosition )
    {
        if (!m_CanDrag)
        {
            return;
        }
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePosition) - m_StartDragOffset;

        Debug.DrawLine(worldPos, worldPos + Vector3.up, Color.blue);

        // The border clamp runs first and the radius clamp second, so the circle decides where the
        // two conflict.
        worldPos = GetBoarderLimitPosition(worldPos);
        worldPos = GetRadiusLimitPosition(worldPos);

        if(m_Speed > 0)
        {
            // m_Speed is in units per second. At speed 5 and 60 fps, the object moves at most
            // about 0.083 per frame.
            worldPos = Vector3.MoveTowards(transform.position, worldPos, m_Speed * Time.deltaTime);
        }

        if( m_CanOrderWhileDragging )
        {
            transform.position = GetOrdered(worldPos, ZLayer.Selected, m_Floor);
        }
        else
        {
            transform.position = worldPos;
        }
    }

    /// <summary>
    /// Computes the same depth as OrderedObject.GetOrderedPosition, but uses the current m_Floor
    /// without detecting the floor again.
    /// </summary>
    protected Vector3 GetOrdered( Vector3 v, ZLayer layer, int floor )
    {
        Vector3[] vs = GetCorners(v,m_Floor);
        
	    v = LimitColliderBounds(v, vs);
        Vector3 vNoOffset = v;
        v += m_Bottom.m_Center;
        Vector2 minAndMax = new Vector2((v.x - vs[0].x) / (vs[1].x - vs[0].x), (v.y - vs[0].y) / (vs[1].y - vs[0].y));
        minAndMax = new Vector2(minAndMax.x, 1 - minAndMax.y);
        float z = (minAndMax.x * -10) + (minAndMax.y * -10) - (((int)layer) * 5);
        if (layer == ZLayer.Elevator)
        {
            z = (minAndMax.x * -10) + (minAndMax.y * -10) + 45;
        }
        return new Vector3(vNoOffset.x, vNoOffset.y, z);
    }

    protected Vector3 GetBoarderLimitPosition(Vector3 v)
    {
        if (m_LimitBorder)
        {
            v.x = Mathf.Clamp(v.x, m_MinXY.x, m_MaxXY.x);
            v.y = Mathf.Clamp(v.y, m_MinXY.y, m_MaxXY.y);
        }

        return v;
    }

    protected virtual Vector3 GetRadiusLimitPosition(Vector3 v)
    {
        if ((m_LimiterCount > 0) || m_LimitRadius)
        {
            // The centre takes the target's z, so the clamp acts only in the XY plane.
            Vector3 center = m_CenterObj.transform.position;
            center.z = v.z;

            Vector3 diff = v - center;
            v = center + Vector3.ClampMagnitude(diff, m_Radius);
        }
        return v;
    }

    public bool IsLimited()
    {
        return (m_LimiterCount > 0);
    }

    public void LimitRadius(bool value)
    {
        // Calls must be paired: each true needs a later false, or the limit stays on.
        m_LimiterCount = (value) ? m_LimiterCount + 1 : m_LimiterCount - 1;
    }
}
