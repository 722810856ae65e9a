/*
 * Picks how the ball falls before applying gravity: it eases in when the nearest ray distance is
 * under 1.3 and bounces otherwise; nothing happens while gravity is disabled.
 */
using UnityEngine;

public class YogaBall : GravityObject
{
    public override void ApplyGravity(bool withsound = true)
    {
        if (!m_DisabledGravity)
        {
            var list = App._Instance.m_Gravity.GetRays(this, Vector3.zero);
            var distance = App._Instance.m_Gravity.GetMinimumDistance(list);
            if (distance < 1.3f)
            {
                m_FallMethod = UITweener.Method.EaseIn;
            }
            else
            {
                m_FallMethod = UITweener.Method.BounceIn;
            }
            App._Instance.m_Gravity.ApplyGravity(this, withsound);
        }

    }
}
