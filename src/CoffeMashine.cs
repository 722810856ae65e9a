/*
 * Pressing the machine starts the particles of its linked WaterMashineSnapperHolder.
 */
using UnityEngine;

public class CoffeMashine : InteractableObject {

    public WaterMashineSnapperHolder m_Coffe;

    public override void ActionDown(Vector3 mousePosition) {
        base.ActionDown(mousePosition);

        m_Coffe.StartParticles();
    }
}
