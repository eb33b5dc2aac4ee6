/*
 * Derives the card issuer from the entered card number each time it changes and exposes it as the
 * read-only CardIssuer property.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using CreditCardValidator;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class CreditCardEntryViewModel : ReactiveObject
    {
        protected string _creditCardNumber;
        protected ObservableAsPropertyHelper<CardIssuer> _cardIssuer;

        public ReactiveCommand<Unit, bool> Activate { get; private set; }

        public string CreditCardNumber
        {
            get => _creditCardNumber;
            set => this.RaiseAndSetIfChanged(ref _creditCardNumber, value);
        }

        public CardIssuer CardIssuer => _cardIssuer.Value;

        public CreditCardEntryViewModel()
        {

            this.WhenAnyValue(vm => vm.CreditCardNumber)
                .Select(SelectCreditCardIssuer)
                .ToProperty(this, vm => vm.CardIssuer, out _cardIssuer);
        }

        private CardIssuer SelectCreditCardIssuer(string creditCardNumber)
        {
            CardIssuer cardIssuer = CardIssuer.Unknown;

            // Null, empty or whitespace input yields Unknown without calling the validator; this
            // covers the initial null number.
            if (string.IsNullOrWhiteSpace(creditCardNumber))
            {
                return cardIssuer;
            }

            try
            {
                // An ArgumentException from the library lookup is logged at debug level and leaves
                // the issuer Unknown, so bad input never breaks the property.
                cardIssuer = creditCardNumber.CreditCardBrandIgnoreLength();
            }
            catch (ArgumentException ex)
            {
                LogHost.Default.Debug(ex, "Error while retreiving credit card issuer");
            }

            return cardIssuer;
        }
    }
}
