/*
 * Mount point for a character. While mounted, it confines the character, and whatever the
 * character's Snapper is attached to, to the mount's radius around m_CenterObj and blocks floor
 * changes; unmounting lifts those limits. When it is released or unmounted without being held, it
 * reattaches to its original parent and tweens back to its starting local position. Mounting is
 * refused while the character or m_MovingParent is parented to the camera's elevator collider.
 */
using UnityEngine;

public class LimitedPositionMount : MountRefactor
{
    public Transform m_MovingParent;
    protected Transform m_Parent;
    protected Vector3 m_StartPosition;
    protected TweenLocalPosition m_TweenReturn;
    public string m_MountGroup;
    protected override void Awake()
    {
        base.Awake();
        // Captured in Awake as a position local to m_Parent; EnableTweenReturn relies on the two
        // values together.
        m_StartPosition = transform.localPosition;
        m_TweenReturn = GetComponent<TweenLocalPosition>();
        m_Parent = transform.parent;
    }

    private void OnEnable()
    {
        // Replays the mount's facial expression on the mounted character each time this component
        // is enabled again; Neutral is skipped.
        if (m_IsMounted && m_Emotion != ExpressionType.Neutral)
        {
            m_Trigger.m_Parent.PlayFacialExpression(m_Emotion, new Color());
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        // A release that did not end in a mount sends the object home.
        if (!m_IsMounted)
        {
            EnableTweenReturn();
        }
    }

    public override bool CanMount(CharacterTrigger ct)
    {
        if (ct.m_Parent.transform.parent == App._Instance.m_Camera.m_ElevatorCollider.transform)
        {
            return false;
        }
        if (m_MovingParent != null && m_MovingParent.parent == App._Instance.m_Camera.m_ElevatorCollider.transform)
        {
            return false;
        }
        return base.CanMount(ct);
    }

    public override void ApplyMountVisual(CharacterTrigger ct)
    {
        base.ApplyMountVisual(ct);
        ct.m_Parent.m_Radius = m_Radius;
        ct.m_Parent.m_CenterObj = m_CenterObj;
        ct.m_Parent.LimitRadius(true);
        ct.m_Parent.m_LimitRadius = true;
        m_CanChangeFloor = false;
        ct.m_Parent.m_CanChangeFloor = false;
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Play();
        }
        Snapper snapper = ct.m_Parent.GetComponent<Snapper>();
        // The same limits go onto the gravity object of whatever the character's Snapper is
        // attached to, so that carrier cannot leave the radius either.
        if(snapper.m_Parent!=null && snapper.m_Parent.m_GravityObject != null)
        {
            snapper.m_Parent.m_GravityObject.m_Radius = m_Radius;
            snapper.m_Parent.m_GravityObject.m_CenterObj = m_CenterObj;
            snapper.m_Parent.m_GravityObject.LimitRadius(true);
            snapper.m_Parent.m_GravityObject.m_LimitRadius = true;
            snapper.m_Parent.m_GravityObject.m_CanChangeFloor = false;
        }
        
    }

    public override void ResetVisual(CharacterTrigger ct)
    {
        base.ResetVisual(ct);
        // Only the flags are reset; m_Radius and m_CenterObj keep the values copied at mount time.
        ct.m_Parent.LimitRadius(false);
        ct.m_Parent.m_LimitRadius = false;
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Stop();
        }
        m_CanChangeFloor = true;
        ct.m_Parent.m_CanChangeFloor = true;
        Snapper snapper = ct.m_Parent.GetComponent<Snapper>();
        if (snapper.m_Parent != null && snapper.m_Parent.m_GravityObject != null)
        {
            snapper.m_Parent.m_GravityObject.LimitRadius(false);
            snapper.m_Parent.m_GravityObject.m_LimitRadius = false;
            snapper.m_Parent.m_GravityObject.m_CanChangeFloor = true;
        }
        // While the object is still held, the return waits until ActionUp.
        if (!m_Pressed)
        {
            EnableTweenReturn();
        }
    }

    protected void EnableTweenReturn()
    {
        // Reparenting comes first because m_StartPosition is local to the original parent, and
        // under any other parent the same local values would place the object somewhere else.
        transform.SetParent(m_Parent);
        if (m_TweenReturn != null)
        {
            m_TweenReturn.from = transform.localPosition;
            m_TweenReturn.to = m_StartPosition;
            m_TweenReturn.Reset();
            m_TweenReturn.enabled = true;
            App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound, m_TweenReturn.duration);
        }
    }
}
