// Replacement for UniRx's MainThreadDispatcher and main-thread scheduler: posted work and timers run in the Update of the UnityEngine stand-in's frame loop, timed by Time.time.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    public class MainThreadDispatcher : MonoBehaviour
    {
        private class Scheduled
        {
            public float due;
            public float period;
            public Action action;
            public bool cancelled;
        }

        private class MainThreadScheduler : LocalScheduler, ISchedulerPeriodic
        {
            public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                SerialDisposable inner = new SerialDisposable();
                return StableCompositeDisposable.Create(Add((float)System.Reactive.Concurrency.Scheduler.Normalize(dueTime).TotalSeconds, 0f, () => inner.Disposable = action(this, state)), inner);
            }

            public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action)
            {
                return Add((float)period.TotalSeconds, (float)period.TotalSeconds, () => state = action(state));
            }
        }

        internal static readonly IScheduler Scheduler = new MainThreadScheduler();
        private static readonly List<Scheduled> queue = new List<Scheduled>();
        private static MainThreadDispatcher instance;

        public static void Post(Action<object> action, object state)
        {
            Add(0f, 0f, () => action(state));
        }

        private static IDisposable Add(float delay, float period, Action action)
        {
            Scheduled item = new Scheduled { due = Time.time + delay, period = period, action = action };
            lock (queue)
                queue.Add(item);
            if (instance == null)
                Initialize();
            return Disposable.Create(() => item.cancelled = true);
        }

        private static void Initialize()
        {
            GameObject go = new GameObject("MainThreadDispatcher");
            instance = go.AddComponent<MainThreadDispatcher>();
            DontDestroyOnLoad(go);
        }

        private void Update()
        {
            Scheduled[] items;
            lock (queue)
                items = queue.ToArray();
            foreach (Scheduled item in items)
            {
                if (!item.cancelled && item.due > Time.time)
                    continue;
                if (item.period > 0f && !item.cancelled)
                    item.due += item.period;
                else
                    lock (queue)
                        queue.Remove(item);
                if (!item.cancelled)
                    item.action();
            }
        }
    }
}
