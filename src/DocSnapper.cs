/*
 * When something snaps in, this records the _Alpha of that object's Mask material, or 0 if it has
 * no Mask. It destroys the object after 0.4 seconds, then copies the stored value onto this
 * holder's own Mask and leaves the holder free again.
 */
using UnityEngine;

public class DocSnapper : SnapperHolder {
    float m_matValue;

    public override void OnSnapped(Snapper g)
    {
        if(g.transform.Find("Mask"))
        {
            m_matValue = g.transform.Find("Mask").GetComponent<MeshRenderer>().material.GetFloat("_Alpha");

        }
        else
        {

            m_matValue = 0;
        }
        App._Instance.m_Sounds.PlayOneShot(m_SnapSound);

        GameObject.Destroy(g.gameObject, 0.4f);
        Invoke("ResetMaterial", 0.4f);
        m_HoldingObject = false;
    }

    public void ResetMaterial()
    {
        transform.Find("Mask").GetComponent<MeshRenderer>().material.SetFloat("_Alpha", m_matValue);
    }

}
