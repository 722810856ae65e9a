/*
 * Holds a character in a snap holder and drives its animator while it is held. A release (Up)
 * within m_minDistance snaps the character in: it may lock its animation, plays an expression,
 * stops gravity and ordering, moves it to the holder and sets the animator state. Snapping also
 * registers a Down event that reverses all of this, reparents the character to its floor's object
 * and unregisters itself. OnSnapped and OnReleased copy radius limits and floor locking onto the
 * holder's own gravity object.
 */
using UnityEngine;

public class AnimationSnapper : SnapperHolder
{
    public ExpressionType m_Emotion;
    public bool m_LockAnimation;
    public string m_StateName;

    protected override void MoveToHolder(GameObject g, Vector3 offset = new Vector3(), bool fast = false)
    {
        // Passes fast as false whatever the caller asked.
        base.MoveToHolder(g, offset, false);

        g.GetComponent<Character>().SetAnimatorState(GetStateName(true), true);
    }

    protected override void AddSnappEvent(Snapper go)
    {
        go.AddEvent(ActionType.Up, gameObject, delegate ()
        {
            Character c = go.GetComponent<Character>();
            // A character whose animation is already locked, or a holder that is already holding
            // something, ignores the release.
            if (c != null && c.m_LockedAnimation)
                return;

            if (!m_HoldingObject)
            {
                SnapDelegate(go);
                OnSnapped(go);
            }
        }, m_minDistance);
    }

    protected override void SnapDelegate(Snapper go, bool init = false)
    {
        Character c = go.GetComponent<Character>();

        if (m_LockAnimation)
            c.m_LockedAnimation = true;

        PlayEmotion(c);
        c.EnableGravity(false);
        c.EnableOrder(false);

        m_HoldingObject = true;

        MoveToHolder(go.gameObject, go.m_Offset + m_MyOffset);

        go.AddEvent(ActionType.Down, gameObject, delegate ()
        {
            if (m_LockAnimation)
                c.m_LockedAnimation = false;


            c.SetAnimatorState(GetStateName(false), false);
            c.EnableGravity(true);
            c.EnableOrder(true);

            // Clears the holding flag and fires OnReleased only while this character is still the
            // held object.
            if (m_SnapObject == go)
            {
                m_HoldingObject = false;
                OnReleased(go);
            }

            go.transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Floor].transform);
            go.RemoveEvent(ActionType.Down, this.gameObject);

        }, 1);

        m_SnapObject = go;
        if (m_SnapObject != null)
        {
            m_SnapObject.m_Parent = this;
        }
    }

    public virtual void PlayEmotion(Character c)
    {
        if (c == null)
            return;

        if (m_Emotion != ExpressionType.Neutral)
            c.PlayFacialExpression(m_Emotion, new Color(), false);
    }

    public override void OnSnapped(Snapper g)
    {
        base.OnSnapped(g);
        EnableLimitRadius(g.m_GravityObject, true);

        // The holder's floor changes stay off while the held object cannot change floor;
        // OnReleased turns them back on unconditionally.
        if (!g.m_GravityObject.m_CanChangeFloor && m_GravityObject != null)
        {
            m_GravityObject.m_CanChangeFloor = false;
        }
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);
        EnableLimitRadius(g.m_GravityObject, false);

        if (m_GravityObject != null)
            m_GravityObject.m_CanChangeFloor = true;
    }

    private void EnableLimitRadius(GravityObject go, bool value)
    {
        // Copies the held object's radius limit, radius and centre onto the holder only when the
        // held object itself is limited.
        if (go.m_LimitRadius)
        {
            if (m_GravityObject == null)
                return;

            m_GravityObject.LimitRadius(value);
            m_GravityObject.m_LimitRadius = value;
            m_GravityObject.m_Radius = go.m_Radius;
            m_GravityObject.m_CenterObj = go.m_CenterObj;
        }
    }

    public void SimulateSnap(GameObject g)
    {
        // Snaps without an Up event: places the object at m_MyOffset under the holder, then runs
        // the same snap path.
        g.transform.SetParent(transform);
        g.transform.localPosition = m_MyOffset;
        SnapDelegate(g.GetComponent<Snapper>());
        OnSnapped(g.GetComponent<Snapper>());
    }

    public virtual string GetStateName(bool Snap)
    {
        return m_StateName;
    }
}
