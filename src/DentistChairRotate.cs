/*
 * Rotates a chair by driving the "RotateFactor" float on the parent's Animator while the object is
 * held. It copies the value to the snapped object's "ChairMovingFactor" so that object follows the
 * chair. Each end sets m_NextDirection, and ActionUp applies it, so the next hold travels the
 * other way.
 */
using UnityEngine;

public class DentistChairRotate : InteractableObject
{
    //Enums
    private enum MoveDirection
    {
        Down = -1,
        None = 0,
        Up = 1
    }

    //Variables
    private MoveDirection m_MovingDirection = MoveDirection.Up;
    private MoveDirection m_NextDirection;
    private AnimationSnapper m_Snapper;
    public float m_Speed = 0.1f,
                 m_Value = 0.5f;

    private Animator m_Anim;
    private AudioSource m_Audio;

    private void OnEnable()
    {
        //Processrotation
        if (m_Anim) m_Anim.SetFloat("RotateFactor", m_Value);
        // Both components are fetched in Start, which runs after the first OnEnable, so on that
        // first enable these checks skip the sync.
        if (m_Snapper && m_Snapper.m_SnapObject != null)
            m_Snapper.m_SnapObject.GetComponent<Animator>().SetFloat("ChairMovingFactor", m_Anim.GetFloat("RotateFactor"));
    }

    protected override void Start()
    {
        base.Start();

        m_Snapper = transform.parent.GetComponent<AnimationSnapper>();

        m_Anim = transform.parent.GetComponent<Animator>();
        m_Anim.SetFloat("RotateFactor", m_Value);

        m_Audio = GetComponent<AudioSource>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        m_Audio.Play();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        // Re-read from the animator each frame, so a RotateFactor changed elsewhere is picked up
        // before stepping.
        m_Value = m_Anim.GetFloat("RotateFactor");

        //Processrotation
        if (m_MovingDirection == MoveDirection.Down)
        {
            if (m_Value >= 0f)
            {
                m_Value -= m_Speed * Time.deltaTime;
                m_Anim.SetFloat("RotateFactor", m_Value);
            }
            else
            {
                m_NextDirection = MoveDirection.Up;
                m_Audio.Stop();
            }
        }
        else
        {
            if (m_Value <= 1f)
            {
                m_Value += m_Speed * Time.deltaTime;
                m_Anim.SetFloat("RotateFactor", m_Value);
            }
            else
            {
                // The factor stays past the end until release, when ActionUp reverses the
                // direction.
                m_NextDirection = MoveDirection.Down;
                m_Audio.Stop();
            }
        }

        if (m_Snapper.m_SnapObject != null)
            m_Snapper.m_SnapObject.GetComponent<Animator>().SetFloat("ChairMovingFactor", m_Anim.GetFloat("RotateFactor"));
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        m_Audio.Stop();

        if (m_NextDirection != MoveDirection.None)
            m_MovingDirection = m_NextDirection;

        m_NextDirection = MoveDirection.None;

        base.ActionUp(mousePosition);
    }
}
