using UnityEngine;

public class WiredObject : GravityObject {
    public Vector2 m_WireWidth;
    public LineRenderer m_Wire;

    public override void ActionUp (Vector3 mousePosition) {
        base.ActionUp(mousePosition);
        // Pulls back only once the object has landed.
        if(GetGroundDistance() > 0.1f)
            return;

        float dist = Vector2.Distance(transform.position, m_CenterObj.position);
        if(dist > m_Radius * 0.8f) {
            // Moves it in along the line to 80% of the radius; e.g. radius 5 at distance 6 moves to 4.
            Vector3 pos = Vector3.Lerp(m_CenterObj.position, transform.position, (m_Radius * 0.8f) / dist);
            TweenPosition.Begin(gameObject, 0.5f, pos, transform.position, null, UITweener.Method.EaseOut);
        }
    }
}
