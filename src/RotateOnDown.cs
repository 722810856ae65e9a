/*
 * On press, sets the rotation to m_Rotation, either tweened over 0.1 s or at once. On release with
 * m_RotateBack, it turns back to the stored rotation unless it is mounted or GetClosestEvent
 * returns an up event. For a LiquidContainer the release rotation becomes 0 while it is snapped to
 * a parent, and otherwise the container's ground rotation.
 */
using UnityEngine;

public class RotateOnDown : InteractableObject
{
    private Vector3 m_InitRotation;
    public bool m_SmoothRotation;
    public bool m_RotateBack;

    public Vector3 m_Rotation;

    protected override void Start()
    {
        base.Start();

        if (m_RotateBack)
        {
            // The start rotation is recorded only when rotating back is enabled.
            m_InitRotation = transform.localEulerAngles;
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (m_SmoothRotation)
        {
            TweenRotation.Begin(gameObject, 0.1f, m_Rotation);
        }
        else
        {
            transform.localEulerAngles = m_Rotation;
        }
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        if (m_RotateBack)
        {
            if (GetComponent<MountRefactor>() && GetComponent<MountRefactor>().m_IsMounted)
            {
                // When mounted, any running rotation tween is destroyed and the current angle is
                // kept.
                Object.Destroy(GetComponent<TweenRotation>());
                return;
            }

            if (GetClosestEvent(ref m_ExtraUpEvent, false, false) == null)
            {
                if (GetComponent<LiquidContainer>())
                {
                    if (GetComponent<Snapper>())
                    {
                        if (GetComponent<Snapper>().m_Parent != null)
                        {
                            // A snapped container goes upright, and this also replaces the stored
                            // rotation for later releases.
                            m_InitRotation = new Vector3(0, 0, 0);                        
                        }
                        else
                        {
                            m_InitRotation = new Vector3(0, 0, GetComponent<LiquidContainer>().m_GroundRotation);
                        }
                    }
                    else
                    {
                        m_InitRotation = new Vector3(0, 0, GetComponent<LiquidContainer>().m_GroundRotation);
                    }

                }

                if (m_SmoothRotation)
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
}
