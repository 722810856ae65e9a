/*
 * Flame size follows a multiplier. A Log released while touching the fire raises it, and once a
 * countdown runs out it decays step by step. Start records each child TweenScale's initial from
 * and to y values. Every frame, the tween ends move toward those values times the multiplier.
 */
using System.Collections.Generic;
using UnityEngine;


public class FlameResizer : MonoBehaviour {
    /// <summary>
    /// This holds the seconds left until the next decay step, so the first decay comes after 5
    /// seconds.
    /// </summary>
    float m_Timer = 5;
    public float m_Multiplier = 0.1f;
    public List<float> m_InitMinValue = new List<float>();
    public List<float> m_InitMaxValue = new List<float>();
    public List<TweenScale> m_Tweens = new List<TweenScale>();

    void Start()
    {
        foreach (Transform child in transform)
        {
            TweenScale tempPart = child.gameObject.GetComponent<TweenScale>();
            if (tempPart != null)
            {
                m_Tweens.Add(tempPart);
                m_InitMinValue.Add(tempPart.from.y);
                m_InitMaxValue.Add(tempPart.to.y);
            }
        }
        AppleFlamesSize();
    }

    void Update()
    {
        if (m_Timer > 0)
        {
            m_Timer -= Time.deltaTime;
        }
        else
        {
            DecreaseFlames();
        }
        AppleFlamesSize();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Log"))
            c.GetComponent<InteractableObject>().AddEvent(ActionType.Up, this.gameObject, IncreaseFlames, 5);
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag("Log"))
            c.GetComponent<InteractableObject>().RemoveEvent(ActionType.Up, this.gameObject);
    }

    public void IncreaseFlames()
    {

        m_Multiplier += 0.4f;
        // Each log adds 0.4, capped at 1.4, and holds off decay for 3 seconds. For example, the
        // multiplier goes 0.2 → 0.6 → 1.0 → 1.4.
        m_Multiplier = Mathf.Clamp(m_Multiplier, 0.2f, 1.4f);
        m_Timer = 3;
    }

    public void DecreaseFlames()
    {

        m_Multiplier -= 0.1f;
        // Decay then removes 0.1 about every second, down to a floor of 0.2.
        m_Multiplier = Mathf.Clamp(m_Multiplier, 0.2f, 1.3f);
        m_Timer = 1;
    }

    void AppleFlamesSize()
    {
        for (int i = 0; i < m_Tweens.Count; i++)
        {
            // MoveTowards moves each end by at most Time.deltaTime per frame, about 1 unit per
            // second, so size changes ease in rather than jump. The scalar y value is applied to
            // all three axes.
            m_Tweens[i].from = Vector3.MoveTowards(m_Tweens[i].from, Vector3.one * m_InitMinValue[i] * m_Multiplier, Time.deltaTime);
            m_Tweens[i].to = Vector3.MoveTowards(m_Tweens[i].to, Vector3.one * m_InitMaxValue[i] * m_Multiplier, Time.deltaTime);
        }
    }
}
