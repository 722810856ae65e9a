// Stand-in for the Unity engine's audio: clips have a name and a length, a source plays one and
// is playing until the clip's length has passed (or for good when it loops). No sound is output.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }

        /// <summary>A blank placeholder clip: silence of the given length.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }

    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        float m_Start = float.PositiveInfinity;
        float m_End = float.NegativeInfinity;
        float m_PausedAt = -1f;
        readonly List<float> m_OneShotEnds = new List<float>();

        float Length(AudioClip c) { return c == null ? 0f : c.length / Mathf.Max(0.01f, Mathf.Abs(pitch)); }

        /// <summary>Playing from its start time until the clip's length has passed (or for good when looping).</summary>
        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled || m_PausedAt >= 0f) return false;
                float now = Time.unscaledTime;
                if (now >= m_Start && (loop ? m_End > m_Start : now < m_End)) return true;
                m_OneShotEnds.RemoveAll(e => e <= now);
                return m_OneShotEnds.Count > 0;
            }
        }

        public float time
        {
            get
            {
                float t = Time.unscaledTime - m_Start;
                if (t < 0f || clip == null) return 0f;
                return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set { m_Start = Time.unscaledTime - value; m_End = m_Start + Length(clip); }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_PausedAt = -1f;
            m_Start = Time.unscaledTime + delay;
            m_End = clip == null ? m_Start : m_Start + Length(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null || !isActiveAndEnabled) return;
            m_OneShotEnds.Add(Time.unscaledTime + Length(clip));
        }

        public void Stop()
        {
            m_Start = float.PositiveInfinity;
            m_End = float.NegativeInfinity;
            m_PausedAt = -1f;
            m_OneShotEnds.Clear();
        }

        public void Pause()
        {
            if (isPlaying) m_PausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (m_PausedAt < 0f) return;
            float paused = Time.unscaledTime - m_PausedAt;
            m_Start += paused;
            m_End += paused;
            m_PausedAt = -1f;
        }

        internal override void OnActivate()
        {
            if (enabled && playOnAwake && clip != null) Play();
        }

        /// <summary>Enabling the source plays it when it plays on awake; disabling it stops it.</summary>
        internal override void OnEnabledChanged(bool value)
        {
            if (value) OnActivate();
            else Stop();
        }

        internal override void OnDeactivate() { Stop(); }

        /// <summary>Plays the clip from a new object at the point, which goes away when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        /// <summary>
        /// This stub accepts and stores any name and always returns true, while Unity returns false
        /// for a parameter that the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
        /// <summary>
        /// This stub reads back only values set through SetFloat, while Unity reads the mixer's
        /// exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
