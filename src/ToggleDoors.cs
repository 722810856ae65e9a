/*
 * Toggles the doors on press by tweening their rotation between m_OpenRotation and zero and
 * playing the matching door sound.
 */
using UnityEngine;

public class ToggleDoors : InteractableObject {

	public Vector3 m_OpenRotation;
	public bool m_IsOpened = true;
	private TweenRotation m_OpenTween;

	protected override void Start()
	{
		base.Start();
		m_OpenTween = GetComponent<TweenRotation>();
	}

	public override void ActionDown(Vector3 mousePosition)
	{
		m_IsOpened = !m_IsOpened;
		ToggleDoor(m_IsOpened);
		base.ActionClick(mousePosition);
	}

	private void ToggleDoor(bool open)
	{
		// Zero is the open pose and m_OpenRotation the closed one, which fits m_IsOpened starting
		// true.
		m_OpenTween.from = open ? m_OpenRotation : Vector3.zero;
		m_OpenTween.to = open ? Vector3.zero : m_OpenRotation;
		m_OpenTween.Reset();
		m_OpenTween.enabled = true;

		App._Instance.m_Sounds.PlayOneShot(open ? CustomSoundType.DoorsOpen : CustomSoundType.DoorsClose);
	}

}
