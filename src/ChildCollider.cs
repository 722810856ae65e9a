using UnityEngine;

/// <summary>
/// Marks a collider on a child part of a draggable object. InputProcess treats a press on it as a
/// drag that pushes the camera at the screen edges, and IncubatorLid leaves it enabled when it
/// closes over the held object.
/// </summary>
public class ChildCollider : MonoBehaviour
{
}
