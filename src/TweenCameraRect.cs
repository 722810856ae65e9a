using UnityEngine;

/// <summary>
/// Tween the camera's viewport rect.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Camera Rect")]
public class TweenCameraRect : UITweener
{
	public Rect from;
	public Rect to;

	Camera mTrans;
	
	/// <summary>
	/// Cache the camera.
	/// </summary>
	
	public Camera cachedCamera { get { if (mTrans == null) mTrans = GetComponent<Camera>(); return mTrans; } set { mTrans = value; } }
	
	/// <summary>
	/// Current viewport rect.
	/// </summary>
	
	public Rect ViewportRect { get { return cachedCamera.rect; } set { cachedCamera.rect = value; } }
	
	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
		// Blends x, y, width and height separately. A width going from 1 to 0.5 at factor 0.5
		// gives 0.75.
		ViewportRect = Add(Multiply(from, 1f - factor), Multiply(to, factor));
	}

	private Rect Multiply(Rect r, float f)
	{
		return new Rect(r.x * f, r.y * f, r.width * f, r.height * f);
	}
	
	private Rect Add(Rect r1, Rect r2)
	{
		return new Rect(r1.x + r2.x, r1.y + r2.y, r1.width + r2.width, r1.height + r2.height);
	}
	
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	
	static public TweenCameraRect Begin (GameObject go, float duration, Rect to, Rect from)
	{
		TweenCameraRect comp = UITweener.Begin<TweenCameraRect>(go, duration);
		comp.from = from;
		comp.to = to;
		
		// A zero or negative duration applies 'to' at once and disables the component.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
