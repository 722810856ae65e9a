/*
 * Tweens a UI Image's fillAmount by Lerp between from and to using UITweener's factor; each Begin
 * overload gets the component through UITweener.Begin and sets its endpoints.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tween the image's fill amount.
/// </summary>

[AddComponentMenu("NGUI/Tween/Fill Amount")]
public class TweenFillAmount : UITweener
{
	Image mImage;

	public float from = 0f;

	public float to = 1f;

	/// <summary>
	/// Current fill amount.
	/// </summary>

	public float fillAmount
	{
		get
		{
			// With no Image on the object, reads return 0 and writes do nothing, so Begin's from
			// becomes 0.
			if (mImage != null) return mImage.fillAmount;
			return 0f;
		}
		set
		{
			if (mImage != null)
				mImage.fillAmount = value;
		}
	}

	void Awake()
	{
		mImage = GetComponent<Image>();
	}
	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
		fillAmount = Mathf.Lerp(from, to, factor);
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenFillAmount Begin (GameObject go, float duration, float fill)
	{
		TweenFillAmount comp = UITweener.Begin<TweenFillAmount>(go, duration);
		// Starts from the current fill, so going from 0.25 to 1 at factor 0.5 gives 0.625.
		comp.from = comp.fillAmount;
		comp.to = fill;

		// A zero or negative duration jumps straight to fill and disables the component.
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	static public TweenFillAmount Begin (GameObject go, float duration, float fill, float delay)
	{
		TweenFillAmount comp = UITweener.Begin<TweenFillAmount>(go, duration);
		comp.from = comp.fillAmount;
		comp.to = fill;
		comp.delay = delay;
		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
	/// <summary>
	/// Takes an explicit start and, unlike the other overloads, does not snap when the duration is
	/// zero.
	/// </summary>
	static public TweenFillAmount Begin (GameObject go, float duration, float start, float fill, float delay)
	{
		TweenFillAmount comp = UITweener.Begin<TweenFillAmount>(go, duration);
		comp.from = start;
		comp.to = fill;
		comp.delay = delay;
		return comp;
	}
}
