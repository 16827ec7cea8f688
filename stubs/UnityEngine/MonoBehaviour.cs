// Stand-in for Unity's UnityEngine.MonoBehaviour: messages found by name, coroutines and Invoke on the virtual clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int waitFrame;
        internal double waitUntil;
        internal Coroutine waitFor;
    }

    // The messages of one behaviour type, looked up once by name (public or not, most-derived declaration wins).
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        /// <summary>
        /// Only these nine messages are looked up. Unity sends many more, such as collision
        /// messages and OnDestroy.
        /// </summary>
        internal MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnTriggerEnter, OnTriggerExit;

        internal static Messages Of(Type t)
        {
            Messages m;
            if (cache.TryGetValue(t, out m)) return m;
            Type[] none = Type.EmptyTypes, col = { typeof(Collider) };
            m = new Messages
            {
                Awake = Find(t, "Awake", none), Start = Find(t, "Start", none), Update = Find(t, "Update", none),
                FixedUpdate = Find(t, "FixedUpdate", none), LateUpdate = Find(t, "LateUpdate", none),
                OnEnable = Find(t, "OnEnable", none), OnDisable = Find(t, "OnDisable", none),
                OnTriggerEnter = Find(t, "OnTriggerEnter", col), OnTriggerExit = Find(t, "OnTriggerExit", col)
            };
            return cache[t] = m;
        }

        internal static MethodInfo Find(Type t, string name, Type[] args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (mi != null) return mi;
            }
            return null;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;
        Messages msgs;
        internal Messages messages { get { return msgs ?? (msgs = Messages.Of(GetType())); } }

        internal override void OnCreated() { PlayerLoop.behaviours.Add(this); }
        internal override void OnRemoved() { PlayerLoop.behaviours.Remove(this); }

        internal void Send(MethodInfo mi, params object[] args)
        {
            if (mi == null || destroyed) return;
            try { mi.Invoke(this, args); }
            catch (TargetInvocationException e) { PlayerLoop.LogException(e.InnerException ?? e); }
        }

        internal void BecameActive()
        {
            if (!awoken) { awoken = true; Send(messages.Awake); }
            if (m_Enabled && !enableSent && !destroyed && go.activeInHierarchy) { enableSent = true; Send(messages.OnEnable); }
        }

        internal void BecameInactive()
        {
            if (enableSent) { enableSent = false; Send(messages.OnDisable); }
            StopAllCoroutines();
        }

        internal void EnabledChanged()
        {
            if (m_Enabled && awoken && !enableSent && go.activeInHierarchy) { enableSent = true; Send(messages.OnEnable); }
            else if (!m_Enabled && enableSent) { enableSent = false; Send(messages.OnDisable); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return CanStart() ? Begin(routine, null) : null;
        }

        /// <summary>
        /// Only parameterless methods are found here. Unity also has an overload that passes one
        /// argument to the coroutine.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo mi = Messages.Find(GetType(), methodName, Type.EmptyTypes);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanStart()) return null;
            IEnumerator routine;
            try { routine = (IEnumerator)mi.Invoke(this, null); }
            catch (TargetInvocationException e) { PlayerLoop.LogException(e.InnerException ?? e); return null; }
            return Begin(routine, methodName);
        }

        bool CanStart()
        {
            if (!destroyed && go.activeInHierarchy) return true;
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        // The first step runs at once, as in Unity.
        Coroutine Begin(IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            PlayerLoop.coroutines.Add(c);
            PlayerLoop.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in PlayerLoop.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.coroutines) if (c.owner == this) c.done = true;
        }

        /// <summary>
        /// Only Invoke and CancelInvoke by name exist here. Unity also has InvokeRepeating,
        /// IsInvoking and a CancelInvoke with no argument.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = PlayerLoop.timeD + time });
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }
}
