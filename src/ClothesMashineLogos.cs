/*
 * Cycles through this object's child logos one at a time. The current logo slides out sideways and
 * is deactivated. The next one in the step direction slides in from the opposite side, while the
 * sibling "Shirts" texture scrolls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class ClothesMashineLogos : MonoBehaviour {
    public int m_Index;
    private List<GameObject> m_Logos = new List<GameObject>();
    private Transform m_Shirts;
    void Start () {
        m_Logos = transform.Cast<Transform>().Select(x => x.gameObject).ToList();
        m_Shirts = transform.parent.Find("Shirts");
    }
    public void SwitchLogo(int step)
    {
        // The index is copied because the completion callback runs after m_Index has changed.
        int temp = m_Index;
        Vector3 end = m_Logos[m_Index].transform.position + new Vector3(0.85f * step, 0f, 0f);
        Vector3 start = m_Logos[m_Index].transform.parent.position;
        TweenPosition.Begin(m_Logos[m_Index], 0f, 0.14f, end, start, delegate () { m_Logos[temp].SetActive(false); }, UITweener.Method.Linear);
        int s = step;
        // Wraps a backward step past index 0. With 5 logos, index 0 and step -1 give step 4 and
        // index 4. Index 4 and step 1 wrap to 0 through the modulo.
        if (m_Index + step < 0)
            step += m_Logos.Count;
        m_Index = (m_Index + step) % m_Logos.Count;
        // Shirt texture scrolls opposite to the step sign; the unwrapped step keeps the direction.
        TweenUVOffset.Begin(m_Shirts.gameObject, 0.28f, s > 0 ? -1 : 1, 0f);
        end = m_Logos[m_Index].transform.parent.position;
        // The incoming logo starts 0.85 to the side opposite the outgoing one's exit and tweens to
        // the shared parent position.
        start = m_Logos[m_Index].transform.parent.position + new Vector3(-0.85f * s, 0f, 0f);
        m_Logos[m_Index].SetActive(true);
        m_Logos[m_Index].transform.position = start;
        TweenPosition.Begin(m_Logos[m_Index], 0.14f, 0.14f, end, start, null, UITweener.Method.Linear);
    }
    public int GetIndex()
    {
        return m_Index;
    }
}
