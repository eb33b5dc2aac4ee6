// Stand-in for ReactiveUI's Android platform registrations: what ReactiveUI on Android registers at start (widget
// property changes for two-way binding, the command binder for views) and the main thread scheduler, which runs on
// the stand-in's main loop. ReactiveUI finds the real ones by assembly name, so the host registers these explicitly.
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Android.OS;

namespace ReactiveUI.AndroidX
{
    public partial class Registrations
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            registerFunction(() => new AndroidObservableForWidgets(), typeof(ICreatesObservableForProperty));
            registerFunction(() => new AndroidCommandBinders(), typeof(ICreatesCommandBinding));
            RxApp.MainThreadScheduler = HandlerScheduler.MainThreadScheduler;
        }
    }

    /// <summary>Runs scheduled work on a Handler's looper; time is the stand-in clock that the looper's AdvanceBy moves.</summary>
    public partial class HandlerScheduler : IScheduler
    {
        private readonly Handler handler;

        public HandlerScheduler(Handler handler)
        {
            this.handler = handler;
        }

        public static IScheduler MainThreadScheduler { get; } = new HandlerScheduler(new Handler(Looper.MainLooper));

        public DateTimeOffset Now => DateTimeOffset.FromUnixTimeMilliseconds(Java.Lang.JavaSystem.CurrentTimeMillis());

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var work = new SingleAssignmentDisposable();
            var cancelled = new BooleanDisposable();
            handler.PostDelayed(() =>
            {
                if (!cancelled.IsDisposed)
                    work.Disposable = action(this, state);
            }, (long)Math.Max(0, dueTime.TotalMilliseconds));
            return new CompositeDisposable(cancelled, work);
        }
    }
}
