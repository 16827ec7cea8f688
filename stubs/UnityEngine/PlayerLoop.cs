// Stand-in for Unity's player loop, Time and SceneManager: frames on a virtual clock (host side: Run, Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)PlayerLoop.timeD; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get { return (float)PlayerLoop.unscaledD; } }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
    }

    // Host side: drives frames. Order per frame: Start, fixed steps (FixedUpdate, Rigidbody, triggers), Update, coroutines, Invokes, LateUpdate.
    public static class PlayerLoop
    {
        public static float frameTime = 1f / 30f;
        internal static double timeD, unscaledD, fixedD;
        internal static bool inFrame;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        const double Eps = 1e-5;

        internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal double due; }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Input.BeginFrame();
                Time.unscaledDeltaTime = frameTime;
                float dt = frameTime * Time.timeScale;
                unscaledD += frameTime;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; b.Send(b.messages.Start); }
                double target = timeD + dt;
                while (fixedD + Time.fixedDeltaTime <= target + Eps)
                {
                    fixedD += Time.fixedDeltaTime;
                    timeD = fixedD;
                    Time.deltaTime = Time.fixedDeltaTime;
                    ForEachRunning(m => m.FixedUpdate);
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                timeD = target;
                Time.deltaTime = dt;
                ForEachRunning(m => m.Update);
                RunCoroutines();
                foreach (Invocation inv in invokes.ToArray())
                {
                    if (timeD + Eps < inv.due || !invokes.Remove(inv) || inv.owner.destroyed) continue;
                    MethodInfo mi = Messages.Find(inv.owner.GetType(), inv.method, Type.EmptyTypes);
                    if (mi == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    else inv.owner.Send(mi);
                }
                ForEachRunning(m => m.LateUpdate);
                while (destroyQueue.Count > 0)
                {
                    Object[] batch = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (Object o in batch) Object.DestroyNow(o);
                }
            }
            finally { inFrame = false; Input.EndFrame(); }
        }

        static void ForEachRunning(Func<Messages, MethodInfo> pick)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo mi = pick(b.messages);
                if (mi != null && b.started && b.isActiveAndEnabled) b.Send(mi);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                // Only destruction ends a coroutine here; Unity also stops it when its object is
                // deactivated.
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                if (c.waitFor != null ? !c.waitFor.done : Time.frameCount <= c.waitFrame || timeD + Eps < c.waitUntil) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Runs a coroutine to its next yield and records what it waits for.
        internal static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || c.done || c.owner.destroyed) { c.done = true; return; }
            object y = c.routine.Current;
            c.waitFrame = Time.frameCount;
            c.waitUntil = 0;
            c.waitFor = null;
            if (y is WaitForSeconds) c.waitUntil = timeD + ((WaitForSeconds)y).seconds;
            else if (y is Coroutine) c.waitFor = (Coroutine)y;
            else if (y is IEnumerator) c.waitFor = c.owner.StartCoroutine((IEnumerator)y);
        }

        internal static void LogException(Exception e)
        {
            string where = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + where);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // Host side: the builder that creates the objects of a scene.
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string sceneName)
        {
            Action build;
            if (!scenes.TryGetValue(sceneName, out build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // The old roots go and the new scene is built at once, while Unity's LoadScene
            // finishes only in the next frame.
            foreach (GameObject go in GameObject.all.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.isAsset) Object.DestroyNow(go);
            build();
        }
    }
}
