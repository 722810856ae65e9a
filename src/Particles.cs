/*
 * Spawns prefabs from m_Particles, indexed by the ParticleType value, and destroys each one after
 * destroy seconds (2 by default). The first overload places the copy in world space. The parented
 * overloads set a local position, and one of them also sets a local scale.
 */
using UnityEngine;

public class Particles : MonoBehaviour {

    public GameObject[] m_Particles;

	public void CreateParticle(ParticleType type, Vector3 pos, float destroy = 2F) {
		GameObject go = Instantiate(m_Particles[ (int) type] , pos, Quaternion.identity);

		Destroy(go, destroy);
	}

	public void CreateParticle(ParticleType type, Vector3 pos, Transform parent, float destroy = 2F) {
		GameObject go = Instantiate(m_Particles[(int)type], parent);
		go.transform.localPosition = pos;

		Destroy(go, destroy);
    }

    public void CreateParticle(ParticleType type, Vector3 pos, Vector3 scale, Transform parent, float destroy = 2F) {
        GameObject go = Instantiate(m_Particles[(int)type], parent);
        go.transform.localPosition = pos;
        go.transform.localScale = scale;

        Destroy(go, destroy);
    }

}
