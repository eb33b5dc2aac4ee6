// Stand-in for the Android platform: what Android.Widget image views show besides drawable resources: bitmaps, images
// that a loader put in them (FFImageLoading), and the tint. Nothing is drawn; Source says in words what it shows.
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Widget
{
    public partial class ImageView
    {
        private string source;

        /// <summary>Stand-in hook: what the view shows, in words: the drawable resource's name, "bitmap", or what an
        /// image loader put in it (an address or a file); null for nothing.</summary>
        public string Source => source ?? (ImageResource != 0 ? ResourceTable.NameOf("Drawable", ImageResource) : null);

        public Bitmap Bitmap { get; private set; }

        public ColorStateList ImageTintList { get; set; }

        public void SetImageBitmap(Bitmap bm) => (Bitmap, ImageResource, source) = (bm, 0, bm == null ? null : "bitmap");

        public void SetImageDrawable(Drawable drawable) => (Bitmap, ImageResource, source) = (null, drawable?.ResourceId ?? 0, null);

        /// <summary>An image loader shows what it loaded (its address, file or resource name).</summary>
        internal void ShowLoaded(string what, int resourceId) => (Bitmap, ImageResource, source) = (null, resourceId, what);
    }
}
