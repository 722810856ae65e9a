/*
 * Makes a draggable object play pick and drop sounds and hand itself to an app-wide gravity
 * service, both at startup and on release. Three downward rays, cast from the left, centre and
 * right points of its ObjectBottom and limited to m_Mask, find the nearest surface below and its
 * distance. EnableGravity and SetFalling copy a flag to every GravityObject component on the same
 * GameObject. MoveToAmbulance parents the object to a given transform until the next release, then
 * returns it to the current floor's container.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(ObjectBottom))]
public class GravityObject : MovingObject
{
    protected Vector2 m_GroundTarget;
    protected Collider2D m_Collider;

    [HideInInspector]
    public PickSoundType m_PickSound = PickSoundType.Pick;
    [HideInInspector]
    public DropSoundType m_DropSound = DropSoundType.Drop;

    public bool m_UseGravity = true;
    [HideInInspector]
    public bool m_CanRecycle = true;
    [HideInInspector]
    public bool m_CanChangeFloor = true;
    [HideInInspector]
    public bool m_CanChangeParent = true;
    [HideInInspector]
    public LayerMask m_Mask = 256;
    [HideInInspector]
    public bool m_DisabledGravity;
    [HideInInspector]
    public bool m_IsFalling;
    [HideInInspector]
    public UITweener.Method m_FallMethod = UITweener.Method.EaseIn;
    public UITweener.OnFinished m_HitGroundDelegate;

    /// <summary>
    /// Lets callers run Start's setup, including the first gravity drop, on demand instead of
    /// waiting for Unity to call it.
    /// </summary>
    public void ManualInit()
    {
        Start();
    }

    protected override void Start()
    {
        base.Start();

        m_Collider = GetComponent<Collider2D>();

        // Drops to the ground without sound at startup, unless gravity is off, deferred or
        // disabled.
        if (m_UseGravity && !m_DontUseGravityOnStart && !m_DisabledGravity)
        {
            ApplyGravity(false);
        }
    }

    public override void ActionDown (Vector3 mousePosition)
	{
		base.ActionDown(mousePosition);
        PickSound();
    }
	
	public override void ActionUp (Vector3 mousePosition)
	{
		base.ActionUp(mousePosition);

        // Release re-drops the object with sound, while a press only plays the pick sound.
        if ( m_UseGravity && !m_DisabledGravity)
        {
            ApplyGravity();
        }
    }

    public virtual void ApplyGravity(bool withsound = true)
    {
        if (!m_DisabledGravity)
            App._Instance.m_Gravity.ApplyGravity(this, withsound);
    }

    public GameObject GetGroundObject()
    {
      
            List<RaycastHit2D> hits = new List<RaycastHit2D>();

            hits.Add(Physics2D.Raycast(m_Bottom.GetLeftSidePoint(), -Vector2.up, 100, m_Mask));
            hits.Add(Physics2D.Raycast(m_Bottom.GetCenterPoint(), -Vector2.up, 100, m_Mask));
            hits.Add(Physics2D.Raycast(m_Bottom.GetRightSidePoint(), -Vector2.up, 100, m_Mask));

            return GetGroundObject(hits);
    }

    /// <summary>
    /// Returns float.MaxValue when none of the three rays hits anything within 100 units.
    /// </summary>
    protected float GetGroundDistance()
    {
        List<RaycastHit2D> hits = new List<RaycastHit2D>();

        hits.Add(Physics2D.Raycast(m_Bottom.GetLeftSidePoint(), -Vector2.up, 100, m_Mask));
        hits.Add(Physics2D.Raycast(m_Bottom.GetCenterPoint(), -Vector2.up, 100, m_Mask));
        hits.Add(Physics2D.Raycast(m_Bottom.GetRightSidePoint(), -Vector2.up, 100, m_Mask));

        float minDistance = float.MaxValue;
        for (int i = 0; i < hits.Count; i++)
        {
            // With <=, on equal distances the later ray wins. A missed ray (distance 0, null
            // collider) is skipped.
            if (hits[i].collider != null && hits[i].distance <= minDistance)
            {
                minDistance = hits[i].distance;              
            }
        }

        return minDistance;
    }

    GameObject GetGroundObject(List<RaycastHit2D> hits)
    {
        int minIndex = 0;
        float minDistance = float.MaxValue;
        for (int i = 0; i < hits.Count; i++)
        {
            // Picks the nearest hit, and the later ray wins ties because of <=. For example, left
            // 0.5, centre 0.5 and right 0.8 select the centre ray.
            if (hits[i].collider != null && hits[i].distance <= minDistance)
            {
                minDistance = hits[i].distance;
                minIndex = i;
            }
               
        }

        return hits[minIndex].collider.gameObject;
    }

    public void EnableGravity(bool value)
    {
        // GetComponents also returns this component, so every GravityObject on the GameObject,
        // subclasses included, ends up with the same flag.
        var inertableGo = gameObject.GetComponents<GravityObject>();
        for (int i = 0; i < inertableGo.Length; i++)
            inertableGo[i].m_UseGravity = value;

        m_UseGravity = value;
    }

    public void SetFalling(bool value)
    {
        var inertableGo = gameObject.GetComponents<GravityObject>();
        for (int i = 0; i < inertableGo.Length; i++)
            inertableGo[i].m_IsFalling = value;

        m_IsFalling = value;
    }

  

    public void MoveToAmbulance(Transform g)
    {
        transform.SetParent(g);
        // Keeps local x and y and forces local z to -1 under the new parent.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1);

        // Registers a release handler that re-parents the object to the current camera floor's
        // container and removes the Down handler keyed by this GameObject.
        AddEvent(ActionType.Up, gameObject, delegate
        {
            int floor = App._Instance.m_Camera.m_Floor;
            transform.SetParent(App._Instance.m_Camera.m_FloorObjects[floor].transform);
            RemoveEvent(ActionType.Down, gameObject);


        }, 1);

    }


    /// <summary>
    /// Virtual so that subclasses can choose a different sound, as InertableObject does for drops.
    /// </summary>
    public virtual void PickSound()
    {
        App._Instance.m_Sounds.PlayOneShot(m_PickSound);
                
    }

    public virtual void DropSound()
    {
        App._Instance.m_Sounds.PlayOneShot(m_DropSound);
    }
}
