/*
 * Moves a chair up and down by scrubbing the "Height" animator state, with m_Value as its
 * normalized time. Holding calls ProcessMovement every frame, and a quick tap hands off to a
 * ten-frame coroutine. At either end ProcessMovement parks the chair, plays particles and a snap
 * sound, and stores the reverse in m_NextDirection. ActionUp then makes that the direction for the
 * next press.
 */
using UnityEngine;

public class DentistChairHeight : InteractableObject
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
    public float m_Speed = 0.1f,
                 m_Value = 0.1f;

    public Animator m_Anim;
    private AudioSource m_Audio;

    private void OnEnable()
    {
        // Restores the stored height when the object is re-enabled; guarded since m_Anim may be
        // unassigned.
        if (m_Anim) m_Anim.Play("Height", 0, m_Value);
    }

    protected override void Start()
    {
        base.Start();

        m_Audio = GetComponent<AudioSource>();
        m_Anim.Play("Height", 0, m_Value);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        // Cancels a tap coroutine still running from the last release, so two movements don't
        // drive m_Value at once.
        StopAllCoroutines();

        m_Audio.Play();
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        base.ActionStay(mousePosition);

        ProcessMovement();
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        // A press shorter than half a second counts as a tap: the chair keeps moving for ten more
        // frames and the coroutine stops the sound itself, unless it reached an end in the press.
        if (Time.time - m_PressedTime < 0.5f && m_NextDirection == MoveDirection.None)
            StartCoroutine(CoroutineMovement());
        else
            m_Audio.Stop();

        // Only set when ProcessMovement hit an end, so the chair reverses on the next press;
        // otherwise it keeps its direction.
        if (m_NextDirection != MoveDirection.None)
            m_MovingDirection = m_NextDirection;

        m_NextDirection = MoveDirection.None;

        base.ActionUp(mousePosition);
    }

    System.Collections.IEnumerator CoroutineMovement()
    {
        int frames = 10;

        while (frames > 0)
        {
            ProcessMovement();
            frames--;
            yield return null;
        }

        m_Audio.Stop();
        yield break;
    }

    private void ProcessMovement()
    {
        //Down
        if (m_MovingDirection == MoveDirection.Up)
        {
            // The check comes before subtracting, so m_Value can dip slightly below 0. For
            // example, 0.005 minus 0.1×0.1 gives -0.005, and the next call takes the else branch.
            if (m_Value >= 0f)
            {
                m_Value -= m_Speed * Time.deltaTime;
                m_Anim.Play("Height", 0, m_Value);
            }
            else
            {
                // With None, later ProcessMovement calls do nothing until ActionUp applies
                // m_NextDirection.
                m_MovingDirection = MoveDirection.None;
                m_NextDirection = MoveDirection.Down;
                m_Audio.Stop();

                App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, m_Anim.transform.Find("Chair_Main").position - new Vector3(0, 0, 1), 2f);

                App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);
            }
        }
        else if (m_MovingDirection == MoveDirection.Down)
        {
            if (m_Value <= 1f)
            {
                m_Value += m_Speed * Time.deltaTime;
                m_Anim.Play("Height", 0, m_Value);
            }
            else
            {
                m_MovingDirection = MoveDirection.None;
                m_NextDirection = MoveDirection.Up;
                m_Audio.Stop();

                App._Instance.m_Particles.CreateParticle(ParticleType.ClothesWear, m_Anim.transform.Find("Chair_Main").position - new Vector3(0, 0, 1), 2f);

                App._Instance.m_Sounds.PlayOneShot(CustomSoundType.SnapSound);
            }
        }
    }
}
