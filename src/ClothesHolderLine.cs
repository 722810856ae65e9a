/*
 * Keeps a row of clothes holders along the segment from m_HolderStart to m_HolderEnd. A holder
 * being dragged sets m_CurrentlyDragging and calls CalcOtherClothes, which puts it back on the
 * segment and pushes its neighbours outward. Each lower index stays at least 0.05 of the segment
 * nearer m_HolderEnd than the next. The shared AudioSource's volume follows how fast the drag
 * moves.
 */
using System.Collections.Generic;
using UnityEngine;
public class ClothesHolderLine : MonoBehaviour {
    public ClothesSnapperHolder m_CurrentlyDragging;
    public Transform m_HolderStart;
    public Transform m_HolderEnd;
    public List<ClothesSnapperHolder> m_Holders = new List<ClothesSnapperHolder>();
    public AudioSource m_Audio;
    void Start () {
        // Each holder gets a back-reference and is moved onto the segment at its projected factor,
        // clamped to the range its index allows.
        for (int i = 0; i < m_Holders.Count; i++)
        {
            m_Holders[i].m_Parent = this;
            float factor = GetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_Holders[i].transform.position);
            SetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_Holders[i].transform, factor, i);
        }
        m_Audio = GetComponent<AudioSource>();
    }
    public void CalcOtherClothes()
    {
        if (m_CurrentlyDragging == null)
            return;
        // Stays at index 0 if the dragged holder is not in m_Holders.
        int draggedIndex = 0;
        for (int i = 0; i < m_Holders.Count; i++)
        {
            if (m_CurrentlyDragging == m_Holders[i])
            {
                draggedIndex = i;
                break;
            }
        }
        float factor = GetPointFactor(m_HolderStart.position,m_HolderEnd.position,m_Holders[draggedIndex].transform.position);
        SetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_CurrentlyDragging.transform, factor, draggedIndex);
        // Walks from the dragged holder toward index 0. Whenever a lower neighbour is not more
        // than 0.05 past a holder toward the end, that neighbour is put exactly 0.05 past it, so
        // one push can ripple down the row. Example: dragged index 2 at 0.50 and index 1 at 0.52
        // moves index 1 to 0.55.
        for (int i = draggedIndex; i > 0; i--)
        {
            float factor1 = GetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_Holders[i].transform.position);
            float factor2 = GetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_Holders[i - 1].transform.position);
            if(factor1 + 0.05f >= factor2)
            {
                SetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_Holders[i - 1].transform, factor1 + 0.05f, i -1);
            }
        }
        // Mirror walk toward the last index, pushing each following holder to 0.05 below the one
        // before it.
        for (int i = draggedIndex; i < m_Holders.Count - 1; i++)
        {
            float factor1 = GetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_Holders[i ].transform.position);
            float factor2 = GetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_Holders[i + 1].transform.position);
            if (factor1 - 0.05f <= factor2)
            {
                SetPointFactor(m_HolderStart.position, m_HolderEnd.position, m_Holders[i + 1].transform, factor1 - 0.05f, i + 1);
            }
        }
    }
    public void SoundVolume(float deltaMagnitude)
    {
        if (m_Audio == null)
            return;
        // Volume moves toward the drag distance by at most 7 per second, so it rises and fades
        // gradually instead of jumping each frame.
        m_Audio.volume = Mathf.MoveTowards(m_Audio.volume, deltaMagnitude, Time.deltaTime * 7f);
    }
    /// <summary>
    /// Projects P onto the segment in the XY plane only, giving 0 at A and 1 at B. Example: A
    /// (0,0), B (10,0) and P (4,3) give 40 / 100 = 0.4. Points beyond either end clamp to 0 or 1.
    /// </summary>
    float GetPointFactor(Vector3 A, Vector3 B, Vector3 P)
    {
        Vector3 AP = P - A;       //Vector from A to P   
        Vector3 AB = B - A;       //Vector from A to B  
        float magnitudeAB = AB.x * AB.x + AB.y * AB.y;     //Magnitude of AB vector (it's length squared)     
        float ABAPproduct = AP.x * AB.x + AP.y * AB.y;    //The DOT product of a_to_p and a_to_b     
        float factor = ABAPproduct / magnitudeAB; //The normalized "distance" from a to your closest point  
        factor = Mathf.Clamp(factor, 0f, 1f);
        return factor;
    }
    void SetPointFactor(Vector3 A, Vector3 B,Transform P, float factor, int i)
    {
        Vector3 AB = B - A;       //Vector from A to B  
        factor = Mathf.Clamp(factor, 0f, 1f);
        // Leaves 0.05 steps of room for the holders on each side. With 4 holders, index 0 stays
        // within 0.2..1 and index 3 within 0.05..0.85.
        factor = Mathf.Clamp(factor, 0.05f * (m_Holders.Count - i), 1f - (0.05f * i));
        // The result includes z interpolated between the endpoints, so the holder also takes the
        // line's depth.
        P.position =  A + (AB * factor);             //The closest point
    }

    void OnDrawGizmos()
    {
        if (m_HolderEnd == null || m_HolderStart == null)
            return;
        Gizmos.DrawLine(m_HolderStart.position, m_HolderEnd.position);
    }
}
