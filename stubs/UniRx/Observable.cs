// Replacement for UniRx's Observable factories and operators the game calls: timers run on the frame loop's clock, the rest is System.Reactive.
using System;
using System.Reactive.Linq;
using RxObservable = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return RxObservable.Timer(dueTime, MainThreadDispatcher.Scheduler);
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return RxObservable.Interval(period, MainThreadDispatcher.Scheduler);
        }

        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception
        {
            return source.Catch((TException e) =>
            {
                errorAction(e);
                return RxObservable.Empty<T>();
            });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return System.ObservableExtensions.Subscribe(source, onNext, onError);
        }
    }
}
