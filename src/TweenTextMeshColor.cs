/*
 * Fades a TextMesh's colour by blending 'from' and 'to' linearly with UITweener's factor; the
 * TextMesh is looked up once and then cached.
 */
using UnityEngine;

/// <summary>
/// Tween the colour of the object's TextMesh.
/// </summary>

[AddComponentMenu("NGUI/Tween/TextMesh Color")]
public class TweenTextMeshColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	TextMesh mText;

	public TextMesh cachedText { get { if (mText == null) mText = GetComponent<TextMesh>(); return mText; } }

	protected override void OnUpdate (float factor, bool isFinished) { cachedText.color = Color.Lerp(from, to, factor); }
}
