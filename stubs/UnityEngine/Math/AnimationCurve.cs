// Stand-in for the Unity engine's AnimationCurve and Keyframe: a curve through keys, evaluated
// with cubic Hermite interpolation using the keys' tangents, held constant outside its keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // A copy of the keys, sorted by time; setting replaces them all.
        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
                SortKeys();
            }
        }

        public int length { get { return m_Keys.Count; } }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        private void SortKeys()
        {
            // Stable sort by time.
            List<Keyframe> sorted = new List<Keyframe>(m_Keys.Count);
            foreach (Keyframe k in m_Keys)
            {
                int i = sorted.Count;
                while (i > 0 && sorted[i - 1].time > k.time) i--;
                sorted.Insert(i, k);
            }
            m_Keys = sorted;
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 0;
            while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
            Keyframe k0 = m_Keys[i];
            Keyframe k1 = m_Keys[i + 1];
            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            // An infinite tangent makes the segment a step that holds the first key's value.
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        // Adds a key with smooth tangents (the slope between its neighbours); -1 if a key already has that time.
        public int AddKey(float time, float value)
        {
            int index = InsertIndex(time);
            if (index < 0) return -1;
            float tangent = 0f;
            bool hasPrev = index > 0, hasNext = index < m_Keys.Count;
            if (hasPrev && hasNext)
            {
                Keyframe p = m_Keys[index - 1], q = m_Keys[index];
                tangent = (q.value - p.value) / (q.time - p.time);
            }
            else if (hasPrev)
            {
                Keyframe p = m_Keys[index - 1];
                tangent = (value - p.value) / (time - p.time);
            }
            else if (hasNext)
            {
                Keyframe q = m_Keys[index];
                tangent = (q.value - value) / (q.time - time);
            }
            m_Keys.Insert(index, new Keyframe(time, value, tangent, tangent));
            return index;
        }

        public int AddKey(Keyframe key)
        {
            int index = InsertIndex(key.time);
            if (index < 0) return -1;
            m_Keys.Insert(index, key);
            return index;
        }

        private int InsertIndex(float time)
        {
            int index = 0;
            while (index < m_Keys.Count && m_Keys[index].time < time) index++;
            if (index < m_Keys.Count && m_Keys[index].time == time) return -1;
            return index;
        }

        // Replaces the key at index; returns its new index, or the old one if another key already has that time.
        public int MoveKey(int index, Keyframe key)
        {
            Keyframe old = m_Keys[index];
            m_Keys.RemoveAt(index);
            int newIndex = InsertIndex(key.time);
            // When another key already holds key.time, this stub puts the old key back unchanged
            // and drops the new one; Unity instead keeps the new key's values at the old key's
            // time.
            if (newIndex < 0)
            {
                m_Keys.Insert(index, old);
                return index;
            }
            m_Keys.Insert(newIndex, key);
            return newIndex;
        }

        public void RemoveKey(int index) { m_Keys.RemoveAt(index); }

        public void ClearKeys() { m_Keys.Clear(); }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return Linear(timeStart, value, timeEnd, value);
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (other.m_Keys.Count != m_Keys.Count) return false;
            for (int i = 0; i < m_Keys.Count; i++)
            {
                if (!m_Keys[i].Equals(other.m_Keys[i])) return false;
            }
            return true;
        }

        public override bool Equals(object o) { return Equals(o as AnimationCurve); }

        public override int GetHashCode() { return m_Keys.Count; }
    }
}
