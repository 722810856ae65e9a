/*
 * Spreads characters apart in z so none sit at nearly the same depth. One overload raises a single
 * character's z past each registered character within 0.12 of it. The other sorts the current
 * floor's free characters by z and separates neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharRepositioning : MainComponent 
{
	public List<Character> m_SortingCharacterList = new List<Character>();
	public List<Character> m_Characters = new List<Character>();

	public void RegisterCharacter(Character c)
	{
		m_Characters.Add(c);
	}

	public void RepositionCharacters(Character charact)
	{
		for(int i = 0; i < m_Characters.Count; i++)
		{
            if(Mathf.Abs(charact.transform.position.z - m_Characters[i].transform.position.z) < 0.12f)
			{
				// Each hit adds 0.125 plus up to 0.1 at random, and later checks use the moved
				// position.
				charact.transform.position += new Vector3(0, 0, 0.125f + Random.Range(0f, 0.1f));
			}
		}
	}

	public void RepositionCharacters()
	{
		AddSortingCharacters();

		// Neighbours closer than 0.12 in z have the later one moved forward by 0.07, and the scan
		// starts over from the first pair.
		for(int i = 0; i < m_SortingCharacterList.Count - 1; i++)
		{
			if(Mathf.Abs(m_SortingCharacterList[i].transform.position.z - m_SortingCharacterList[i+1].transform.position.z) < 0.12f)
			{
				m_SortingCharacterList[i+1].transform.position -= new Vector3(0, 0, 0.07f);
				i = -1;
			}
		}
		
	}

	private void AddSortingCharacters()
	{
		m_SortingCharacterList.Clear();
		for(int i = 0; i < m_Characters.Count; i++)
		{
				// Only characters on the current floor, not in the GUI and without a Snapper
				// parent are sorted.
				if(m_Characters[i].m_Floor != App._Instance.m_Camera.m_CurrentFloor)
				{
					continue;
				}

				if(m_Characters[i].m_InGUI)
				{
					continue;
				}

				if(m_Characters[i].GetComponent<Snapper>().m_Parent != null)
				{
					continue;
				}

				m_SortingCharacterList.Add(m_Characters[i]);
		}

		m_SortingCharacterList.Sort(delegate (Character x1, Character x2)
		{
			// Compares x2 to x1, so the list runs from highest z to lowest.
			Vector3 y1 = x2.transform.position;
			return y1.z.CompareTo(x1.transform.position.z);
		});
	}
}
