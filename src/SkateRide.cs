/*
 * When released while a Character is snapped onto the board, installs ride start and stop
 * callbacks on the board's InertableObject. They switch the character's "SkateRide" animator state
 * and the "Particle2" trail emission together.
 */
using UnityEngine;

public class SkateRide : InteractableObject
{
    public override void ActionUp(Vector3 mousePosition)
    {
        Snapper s = GetComponent<AnimationSnapper>().m_SnapObject;

        if (s != null && s.GetComponent<Character>() != null)
        {
            // The callbacks capture s, so they keep acting on this character even if the snap
            // changes later, until the next release replaces them.
            GetComponent<InertableObject>().m_StartRide = delegate ()
            {
                s.GetComponent<Character>().SetAnimatorState("SkateRide", true);
                ParticleSystem.EmissionModule emission = transform.Find("Particle2").GetComponent<ParticleSystem>().emission;
                emission.enabled = true;
            };

            GetComponent<InertableObject>().m_StopRide = delegate ()
            {
                s.GetComponent<Character>().SetAnimatorState("SkateRide", false);
                ParticleSystem.EmissionModule emission = transform.Find("Particle2").GetComponent<ParticleSystem>().emission;
                emission.enabled = false;
            };
        }

        base.ActionUp(mousePosition);
    }
}
