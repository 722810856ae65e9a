using UnityEngine;

/// <summary>
/// Scrolls the texture offset of the object's material by a number of whole textures across and a
/// distance up.
/// </summary>

[AddComponentMenu("NGUI/Tween/UV Offset")]
public class TweenUVOffset : UITweener
{
	public Vector2 from;
	public Vector2 to;

	Material mMaterial;

	public Material cachedMaterial { get { if (mMaterial == null) mMaterial = GetComponent<Renderer>().material; return mMaterial; } }

	protected override void OnUpdate (float factor, bool isFinished) { cachedMaterial.mainTextureOffset = Vector2.Lerp(from, to, factor); }

	static public TweenUVOffset Begin (GameObject go, float duration, int across, float up)
	{
		TweenUVOffset comp = UITweener.Begin<TweenUVOffset>(go, duration);
		comp.from = comp.cachedMaterial.mainTextureOffset;
		comp.to = comp.from + new Vector2(across, up);

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
