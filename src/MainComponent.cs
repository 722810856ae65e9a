/*
 * Base class giving components Init and LateInit hooks, both empty by default.
 */
using UnityEngine;

public class MainComponent : MonoBehaviour {

	public virtual void Init() {}
	public virtual void LateInit() {}

}
