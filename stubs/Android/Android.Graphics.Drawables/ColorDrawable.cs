// Stand-in for the Android platform: a drawable of one colour (list dividers). Nothing is drawn here; it keeps its colour.
namespace Android.Graphics.Drawables
{
    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
