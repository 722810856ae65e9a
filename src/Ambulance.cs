using UnityEngine;

/// <summary>
/// The ambulance. It waits outside until the garage is first seen; FirstEntry then drives it in
/// along its own TweenLocalPosition, and once it is parked (m_InHospital) its doors open and close.
/// Parked, it has a patient from the selection panel, if one is left there, on its inner stretcher
/// behind the shut sliding door (laid once parked: a snap tweens in world space, not with the car).
/// </summary>
public class Ambulance : MonoBehaviour
{
	public bool m_InHospital;
	public CarBedAnimationSnapper m_Stretchers;

	public void FirstEntry()
	{
		TweenLocalPosition t = GetComponent<TweenLocalPosition>();
		t.onFinished = delegate
		{
			m_InHospital = true;
			CharSelectionRefactor s = App._Instance.m_CharSelectionR;
			if (s.m_CharactersInGUI.Count > 0)
				s.MoveCharacterToStretchers(s.m_CharactersInGUI[0], m_Stretchers);
		};
		t.Play(true);
	}
}
