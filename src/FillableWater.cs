/*
 * The PotWater child moves between its starting local position, which counts as empty, and m_Full
 * as the level changes; for example, a value of 0.5 places it halfway. Colour is applied to its
 * SpriteRenderer.
 */
using UnityEngine;

public class FillableWater : FillWaterToGlass {
    Transform m_Water;
    Vector3 m_Empty;
    public Vector3 m_Full;

    protected override void Start()
    {
        base.Start();
        m_Water = transform.Find("PotWater");
        m_Empty = m_Water.transform.localPosition;
        FindMaterial();
    }
    public override void SetWaterLevel(float value)
    {
        base.SetWaterLevel(value);
        m_Water.transform.localPosition = Vector3.Lerp(m_Empty, m_Full, m_Value);
    }
    public override void SetColor(Color c)
    {
        transform.Find("PotWater").GetComponent<SpriteRenderer>().color = c;
    }

}
