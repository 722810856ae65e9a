using UnityEngine;

/// <summary>
/// A character's illness. A sick character takes the sick pose of its condition, shuts its eyes,
/// shows the sick mouth and gets a bubble for the condition when held; the tool that treats that
/// condition heals it.
/// </summary>
public class SickMode : MonoBehaviour
{
	public bool m_IsSick;
	public ConditionType m_SickType;

	/// <summary>
	/// Called from Character.Start, so a character set sick in the scene shows its condition.
	/// </summary>
	public void Init()
	{
		if (m_IsSick)
			ApplyCondition(m_SickType, true);
	}

	/// <summary>
	/// Puts the character into the condition (value true) or back to health (false). As in
	/// Character.OnEnable, the animator's SickIndex is one lower than the condition, so health is -1.
	/// </summary>
	public void ApplyCondition(ConditionType type, bool value)
	{
		Character c = GetComponent<Character>();
		m_IsSick = value;
		m_SickType = value ? type : ConditionType.None;
		GetComponent<Animator>().SetInteger("SickIndex", (int)m_SickType - 1);
		c.m_ClosedEyes = value;
		c.m_EmotionsPlayer.SetFloat("Sickness", value ? 1.0f : 0f);
		if (value)
			App._Instance.m_BubblesController.RegisterSickCharacter(c, type);
		else
			App._Instance.m_BubblesController.UnregisterCharacter(c);
	}

	/// <summary>
	/// Cures the character only when it is sick with this condition; any other call does nothing,
	/// so tools may call it every frame.
	/// </summary>
	public void Heal(ConditionType type)
	{
		if (m_IsSick && m_SickType == type)
			ApplyCondition(type, false);
	}
}
