/*
 * Keeps at most m_MaxCount freed instances and destroys the oldest when one too many is added;
 * with 10, the 11th addition destroys the first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectInstanceLimiter : MonoBehaviour {
    public int m_MaxCount = 10;
    public List<GameObject> m_FruitList = new List<GameObject>();

    public void AddInstance(GameObject g)
    {
        m_FruitList.Add(g);
        if (m_FruitList.Count > m_MaxCount)
        {
            var obj = m_FruitList[0];
            m_FruitList.RemoveAt(0);
            Destroy(obj);
        }
    }
}
