/*
 * On disable, resets and re-enables every UITweener on this GameObject.
 */
using UnityEngine;

public class ResetTween : MonoBehaviour 
{
	void OnDisable()
	{
		UITweener[] tweens = gameObject.GetComponents<UITweener>();
		for(int i = 0; i < tweens.Length; i++)
		{
			tweens[i].Reset();
			tweens[i].enabled = true;
		}
	}
}
