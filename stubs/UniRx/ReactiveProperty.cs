// Replacement for UniRx's ReactiveProperty<T>: a value whose subscribers get the current value at once and every later change.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>
    {
        private readonly BehaviorSubject<T> subject;

        public ReactiveProperty() : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            subject = new BehaviorSubject<T>(initialValue);
        }

        public T Value
        {
            get { return subject.Value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(subject.Value, value))
                    subject.OnNext(value);
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            subject.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subject.Subscribe(observer);
        }
    }
}
