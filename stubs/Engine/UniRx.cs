// Stand-in for UniRx: hands on to System.Reactive (Start, Throw, Select, Where, Timeout, Subscribe) and adds
// what Rx lacks: ObserveOnMainThread over the frame loop's main-thread queue, OnErrorRetry,
// DoOnError, ObserveEveryValueChanged, AddTo and CompositeDisposable.
extern alias rx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Rx = rx::System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        private static readonly SynchronizationContext MainThread = new MainThreadContext();

        public static IObservable<T> Start<T>(Func<T> function) => Rx.Start(function);
        public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error);
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Timeout(source, dueTime);
        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError) => Rx.Do(source, _ => { }, onError);

        /// <summary>
        /// Notifications arrive in order on the main thread, at the start of the next frame.
        /// </summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => Rx.ObserveOn(source, MainThread);

        /// <summary>
        /// On an error of that type, calls onError, then subscribes again after delay; after
        /// retryCount errors in all, the error goes on.
        /// </summary>
        public static IObservable<TSource> OnErrorRetry<TSource, TException>(this IObservable<TSource> source,
            Action<TException> onError, int retryCount, TimeSpan delay) where TException : Exception =>
            Rx.Defer(() =>
            {
                var count = 0;
                IObservable<TSource> self = null;
                self = Rx.Catch<TSource, TException>(source, e =>
                {
                    onError(e);
                    return ++count < retryCount ? Rx.DelaySubscription(Rx.Defer(() => self), delay) : Rx.Throw<TSource>(e);
                });
                return self;
            });

        /// <summary>
        /// Emits the current value, then the value each frame it has changed; completes when the
        /// source object is destroyed.
        /// </summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source,
            Func<TSource, TProperty> propertySelector) where TSource : class =>
            Rx.Create<TProperty>(observer =>
            {
                var stopped = false;
                var last = propertySelector(source);
                observer.OnNext(last);
                EngineHost.AddPoller(() =>
                {
                    if (stopped) return false;
                    if (source is UnityEngine.Object o && !o)
                    {
                        observer.OnCompleted();
                        return false;
                    }

                    var value = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(value, last)) observer.OnNext(last = value);
                    return true;
                });
                return () => stopped = true;
            });

        private class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => EngineHost.Post(() => d(state));
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            rx::System.ObservableExtensions.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            rx::System.ObservableExtensions.Subscribe(source, onNext, onError);
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }

    /// <summary>
    /// Disposables disposed together: Clear disposes and removes them all.
    /// </summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();

        public int Count => _items.Count;
        public bool IsReadOnly => false;

        public void Add(IDisposable item) => _items.Add(item);
        public bool Remove(IDisposable item) => _items.Remove(item);
        public bool Contains(IDisposable item) => _items.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Clear()
        {
            var items = _items.ToArray();
            _items.Clear();
            foreach (var item in items) item.Dispose();
        }

        public void Dispose() => Clear();
    }
}
