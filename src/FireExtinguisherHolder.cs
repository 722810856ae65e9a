/*
 * Marks a FireExtinguisher as inside this holder's 2D trigger while the two overlap, so releasing
 * it there sends it home.
 */
using UnityEngine;

public class FireExtinguisherHolder : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("FireExtinguisher"))
        {
            other.GetComponent<FireExtinguisher>().m_InTrigger = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("FireExtinguisher"))
        {
            other.GetComponent<FireExtinguisher>().m_InTrigger = false;
        }
    }
}
