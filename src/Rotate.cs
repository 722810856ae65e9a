using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public float m_SpeedX;
	public float m_SpeedY = 50;
	public float m_SpeedZ;
	private Vector3 m_Angle;

	// Use this for initialization
	void Start () {
		m_Angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Angles accumulate in m_Angle rather than being read back from eulerAngles, so Unity's
		// normalised values never feed into the next frame.
		m_Angle.y += Time.deltaTime * m_SpeedY;
		m_Angle.x += Time.deltaTime * m_SpeedX;
		m_Angle.z += Time.deltaTime * m_SpeedZ;
		transform.eulerAngles = m_Angle;
	}
}
