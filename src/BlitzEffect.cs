/*
 * Holds the most recently started instance in a static field. Blitz reactivates the "White" child
 * and replays its text-colour tween from the beginning.
 */
using UnityEngine;

public class BlitzEffect : MonoBehaviour {
    public static BlitzEffect m_Instance;
    TweenTextColor m_Tween;
    // Use this for initialization
    void Start () {
        m_Tween = transform.Find("White").GetComponent<TweenTextColor>();
        m_Instance = this;
    }
    public void Blitz()
    {
        m_Tween.gameObject.SetActive(true);
        m_Tween.Reset();
        m_Tween.enabled = true;
    }
}
