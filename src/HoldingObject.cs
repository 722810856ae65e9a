/*
 * Lets a GravityObject parent carry other objects dropped onto it. When a pressed object enters
 * this trigger while the parent is neither pressed, falling nor on a free ride, the holder
 * registers an Up handler on that object. On release, the object loses gravity and ordering, is
 * tweened onto the holder's line and parented to it; its next press restores gravity and ordering
 * and unparents it. Leaving the trigger removes the pending Up handler, and OnDrawGizmos draws the
 * holding line in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class HoldingObject : MonoBehaviour 
{
	public float m_OffsetY; //Also Use To Tween Y

	public float m_Width = 1;
	public float m_Offset;
	public GravityObject m_Parent;
	public List<MovingObject> m_HoldingObjects = new List<MovingObject>();
	
	void Start()
	{
		if(m_Parent == null)
		{
			// Assumes the holder is a child of the carrying GravityObject when no parent is
			// assigned.
			m_Parent = transform.parent.GetComponent<GravityObject>();
		}
	}
	
	void OnTriggerEnter2D(Collider2D c)
	{
		if(m_Parent.m_Pressed)
			return;
		
		if(m_Parent.m_IsFalling)
			return;

	    if(m_Parent.GetComponent<InertableObject>() != null && m_Parent.GetComponent<InertableObject>().m_FreeRide)
            return;

		var go = c.GetComponent<GravityObject>();
        
        if(go == null)
            return;
		
		if(!go.m_Pressed)
			return;
		
        if(!go.m_CanBeHolding)
			return;

		if (go.transform == transform.parent)
			return;
		
		// go and current are the same component; the handlers are keyed by this holder's
		// GameObject, so OnTriggerExit2D can remove them.
		m_HoldingObjects.Add(go);
		var current = c.GetComponent<GravityObject>();
        current.AddEvent(ActionType.Up,gameObject, delegate 
		{
			
			current.EnableGravity(false);
			current.EnableOrder(false);
			current.m_IsHolding = true;
			MoveToHolder(current.gameObject);
			
			
			
			current.AddEvent(ActionType.Down, gameObject, delegate 
			{
				current.EnableGravity(true);
				current.EnableOrder(true);
				current.m_IsHolding = false;
				MoveOutOfHolder(current.gameObject);
				
			},1f);
			

		},1f);
	}

    void OnTriggerExit2D(Collider2D c)
    {
        if (m_Parent.m_Pressed)
            return;

        if (m_Parent.GetComponent<GravityObject>().m_IsFalling)
            return;

		var go = c.GetComponent<GravityObject>();
        
        if(go  == null)
            return;
		
        if(!go.m_CanBeHolding)
			return;

        if (m_HoldingObjects.Contains(go))
        {
            m_HoldingObjects.Remove(go);
        }

		var current = c.GetComponent<GravityObject>();
        current.RemoveEvent(ActionType.Up, gameObject);
    }
	
	void MoveToHolder(GameObject g)
	{
		Vector3 targetPos = Vector3.zero;
		
		// Clamps the object's bottom centre between the holder's edges. For example, width 1 and
		// offset 0 at x 2 keep it within 1.5..2.5.
		targetPos.x =
			Mathf.Clamp(
				g.transform.position.x - g.GetComponent<ObjectBottom>().m_Center.x  , 
				transform.position.x - (m_Width/2) + m_Offset , transform.position.x + (m_Width/2) + m_Offset);
		
		targetPos.y = transform.position.y + m_OffsetY - g.GetComponent<ObjectBottom>().m_Center.y;

        float iStartX = transform.position.x -m_Width / 2;
        float iEndX = transform.position.x + m_Width / 2;

        float distance = (iEndX - iStartX) / targetPos.x;

        targetPos.z = transform.position.z - (0.1f * distance);
        TweenPosition.Begin(g, 0.3f, targetPos, g.transform.position);
		
		g.transform.SetParent(transform);
	}
	
	void MoveOutOfHolder(GameObject g)
	{
		// Detaching puts the object at the scene root, and the Down handler has already turned its
		// gravity back on.
		g.transform.SetParent(null);
	}
	
	void OnDrawGizmos()
	{
        Vector3 start = transform.position - new Vector3(m_Width / 2, 0, 0) + new Vector3(m_Offset, 0, 0);
        Vector3 end = transform.position + new Vector3(m_Width / 2, 0, 0) + new Vector3(m_Offset, 0, 0);

        start.y = transform.position.y + m_OffsetY;
        end.y = transform.position.y + m_OffsetY;

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(start, end);
    }
}
