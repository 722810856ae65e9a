/*
 * Plays clips picked by enum value from three arrays, either at once through the shared
 * AudioSource or after a coroutine delay. It also spawns m_AudioShot copies as children for sounds
 * that need their own source, volume or looping. Init must run before any PlayOneShot, because it
 * fetches the AudioSource they use.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : MainComponent {

    public AudioClip[] m_PickSounds;
    public AudioClip[] m_DropSounds;
    public AudioClip[] m_CustomSounds;
    
    private AudioSource m_Source;

	public GameObject m_AudioShot;

	public override void Init()
    {
        base.Init();

        m_Source = GetComponent<AudioSource>();
    }

    public void PlayOneShot(CustomSoundType type)
    {
        // An enum value past the end of the array plays nothing: with three custom clips, value 3
        // is ignored.
        if ((int)type >= m_CustomSounds.Length) return;

        PlayOneShot(m_CustomSounds[(int)type]);
    }

	public void PlayOneShot(PickSoundType type)
	{
		if ((int)type >= m_PickSounds.Length) return;

		PlayOneShot(m_PickSounds[(int)type]);
	}

	public void PlayOneShot(DropSoundType type)
	{
		if ((int)type >= m_DropSounds.Length) return;

		PlayOneShot(m_DropSounds[(int)type]);
	}

    public void PlayOneShot(CustomSoundType type, float delay)
    {
        if ((int)type >= m_CustomSounds.Length) return;
        
        // The clip is chosen now and played after delay seconds. If this object is deactivated
        // first, the coroutine ends and the sound never plays.
        StartCoroutine(DelayedAudio(m_CustomSounds[(int)type], delay));
    }

	public void PlayOneShot(PickSoundType type, float delay)
	{
        if ((int)type >= m_PickSounds.Length) return;

        StartCoroutine(DelayedAudio(m_PickSounds[(int)type], delay));
	}

	public void PlayOneShot(DropSoundType type, float delay)
	{
        if ((int)type >= m_DropSounds.Length) return;

        StartCoroutine(DelayedAudio(m_DropSounds[(int)type], delay));
	}

    public void PlayOneShot(AudioClip clip)
    {
        if (clip == null) return;

        m_Source.PlayOneShot(clip);
    }

    /// <summary>
    /// Each shot is its own child object, destroyed when the clip ends. Overlapping shots therefore
    /// don't cut one another off, and the caller can adjust or stop the returned object.
    /// </summary>
    public GameObject CreateAudioShot(CustomSoundType type) {
		GameObject go = Instantiate(m_AudioShot, transform);
        go.GetComponent<AudioSource>().clip = m_CustomSounds[(int)type];
		go.GetComponent<AudioSource>().Play();

		Destroy(go, m_CustomSounds[(int)type].length);

		return go;
    }

	public GameObject CreateAudioShot(AudioClip clip) {

        if (clip == null)
            return null;
        
        GameObject go = Instantiate(m_AudioShot, transform);
		go.GetComponent<AudioSource>().clip = clip;
		go.GetComponent<AudioSource>().Play();

		Destroy(go, clip.length);

		return go;
	}

	public GameObject CreateAudioShot(AudioClip clip, bool loop = false)
    {
        if (clip == null)
            return null;

        GameObject go = Instantiate(m_AudioShot, transform);
        go.GetComponent<AudioSource>().clip = clip;
		go.GetComponent<AudioSource>().Play();

		// Looping shots are never destroyed here; the caller owns the returned object and must
		// remove it.
		if (!loop)
			Destroy(go, clip.length);

		return go;
    }

    public GameObject CreateAudioShot(AudioClip clip, float volume = 1F, bool loop = false)
    {
        if (clip == null)
            return null;

        GameObject go = Instantiate(m_AudioShot, transform);
        go.GetComponent<AudioSource>().clip = clip;
        go.GetComponent<AudioSource>().volume = volume;
        go.GetComponent<AudioSource>().Play();

        if (!loop)
            Destroy(go, clip.length);

        return go;
    }

    IEnumerator DelayedAudio(AudioClip clip, float delay) {
        yield return new WaitForSeconds(delay);
        PlayOneShot(clip);
    }
}
