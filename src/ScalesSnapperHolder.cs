/*
 * Shows a random weight on a scale's display when an object is snapped onto it, and counts back to
 * zero when it is released. The snap is refused while any other holder under m_SnapperParent
 * already holds something, so only one holder in that group is used at a time. OnSnapped and
 * OnReleased each stop any running count before starting AnimateNumbers. The count either hands
 * the numbers to a text tween or steps the value itself every frame.
 */
using System.Collections;
using UnityEngine;

public class ScalesSnapperHolder : BabySnapperHolder
{
    public TweenLocalPosition m_AnimationTween;

    /// <summary>
    /// Lower (x) and upper (y) bounds for the random reading shown on snap.
    /// </summary>
    public Vector2 m_RandomValues = new Vector2(50, 80);
    /// <summary>
    /// Units per second for the manual count, so going from 0 to 65 at 10 takes 6.5 seconds.
    /// </summary>
    public float m_ChangeSpeed = 10;

    /// <summary>
    /// Value the display currently shows; the next count starts from it.
    /// </summary>
    float m_CurrentValue;

    public TextMesh m_Text;
    public TweenTextNumber m_TextTween;

    public GameObject m_SnapperParent;

    /// <summary>
    /// The holders found under m_SnapperParent, this one included; null when no parent is set.
    /// </summary>
    SnapperHolder[] m_OtherCs;

    public bool m_UseTween;

    protected override void Start()
    {
        base.Start();

        if (m_SnapperParent != null)
        {
            m_OtherCs = m_SnapperParent.GetComponentsInChildren<SnapperHolder>();
        }
    }

    public override void OnSnapped(Snapper g)
    {
        // Gives up before the base snap runs, so nothing is attached, animated or tagged while
        // another holder in the group is occupied.
        if (m_OtherCs != null && m_OtherCs.Length > 0)
        {
            foreach (SnapperHolder h in m_OtherCs)
            {
                if (this != h && h.m_HoldingObject)
                {
                    return;
                }
            }
        }

        base.OnSnapped(g);

        // Only one count may run, or two coroutines would both write the text.
        StopAllCoroutines();
        StartCoroutine(AnimateNumbers(Random.Range(m_RandomValues.x, m_RandomValues.y)));

        if (m_AnimationTween)
        {
            m_AnimationTween.Play(true);
        }

        // Copies the inherited animation state onto a snapped Baby; OnReleased clears it.
        if (g.transform.GetComponent<Baby>())
            g.transform.GetComponent<Baby>().m_lastState = m_AnimationState;
    }

    public override void OnReleased(Snapper g)
    {
        base.OnReleased(g);

        StopAllCoroutines();
        StartCoroutine(AnimateNumbers(0));

        if (m_AnimationTween)
        {
            m_AnimationTween.Play(false);
        }
        if (g.transform.GetComponent<Baby>())
            g.transform.GetComponent<Baby>().m_lastState = string.Empty;

    }

    IEnumerator AnimateNumbers(float target)
    {
        // The 0.4 second wait lets the snap or release motion start before the numbers change.
        yield return new WaitForSeconds(0.4f);

        if (m_UseTween)
        {
            m_TextTween.from = m_CurrentValue;
            m_TextTween.to = target;
            m_TextTween.Reset();
            m_TextTween.Play(true);

            // Stored at once, because the tween does not report back the value it ends on.
            m_CurrentValue = target;

            yield return null;
        }
        else
        {
            // Mathf.MoveTowards never steps past the target, so the exact comparison is always
            // reached and the loop ends.
            while (m_CurrentValue != target)
            {
                m_CurrentValue = Mathf.MoveTowards(m_CurrentValue, target, m_ChangeSpeed * Time.deltaTime);
                m_Text.text = m_CurrentValue.ToString("0.00");
                yield return null;
            }
        }
    }

    protected override void SnapDelegate(Snapper go, bool init = false)
    {
        // Runs the same occupancy check as OnSnapped so the base snap is also refused here.
        if (m_OtherCs != null && m_OtherCs.Length > 0)
        {
            foreach (SnapperHolder h in m_OtherCs)
            {
                if (this != h && h.m_HoldingObject)
                {
                    return;
                }
            }
        }

        base.SnapDelegate(go, init);
    }
}
