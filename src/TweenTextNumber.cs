using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tween a number shown as the text of the object's TextMesh (or UI Text), in 'format'.
/// </summary>

[AddComponentMenu("NGUI/Tween/Text Number")]
public class TweenTextNumber : UITweener
{
	public float from;
	public float to;
	public string format = "0.00";

	protected override void OnUpdate (float factor, bool isFinished)
	{
		string text = Mathf.Lerp(from, to, factor).ToString(format);
		TextMesh mesh = GetComponent<TextMesh>();
		if (mesh != null) mesh.text = text;
		else GetComponent<Text>().text = text;
	}
}
