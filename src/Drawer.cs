using UnityEngine;

public class Drawer : InteractableObject {
	[HideInInspector]
	public bool m_IsOpened;
	public Vector3 m_OpenPosition;
	private Vector3 m_StartPosition;
	private TweenLocalPosition m_DrawerTween;

	public AudioClip m_OpenSound;
	public AudioClip m_CloseSound;
	private AudioSource m_Source;

	protected override void Start()
	{
		base.Start();
		m_DrawerTween = GetComponent<TweenLocalPosition>();
		m_StartPosition = transform.localPosition;
		m_Source = GetComponent<AudioSource>();
	}

	public override void ActionClick(Vector3 mousePosition)
	{
		// State flips before the tween and sound so both use the new state.
		m_IsOpened = !m_IsOpened;
		ToggleDrawer(m_IsOpened);
		base.ActionClick(mousePosition);
		m_Source.clip = m_IsOpened ? m_OpenSound : m_CloseSound;
		m_Source.Play();
	}

	private void ToggleDrawer(bool open)
	{
		m_DrawerTween.from = open ? m_StartPosition : m_OpenPosition;
		m_DrawerTween.to = open ? m_OpenPosition : m_StartPosition;
		// The handler removes itself after running so a later open does not hide the holder.
		if (!open)
		{
			//disable holder when closing drawer
			m_DrawerTween.onFinished = new UITweener.OnFinished(() =>
			{
				transform.Find("HoldParent").gameObject.SetActive(false);
				m_DrawerTween.onFinished = null;
			});
		}
		else
		{
			// Opening shows the holder at once, while closing hides it only after the tween ends; a
			// close still running loses its handler, so it cannot hide the holder of the open drawer.
			m_DrawerTween.onFinished = null;
			transform.Find("HoldParent").gameObject.SetActive(true);
		}
		m_DrawerTween.Reset();
		m_DrawerTween.enabled = true;
	}
}
