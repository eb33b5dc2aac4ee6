/*
 * Prepares the text and the phone-call command for a screen that asks the contractor to call the
 * job's contact. Title and body text are set only for the reject-counter-offer intention, and keep
 * their defaults for any other intention. The button label and the call command are set for every
 * intention, and both read the job's contact.
 */
using System.Reactive;
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class JobCallClientViewModel: ReactiveObject, IActivatableViewModel
    {
        protected Job _job;
        protected string _title = default!;
        protected string _text = default!;
        protected string _callClientButtonText = default!;

        public readonly ReactiveCommand<Unit, Unit> CallClient;

        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string Text
        {
            get => _text;
            set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        public string CallClientButtonText
        {
            get => _callClientButtonText;
            set => this.RaiseAndSetIfChanged(ref _callClientButtonText, value);
        }

        public ViewModelActivator Activator { get; }

        public JobCallClientViewModel(Job job, CallClientScreenIntention intention)
        {
            Activator = new ViewModelActivator();
            
            Job = job;

            if (intention == CallClientScreenIntention.RejectCounterOffer) {
                Title = AppResources.JobCallClient_RejectCounterOfferTitle.FormatAppResource();

                // The expenses sentence, with its leading space, is added only when the declared
                // amount is above zero. A null declaration, expense or amount makes the lifted
                // comparison false, which gives an empty string.
                string additionalExpensesText = Job.Declaration?.AdditionalExpenses?.Amount?.Value > 0
                    ? $" {"JobCallClient_RejectCounterOfferAdditionalExpensesText".Translate(Job.Declaration.AdditionalExpenses.Amount.ToFormattedPrice())}"
                    : "";

                // A missing declaration or total passes null for the duration argument instead of
                // failing.
                Text = "JobCallClient_RejectCounterOffer".Translate(
                    ContractorManager.Instance.CurrentContractor.FirstName,
                    Job.Declaration?.TotalMinutes?.ToFormattedHoursMinutesString(),
                    additionalExpensesText
                );
            }

            CallClientButtonText = "JobCallClient_CallClientButtonText".Translate(Job.Contact.Name);

            // The lambda reads the Job property when it runs, so replacing Job later changes the
            // number dialled.
            CallClient = ReactiveCommand.Create(() => PhoneHelper.CallClient(Job.Contact.PhoneNumber));
        }
    }
}
