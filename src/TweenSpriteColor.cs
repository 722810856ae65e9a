using UnityEngine;

/// <summary>
/// Tween the colour of the object's SpriteRenderer.
/// </summary>

[AddComponentMenu("NGUI/Tween/Sprite Color")]
public class TweenSpriteColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	SpriteRenderer mSprite;

	public SpriteRenderer cachedSprite { get { if (mSprite == null) mSprite = GetComponent<SpriteRenderer>(); return mSprite; } }

	public Color color { get { return cachedSprite.color; } set { cachedSprite.color = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation from the current colour.
	/// </summary>
	static public TweenSpriteColor Begin (GameObject go, float duration, Color color)
	{
		TweenSpriteColor comp = UITweener.Begin<TweenSpriteColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
