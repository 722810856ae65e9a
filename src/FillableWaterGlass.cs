/*
 * The glass level is shown through the PotWater material's _Alpha, which is set to the current
 * value after each change. The same material's colour is used for tinting.
 */
using UnityEngine;

public class FillableWaterGlass : FillWaterToGlass
{
    protected override void FindMaterial()
    {
        m_Material = transform.Find("PotWater").GetComponent<MeshRenderer>().material;
    }
    public override void SetColor(Color c)
    {
        if (m_Material != null)
        {        
            m_Material.color = c;
        }
    }

    public override void SetWaterLevel(float value)
    {
        base.SetWaterLevel(value);
        m_Material.SetFloat("_Alpha", m_Value);
    }
}
