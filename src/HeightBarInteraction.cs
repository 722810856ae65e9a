/*
 * On a press, restarts the text colour tween from its start and plays the attached sound, unless
 * the height snapper already holds something.
 */
using UnityEngine;

public class HeightBarInteraction : InteractableObject {

	public HeightRulerSnapper m_HeightSnapper;
	public TweenTextMeshColor m_Tween;

	public override void ActionDown(Vector3 mousePosition)
	{
		base.ActionDown (mousePosition);

		if (m_HeightSnapper.m_HoldingObject)
			return;

		if(m_Tween)
		{
			m_Tween.Reset();
			m_Tween.Play(true);
		}

		GetComponent<AudioSource>().Play();
	}
}
