/*
 * Shows a random reading between the two values of m_RandomValues when something snaps on, and
 * goes back to zero on release, each after a 0.4 second delay. The reading runs either through a
 * number text tween or by counting in m_Text at m_ChangeSpeed per second. It refuses to snap while
 * any other SnapperHolder under m_SnapperParent is holding an object.
 */
using UnityEngine;
using System.Collections;

public class ScalesCharSnapperHolder : AnimationSnapper 
{
	public TweenLocalPosition m_AnimationTween;

	public Vector2 m_RandomValues = new Vector2(50,80);
	private float m_CurrentValue;
	public float m_ChangeSpeed = 10;
	public TweenTextNumber m_TextTween;

	public TextMesh m_Text;

	public GameObject m_SnapperParent;
	SnapperHolder[] m_OtherCs;

	public bool m_UseTween;
	protected override void Start ()
	{
		base.Start ();

		if (m_SnapperParent != null) 
		{
			m_OtherCs = m_SnapperParent.GetComponentsInChildren<SnapperHolder>();
		}
	}

	public override void OnSnapped (Snapper g)
	{
		#region CHECK OTHERS

		// Any other occupied holder in the group blocks this snap, including its reading.
		if (m_OtherCs != null)
		{
			if (m_OtherCs.Length > 0)
			{
				foreach (SnapperHolder sh in m_OtherCs)
				{
					if (this != sh)
					{
						if (sh.m_HoldingObject)
						{
							return;
						}
					}
				}
			}
		}
		#endregion

		base.OnSnapped (g);

		StopAllCoroutines ();
		StartCoroutine (AnimateNumbers (Random.Range (m_RandomValues.x, m_RandomValues.y)));

	}

	public override void OnReleased (Snapper g)
	{
		base.OnReleased (g);
		StopAllCoroutines ();
		StartCoroutine (AnimateNumbers (0));
	}

	IEnumerator AnimateNumbers(float target)
	{
		yield return new WaitForSeconds(0.4f);
		// Plays the animation tween forward for a nonzero target and backward for zero.
		if(m_AnimationTween)
		m_AnimationTween.Play(target<0.1f ? false:true);

		if (m_UseTween)
		{
			m_TextTween.from = m_CurrentValue;
			m_TextTween.to = target;
			m_TextTween.Reset();
			m_TextTween.Play(true);
			// The target is stored so that the next tween starts from this reading.
			m_CurrentValue = target;
			yield return null;
		}else
		{
			while(m_CurrentValue != target)
			{
				// e.g. counting from 0 to 60 at m_ChangeSpeed 10 takes six seconds.
				m_CurrentValue = Mathf.MoveTowards(m_CurrentValue,target, m_ChangeSpeed * Time.deltaTime);
				m_Text.text = m_CurrentValue.ToString("0.00");
				yield return null;
			}
		}
	}

	protected override void SnapDelegate(Snapper go, bool init = false)
	{
		#region CHECK OTHERS
		// The same group check as in OnSnapped, applied to the snap delegate itself.
		if (m_OtherCs != null)
		{
			if (m_OtherCs.Length > 0)
			{
				foreach (SnapperHolder sh in m_OtherCs)
				{
					if (this != sh)
					{
						if (sh.m_HoldingObject)
						{
							return;
						}
					}
				}
			}
		}
		#endregion
		base.SnapDelegate (go, init);
	}
}
