/*
 * Toggles an incubator lid on each press. It fires the "Change" animator trigger, resizes its
 * collider for the new state and plays the open or close sound. While the holder has a baby,
 * closing disables the baby's colliders and opening enables them again, leaving Diapers and
 * ChildCollider colliders alone. IncubatorSnapperHolder reads m_Open to refuse snaps while the lid
 * is closed.
 */
using UnityEngine;

public class IncubatorLid : InteractableObject
{
    public CustomSoundType m_OpenSound;
    public CustomSoundType m_CloseSound;

    public BoxCollider2D m_Collider;
    public IncubatorSnapperHolder m_Holder;

    /// <summary>
    /// Filled only when the lid closes over a held object; opening enables the kept colliders and
    /// clears the entries.
    /// </summary>
    private Collider2D[] m_CollRef;

    public bool m_Open = true;

    private void OnEnable()
    {
        // Fires the same trigger a press uses whenever the object is enabled while closed.
        if(!m_Open)
            GetComponent<Animator>().SetTrigger("Change");
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        GetComponent<Animator>().SetTrigger("Change");

        if (!m_Open)
        {
            m_Collider.offset = new Vector2(0.28f, 2f);
            m_Collider.size = new Vector2(1.8f, 1.3f);
            m_Open = true;

            if (m_Holder.m_HoldingObject)
            {
                // Relies on m_CollRef filled at the last close; snaps are refused while closed, so
                // a held object here was already held then.
                for (int i = 0; i < m_CollRef.Length; i++)
                {
                    if (m_CollRef[i].GetComponent<Diapers>() == null && m_CollRef[i].GetComponent<ChildCollider>() == null)
                        m_CollRef[i].enabled = true;

                    m_CollRef[i] = null;
                }
            }
        }
        else
        {
            // Closed-lid collider: lower and flatter than the open one (offset y 1.2 against 2,
            // height 0.8 against 1.3).
            m_Collider.offset = new Vector2(-0.02f, 1.2f);
            m_Collider.size = new Vector2(1.9f, 0.8f);
            m_Open = false;

            if (m_Holder.m_HoldingObject)
            {
                m_CollRef = m_Holder.m_SnapObject.GetComponentsInChildren<Collider2D>();

                foreach (Collider2D item in m_CollRef)
                {
                    if (item.GetComponent<Diapers>() == null && item.GetComponent<ChildCollider>() == null)
                        item.enabled = false;
                }
            }
        }
        // m_Open has already been updated, so the sound matches the new state.
        App._Instance.m_Sounds.PlayOneShot(m_Open ? m_OpenSound : m_CloseSound);
    }
}
