/*
 * Refills a vending machine when it is enabled. It counts the grandchildren under the "Foods"
 * child. If there are none, it destroys that child and clones m_InnerReff in its place. It then
 * rebuilds each PolygonBuilding mesh in the clone. A "Foods" child must exist at every enable.
 */
using UnityEngine;

public class WendingResuply : MonoBehaviour 
{
    public Transform m_InnerReff;

    void OnEnable()
    {
        int i = 0;
        Transform foods = transform.Find("Foods");
        foreach (Transform t in foods)
        {
            i += t.childCount;
        }  
        if(i <= 0)
        {
            Destroy(transform.Find("Foods").gameObject);
            Transform foods2 = (Transform)Instantiate(m_InnerReff, this.transform);
            // Renamed so the next enable finds the replacement by the same name.
            foods2.name = "Foods";
            PolygonBuilding[] pbs = foods2.GetComponentsInChildren<PolygonBuilding>();
            foreach(var v in pbs)
            {
                v.CreateMesh(v.m_GroundVertexes, false);
            }
        }
    }
}
