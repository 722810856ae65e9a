/// <summary>
/// The stretcher inside the ambulance: a character laid on it takes the lying pose like on any
/// AnimationSnapper. The sliding door locks in whoever lies on it, and a character sent to the
/// ambulance from the selection panel is placed on it with SimulateSnap.
/// </summary>
public class CarBedAnimationSnapper : AnimationSnapper
{
	public CarSlidingDoor m_Door;

	/// <summary>
	/// A patient laid on it while the door is shut is locked in at once, as the door's shutting would.
	/// </summary>
	public override void OnSnapped(Snapper g)
	{
		base.OnSnapped(g);
		if (!m_Door.m_isOpen)
			m_Door.SavePatientColliders();
	}
}
