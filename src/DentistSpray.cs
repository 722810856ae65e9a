/*
 * A draggable spray that emits particles and sound while held and tilts 15 degrees. On release it
 * stops both and tweens back upright to its starting position.
 */
using UnityEngine;

public class DentistSpray : GravityObject
{
    //variables
    public bool m_InTrigger;

    private Vector3 m_StartPosition;
    private ParticleSystem m_Particles;
    private TweenPosition m_TweenReturn;

    protected override void Start()
    {
        //Setup start position
        m_StartPosition = transform.position;

        m_Particles = transform.Find("Particles").GetComponent<ParticleSystem>();

        m_TweenReturn = GetComponent<TweenPosition>();

        //Disable particle emission.
        var eM = m_Particles.emission;
        // The emission module is a handle into the particle system, so setting enabled on this
        // copy switches the real emission; the spray stays silent until pressed.
        eM.enabled = false;

        base.Start();

        // Restores the position recorded before base.Start ran.
        transform.position = m_StartPosition;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Play();
        var eM = m_Particles.emission;
        eM.enabled = true;
        base.ActionDown(mousePosition);

        //Animate pushing head
        RotateTo(15f);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Stop();
        var eM = m_Particles.emission;
        eM.enabled = false;
        base.ActionUp(mousePosition);

        //Animate pulling head
        EnableTweenReturn();
        RotateTo(0f);
    }

    private void EnableTweenReturn()
    {
        // The tween runs from the release point to the stored start; Reset rewinds it before
        // enabling.
        m_TweenReturn.from = transform.position;
        m_TweenReturn.to = m_StartPosition;
        m_TweenReturn.Reset();
        m_TweenReturn.enabled = true;
    }

    private void RotateTo(float deg)
    {
        Vector3 rotation = new Vector3(0f, 0f, deg);
        TweenRotation.Begin(gameObject, 0.2f, rotation);
    }
}
