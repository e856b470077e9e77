// Replacement for UniRx's ObservableDestroyTrigger and AddTo: subscriptions tied to a component end when its GameObject is destroyed.
using System;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        private readonly CompositeDisposable disposables = new CompositeDisposable();

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            disposables.Add(disposable);
        }

        private void OnDestroy()
        {
            disposables.Dispose();
        }
    }
}

namespace UniRx
{
    using UniRx.Triggers;

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            // A null component throws here; UniRx disposes the disposable instead.
            ObservableDestroyTrigger trigger = component.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
                trigger = component.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }
    }
}
