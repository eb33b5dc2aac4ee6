// Stand-in for the Android platform: Java.Lang (the base of every Java-peered object, char sequences, the clock).
using System;
using System.Collections;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object : IJavaObject
    {
        /// <summary>The .NET value an implicit conversion wrapped, if any.</summary>
        private readonly object value;

        public Object()
        {
        }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        private Object(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// Always zero here, because no Java peer exists; in Xamarin.Android a live object has a
        /// non-zero JNI handle.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString() => value?.ToString() ?? base.ToString();

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        /// <summary>
        /// Numbers and flags are wrapped in a plain Object here, not in the Java boxed types
        /// (Integer, Long, Boolean, Double) that Xamarin.Android makes, so ToString gives the .NET
        /// text.
        /// </summary>
        public static implicit operator Object(int value) => new Object(value);
        public static implicit operator Object(long value) => new Object(value);
        public static implicit operator Object(bool value) => new Object(value);
        public static implicit operator Object(double value) => new Object(value);

        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => Convert.ToInt32(value.value);
        public static explicit operator long(Object value) => Convert.ToInt64(value.value);
        public static explicit operator bool(Object value) => Convert.ToBoolean(value.value);
        public static explicit operator double(Object value) => Convert.ToDouble(value.value);
    }

    public interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string text;

        public String(string text)
        {
            this.text = text ?? string.Empty;
        }

        public char CharAt(int index) => text[index];

        public int Length() => text.Length;

        public IEnumerator<char> GetEnumerator() => text.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => text;
    }

    /// <summary>A Java class object; here only the .NET type it stands for.</summary>
    public sealed class Class : Object
    {
        private Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public static Class FromType(Type type) => new Class(type);
    }

    public static class JavaSystem
    {
        private static readonly long startMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        /// <summary>Wall time, moving with the stand-in clock (see <see cref="Looper.AdvanceBy"/>).</summary>
        public static long CurrentTimeMillis() => startMillis + SystemClock.UptimeMillis();
    }
}
