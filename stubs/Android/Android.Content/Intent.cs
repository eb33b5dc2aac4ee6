// Stand-in for the Android platform: Android.Content.Intent. An intent keeps its action, data, categories, flags and
// extras; an explicit one names the activity class it starts.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x00008000,
        NoAnimation = 0x00010000,
        ReorderToFront = 0x00020000,
        ForwardResult = 0x02000000,
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        private Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        /// <summary>
        /// The context is ignored here. Android takes the component's package name from it.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ActivityType = type;
        }

        public string Action { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string DataString => Data?.ToString();

        public ActivityFlags Flags { get; private set; }

        /// <summary>
        /// Without categories this is an empty list here, while Android gives null.
        /// </summary>
        public ICollection<string> Categories { get; } = new List<string>();

        /// <summary>Stand-in hook: the activity class an explicit intent starts (Android's component), or null.</summary>
        public Type ActivityType { get; private set; }

        /// <summary>A copy of the extras, or null when there are none.</summary>
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            ActivityType = type;
            return this;
        }

        /// <summary>
        /// A repeated category is kept twice here. Android keeps categories as a set.
        /// </summary>
        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(b => b.PutString(name, value));

        public Intent PutExtra(string name, bool value) => Put(b => b.PutBoolean(name, value));

        public Intent PutExtra(string name, int value) => Put(b => b.PutInt(name, value));

        public Intent PutExtra(string name, long value) => Put(b => b.PutLong(name, value));

        public Intent PutExtra(string name, double value) => Put(b => b.PutDouble(name, value));

        public Intent PutExtras(Bundle bundle) => Put(b => b.PutAll(bundle));

        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);

        public string GetStringExtra(string name) => extras?.GetString(name);

        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);

        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);

        public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);

        public double GetDoubleExtra(string name, double defaultValue) => extras == null ? defaultValue : extras.GetDouble(name, defaultValue);

        private Intent Put(Action<Bundle> put)
        {
            put(extras ??= new Bundle());
            return this;
        }

        public override string ToString() =>
            $"Intent {{ act={Action} dat={DataString} cmp={ActivityType?.Name} flg=0x{(int)Flags:x} }}";
    }
}
