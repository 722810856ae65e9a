/*
 * Holds the linked StretchersAnimationSnapper and offers the state and animation entry points that
 * StrechersSnapper calls with "down" and "up".
 */
using UnityEngine;

public class Stretchers : InertableObject
{
	public StretchersAnimationSnapper m_inner;

    void OnEnable()
    {
    }

	public void ChangeState(string which)
    {
    }

    public void AnimateDown()
    {

    }

    public void AnimateUp()
    {

    }
}
