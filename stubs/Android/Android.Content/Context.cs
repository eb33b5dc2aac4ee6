// Stand-in for the Android platform: Android.Content (contexts and the dialog interfaces).
using Android.Content.Res;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Resources Resources => Resources.System;

        public virtual Java.Lang.Object GetSystemService(string name) =>
            name == LayoutInflaterService ? new LayoutInflater(this) : null;
    }

    /// <summary>The context an activity or application wraps, standing in for Android's ContextImpl.</summary>
    internal sealed class BaseContextImpl : Context
    {
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; }

        public override Resources Resources => BaseContext.Resources;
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

    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }
}
