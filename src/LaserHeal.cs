/*
 * While the lamp is on and a character is snapped, this counts the time the laser point spends
 * inside the head bounds. It heals BrokenHead every 1.5 seconds of that time, as long as the
 * character is sick.
 */
using UnityEngine;

public class LaserHeal : MonoBehaviour
{
    float m_Timer;

    public Transform m_LaserPoint;

    public SnapperHolder m_Snapper;
    public SurgeryLamp m_Laser;


    public Collider m_HeadCollider;
    // Update is called once per frame
    void Update()
    {
        if (m_Laser.m_On && m_Snapper.m_HoldingObject)
        {
            // The cast to Vector2 drops z, so the point is tested at z 0. Only x and y count, and
            // the bounds must cover z 0.
            if(m_HeadCollider.bounds.Contains((Vector2)m_LaserPoint.position))
            {
                Character temp = m_Snapper.m_SnapObject.GetComponent<Character>();
                if (temp.m_SickMode.m_IsSick)
                {
                    m_Timer += Time.deltaTime;
                    // The timer is not reset when the point leaves the head, so time adds up
                    // across separate passes.
                    if(m_Timer > 1.5f)
                    {
                        HealTarget(temp, ConditionType.BrokenHead);
                        m_Timer = 0;
                    }
                }
            }
        }
    }

    void HealTarget(Character c, ConditionType type)
    {
        c.m_SickMode.Heal(type);
    }

}
