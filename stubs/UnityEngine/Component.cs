// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: components live on a
// GameObject; scripts receive the engine's messages (found by name, whatever their access, the
// most derived one winning), run coroutines and Invoke calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
        public override string name { get { return m_GameObject != null ? m_GameObject.name : ""; } set { if (m_GameObject != null) m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        /// <summary>
        /// This stub compares the strings only, while Unity also reports an error when the tag is
        /// not defined in the project.
        /// </summary>
        public bool CompareTag(string tag) { return m_GameObject.tag == tag; }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return m_GameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_GameObject.GetComponentsInChildren(includeInactive, results); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentInParent<T>(includeInactive); }
        public Component GetComponentInParent(Type type) { return m_GameObject.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, parameter, options); }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            // Destroying a Transform destroys its whole object in this stub, while Unity refuses
            // to destroy a Transform and logs an error.
            if (this is Transform && m_GameObject != null && !m_GameObject.m_Destroying) { m_GameObject.DestroyNow(); return; }
            OnRemoved();
            m_Destroyed = true;
            if (m_GameObject != null) m_GameObject.m_Components.Remove(this);
        }

        /// <summary>Called once as the component goes away (scripts get OnDisable and OnDestroy).</summary>
        internal virtual void OnRemoved() { OnDeactivate(); }

        /// <summary>The object became active in the hierarchy (or the component was added to an active one).</summary>
        internal virtual void OnActivate() { }

        /// <summary>The object stopped being active in the hierarchy.</summary>
        internal virtual void OnDeactivate() { }
    }

    public class Behaviour : Component
    {
        // Serialized: a copy (Instantiate) keeps the original's enabled state, as in the engine.
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.activeInHierarchy && !Engine.ActivationDeferred) OnEnabledChanged(value);
            }
        }

        internal virtual void OnEnabledChanged(bool value) { }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_OnEnableCalled;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<Engine.InvokeCall> m_Invokes = new List<Engine.InvokeCall>();
        [NonSerialized] internal readonly int m_Order = Engine.NextOrder();

        public bool useGUILayout { get; set; } = true;

        public MonoBehaviour() { Engine.Register(this); }

        internal bool HasMessage(string name) { return Engine.FindMessage(GetType(), name) != null; }

        /// <summary>Calls the named message on this script if it has it; returns what it returned.</summary>
        internal object CallMessage(string name, object arg = null)
        {
            MethodInfo m = Engine.FindMessage(GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { arg };
            object result;
            try
            {
                result = m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            // This stub also runs an enumerator returned by Awake as a coroutine, while Unity does
            // not run Awake as one.
            if (result is IEnumerator routine && (name == "Start" || name == "OnEnable" || name == "Awake" || name.StartsWith("OnTrigger")))
                StartCoroutine(routine);
            return result;
        }

        internal override void OnEnabledChanged(bool value)
        {
            if (value)
            {
                if (!m_Awoken) return;
                m_OnEnableCalled = true;
                CallMessage("OnEnable");
            }
            else if (m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                CallMessage("OnDisable");
            }
        }

        internal override void OnRemoved()
        {
            if (m_OnEnableCalled) { m_OnEnableCalled = false; CallMessage("OnDisable"); }
            StopAllCoroutines();
            m_Invokes.Clear();
            if (m_Awoken) CallMessage("OnDestroy");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!isActiveAndEnabled && m_GameObject != null && !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            m_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object r = CallMessage(methodName, value);
            return r is IEnumerator e ? StartCoroutine(e) : null;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_Root == routine) c.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_MethodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            m_Invokes.Add(new Engine.InvokeCall { m_Method = methodName, m_Time = Time.time + time, m_Repeat = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_Invokes.Add(new Engine.InvokeCall { m_Method = methodName, m_Time = Time.time + time, m_Repeat = repeatRate });
        }

        public void CancelInvoke() { m_Invokes.Clear(); }

        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(i => i.m_Method == methodName); }

        public bool IsInvoking() { return m_Invokes.Count > 0; }

        public bool IsInvoking(string methodName) { return m_Invokes.Exists(i => i.m_Method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>A running coroutine: a stack of enumerators, resumed by the frame loop according to
    /// what the innermost one yielded.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal float m_WakeTime;
        internal int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_MethodName = routine.GetType().Name;
            int lt = m_MethodName.IndexOf('<'), gt = m_MethodName.IndexOf('>');
            if (lt >= 0 && gt > lt) m_MethodName = m_MethodName.Substring(lt + 1, gt - lt - 1);
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        /// <summary>True when what the coroutine waits on allows it to go on in this phase.</summary>
        internal bool Ready(Engine.Phase phase)
        {
            object w = m_Waiting;
            if (w is WaitForEndOfFrame) return phase == Engine.Phase.EndOfFrame;
            if (phase == Engine.Phase.EndOfFrame) return false;
            // What yields in a frame goes on in a later one (end of frame aside).
            if (Time.frameCount == m_YieldFrame) return false;
            if (w is WaitForFixedUpdate) return phase == Engine.Phase.Fixed;
            if (phase == Engine.Phase.Fixed) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= m_WakeTime;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= m_WakeTime;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        /// <summary>Runs the coroutine until its next yield.</summary>
        internal void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_Stack.Push(nested); continue; }
                m_Waiting = y;
                m_YieldFrame = Time.frameCount;
                if (y is WaitForSeconds ws) m_WakeTime = Time.time + ws.m_Seconds;
                else if (y is WaitForSecondsRealtime wr) m_WakeTime = Time.realtimeSinceStartup + wr.waitTime;
                return;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// Always false in this stub, because Coroutine.Ready checks the real-time clock itself; in
        /// Unity keepWaiting stays true until waitTime real seconds have passed.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }
}
