using Android.Views;

namespace GarteBex.Droid
{
    public static class ViewGroupExtensions
    {
        /// <summary>
        /// Turns input on or off for the group and every view in it.
        /// </summary>
        public static void SetViewGroupInputEnabled(this ViewGroup viewGroup, bool enabled)
        {
            viewGroup.Enabled = enabled;
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                var child = viewGroup.GetChildAt(i);
                if (child is ViewGroup group)
                    group.SetViewGroupInputEnabled(enabled);
                else
                    child.Enabled = enabled;
            }
        }
    }
}
