/*
 * A chair snap point: when a Snapper is seated, it hands the seated Character to its Laptop and
 * turns the laptop's particles on, then undoes both on release.
 */
using UnityEngine;

public class ChairSnapperLaptop: AnimationSnapper {

    public Laptop m_Laptop;

    public override void OnSnapped(Snapper g) {
        base.OnSnapped(g);
        m_Laptop.m_SittingCharacter = g.GetComponent<Character>();
        m_Laptop.EnableParticles(true);
    }

    public override void OnReleased(Snapper g) {
        base.OnReleased(g);
        m_Laptop.EnableParticles(false);
        m_Laptop.m_SittingCharacter = null;
    }

}
