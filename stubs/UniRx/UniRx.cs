// Stand-in for UniRx (reactive streams): Subject, Observable.Timer on the engine stand-in's frame clock (scaled
// time, as a coroutine waits), Where, Subscribe, and the Update stream of a component (UniRx.Triggers). A new
// boot of the engine drops the timers and streams that are still waiting.
using System;
using System.Collections.Generic;
using EngineStandIn;
using UnityEngine;

namespace UniRx
{
    public struct Unit
    {
        public static Unit Default { get { return new Unit(); } }
    }

    public sealed class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool stopped;

        public void OnNext(T value)
        {
            if (stopped) return;
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped) return;
            stopped = true;
            foreach (var o in observers.ToArray()) o.OnError(error);
            observers.Clear();
        }

        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            foreach (var o in observers.ToArray()) o.OnCompleted();
            observers.Clear();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // A subject that has stopped completes every late subscriber here, even one that
            // stopped by OnError; UniRx's Subject keeps the error it ended with and passes that
            // error to each later subscriber.
            if (stopped)
            {
                observer.OnCompleted();
                return new Subscription(() => { });
            }
            observers.Add(observer);
            return new Subscription(() => observers.Remove(observer));
        }
    }

    sealed class Subscription : IDisposable
    {
        Action dispose;

        public Subscription(Action dispose) { this.dispose = dispose; }

        public void Dispose()
        {
            var d = dispose;
            dispose = null;
            d?.Invoke();
        }
    }

    sealed class Observer<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;

        public Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) { onNext(value); }

        // An error that nobody handles is logged, as the engine logs a script's exception.
        public void OnError(Exception error)
        {
            // Logging is where this stub parts from UniRx: there, a Subscribe given no error
            // handler rethrows the error from the stream, so it reaches the code that raised it
            // instead of only appearing in the log.
            if (onError != null) onError(error);
            else Debug.LogException(error);
        }

        public void OnCompleted() { onCompleted?.Invoke(); }
    }

    sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }

        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    // Runs a step each frame after Update until it says it is done or it is disposed.
    static class FrameClock
    {
        static readonly List<Func<bool>> steps = new List<Func<bool>>();
        static bool hooked;

        public static IDisposable Every(Func<bool> step)
        {
            if (!hooked)
            {
                hooked = true;
                Host.Updated += Tick;
                Host.Booted += steps.Clear;
            }
            steps.Add(step);
            return new Subscription(() => steps.Remove(step));
        }

        static void Tick()
        {
            foreach (var step in steps.ToArray())
            {
                if (!steps.Contains(step)) continue;
                try
                {
                    if (step()) steps.Remove(step);
                }
                catch (Exception e)
                {
                    // A subscriber's exception ends its stream and is logged, as the engine logs a script's.
                    steps.Remove(step);
                    Debug.LogException(e);
                }
            }
        }
    }

    public static class Observable
    {
        // Sends 0 once the time is over, then completes.
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new AnonymousObservable<long>(observer =>
            {
                var left = (float)dueTime.TotalSeconds;
                return FrameClock.Every(() =>
                {
                    left -= Time.deltaTime;
                    if (left > 0f) return false;
                    observer.OnNext(0L);
                    observer.OnCompleted();
                    return true;
                });
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnonymousObservable<T>(observer => source.Subscribe(new Observer<T>(
                v => { if (predicate(v)) observer.OnNext(v); }, observer.OnError, observer.OnCompleted)));
        }

        internal static IObservable<Unit> EveryUpdateOf(Component component)
        {
            return new AnonymousObservable<Unit>(observer => FrameClock.Every(() =>
            {
                if (component == null)
                {
                    observer.OnCompleted();
                    return true;
                }
                if (component.gameObject.activeInHierarchy) observer.OnNext(Unit.Default);
                return false;
            }));
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new Observer<T>(onNext, null, null));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(new Observer<T>(onNext, onError, null));
        }
    }
}

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        // A value each frame while the component's object is active; completes when the component is destroyed.
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            return Observable.EveryUpdateOf(component);
        }
    }
}
