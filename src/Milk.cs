/*
 * Feeds a baby from a bottle. Entering a SootherSnapperHolder trigger stores that holder's baby
 * and schedules StartDrink 0.3 s later, which tilts the bottle to 45 degrees and plays the eat
 * animation. Releasing the bottle or leaving the trigger calls StopDrink, which tilts back, sets
 * idle and clears the state.
 */
using UnityEngine;

public class Milk : InteractableObject
{
    private bool m_InTrigger;
    private Baby m_Baby;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        SootherSnapperHolder sh = collision.GetComponent<SootherSnapperHolder>();
        if (sh == null) return;

        m_Baby = sh.m_Baby;
        m_InTrigger = true;
        // StartDrink checks m_InTrigger itself because the bottle may leave or be released within
        // the 0.3 s delay.
        Invoke("StartDrink", 0.3f);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        // The m_InTrigger guard keeps StopDrink from running without a stored baby.
        if (m_InTrigger)
        {
            StopDrink();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        SootherSnapperHolder sh = collision.GetComponent<SootherSnapperHolder>();
        if (sh == null) return;

        if (m_InTrigger)
        {
            StopDrink();
        }
    }

    private void StartDrink()
    {
        if (!m_InTrigger)
            return;

        Rotate(45f);
        m_Baby.PlayMouthAnimation(BabyEmotion.Eat);
    }
    private void StopDrink()
    {
        Rotate(0f);
        m_Baby.PlayMouthAnimation(BabyEmotion.Idle);
        m_InTrigger = false;
        // Clearing both fields makes a later exit or release do nothing until the next enter.
        m_Baby = null;
    }

    private void Rotate(float angle)
    {
        TweenRotation.Begin(gameObject, 0.3f, new Vector3(0, 0, angle));
    }
}
