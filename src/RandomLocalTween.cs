/*
 * Moves the object endlessly between random entries of m_Positions with a TweenLocalPosition. Each
 * finished tween starts the next one from where it ended, until StopAnimation clears the callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomLocalTween : MonoBehaviour {

	private int m_LastIndex;
	public List <Vector3> m_Positions;
	private TweenLocalPosition m_Tween;

	void Start () {
		m_Tween = GetComponent <TweenLocalPosition> ();
		StartMoving ();
	}

	private void StartMoving () {
		m_Tween.from = transform.localPosition;
		m_Tween.to = GetPosition ();
		m_Tween.duration = GetDuration (m_Tween.to);
		m_Tween.onFinished = StartMoving;
		m_Tween.Reset ();
		m_Tween.enabled = true;
	}
	
	private Vector3 GetPosition () {
		int index = 0;
		index = Random.Range (0, m_Positions.Count);
		// Rerolls until the index differs from the previous one, unless there is only one
		// position. Because m_LastIndex starts at 0, the first target is never index 0 when there
		// are several positions.
		while (index == m_LastIndex && m_Positions.Count > 1) {
			index = Random.Range (0, m_Positions.Count);
		}
		m_LastIndex = index;
		return m_Positions [index];
	}

	private float GetDuration (Vector3 pos) {
		// Only vertical distance counts: 250 units of y take 2.5 seconds, and a purely horizontal
		// move takes zero.
		return (Mathf.Abs (pos.y - transform.localPosition.y)) / 100f;
	}

	public void StopAnimation () {
		m_Tween.onFinished = null;
	}
}
