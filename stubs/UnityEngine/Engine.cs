// Stand-in for the Unity engine's player loop: keeps the scripts, wakes and enables them as their
// objects become active, and runs a frame: Start, trigger messages, Update, coroutines, Invoke,
// animators, LateUpdate, end-of-frame coroutines, then the objects destroyed during the frame go.
// RunFrame and SendApplicationPause are the host's part (the player and the tests call them).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum Phase { Fixed, Normal, EndOfFrame }

        internal class InvokeCall
        {
            public string m_Method;
            public float m_Time;
            public float m_Repeat;
        }

        class PendingDestroy
        {
            public Object m_Object;
            public float m_Time;
        }

        static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> s_Destroy = new List<PendingDestroy>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static int s_Order;
        static int s_Deferred;

        internal static int NextOrder() { return s_Order++; }
        internal static void Register(MonoBehaviour mb) { s_Scripts.Add(mb); }
        internal static bool ActivationDeferred { get { return s_Deferred > 0; } }

        /// <summary>While the returned scope is open, new and activated objects are not woken
        /// (the engine does this while it loads a scene or instantiates, so fields are set first).</summary>
        internal static IDisposable DeferActivation() { s_Deferred++; return new Scope(); }

        sealed class Scope : IDisposable
        {
            bool m_Closed;
            public void Dispose() { if (!m_Closed) { m_Closed = true; s_Deferred--; } }
        }

        /// <summary>Finds a message method by name, whatever its access, the most derived one first.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
                }
                if (found != null) break;
            }
            s_Messages[(type, name)] = found;
            return found;
        }

        static IEnumerable<GameObject> ActiveSubtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf)
                    foreach (GameObject go in ActiveSubtree(child.gameObject)) yield return go;
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in ActiveSubtree(root))
            {
                if (!go.activeInHierarchy) continue;
                go.m_ActivatedOnce = true;
                foreach (Component c in go.m_Components.ToArray())
                    if (c && !c.m_Destroyed) ActivateComponent(c);
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (!c.m_GameObject.activeInHierarchy) return;
            if (c is MonoBehaviour mb)
            {
                if (!mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    mb.CallMessage("Awake");
                }
                if (mb && mb.m_Enabled && !mb.m_OnEnableCalled && mb.m_GameObject.activeInHierarchy)
                {
                    mb.m_OnEnableCalled = true;
                    mb.CallMessage("OnEnable");
                }
            }
            else c.OnActivate();
        }

        internal static void Deactivated(GameObject root)
        {
            foreach (GameObject go in ActiveSubtree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        if (mb.m_OnEnableCalled)
                        {
                            mb.m_OnEnableCalled = false;
                            mb.CallMessage("OnDisable");
                        }
                    }
                    else c.OnDeactivate();
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroy.Add(new PendingDestroy { m_Object = obj, m_Time = Time.time + t });
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_GameObject != null && !mb.m_GameObject.m_Destroyed;
        }

        /// <summary>Host: runs one frame of deltaTime seconds (scaled by Time.timeScale).</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.Update();
            Input.BeginFrame();
            s_Scripts.RemoveAll(mb => mb.m_Destroyed || (mb.m_GameObject != null && mb.m_GameObject.m_Destroyed));
            MonoBehaviour[] scripts = s_Scripts.ToArray();

            foreach (MonoBehaviour mb in scripts)
            {
                if (Live(mb) && !mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    mb.CallMessage("Start");
                }
            }

            // Physics and the Fixed-phase coroutines run once per frame in this stub, and
            // FixedUpdate is never sent, while Unity runs zero or more fixed steps per frame at
            // Time.fixedDeltaTime and calls FixedUpdate on each step.
            Physics2D.Simulate();
            RunCoroutines(scripts, Phase.Fixed);

            foreach (MonoBehaviour mb in scripts)
                if (Live(mb) && mb.m_Started && mb.isActiveAndEnabled) mb.CallMessage("Update");

            RunCoroutines(scripts, Phase.Normal);
            RunInvokes(scripts);

            Animator.UpdateAll(Time.deltaTime);
            foreach (MonoBehaviour mb in scripts)
            {
                if (Live(mb) && mb.m_Started && mb.isActiveAndEnabled && mb.HasMessage("OnAnimatorMove"))
                {
                    Animator a = mb.GetComponent<Animator>();
                    if (a != null && a.isActiveAndEnabled) mb.CallMessage("OnAnimatorMove");
                }
            }

            foreach (MonoBehaviour mb in scripts)
                if (Live(mb) && mb.m_Started && mb.isActiveAndEnabled) mb.CallMessage("LateUpdate");

            Renderer.UpdateVisibility();
            RunCoroutines(scripts, Phase.EndOfFrame);
            FlushDestroyed();
            Input.EndFrame();
        }

        static void RunCoroutines(MonoBehaviour[] scripts, Phase phase)
        {
            foreach (MonoBehaviour mb in scripts)
            {
                if (!Live(mb) || mb.m_Coroutines.Count == 0) continue;
                foreach (Coroutine c in mb.m_Coroutines.ToArray())
                {
                    if (c.m_Done || !mb.m_GameObject.activeInHierarchy) continue;
                    if (c.Ready(phase)) c.Step();
                }
            }
        }

        static void RunInvokes(MonoBehaviour[] scripts)
        {
            foreach (MonoBehaviour mb in scripts)
            {
                if (!Live(mb) || mb.m_Invokes.Count == 0) continue;
                foreach (InvokeCall call in mb.m_Invokes.ToArray())
                {
                    if (!mb.m_Invokes.Contains(call) || Time.time < call.m_Time) continue;
                    if (call.m_Repeat > 0) call.m_Time += call.m_Repeat;
                    else mb.m_Invokes.Remove(call);
                    mb.CallMessage(call.m_Method);
                }
            }
        }

        static void FlushDestroyed()
        {
            foreach (PendingDestroy p in s_Destroy.ToArray())
            {
                if (Time.time < p.m_Time) continue;
                s_Destroy.Remove(p);
                if (p.m_Object) p.m_Object.DestroyNow();
            }
        }

        /// <summary>Host: the application goes to the background (true) or comes back (false).</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Scripts.ToArray())
                if (Live(mb) && mb.isActiveAndEnabled) mb.CallMessage("OnApplicationPause", paused);
        }

        /// <summary>Destroys every loaded object but those kept with DontDestroyOnLoad (scene change).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (go && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) go.DestroyNow();
            s_Destroy.RemoveAll(p => !p.m_Object);
        }
    }
}
