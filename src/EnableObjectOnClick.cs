/*
 * On click, shows a target object; when the delay is positive, it hides the object again after
 * that many seconds.
 */
using UnityEngine;
using System.Collections;

public class EnableObjectOnClick : InteractableObject 
{
    public GameObject m_Target;

    public float m_DeactivateTime;

    public override void ActionClick(Vector3 mousePosition)
    {
        base.ActionClick(mousePosition);

        if (m_Target == null)
            return;

        // Deactivating first and stopping a pending hide restarts both the target and its timer on
        // each repeated click.
        m_Target.SetActive(false);
        StopAllCoroutines();
        m_Target.SetActive(true);

        if (m_DeactivateTime <= 0)
            return;

        StartCoroutine(DeactivateObject());
    }

    IEnumerator DeactivateObject()
    {
        yield return new WaitForSeconds(m_DeactivateTime);

        if(m_Target != null)
            m_Target.SetActive(false);
    }

    
}
