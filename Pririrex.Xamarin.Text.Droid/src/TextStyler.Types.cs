using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Pririrex.Xamarin.Text.Droid
{
    abstract class BaseStyleRange {
        public int Start { 
            get;
            set;
        }

        public int End {
            get;
            set;
        }

        /// <summary>
        /// End is exclusive: start 3 with length 4 covers indices 3 to 6 and stores End 7, the form
        /// SetSpan expects.
        /// </summary>
        public BaseStyleRange(int start, int length) {
            this.Start = start;
            this.End = start + length;
        }
    }
}
