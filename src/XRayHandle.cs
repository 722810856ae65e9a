using UnityEngine;

/// <summary>
/// An X-ray handle that the user drags. The base and arm follow its vertical position at the
/// offsets measured at start, and the arm stretches with horizontal travel. A sliding sound plays
/// only in frames where the handle actually moved.
/// </summary>
public class XRayHandle : MovingObject
{
    public GameObject m_Base;
    public GameObject m_Arm;

    public TweenSpriteColor m_Tween;

    /// <summary>
    /// The handle's starting x, which the arm stretch is measured from.
    /// </summary>
    float m_StartX;

    /// <summary>
    /// Vertical offsets of the base and arm from the handle, so they keep their distance as it
    /// moves up or down.
    /// </summary>
    float m_DiffYBase;
    float m_DiffYArm;

    AudioSource m_Audio;

    protected override void Start()
    {
        base.Start();

        m_StartX = transform.position.x;

        m_DiffYBase = m_Base.transform.position.y - transform.position.y;
        m_DiffYArm = m_Arm.transform.position.y - transform.position.y;

        m_Audio = GetComponent<AudioSource>();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_Audio.Stop();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        // Saved before the base moves the handle, so the sound can tell whether this frame moved
        // it.
        Vector3 oldPosition = transform.position;

        base.ActionStay(mousePosition);

        Vector3 basePosition = m_Base.transform.position;
        m_Base.transform.position = new Vector3(basePosition.x, transform.position.y + m_DiffYBase, basePosition.z);

        Vector3 armPosition = m_Arm.transform.position;
        m_Arm.transform.position = new Vector3(armPosition.x, transform.position.y + m_DiffYArm, armPosition.z);

        // Width becomes 1 plus the x travel from the start: moving 0.5 right gives 1.5, and 0.5
        // left gives 0.5.
        m_Arm.transform.localScale = new Vector3(1 - ((transform.position.x - m_StartX) * -1), 1.0f, 1.0f);
        Vector3 currentPosition = transform.position;

        if (oldPosition != currentPosition)
        {
            if (!m_Audio.isPlaying)
                m_Audio.Play();
        }
        else
        {
            if (m_Audio.isPlaying)
                m_Audio.Stop();
        }
    }
}
