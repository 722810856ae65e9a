/// <summary>
/// The stretcher inside the ambulance: a character laid on it takes the lying pose like on any
/// AnimationSnapper. The sliding door locks in whoever lies on it, and a character sent to the
/// ambulance from the selection panel is placed on it with SimulateSnap.
/// </summary>
public class CarBedAnimationSnapper : AnimationSnapper
{
}
