/*
 * Calls the ambulance's FirstEntry one second after this object first becomes visible to a camera.
 */
using UnityEngine;

public class GarageTrigger : MonoBehaviour
{
    public Ambulance m_Car;
    public bool m_First = true;

    private void OnBecameVisible()
    {
        if (m_First)
        {
            Invoke("Delayed", 1f);
        }
    }

    public void Delayed()
    {
        m_First = false;
        m_Car.FirstEntry();
    }
}
