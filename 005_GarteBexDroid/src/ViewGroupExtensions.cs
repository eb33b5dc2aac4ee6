using Android.Views;

namespace GarteBex.Droid
{
    public static class ViewGroupExtensions
    {
        /// <summary>
        /// Turns input on or off for every view inside the group, nested groups included.
        /// </summary>
        public static void SetViewGroupInputEnabled(this ViewGroup viewGroup, bool enabled)
        {
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                var child = viewGroup.GetChildAt(i);
                child.Enabled = enabled;
                (child as ViewGroup)?.SetViewGroupInputEnabled(enabled);
            }
        }
    }
}
