/// <summary>
/// A null ActionDelegate throws when invoked, so check before calling.
/// </summary>
public delegate void ActionDelegate();

// INFO: To later access the action as a function, use m_Action.Invoke();
public struct ActionAndDistance
{
	/// <summary>
	/// This is null in a default struct, so test it before invoking.
	/// </summary>
	public ActionDelegate m_Action;
	public float m_Distance;
}
