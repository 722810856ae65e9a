/*
 * Restarts the local-position tween from m_nextFrom to m_nextTo with a random duration between
 * m_minTime and m_maxTime.
 */
using UnityEngine;
public class CloudsTween : MonoBehaviour {
    public Vector3 m_nextFrom;
    public Vector3 m_nextTo;
    public float m_minTime;
    public float m_maxTime;
    public void RandomizeTween()
    {
        TweenLocalPosition tween = GetComponent<TweenLocalPosition>();
        tween.from = m_nextFrom;
        tween.to = m_nextTo;
        tween.duration = Random.Range(m_minTime, m_maxTime) ;
        tween.Reset();
        tween.enabled = true;
    }
}
