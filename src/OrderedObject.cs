/*
 * Assigns objects to floors, the rectangles in the camera controller's m_FloorRects, and derives z
 * from their place inside the floor and a layer. Start finds the floor, caches the controller and
 * ObjectBottom, then orders the object unless ordering is off. GetOrderedPosition keeps the
 * collider inside the floor rectangle and turns the bottom point's fractional position into depth.
 * Floor and ordering flags are mirrored to every OrderedObject component on the GameObject.
 */
using UnityEngine;

public class OrderedObject : MonoBehaviour 
{
    [HideInInspector]
    public bool m_CanOrder = true;
    [HideInInspector]
    public bool m_DontUseGravityOnStart = true;
    /// <summary>
    /// A value of -1 means no fixed floor, so m_Floor derives the floor from the current position
    /// instead.
    /// </summary>
    public int m_PFloor = -1;

    private CameraControll m_PrivateCameraControll;
    private ObjectBottom m_PrivateBottom;

    protected Vector3[] m_Corners = new Vector3[2];

    public virtual int m_Floor
    {
        get
        {
            if (m_PFloor != -1)
            {
                return m_PFloor;
            }
            // Returns -1 when no floor rectangle contains the position.
            return GetFloor(transform.position);
        }
        set
        {
            OrderedObject[] oos = gameObject.GetComponents<OrderedObject>();

            for (int i = 0; i < oos.Length; i++)
            {
                oos[i].m_PFloor = value;
            }
            m_PFloor = value;
        }
    }

    public CameraControll m_CameraControll
    {
        get
        {
            if (m_PrivateCameraControll == null)
            {
                m_PrivateCameraControll = App._Instance.m_Camera;
            }
            return m_PrivateCameraControll;
        }
        set
        {
            m_PrivateCameraControll = value;
        }
    }

    public ObjectBottom m_Bottom
    {
        get
        {
            if (m_PrivateBottom == null)
            {
                m_PrivateBottom = GetComponent<ObjectBottom>();
            }
            return m_PrivateBottom;
        }
        set
        {
            m_PrivateBottom = value;
        }
    }

    protected virtual void Start()
    {
		// This runs before the controller is assigned, but the m_CameraControll getter fetches it
		// lazily.
		FindFloor(transform.position );
        m_CameraControll = App._Instance.m_Camera;
        m_Bottom = GetComponent<ObjectBottom>();

        if (m_CanOrder && m_DontUseGravityOnStart)
        {
            OrderObject(ZLayer.Idle);
        }
    }

    public void OrderObject(ZLayer layer)
    {
        if (transform.parent != null)
        {
            // Adds the parent's z to the computed depth, so a child's depth is offset by its
            // parent's.
            transform.position = GetOrderedPosition(transform.position, layer, m_Floor) + new Vector3(0, 0, transform.parent.position.z);
        }
        else
        {
            transform.position = GetOrderedPosition(transform.position, layer, m_Floor);
        }
    }

    public void EnableOrder(bool value)
    {
        OrderedObject[] oos = gameObject.GetComponents<OrderedObject>();

        for (int i = 0; i < oos.Length; i++)
        {
            oos[i].m_CanOrder = value;
        }
        m_CanOrder = value;
    }

    public virtual Vector3 GetOrderedPosition(Vector3 v, ZLayer layer, int floor)
    {
		// Once a rectangle matches, the setter fixes m_PFloor, and later calls keep that floor
		// unless another rectangle matches.
		FindFloor(v);
        Vector3[] vs = GetCorners(v, m_Floor);

        v = LimitColliderBounds(v, vs);
        Vector3 vNoOffset = v;
        v += m_Bottom.m_Center;
        Vector2 minAndMax = new Vector2((v.x - vs[0].x) / (vs[1].x - vs[0].x), (v.y - vs[0].y) / (vs[1].y - vs[0].y));
        minAndMax = new Vector2(minAndMax.x, 1 - minAndMax.y);
        // Example: a floor spanning x 0..10 and y 0..4 with the bottom point at (5, 1) gives
        // fractions (0.5, 0.25), flipped to (0.5, 0.75). That makes z = -5 - 7.5 - 5 * layer. The
        // Elevator layer instead gives -12.5 + 45 = 32.5.
        float z = (minAndMax.x * -10) + (minAndMax.y * -10) - (((int)layer) * 5);
        if (layer == ZLayer.Elevator)
        {
            z = (minAndMax.x * -10) + (minAndMax.y * -10) + 45;
        }
        return new Vector3(vNoOffset.x, vNoOffset.y, z);
    }

    public Vector3 LimitCameraBounds(Vector3 pos, Vector3[] vs)
    {
        pos.x = Mathf.Clamp(pos.x, vs[0].x, vs[1].x);
        pos.y = Mathf.Clamp(pos.y, vs[0].y, vs[1].y);

        return pos;
    }

    public Vector3 LimitColliderBounds(Vector3 pos, Vector3[] vs)
    {
        Collider2D c = GetComponent<Collider2D>();
        if (c == null)
        {
            return pos;
        }

        pos.x = Mathf.Clamp(pos.x, vs[0].x + c.bounds.extents.x, vs[1].x - c.bounds.extents.x);
        // The y limits add the pivot's offset from the collider centre, so the collider box, not
        // the pivot, stays inside the floor.
        pos.y = Mathf.Clamp(pos.y, vs[0].y + c.bounds.extents.y + (transform.position.y - c.bounds.center.y), vs[1].y - c.bounds.extents.y + (transform.position.y - c.bounds.center.y));

        return pos;
    }

	/// <summary>
	/// When several rectangles contain the position, the last one wins. When none does, m_Floor
	/// keeps its value.
	/// </summary>
	public void FindFloor(Vector3 position){
		for (int i = 0; i < m_CameraControll.m_FloorRects.Count; i++)
        {
            if (m_CameraControll.m_FloorRects[i].Contains(position))
            {
                m_Floor = i;
            }
        }
	}

    public int GetFloor(Vector3 position)
    {
        int f = -1;

        // Overlapping rectangles resolve to the highest index; the result is -1 when none contains
        // the position.
        for (int i = 0; i < m_CameraControll.m_FloorRects.Count; i++) 
        {
            if(m_CameraControll.m_FloorRects[i].Contains(position))
            {
                f = i;
            }
        }

        return f;
    }

    public Vector3[] GetCorners(Vector3 position, int floor)
    {
        if (floor < 0)
        {
            // Only logs the problem; execution continues to the rectangle lookup with the negative
            // index.
            Debug.LogError(this + " order");
        }
        Vector3[] myCorners = new Vector3[2];

        myCorners[0] = new Vector3(m_CameraControll.m_FloorRects[floor].x,
                                        m_CameraControll.m_FloorRects[floor].y, 0);

        myCorners[1] = new Vector3(m_CameraControll.m_FloorRects[floor].x + m_CameraControll.m_FloorRects[floor].width,
                                        m_CameraControll.m_FloorRects[floor].y + m_CameraControll.m_FloorRects[floor].height, 0);

        return myCorners;
    }
}
