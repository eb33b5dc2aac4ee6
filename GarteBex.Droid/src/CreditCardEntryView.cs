/*
 * Provides an Android credit card entry view, built on LinearLayout and bound through ReactiveUI
 * to a CreditCardEntryViewModel. The class raises its own PropertyChanging and PropertyChanged
 * events, so ReactiveUI's RaiseAndSetIfChanged can notify observers of EditingEnabled. Every
 * constructor passes its context to Initialize. For a detected card issuer, a drawable is chosen
 * and the issuer image's tint is set to match, while editing is switched on or off through the
 * text field.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;
using FFImageLoading;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public partial class CreditCardEntryView : LinearLayout, IViewFor<CreditCardEntryViewModel>, IActivatableView, IReactiveObject, INotifyPropertyChanged, INotifyPropertyChanging, IEnableLogger
    {
        /// <summary>
        /// Backing field for EditingEnabled; change it only through the property so that change
        /// events are raised.
        /// </summary>
        private bool _editingEnabled;

        private Context context;

        public CreditCardEntryViewModel ViewModel { get; set; }
        /// <summary>
        /// The setter casts, so assigning an object of another type throws InvalidCastException,
        /// while null passes through unchanged.
        /// </summary>
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (CreditCardEntryViewModel)value; }

        public bool EditingEnabled
        {
            get => _editingEnabled;
            // Raises PropertyChanging and PropertyChanged through the two Raise methods below, and
            // only when the new value differs from the old.
            set => this.RaiseAndSetIfChanged(ref _editingEnabled, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        private ImageView CardIssuerImageView { get; set; }

        private EditText CreditCardEditText { get; set; }

        public CreditCardEntryView(Context context) : base(context)
        {
            Initialize(context);
        }

        public CreditCardEntryView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public CreditCardEntryView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// Returns a drawable resource id and, as a side effect, sets the tint on
        /// CardIssuerImageView, so that view and context must be set first. Known issuers clear the
        /// tint so the logo keeps its own colours. Unknown shows the generic icon tinted with
        /// colorPrimary, and any other value shows the same icon untinted.
        /// </summary>
        private int SelectIssuerImage(CreditCardValidator.CardIssuer cardIssuer)
        {
            switch (cardIssuer)
            {
                case CreditCardValidator.CardIssuer.AmericanExpress:
                    CardIssuerImageView.ImageTintList = null;
                    return Resource.Drawable.ic_cc_american;

                case CreditCardValidator.CardIssuer.Maestro:
                    CardIssuerImageView.ImageTintList = null;
                    return Resource.Drawable.ic_cc_maestro;

                case CreditCardValidator.CardIssuer.MasterCard:
                    CardIssuerImageView.ImageTintList = null;
                    return Resource.Drawable.ic_cc_mastercard;

                case CreditCardValidator.CardIssuer.Visa:
                    CardIssuerImageView.ImageTintList = null;
                    return Resource.Drawable.ic_cc_visa;

                case CreditCardValidator.CardIssuer.Unknown:
                    // ContextCompat.GetColor resolves the colour resource to an ARGB int, and
                    // ValueOf applies it to every view state.
                    CardIssuerImageView.ImageTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(context, Resource.Color.colorPrimary)));
                    return Resource.Drawable.ic_cc;

                default:
                    CardIssuerImageView.ImageTintList = null;
                    return Resource.Drawable.ic_cc;
            }
        }

        /// <summary>
        /// The null-conditional call skips raising when nothing is subscribed.
        /// </summary>
        public void RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);

        public void RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);

        /// <summary>
        /// Toggles only the text field, so the issuer image is left unchanged.
        /// </summary>
        private void SetEditTextEnabled(bool enabled) => CreditCardEditText.Enabled = enabled;
    }
}
