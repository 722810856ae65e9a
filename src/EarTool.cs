/*
 * A mountable ear tool that shows its m_Light object only while pressed, after the base press and
 * release handling runs.
 */
using UnityEngine;

public class EarTool : ArmsUpMount
{
    public GameObject m_Light = null;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        m_Light.SetActive(true);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);

        m_Light.SetActive(false);
    }
}
