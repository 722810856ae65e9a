/*
 * Snips while held: pressing enables the rotation tween on the Scizzors2 child, and releasing
 * disables it and returns that child to a fixed resting angle.
 */
using UnityEngine;

public class Scizors : InteractableObject
{
   private TweenRotation m_TweenRotation;

    protected override void Start()
    {
        m_TweenRotation = transform.Find("Scizzors2").GetComponent<TweenRotation>();
        base.Start();
    }

    private void OnTriggerEnter2D(Collider2D c)
    {

    }

    private void OnTriggerExit2D(Collider2D c)
    {

    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        m_TweenRotation.enabled = true;
    }

    public override void ActionStay(Vector3 mousePosition)
    {

    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        m_TweenRotation.enabled = false;
        // Disabling the tween leaves the blade wherever it stopped, so the resting angle is set
        // explicitly.
        m_TweenRotation.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -33.884f);
    }
}
