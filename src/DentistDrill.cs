/*
 * A draggable drill that tilts, animates and buzzes while held, then tweens back to its start spot
 * on release. Holding it over a HatTrigger for more than 1.5 seconds heals that trigger's
 * character of TeethAche, on every frame from then on.
 */
using UnityEngine;

public class DentistDrill : GravityObject
{
    //variables
    public bool m_InTrigger;

    private Vector3 m_StartPosition;
    private TweenPosition m_TweenReturn;
    private HatTrigger m_Head;
    private float m_TriggerTime;

    protected override void Start()
    {
        //Setup start position
        m_StartPosition = transform.position;

        m_TweenReturn = GetComponent<TweenPosition>();

        base.Start();

        // Puts the drill back at the position recorded before base.Start, whatever base.Start did
        // to it.
        transform.position = m_StartPosition;
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        HatTrigger ht = c.GetComponent<HatTrigger>();

        if (ht == null) return;

        m_Head = ht;
    }

    private void OnTriggerExit2D(Collider2D c)
    {
        if (m_Head == null)
            return;

        HatTrigger ht = c.GetComponent<HatTrigger>();

        // Leaving a different HatTrigger keeps the current head and its timer.
        if (ht == m_Head)
        {
            m_Head = null;
            m_TriggerTime = 0f;
        }
    }

    public override void ActionStay(Vector3 mousePosition)
    {
        //If near the character.. increment time
        if (m_Head != null)
        {
            // Only reset on leaving the head, so the time carries over across releases while the
            // drill stays in the trigger.
            m_TriggerTime += Time.deltaTime;

            if (m_TriggerTime > 1.5f)
                m_Head.m_Parent.m_SickMode.Heal(ConditionType.TeethAche);
        }

        base.ActionStay(mousePosition);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Play();
        base.ActionDown(mousePosition);
        GetComponent<Animator>().SetTrigger("Play");
        RotateTo(15f);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        GetComponent<AudioSource>().Stop();
        base.ActionUp(mousePosition);
        GetComponent<Animator>().SetTrigger("Stop");
        EnableTweenReturn();
        RotateTo(0f);
    }

    private void EnableTweenReturn()
    {
        // Starts from wherever the drill was released; Reset rewinds the tween before it is
        // enabled.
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
