/*
 * Each frame, while the needle is mounted and the holder has a bag, this fills an empty bag with
 * red liquid or drains a non-empty one, and plays the AudioSource until done. Unmounting the
 * needle or removing the bag resets the state, so the next bag is judged afresh.
 */
using UnityEngine;

public class BloodTransfer : MonoBehaviour
{
    enum BloodActions
    {
        None,
        Take,
        Give
    }
    MountRefactor m_Needle;
    public SnapperHolder m_BagHolder;

    BloodActions m_ActionToDo;

    LiquidContainer m_Bag;
    bool m_Filled = false;
    void Start()
    {
        // The field is typed as MountRefactor but is filled from the DripMount on the same object,
        // which must be present for Update to work.
        m_Needle = GetComponent<DripMount>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_Needle.m_IsMounted)
        {
            m_ActionToDo = BloodActions.None;
            m_Bag = null;
            m_Filled = false;
            GetComponent<AudioSource>().Stop();
            return;
        }
        if (!m_BagHolder.m_HoldingObject)
        {
            m_ActionToDo = BloodActions.None;
            m_Bag = null;
            m_Filled = false;
            GetComponent<AudioSource>().Stop();
            return;
        }
        if (m_Filled)
            return;
        if (m_ActionToDo == BloodActions.None)
        {
            m_Bag = m_BagHolder.m_SnapObject.GetComponent<LiquidContainer>();
            // The direction is chosen once per bag. Any positive value means give, and zero or
            // below means take.
            m_ActionToDo = (m_Bag.m_Value > 0) ? BloodActions.Give : BloodActions.Take;
            GetComponent<AudioSource>().Play();
            return;
        }
        if (m_ActionToDo == BloodActions.Take && m_Bag.m_Value < 1)
        {
            m_Bag.SetColor(Color.red);
            // The step is scaled by frame time, so the rate of change does not depend on the frame
            // rate.
            m_Bag.SetWaterLevel(Time.deltaTime * 0.15f);
            return;
        }
        else if (m_ActionToDo == BloodActions.Give && m_Bag.m_Value > 0)
        {
            m_Bag.SetWaterLevel(Time.deltaTime * -0.15f);
            return;
        }
        // This is reached when taking has brought the value to 1, or giving has brought it to 0.
        // m_Filled then stops further work until the bag or the needle is removed.
        m_Filled = true;
        GetComponent<AudioSource>().Stop();
    }
}
