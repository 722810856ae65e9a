/*
 * Shows the bars as a level meter: child "Music" + i is shown while 0.2 * i < m_Value, so a value
 * of 0.5 shows bars 0, 1 and 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RobotMusicBar : MonoBehaviour
{

    [Range(0, 1)]
    public float m_Value;

	List<SpriteRenderer> m_Bars = new List<SpriteRenderer>();

	void Start ()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			m_Bars.Add(transform.Find("Music" + i).GetComponent<SpriteRenderer>());
		}
	}

	void Update ()
	{
		for (int i = 0; i < m_Bars.Count; i++)
		{
			m_Bars[i].enabled = 0.2F * i < m_Value;
		}
    }
}
