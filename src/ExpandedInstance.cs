/*
 * On a press, while m_Dublicated is false, this creates the duplicate through the base class and
 * then activates every child of this object.
 */
using UnityEngine;

public class ExpandedInstance : ObjectInstanceCreator
{

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        if (!m_Dublicated)
        {            
            CreateInstance();
        }
    }
    protected override void CreateInstance()
    {
        base.CreateInstance();
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }

    }
}
