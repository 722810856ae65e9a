/*
 * Shows or hides the "ON" child according to m_State, at once or through a delayed Invoke.
 */
using UnityEngine;

public class EyeBoardToggle : InteractableObject
{
    private int m_State;

    public bool m_On;

    private void OnEnable()
    {
        if (!m_On)
        {
            m_State = 0;
            Toggle();
        }
    }

    public void DelayedToggle(int state, float delay)
    {
        // Stored now and read when Toggle fires, so a second call within the delay makes both
        // invocations apply the newer state.
        m_State = state;
        Invoke("Toggle", delay);
    }

    public void Toggle()
    {
        if (m_State == 1)
        {
            m_On = true;
            transform.Find("ON").gameObject.SetActive(true);
        }
        else
        {
            m_On = false;
            transform.Find("ON").gameObject.SetActive(false);
        }
    }
}
