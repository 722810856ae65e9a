/*
 * When the flag is grabbed, it is reparented under the camera's floor object for its current
 * floor.
 */
using UnityEngine;

public class FlagSnapper : Snapper {

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        transform.SetParent(App._Instance.m_Camera.m_FloorObjects[m_Floor].transform);
    }
}
