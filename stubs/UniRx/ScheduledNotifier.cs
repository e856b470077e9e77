// Replacement for UniRx's ScheduledNotifier<T>: a progress report that its subscribers receive.
using System;
using System.Reactive.Subjects;

namespace UniRx
{
    public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
    {
        private readonly Subject<T> subject = new Subject<T>();

        public void Report(T value)
        {
            subject.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subject.Subscribe(observer);
        }
    }
}
