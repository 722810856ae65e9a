/*
 * Invokes m_Action whenever the object is enabled, or when ManualCall is used; a null action is
 * skipped.
 */
using UnityEngine;

public class ActionOnEnable : MonoBehaviour
{
    public ActionDelegate m_Action;

    void OnEnable()
    {
        if (m_Action != null)
        {
            m_Action.Invoke();
        }
    }

    public void ManualCall()
    {
        if (m_Action != null)
        {
            m_Action.Invoke();
        }
    }
}
