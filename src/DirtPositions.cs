/*
 * Spawns dirt copies at randomly chosen anchor points. On enable, the index list is rebuilt and
 * shuffled, and each empty slot of m_Dirt1 gets a new instance parented to the anchor at that
 * slot's shuffled index. ShuffleList provides an in-place Fisher–Yates shuffle.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirtPositions : MonoBehaviour {

    public Transform[] m_Positions;
    public GameObject m_DirtReference;
    private List<int> m_Indexes = new List<int>();


    /// <summary>
    /// Slots that already hold dirt are kept. The positions array needs at least as many entries as
    /// there are slots.
    /// </summary>
    public GameObject[] m_Dirt1 = new GameObject[3];

    private void OnEnable() {
        m_Indexes.Clear();
        for (int i = 0; i < m_Positions.Length; i++) {
            m_Indexes.Add(i);
        }

        RecreateDirt();
    }

    public void RecreateDirt() {
        ShuffleList.Shuffle(m_Indexes);
        for (int i = 0; i < m_Dirt1.Length; i++) {
            RecreateDirt(i);
        }

    }

    public void RecreateDirt(int index) {
        // A destroyed Dirt object compares equal to null in Unity, so cleaned slots get refilled.
        if (m_Dirt1[index] == null) {
            m_Dirt1[index] = Instantiate(m_DirtReference, m_Positions[m_Indexes[index]].position, Quaternion.identity, m_Positions[m_Indexes[index]]);
            m_Dirt1[index].SetActive(true);
        }
    }

}

static class ShuffleList {
    public static void Shuffle<T>(this List<T> list) {
        System.Random r = new System.Random();
        int n = list.Count;
        // Each step swaps element n with a random index from 0 to n. For three items, n=2 picks
        // from 0–2, then n=1 picks from 0–1.
        while (n > 1) {
            n--;
            int k = r.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

}
