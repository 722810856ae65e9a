/*
 * Lets a dragged object snap onto another object when released near it. While pressed, 2D trigger
 * contacts whose tag is in m_AvailableTags are collected in m_Targets. On release,
 * SetClosestTarget picks the nearest unobstructed target within m_MinDistance. Gravity and
 * ordering are then turned off, and the object is parented to that target with a fixed local pose.
 * Pressing a mounted object that allows unmounting restores gravity and ordering and detaches it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MountOnly : InteractableObject
{
    /// <summary>
    /// Time accumulated while a trigger overlap persists; about once per second the overlapping
    /// collider is offered to OnTriggerEnter2D again.
    /// </summary>
    private float m_Timer = 0;

    public List<string> m_AvailableTags = new List<string>();
    public float m_MinDistance = 1f;
    public bool m_IsUnmountable = false;
    public List<GameObject> m_Targets = new List<GameObject>();
    public GameObject m_CurrentMount;
    public bool m_IsMounted;

    public Vector3 m_Position;
    public Vector3 m_Rotation;
    public Vector3 m_Scale = new Vector3(1f, 1f, 1f);
    
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (!CanAddToTarget(c.gameObject))
                return;

        m_Targets.Add(c.gameObject);
        // Drops any up callback registered with this object itself as the partner.
        RemoveEvent(ActionType.Up, gameObject);
    }

    void OnTriggerExit2D(Collider2D c)
    {
        // Targets are removed only while pressed, so contacts that end after release stay listed.
        if (!m_Pressed)
        {
            return;
        }

        GameObject g = c.gameObject;
        if (g == null)
        {
            return;
        }
        if (!m_Targets.Contains(g))
        {
            return;
        }
        m_Targets.Remove(g);
    }

    void OnTriggerStay2D( Collider2D c )
    {
        // The periodic retry picks up colliders that were already overlapping when the press
        // began, because the enter event fires only at first contact.
        if (m_Timer > 1f)
        {
            OnTriggerEnter2D(c);
            m_Timer = 0;
        }
        else
        {
            m_Timer += Time.deltaTime;
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        if (m_IsMounted && m_IsUnmountable)
        {
            GetComponent<GravityObject>().EnableGravity(true);
            EnableOrder(true);

            transform.SetParent(null);
            ResetVisual();

            m_CurrentMount = null;
            m_IsMounted = false;
        }
        base.ActionDown(mousePosition);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        // The mount is chosen before the base handling runs, so up callbacks already see the
        // object parented.
        SetClosestTarget();
        if (m_CurrentMount)
        {
            GetComponent<GravityObject>().EnableGravity(false);
            EnableOrder(false);

            transform.SetParent(m_CurrentMount.transform);
            ApplyMountVisual();
        }
        base.ActionUp(mousePosition);
    }

    public virtual void ApplyMountVisual()
    {
        m_IsMounted = true;

        // The pose is applied after parenting, so these values are relative to the mount.
        transform.localEulerAngles = m_Rotation;
        transform.localScale = m_Scale;
        transform.localPosition = m_Position;
    }

    public virtual void ResetVisual()
    {
    }

    protected virtual void SetClosestTarget()
    {
        m_CurrentMount = null;
        if (m_Targets.Count == 0)
        {
            return;
        }

        // The search starts at m_MinDistance, so farther targets never qualify. With a limit of 1
        // and visible targets at 0.8 and 0.5, the 0.5 target wins.
        float dis = m_MinDistance;
        for (int i = 0; i < m_Targets.Count; i++)
        {
            if (dis > Vector2.Distance(transform.position, m_Targets[i].transform.position))
            {
                Ray r = new Ray(transform.position, m_Targets[i].transform.position - transform.position);
                Debug.DrawRay(transform.position, m_Targets[i].transform.position - transform.position, Color.white, 1f);
                // The 2D ray intersection must reach the target itself first; a target behind
                // another collider is skipped.
                if (Physics2D.GetRayIntersection(r).transform == m_Targets[i].transform)
                {
                    m_CurrentMount = m_Targets[i];
                    dis = Vector2.Distance(transform.position, m_Targets[i].transform.position);
                }
            }
        }
    }

    /// <summary>
    /// A candidate is accepted only during a press, while unmounted, when it is not already listed,
    /// and when its tag is allowed.
    /// </summary>
    protected virtual bool CanAddToTarget(GameObject g)
    {
        if( !m_Pressed )
        {
            return false;
        }

        if( m_IsMounted )
        {
            return false;
        }
        if( m_Targets.Contains( g ) )
	    {
            return false;
	    }
	    if (!m_AvailableTags.Contains(g.tag))
	    {
		    return false;
	    }

        return true;
    }
}
