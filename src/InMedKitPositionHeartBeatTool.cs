/*
 * On snapping into a holder, also sets its SwitchSpriteOnDown component back to the initial
 * sprite.
 */
using UnityEngine;

public class InMedKitPositionHeartBeatTool : InMedKitPosition {

	public override void OnSnapped(SnapperHolder sh)
	{
		base.OnSnapped (sh);

		GetComponent<SwitchSpriteOnDown>().SetInitSprite();
	}
}
