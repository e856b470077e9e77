// Replacement for UniRx's ObservableWWW: starts the UnityEngine stand-in's WWW and checks it once a frame until it is done, then sends its result or a WWWErrorException.
using System;
using System.Reactive.Concurrency;
using UnityEngine;
using RxObservable = System.Reactive.Linq.Observable;

namespace UniRx
{
    public class WWWErrorException : Exception
    {
        public WWW WWW { get; private set; }

        public WWWErrorException(WWW www) : base(www.error)
        {
            WWW = www;
        }
    }

    public static class ObservableWWW
    {
        public static IObservable<byte[]> GetAndGetBytes(string url)
        {
            return Fetch(() => new WWW(url), null, www => www.bytes);
        }

        public static IObservable<AssetBundle> LoadFromCacheOrDownload(string url, Hash128 hash128, IProgress<float> progress)
        {
            return Fetch(() => WWW.LoadFromCacheOrDownload(url, hash128), progress, www => www.assetBundle);
        }

        private static IObservable<T> Fetch<T>(Func<WWW> start, IProgress<float> progress, Func<WWW, T> result)
        {
            return RxObservable.Create<T>(observer =>
            {
                WWW www = start();
                return MainThreadDispatcher.Scheduler.Schedule(TimeSpan.Zero, again =>
                {
                    if (!www.isDone)
                    {
                        again(TimeSpan.Zero);
                        return;
                    }
                    // Reports only 1, at the end; UniRx reports the download's progress every
                    // frame while it runs.
                    if (progress != null)
                        progress.Report(1f);
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        observer.OnError(new WWWErrorException(www));
                        return;
                    }
                    observer.OnNext(result(www));
                    observer.OnCompleted();
                });
            });
        }
    }
}
