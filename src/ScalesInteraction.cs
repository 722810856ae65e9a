/*
 * Animates a scale readout. A press, unless a child snap holder is already holding something,
 * counts the display toward a random weight and plays the tween forward. A release counts back to
 * zero and reverses the tween. Each one stops any running count first, so only one AnimateNumbers
 * coroutine runs at a time.
 */
using System.Collections;
using UnityEngine;

public class ScalesInteraction : InteractableObject
{
    public TweenLocalPosition m_AnimationTween;
    private float m_CurrentValue;
    public float m_ChangeSpeed = 10.0f;
    public TextMesh m_Text;
    public TweenTextNumber m_TextTween;
    public bool m_UseTween;
    private SnapperHolder[] m_OtherCs;

    protected override void Start()
    {
        base.Start();
        m_OtherCs = GetComponentsInChildren<SnapperHolder>();
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        foreach (var v in m_OtherCs)
        {
            if ((this != v) && v.m_HoldingObject)
                return;
        }

        StopAllCoroutines();
        // Both arguments are ints, so the target is a whole number from 1 to 4, never 5.
        StartCoroutine(AnimateNumbers(Random.Range(1, 5)));

        if (m_AnimationTween)
            m_AnimationTween.Play(true);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        foreach (var v in m_OtherCs)
        {
            if ((this != v) && v.m_HoldingObject)
                return;
        }

        StopAllCoroutines();
        StartCoroutine(AnimateNumbers(0.0f));

        if (m_AnimationTween)
            m_AnimationTween.Play(false);
    }

    IEnumerator AnimateNumbers(float target)
    {
        yield return new WaitForSeconds(0.4f);

        if (m_UseTween)
        {
            m_TextTween.from = m_CurrentValue;
            m_TextTween.to = target;
            m_TextTween.Reset();
            m_TextTween.Play(true);
            m_CurrentValue = target;
            yield return null;
        }
        else
        {
            // MoveTowards never overshoots, so exact equality ends the loop; at the default speed
            // of 10 per second, going from 0 to 4 takes about 0.4 seconds.
            while (m_CurrentValue != target)
            {
                m_CurrentValue = Mathf.MoveTowards(m_CurrentValue, target, m_ChangeSpeed * Time.deltaTime);
                m_Text.text = m_CurrentValue.ToString("0.00");
                yield return null;
            }
        }
    }
}
