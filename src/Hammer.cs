/*
 * When pressed and entering a character's collider, the hammer sets a Wow expression and enables
 * its own animator. It disables the animator again when leaving that same character's collider.
 */
using UnityEngine;

public class Hammer : InteractableObject
{
    //Variables
    public Character m_Character;
    private Animator m_Animator;

    protected override void Start()
    {
        base.Start();

        m_Animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (m_Pressed == false) return;

        Character hp = c.GetComponent<Character>();

        if (hp == null) return;

        m_Character = hp;

        m_Character.PlayFacialExpression(ExpressionType.Wow);
        m_Animator.enabled = true;
    }

    private void OnTriggerExit2D(Collider2D c)
    {
        if (m_Character != null)
        {
            // Ignores exits from any collider other than the tracked character's own object.
            if (c.GetComponent<Character>() == m_Character && c.gameObject == m_Character.gameObject)
            {
                m_Animator.enabled = false;
                m_Character = null;
            }
        }
    }
}
