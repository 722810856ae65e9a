using UnityEngine;

/// <summary>
/// The ambulance. It waits outside until the garage is first seen; FirstEntry then drives it in
/// along its own TweenLocalPosition, and once it is parked (m_InHospital) its doors open and close.
/// </summary>
public class Ambulance : MonoBehaviour
{
	public bool m_InHospital;

	public void FirstEntry()
	{
		TweenLocalPosition t = GetComponent<TweenLocalPosition>();
		t.onFinished = delegate { m_InHospital = true; };
		t.Play(true);
	}
}
