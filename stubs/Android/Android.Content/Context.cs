// Stand-in for the Android platform: Android.Content (contexts and the dialog interfaces).
using System;
using Android.App;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";

        public virtual Resources Resources => Resources.System;

        public virtual Context ApplicationContext => Application.Context;

        public virtual Java.Lang.Object GetSystemService(string name) =>
            name == LayoutInflaterService ? new LayoutInflater(this)
            : name == InputMethodService ? new InputMethodManager()
            : null;

        /// <summary>Goes to the host that runs activities (see <see cref="ActivityHost"/>).</summary>
        public virtual void StartActivity(Intent intent) => ActivityHost.Require().StartActivity(this, intent, -1);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>The values that a layout element gives the attributes named by the ids in attrs, in that order.</summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
    }

    /// <summary>The context an activity or application wraps, standing in for Android's ContextImpl.</summary>
    internal sealed class BaseContextImpl : Context
    {
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; }

        public override Resources Resources => BaseContext.Resources;
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public interface IDialogInterface : Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnCancelListener : Runtime.IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }
}
