/*
 * Flips m_Object's active state on each press; with m_ToggleBack set, it flips back after m_Delay
 * seconds of scaled time.
 */
using UnityEngine;
using System.Collections;

public class ToggleObjectActive : InteractableObject {
    public GameObject m_Object;
    public bool m_Active;
    public bool m_ToggleBack;
    public float m_Delay;

    /// <summary>
    /// Each enable resets the target: one named OpenEyes is hidden, one named ClosedEyes is shown,
    /// and any other takes m_Active as set.
    /// </summary>
    void OnEnable () {
        if(m_Object) {
            if(m_Object.name == "OpenEyes")
            {
                m_Active = false;
            }
            else if (m_Object.name == "ClosedEyes")
            {
                m_Active = true;
            }
            m_Object.SetActive(m_Active);
            
        }
    }
    public override void ActionDown (Vector3 mousePosition) {
        Toggle();

        if(m_ToggleBack) {
            StartCoroutine(DelayedToggle());
        }

        base.ActionDown(mousePosition);
    }


    void Toggle () {
        m_Active = !m_Active;
        m_Object.SetActive(m_Active);
    }

    IEnumerator DelayedToggle () {
        yield return new WaitForSeconds(m_Delay);
        Toggle();
    }
}
