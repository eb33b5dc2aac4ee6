using Android.Graphics;
using Splat;
using Text.Shared;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class IMutableDependencyResolverExtension
    {
        /// <summary>
        /// Registers the CSS parser that HTML styling reads style attributes with; without it, HTML with a closing tag
        /// cannot be styled.
        /// </summary>
        public static void InitializeText(this IMutableDependencyResolver resolver)
        {
            resolver.RegisterConstant(DroidCssParser.Instance, typeof(ICssParser<Color?>));
        }
    }
}
