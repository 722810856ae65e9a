/*
 * A holder that hangs on a ClothesHolderLine and carries one ClothesSnapper. Input reaches it
 * either directly or forwarded from the item. While dragged, it follows the pointer projected onto
 * the line, asks the line to re-space the other holders, and drives the line's sound. Pulling the
 * target more than 0.3 away from the line tears the item off: the holder ends its own drag and
 * passes the item to m_Inputs.ForceObjectDown. Snapping registers a press handler on the item that
 * undoes the snap.
 */
using UnityEngine;
public class ClothesSnapperHolder : SnapperHolder {
    [HideInInspector]
    public ClothesHolderLine m_Parent;
    private Vector3 m_LastPosition;
    private Vector3 m_DragStartPosition;
    /// <summary>
    /// Replaces the base start entirely. A preset item is snapped through FastSnap, the rigidbody
    /// is made kinematic and ordering is turned off, so only the line's code moves the holder.
    /// </summary>
    protected override void Start()
    {
        m_CameraControll = App._Instance.m_Camera;
        m_Bottom = GetComponent<ObjectBottom>();
        if (m_CanOrder)
        {
            if (m_DontUseGravityOnStart)
            {
                OrderObject(ZLayer.Idle);
            }
        }
        if (m_SnapObject != null)
        {
            m_SkippedStartSnap = false;
            FastSnap(m_SnapObject);
        }
        GetComponent<Rigidbody2D>().isKinematic = true;
        EnableOrder(false);
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_LastPosition = mousePosition;
        if (m_Parent != null)
        {

            // Starting at a random point in the clip keeps repeated drags from all sounding alike.
            // The line must have an AudioSource with a clip.
            m_Parent.m_Audio.time = UnityEngine.Random.Range(0f, m_Parent.m_Audio.clip.length);
            m_Parent.m_Audio.enabled = true;
        }
    }
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        if (m_Parent != null)
        {
            m_Parent.m_Audio.enabled = false;
        }
    }
    protected override void OnTriggerExit2D(Collider2D c)
    {
        if (c.GetComponent<ClothesSnapper>() == null)
            return;
        // Tags decide the match when any are set; otherwise the object's name must equal
        // m_SnapName.
        if (m_SnapTags.Count > 0)
        {
            if (!m_SnapTags.Contains(c.tag))
                return;
        }
        else
        {
            if (m_SnapName != c.name)
                return;
        }
        Snapper s = c.GetComponent<Snapper>();
        if (s == null)
            return;
        if (!s.m_Pressed)
            return;
        if (m_HoldingObject)
            return;
        // A pressed, matching item that leaves an empty holder loses the pending snap handlers
        // this holder registered on it.
        s.RemoveEvent(ActionType.Up, gameObject);
        s.RemoveEvent(ActionType.Down, gameObject);
    }
    public void StartPosition()
    {
        // Stores the world offset from the holder to the pointer, with z dropped, so the drag
        // keeps the grab point instead of jumping the holder under the pointer. ClothesSnapper
        // calls this before forwarding its press.
        Vector3 objectPointerOffSet = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        objectPointerOffSet.z = 0f;
        m_DragStartPosition = objectPointerOffSet;
    }
    public override void ActionStay(Vector3 mousePosition) {
        if (GetComponent<MovingObject>() == null)
            return;
        // Needs a MovingObject component and a line parent. The target is the pointer in world
        // space minus the grab offset, then clamped onto the line segment.
        Vector3 objectPointerOffSet = Camera.main.ScreenToWorldPoint(mousePosition) - m_DragStartPosition;
        Vector3 newPos = GetClosetPoint(m_Parent.m_HolderStart.position, m_Parent.m_HolderEnd.position, objectPointerOffSet);
        m_Parent.m_CurrentlyDragging = this;
        // Tear-off test in XY: with the line from (0,0) to (10,0) and a target of (4,0.5), the
        // closest point is (4,0), and 0.5 exceeds 0.3. The item gets back its saved pick settings
        // and dragging, and so does its costume's dragging; the holder then ends its own drag and
        // releases it.
        if (m_SnapObject != null && Vector2.Distance(objectPointerOffSet,newPos) > 0.3f)
        {
            m_SnapObject.GetComponent<GravityObject>().m_LockPickPosition = m_SnapObject.GetComponent<ClothesSnapper>().m_InitLockPick;
            m_SnapObject.GetComponent<GravityObject>().m_PickOffset = m_SnapObject.GetComponent<ClothesSnapper>().m_InitPickOffset;
            m_SnapObject.GetComponent<GravityObject>().enabled = true;
            m_SnapObject.GetComponent<GravityObject>().m_CanDrag = true;
            if (m_SnapObject.GetComponent<ClothesSnapper>().m_Costume != null)
            {
                m_SnapObject.GetComponent<ClothesSnapper>().m_Costume.GetComponent<GravityObject>().m_CanDrag = true;
            }
            ActionUp(mousePosition);
            // Kept in a local because m_SnapObject is cleared before the call.
            GameObject _temp = m_SnapObject.gameObject;
            m_SnapObject.m_Parent = null;
            m_SnapObject = null;
            App._Instance.m_Inputs.ForceObjectDown(_temp);
        }
        else if (m_SnapObject != null)
        {
            // While the item rides on the holder, its GravityObject stays off.
            m_SnapObject.GetComponent<GravityObject>().enabled = false;
        }
        transform.position = newPos ;
        m_Parent.CalcOtherClothes();
        // The volume target is the pointer's movement since the last frame, in screen units.
        m_Parent.SoundVolume(Vector3.Distance(m_LastPosition, mousePosition));
        m_LastPosition = mousePosition;
    }
    /// <summary>
    /// Same projection as ClothesHolderLine.GetPointFactor, but it returns the point itself; z
    /// follows the line endpoints.
    /// </summary>
    private Vector3 GetClosetPoint(Vector3 A, Vector3 B, Vector3 P)
    {
        Vector3 AP = P - A;       //Vector from A to P   
        Vector3 AB = B - A;       //Vector from A to B  
        float magnitudeAB = AB.x * AB.x + AB.y * AB.y;     //Magnitude of AB vector (it's length squared)     
        float ABAPproduct = AP.x * AB.x + AP.y * AB.y;    //The DOT product of a_to_p and a_to_b     
        float factor = ABAPproduct / magnitudeAB; //The normalized "distance" from a to your closest point  
        factor = Mathf.Clamp(factor, 0f, 1f);
        Vector3 closetPoint = A + AB * factor;             //The closest point
        return closetPoint;
    }
    /// <summary>
    /// m_CanDrag is turned off only on a line holder, and ActionStay turns it back on at tear-off.
    /// The press handler undoes the snap, then runs the enter check again for the item's collider.
    /// </summary>
    protected override void SnapDelegate(Snapper go, bool init = false)
    {
        go.GetComponent<GravityObject>().EnableGravity(false);
        if (m_Parent != null)
        {
            go.GetComponent<GravityObject>().m_CanDrag = false;
        }
        go.EnableOrder(false);
        m_HoldingObject = true;
        MoveToHolder(go.gameObject, go.m_Offset + m_MyOffset, false);
        go.AddEvent(ActionType.Down, gameObject, delegate () {
            go.EnableOrder(true);
            m_HoldingObject = false;
            RemoveSnapDelegate(go);
            ReleaseSnap(go);
            OnReleased(go);
            OnTriggerEnter2D(go.GetComponent<Collider2D>());
        }, 1f);
        m_SnapObject = go;
        if (m_SnapObject != null)
        {
            m_SnapObject.m_Parent = this;
        }
    }
    /// <summary>
    /// Same as SnapDelegate, except that true is passed as MoveToHolder's last argument; Start uses
    /// it for a preset item.
    /// </summary>
    void FastSnap(Snapper go)
    {
        go.GetComponent<GravityObject>().EnableGravity(false);
        if (m_Parent != null)
        {
            go.GetComponent<GravityObject>().m_CanDrag = false;
        }
        go.EnableOrder(false);
        m_HoldingObject = true;
        MoveToHolder(go.gameObject, go.m_Offset + m_MyOffset,true);
        go.AddEvent(ActionType.Down, gameObject, delegate () {
            go.EnableOrder(true);
            m_HoldingObject = false;
            RemoveSnapDelegate(go);
            ReleaseSnap(go);
            OnReleased(go);
            OnTriggerEnter2D(go.GetComponent<Collider2D>());
        }, 1f);
        m_SnapObject = go;
        if (m_SnapObject != null)
        {
            m_SnapObject.m_Parent = this;
        }
    }
    /// <summary>
    /// Puts g so its ObjectBottom centre sits at the holder's position, 0.1 lower in z, plus
    /// offset, then parents it to the holder.
    /// </summary>
    protected void InstantMoveToHolder(GameObject g, Vector3 offset = default(Vector3))
    {
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f) - g.GetComponent<ObjectBottom>().m_Center + offset;
        g.transform.position = pos;
        g.transform.SetParent(transform);
    }
}
