// Stand-in for the Unity engine's Animator and legacy Animation: parameters are stored and read
// back; no controller asset exists, so a state changes only through Play, which sets a layer's
// state and normalized time (the time then runs on with the frames, one state lasting a second).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// In this stub the length is always one second, while Unity gives the length in seconds of
        /// the state that is playing.
        /// </summary>
        public float length { get { return 1f; } }
        public float speed { get; internal set; }
        public bool loop { get { return false; } }
        public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_Name ?? "")); } }
        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
        public bool IsTag(string tag) { return false; }
    }

    public class RuntimeAnimatorController : Object { }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class Animator : Behaviour
    {
        static readonly List<Animator> s_All = new List<Animator>();

        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();
        readonly Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();
        readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;
        public AnimatorCullingMode cullingMode;

        public Animator() { s_All.Add(this); }

        public static int StringToHash(string name) { return name.GetHashCode(); }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        /// <summary>
        /// This stub ignores dampTime and deltaTime and sets the value at once, while Unity moves
        /// the parameter toward the value over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public int GetInteger(string name) { return m_Ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }

        /// <summary>True while a trigger is set and not yet consumed (no controller consumes it here).</summary>
        public bool IsTriggerSet(string name) { return m_Triggers.Contains(name); }

        public int layerCount { get { return 1; } }
        public float GetLayerWeight(int layerIndex) { return m_LayerWeights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1f : 0f); }
        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int l = layer < 0 ? 0 : layer;
            float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            m_States[l] = new AnimatorStateInfo { m_Name = stateName, normalizedTime = t, speed = speed };
        }

        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // This stub ignores transitionDuration and switches state at once, while Unity blends
            // into the new state over that duration.
            Play(stateName, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return m_States.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : new AnimatorStateInfo { m_Name = "", speed = speed };
        }

        /// <summary>
        /// Always false in this stub, because CrossFade switches at once, while Unity reports true
        /// during a blend.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
        public void Rebind() { m_States.Clear(); }
        public void Update(float deltaTime) { Advance(deltaTime); }

        void Advance(float deltaTime)
        {
            foreach (int layer in new List<int>(m_States.Keys))
            {
                AnimatorStateInfo s = m_States[layer];
                s.normalizedTime += deltaTime * speed;
                m_States[layer] = s;
            }
        }

        internal static void UpdateAll(float deltaTime)
        {
            s_All.RemoveAll(a => a.m_Destroyed);
            foreach (Animator a in s_All.ToArray())
                if (a.isActiveAndEnabled) a.Advance(deltaTime);
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    /// <summary>The legacy Animation component: which clip plays; no clip assets exist here.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        float m_EndTime = float.NegativeInfinity;

        public bool isPlaying { get { return Time.time < m_EndTime; } }

        public bool Play()
        {
            m_EndTime = Time.time + (clip != null ? clip.length : 1f);
            return true;
        }

        /// <summary>
        /// This stub ignores the animation name and plays the assigned clip, while Unity plays the
        /// clip with that name.
        /// </summary>
        public bool Play(string animation) { return Play(); }
        public void Stop() { m_EndTime = float.NegativeInfinity; }
        public void Stop(string name) { Stop(); }
    }
}
