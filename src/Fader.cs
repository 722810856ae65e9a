/*
 * Full-screen fade that tweens a black color between transparent and opaque. Start registers the
 * singleton, waits for the end of the first frame and then fades from black to clear. The static
 * methods forward to that instance, so they fail if called before Start. Each fade replaces the
 * tween's finished callback.
 */
using UnityEngine;
using System.Collections;

public class Fader : MonoBehaviour {//Fade class

	public static Fader _Instance;

	private TweenTextColor m_Tween;

	private IEnumerator Start(){
		_Instance = this;

		m_Tween = transform.Find("Image").GetComponent<TweenTextColor>();
		
		yield return new WaitForEndOfFrame();

		FadeToAlpha(null);
	}

	public static void ToBlack(){
		_Instance.FadeToBlack(null);
	}

	public static void ToBlack(UITweener.OnFinished del){
		_Instance.FadeToBlack(del);
	}

	public static void ToAlpha(){
		_Instance.FadeToAlpha(null);
	}

	public static void ToAlpha(UITweener.OnFinished del){
		_Instance.FadeToAlpha(del);
	}

	private void FadeToBlack(UITweener.OnFinished del){
		m_Tween.from = new Color(0, 0, 0, 0f);
		m_Tween.to = new Color(0, 0, 0, 1);

		m_Tween.onFinished = del;

		m_Tween.Reset();
		m_Tween.Play();
	}

	private void FadeToAlpha(UITweener.OnFinished del){
		m_Tween.from = new Color(0, 0, 0, 1f);
		m_Tween.to = new Color(0, 0, 0, 0);

		m_Tween.onFinished = del;

		m_Tween.Reset();
		m_Tween.Play();
	}

}
