using UnityEngine;

/// <summary>
/// The cross-promotion video, the "CROSSPROMO" ad: once it has been watched to its end, the
/// finish action runs (FloorLocks unlocks the floors for a time).
/// </summary>
public class CrossPromoteVideo : MonoBehaviour
{
	public static CrossPromoteVideo m_Instance;

	/// <summary>Plays the video while shown; the video's end calls VideoWatched.</summary>
	public GameObject m_Video;

	private ActionDelegate m_FinishAction;

	void Awake()
	{
		m_Instance = this;
	}

	public void SetFinishAction(ActionDelegate action)
	{
		m_FinishAction = action;
	}

	public void Play()
	{
		m_Video.SetActive(true);
	}

	public void VideoWatched()
	{
		m_Video.SetActive(false);

		if (m_FinishAction != null)
			m_FinishAction();
	}
}
