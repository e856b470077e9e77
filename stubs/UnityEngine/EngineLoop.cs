// Stand-in for the Unity engine's player loop: runs the frames that drive MonoBehaviours, coroutines, Invoke and Destroy.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal float due;
            internal readonly float repeat;

            internal Invocation(MonoBehaviour owner, string method, float delay, float repeat)
            {
                this.owner = owner;
                this.method = method;
                due = Time.time + delay;
                this.repeat = repeat;
            }
        }

        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        internal static Action pendingSceneLoad;
        internal static bool quitRequested;
        static float lastFrameRealtime;
        static float fixedAccumulator;

        public static void Run(int frames = int.MaxValue)
        {
            for (int i = 0; i < frames && !quitRequested; i++) PacedStep();
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (!quitRequested && Time.realtimeSinceStartup < end) PacedStep();
        }

        static void PacedStep()
        {
            float start = Time.realtimeSinceStartup;
            Step();
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            float left = 1f / rate - (Time.realtimeSinceStartup - start);
            if (left > 0f) Thread.Sleep(TimeSpan.FromSeconds(left));
        }

        public static void Step()
        {
            float now = Time.realtimeSinceStartup;
            float dt = Time.frameCount == 0 ? 0.02f : Math.Min(now - lastFrameRealtime, 0.3333333f);
            lastFrameRealtime = now;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            MonoBehaviour[] live = behaviours.ToArray();
            foreach (MonoBehaviour b in live)
                if (Runs(b) && !b.started) { b.started = true; b.Message("Start"); }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in live) if (Runs(b) && b.started) b.Message("FixedUpdate");
            }

            foreach (MonoBehaviour b in live) if (Runs(b) && b.started) b.Message("Update");
            RunInvokes();
            ResumeCoroutines(false);
            foreach (MonoBehaviour b in live) if (Runs(b) && b.started) b.Message("LateUpdate");
            ResumeCoroutines(true);
            coroutines.RemoveAll(c => c.done);

            foreach (var pending in pendingDestroys.ToArray())
                if (pending.due <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    if (pending.obj) DestroyNow(pending.obj);
                }

            Action load = pendingSceneLoad;
            pendingSceneLoad = null;
            try
            {
                load?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            if (quitRequested)
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.destroyed) b.Message("OnApplicationQuit");
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.due > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.due += i.repeat;
                else invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy && !i.owner.Message(i.method))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready(endOfFrame)) c.Advance();
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroys.Add((obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                go.SetActive(false);
                go.transform.parentTransform?.children.Remove(go.transform);
                Release(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b)
                {
                    b.Disable();
                    Retire(b);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        static void Release(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour b && !b.destroyed) Retire(b);
            foreach (Transform child in go.transform.children.ToArray()) Release(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            GameObject.all.Remove(go);
        }

        static void Retire(MonoBehaviour b)
        {
            b.StopAllCoroutines();
            if (b.awoken) b.Message("OnDestroy");
            behaviours.Remove(b);
        }
    }
}
