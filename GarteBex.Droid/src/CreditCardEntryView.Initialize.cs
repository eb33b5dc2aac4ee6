using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// The setup that every constructor of the card entry view runs: its layout, its view model,
    /// the number field bound both ways, the issuer's logo and the editing switch.
    /// </summary>
    public partial class CreditCardEntryView
    {
        private void Initialize(Context context)
        {
            this.context = context;

            LayoutInflater.From(context).Inflate(Resource.Layout.CreditCardEntryView, this, true);
            this.WireUpControls();

            ViewModel = new CreditCardEntryViewModel();

            this.Bind(ViewModel, vm => vm.CreditCardNumber, v => v.CreditCardEditText.Text);

            this.WhenAnyValue(v => v.ViewModel.CardIssuer)
                .Subscribe(cardIssuer => CardIssuerImageView.SetImageResource(SelectIssuerImage(cardIssuer)));

            this.WhenAnyValue(v => v.EditingEnabled)
                .Subscribe(SetEditTextEnabled);
        }
    }
}
