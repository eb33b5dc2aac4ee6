// Placeholder for the card entry view (src/CreditCardEntryView.cs, the register screens' issue), which the profile's
// business information sheet names: it shows nothing. The issue that brings that view into the build deletes this file.
using Android.Content;
using Android.Util;
using Android.Widget;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class CreditCardEntryView : LinearLayout
    {
        public CreditCardEntryView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CreditCardEntryViewModel ViewModel { get; set; } = new CreditCardEntryViewModel();

        public bool EditingEnabled { get; set; }
    }
}
