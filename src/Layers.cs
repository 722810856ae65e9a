/// <summary>
/// The layer numbers Character moves itself and its items between. UI is the engine's layer 5;
/// Ground is 8, the layer of GravityObject's default ground mask (256).
/// </summary>
public enum Layers
{
	Default = 0,
	UI = 5,
	Ground = 8,
	Dragged = 9
}
