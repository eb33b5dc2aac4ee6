// Stand-in for the Android platform: Android.OS main loop (Looper, Handler) and its clock (SystemClock).
// Nothing runs by itself: the caller (a test, later the host) runs the loop's work and moves its clock.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed partial class Looper : Java.Lang.Object
    {
        private readonly List<(long Due, long Seq, Action Work)> queue = new List<(long, long, Action)>();
        private long seq;

        private Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => MainLooper;

        internal void Enqueue(Action work, long delayMillis)
        {
            lock (queue)
            {
                queue.Add((SystemClock.UptimeMillis() + Math.Max(0, delayMillis), seq++, work));
            }
        }

        /// <summary>Stand-in hook: how many posted pieces of work wait, due or not.</summary>
        public int PendingCount
        {
            get { lock (queue) return queue.Count; }
        }

        /// <summary>Stand-in hook: runs the work due now, in order, including work it posts that is due too; returns how many ran.</summary>
        public int RunPending() => RunUntil(SystemClock.UptimeMillis());

        /// <summary>Stand-in hook: moves the clock forward, running each piece of work at its due time, in order; returns how many ran.</summary>
        public int AdvanceBy(long millis)
        {
            var target = SystemClock.UptimeMillis() + millis;
            var ran = RunUntil(target);
            SystemClock.Set(target);
            return ran;
        }

        private int RunUntil(long time)
        {
            var ran = 0;
            while (true)
            {
                Action work;
                lock (queue)
                {
                    var next = -1;
                    for (var i = 0; i < queue.Count; i++)
                    {
                        if (queue[i].Due <= time && (next < 0 || queue[i].Due < queue[next].Due || (queue[i].Due == queue[next].Due && queue[i].Seq < queue[next].Seq)))
                            next = i;
                    }
                    if (next < 0)
                        return ran;
                    SystemClock.Set(Math.Max(SystemClock.UptimeMillis(), queue[next].Due));
                    work = queue[next].Work;
                    queue.RemoveAt(next);
                }
                work();
                ran++;
            }
        }
    }

    public partial class Handler : Java.Lang.Object
    {
        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            Looper = looper;
        }

        public Looper Looper { get; }

        public bool Post(Action action)
        {
            Looper.Enqueue(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.Enqueue(action, delayMillis);
            return true;
        }
    }

    public static class SystemClock
    {
        private static long now;

        /// <summary>Milliseconds since the stand-in started; only <see cref="Looper.AdvanceBy"/> moves it.</summary>
        public static long UptimeMillis() => Interlocked.Read(ref now);

        public static long ElapsedRealtime() => UptimeMillis();

        internal static void Set(long millis) => Interlocked.Exchange(ref now, millis);
    }
}
