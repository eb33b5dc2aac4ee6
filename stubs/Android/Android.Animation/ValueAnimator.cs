// Stand-in for the Android platform's ValueAnimator (int values): once started, it moves from the start value to the end
// value over its duration on the main loop's clock, a frame every 16 ms, and raises Update with each value.
using System;
using Android.OS;

namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }

    public class ValueAnimator : Java.Lang.Object
    {
        private const long FrameMillis = 16;
        private int from;
        private int to;
        private long duration = 300;
        private long startTime;
        private ITimeInterpolator interpolator;

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public Java.Lang.Object AnimatedValue { get; private set; }

        public static ValueAnimator OfInt(params int[] values) =>
            new ValueAnimator { from = values[0], to = values[values.Length - 1], AnimatedValue = values[0] };

        public ValueAnimator SetDuration(long duration)
        {
            this.duration = duration;
            return this;
        }

        public void SetInterpolator(ITimeInterpolator value) => interpolator = value;

        public void Start()
        {
            startTime = SystemClock.UptimeMillis();
            Frame();
        }

        private void Frame()
        {
            var fraction = duration <= 0 ? 1f : Math.Min(1f, (SystemClock.UptimeMillis() - startTime) / (float)duration);
            var eased = interpolator?.GetInterpolation(fraction) ?? fraction;
            AnimatedValue = fraction >= 1f ? to : from + (int)Math.Round((to - from) * eased);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
            if (fraction < 1f)
                new Handler(Looper.MainLooper).PostDelayed(Frame, FrameMillis);
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) => Animation = animation;

            public ValueAnimator Animation { get; }
        }
    }
}
