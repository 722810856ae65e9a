/*
 * Rotates to m_Rotation whenever the GravityObject on this object reports touching the ground, and
 * on press turns back to the start rotation if m_RotateBack is set. The instant path of Rotate
 * sets world angles, while RotateBack sets local angles.
 */
using UnityEngine;

public class RotateOnGround : InteractableObject
{
    private Vector3 m_InitRotation;
    public bool m_RotateBack;
    public bool m_SmoothRotation;

    public Vector3 m_Rotation;

    protected override void Start()
    {
        base.Start();

        if (m_RotateBack)
        {
            m_InitRotation = transform.localEulerAngles;
        }

        GravityObject gravityObject = GetComponent<GravityObject>();
        // This needs a GravityObject on the same object and replaces any delegate already assigned
        // to it.
        gravityObject.m_HitGroundDelegate = () =>
        {
            Rotate();
        };
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        RotateBack();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
    }

    /// <summary>
    /// Rotate and RotateBack are virtual, so subclasses can change what landing and pressing do.
    /// </summary>
    protected virtual void Rotate()
    {
        if (m_SmoothRotation)
        {
            TweenRotation.Begin(gameObject, 0.1f, m_Rotation);
        }
        else
        {
            transform.eulerAngles = m_Rotation;
        }
    }

    protected virtual void RotateBack()
    {
        if (m_RotateBack)
        {
            if ( m_SmoothRotation )
            {
                TweenRotation.Begin(gameObject, 0.1f, m_InitRotation);
            }
            else
            {
                transform.localEulerAngles = m_InitRotation;
            }
        }
    }
}
