using UnityEngine;

/// <summary>
/// Tween the material's color.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween material Color")]
public class TweenMaterialColor : UITweener
{
	Material mMat;

    public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>
	/// Current color.
	/// </summary>

	public Color color
	{
		get
		{
			if (mMat != null) return mMat.color;
            // Without a material, color reads as black, so Begin would start from black.
            return Color.black;
		}
		set
		{
			if (mMat != null)
				mMat.color = value;
		}
	}

    void Awake()
    {
        // sharedMaterial is shared by every renderer using it. In the editor, changes to it
        // persist in the material asset.
        mMat = GetComponent<Renderer>().sharedMaterial;
    }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished)
	{
        // Color.Lerp clamps factor to 0..1.
        color = Color.Lerp(from, to, factor);
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenMaterialColor Begin(GameObject go, float duration, Color color)
	{
        TweenMaterialColor comp = UITweener.Begin<TweenMaterialColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;

		if (duration <= 0)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
