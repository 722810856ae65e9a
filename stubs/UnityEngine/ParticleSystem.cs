// Stand-in for the Unity engine's ParticleSystem: its playing state, emission on/off and main
// module settings; the module structs are handles onto the system, as in the engine. No particles
// are simulated or drawn.
namespace UnityEngine
{
    /// <summary>
    /// Play, Pause, Stop and Clear only set flags or zero a counter, and pass the call to child
    /// systems when withChildren is set. Curves hold one constant, unlike Unity's curve and random
    /// modes.
    /// </summary>
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get { return m_System.m_Emitting; } set { m_System.m_Emitting = value; } }
            public MinMaxCurve rateOverTime { get { return m_System.m_Rate; } set { m_System.m_Rate = value; } }
            public MinMaxCurve rate { get { return rateOverTime; } set { rateOverTime = value; } }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
            public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
        }

        internal bool m_Emitting = true;
        internal MinMaxCurve m_Rate = 10f;
        internal MinMaxGradient m_StartColor = Color.white;
        internal MinMaxCurve m_StartSize = 1f;
        internal MinMaxCurve m_StartLifetime = 5f;
        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal bool m_PlayOnAwake = true;
        internal float m_SimulationSpeed = 1f;
        bool m_Playing;
        bool m_Paused;
        int m_Emitted;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(this); } }

        public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing; } }
        public bool isEmitting { get { return m_Playing && !m_Paused && m_Emitting; } }

        /// <summary>Particles emitted with Emit since the last Clear (nothing is simulated).</summary>
        public int particleCount { get { return m_Emitted; } }

        public void Play(bool withChildren = true) { m_Playing = true; m_Paused = false; ForChildren(withChildren, p => p.Play(false)); }
        public void Pause(bool withChildren = true) { m_Paused = true; ForChildren(withChildren, p => p.Pause(false)); }
        public void Stop(bool withChildren = true) { m_Playing = false; m_Paused = false; ForChildren(withChildren, p => p.Stop(false)); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(withChildren); if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) Clear(withChildren); }
        public void Clear(bool withChildren = true) { m_Emitted = 0; ForChildren(withChildren, p => p.Clear(false)); }
        /// <summary>
        /// Only adds to the counter that particleCount reads: unlike Unity, no particle is made,
        /// and none dies when its lifetime runs out.
        /// </summary>
        public void Emit(int count) { m_Emitted += count; }
        /// <summary>
        /// Returns the playing flag alone, where Unity reports whether particles are still alive or
        /// more will be emitted.
        /// </summary>
        public bool IsAlive(bool withChildren = true) { return m_Playing; }

        void ForChildren(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren) return;
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) action(p);
        }

        internal override void OnActivate() { if (m_PlayOnAwake) m_Playing = true; }
        internal override void OnDeactivate() { m_Playing = false; }
    }
}
