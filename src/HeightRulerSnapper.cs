using UnityEngine;
using System.Collections;

public class HeightRulerSnapper : SnapperHolder {

	private Transform m_CharacterTop;
	public HeightRuler m_HeightTop;

	/// <summary>
	/// The character's "HeightTop" child marks the head height, and MoveTowardsHead moves the ruler
	/// top to it.
	/// </summary>
	public override void OnSnapped(Snapper g)
	{
		base.OnSnapped (g);

		m_CharacterTop = g.transform.Find ("HeightTop");
	}

	protected override void AddSnappEvent(Snapper go)
	{
		base.AddSnappEvent (go);
	}
		
	/// <summary>
	/// The ruler top slides up at 3 units per second and the reading updates every frame until it
	/// is within 0.01 of the top limit.
	/// </summary>
	IEnumerator MoveTowardsTop()
	{
		while(Mathf.Abs(m_HeightTop.transform.position.y - m_HeightTop.m_MaxXY.y) > 0.01f)
		{
			m_HeightTop.transform.position = Vector3.MoveTowards(
				m_HeightTop.transform.position, 
				new Vector3(m_HeightTop.transform.position.x, m_HeightTop.m_MaxXY.y,m_HeightTop.transform.position.z), 
				Time.deltaTime * 3
			);

			m_HeightTop.CalcHeight();

			yield return null;
		}
	}

	/// <summary>
	/// The ruler top slides to the character's head, which must be set by OnSnapped first, or the
	/// loop throws.
	/// </summary>
	IEnumerator MoveTowardsHead()
	{
		while(Mathf.Abs(m_HeightTop.transform.position.y - m_CharacterTop.position.y) > 0.01f)
		{
			m_HeightTop.transform.position = Vector3.MoveTowards(
				m_HeightTop.transform.position, 
				new Vector3(m_HeightTop.transform.position.x, m_CharacterTop.position.y,m_HeightTop.transform.position.z), 
				Time.deltaTime * 3
			);

			m_HeightTop.CalcHeight();

			yield return null;
		}
	}

	protected override void PlaySnapSound()
	{
		base.PlaySnapSound ();

		// Once the character is in place (the snap sound plays), any slide still running ends and
		// the ruler slides to the head.
		StopAllCoroutines();
		StartCoroutine(MoveTowardsHead());
	}

	/// <summary>
	/// When the character is taken off, the ruler slides back up.
	/// </summary>
	public override void OnReleased(Snapper g)
	{
		base.OnReleased (g);

		StopAllCoroutines();
		StartCoroutine(MoveTowardsTop());
	}

}
