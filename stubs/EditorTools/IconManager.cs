// Stands in for the editor tool IconManager, which shows a label icon (a gizmo) on an object in
// the editor's scene view. There is no editor here: it only remembers which icon each object
// has, without keeping the object alive.
using System.Runtime.CompilerServices;
using UnityEngine;

public static class IconManager
{
    public enum LabelIcon
    {
        Gray
    }

    private static readonly ConditionalWeakTable<GameObject, object> s_Icons =
        new ConditionalWeakTable<GameObject, object>();

    public static void SetIcon(GameObject gObj, LabelIcon icon)
    {
        if (ReferenceEquals(gObj, null))
        {
            return;
        }
        s_Icons.AddOrUpdate(gObj, icon);
    }

    public static void RemoveIcon(GameObject gObj)
    {
        if (ReferenceEquals(gObj, null))
        {
            return;
        }
        s_Icons.Remove(gObj);
    }
}
