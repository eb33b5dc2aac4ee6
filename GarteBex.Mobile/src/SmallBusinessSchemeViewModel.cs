/*
 * Lets the current contractor opt into, or remove, the active country's small business scheme.
 * Three agreement check boxes and a start date gate a submit that posts the contractor's business
 * information back to the REST service. ContractorManager.Instance.CurrentContractor and
 * LocalizationManager.Instance.ActiveCountry are shared state. While active, the view model
 * mirrors the contractor into the check boxes and date, and pulls every label and the date rule
 * from the country's SmallBusinessSchemeType. A successful submit writes the returned contractor
 * back to ContractorManager, which in turn refreshes this form; deleting reuses Submit with true,
 * so it passes the same checks.
 */
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class SmallBusinessSchemeViewModel : ReactiveObject, IActivatableViewModel
    {
        protected string _title;
        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        protected string _introText;
        public string IntroText
        {
            get => _introText;
            set => this.RaiseAndSetIfChanged(ref _introText, value);
        }

        protected string _introTextLink;
        public string IntroTextLink
        {
            get => _introTextLink;
            set => this.RaiseAndSetIfChanged(ref _introTextLink, value);
        }

        private bool _agreedOfficialCheckBox;
        public bool AgreedOfficialCheckBox
        {
            get => _agreedOfficialCheckBox;
            set => this.RaiseAndSetIfChanged(ref _agreedOfficialCheckBox, value);
        }

        protected string _officialText;
        public string OfficialText
        {
            get => _officialText;
            set => this.RaiseAndSetIfChanged(ref _officialText, value);
        }

        private bool _agreedNoVatCheckBox;
        public bool AgreedNoVatCheckBox
        {
            get => _agreedNoVatCheckBox;
            set => this.RaiseAndSetIfChanged(ref _agreedNoVatCheckBox, value);
        }

        protected string _noVatText;
        public string NoVatText
        {
            get => _noVatText;
            set => this.RaiseAndSetIfChanged(ref _noVatText, value);
        }

        private bool _agreedThreeYearNoChangeCheckBox;
        public bool AgreedThreeYearNoChangeCheckBox
        {
            get => _agreedThreeYearNoChangeCheckBox;
            set => this.RaiseAndSetIfChanged(ref _agreedThreeYearNoChangeCheckBox, value);
        }

        protected string _threeYearNoChangeText;
        public string ThreeYearNoChangeText
        {
            get => _threeYearNoChangeText;
            set => this.RaiseAndSetIfChanged(ref _threeYearNoChangeText, value);
        }

        protected string _datePickerTitleText;
        public string DatePickerTitleText
        {
            get => _datePickerTitleText;
            set => this.RaiseAndSetIfChanged(ref _datePickerTitleText, value);
        }

        /// <summary>
        /// Picked by the user or loaded from the contractor; null means no scheme date.
        /// </summary>
        private DateTime? _smallBusinessSchemeStartDate;
        public DateTime? SmallBusinessSchemeStartDate
        {
            get => _smallBusinessSchemeStartDate;
            set => this.RaiseAndSetIfChanged(ref _smallBusinessSchemeStartDate, value);
        }

        /// <summary>
        /// Set only by HandleSmallBusinessSchemeDate: three years after a valid start date, or
        /// cleared to null for an invalid one.
        /// </summary>
        private DateTime? _smallBusinessSchemeEndDate;
        public DateTime? SmallBusinessSchemeEndDate
        {
            get => _smallBusinessSchemeEndDate;
            set => this.RaiseAndSetIfChanged(ref _smallBusinessSchemeEndDate, value);
        }

        protected string _smallBusinessSchemeEndDateText;
        public string SmallBusinessSchemeEndDateText
        {
            get => _smallBusinessSchemeEndDateText;
            set => this.RaiseAndSetIfChanged(ref _smallBusinessSchemeEndDateText, value);
        }

        /// <summary>
        /// True when the loaded contractor already has a scheme date, so there is something to
        /// delete.
        /// </summary>
        private bool _showDeleteButton;
        public bool ShowDeleteButton
        {
            get => _showDeleteButton;
            set => this.RaiseAndSetIfChanged(ref _showDeleteButton, value);
        }

        protected string _deleteButtonText;
        public string DeleteButtonText
        {
            get => _deleteButtonText;
            set => this.RaiseAndSetIfChanged(ref _deleteButtonText, value);
        }

        public readonly ReactiveCommand<bool, Contractor> Submit;
        public readonly ReactiveCommand<Unit, Unit> ConfirmDelete;
        public readonly ReactiveCommand<Unit, Unit> ShowSmallBusinessScheme;
        public readonly ReactiveCommand<Unit, Unit> ToggleOfficialCheckBox;
        public readonly ReactiveCommand<Unit, Unit> ToggleNoVatCheckBox;
        public readonly ReactiveCommand<Unit, Unit> ToggleThreeYearNoChangeCheckBox;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public SmallBusinessSchemeViewModel()
        {
            // canSubmit is true only when all three boxes are ticked, a start date is set, and the
            // active country accepts that date. For example, ticked boxes with a null date give
            // false without calling the country's validation.
            var canSubmit = this.WhenAnyValue(
                vm => vm.AgreedOfficialCheckBox,
                vm => vm.AgreedNoVatCheckBox,
                vm => vm.AgreedThreeYearNoChangeCheckBox,
                vm => vm.SmallBusinessSchemeStartDate,
                (arg1, arg2, arg3, arg4) => new { arg1, arg2, arg3, arg4 })
                .Select(items => items.arg1 && items.arg2 && items.arg3 && items.arg4.HasValue ?
                                            LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.ValidSmallBusinessSchemeStartingDate(items.arg4.Value) : false);

            // The bool parameter means delete: false posts the chosen start date, true posts none.
            // Because canSubmit gates both, a delete also needs the three boxes ticked and a valid
            // date, which loading a contractor with a scheme date provides.
            Submit = ReactiveCommand.CreateFromObservable<bool, Contractor>(DoSubmit, canSubmit, RxApp.MainThreadScheduler);

            // Shows a saving overlay while the post runs and dismisses it when execution ends,
            // whether it succeeded or failed.
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);

            ConfirmDelete = ReactiveCommand.Create(() => ShowDeleteConfirmationAlert(), null, RxApp.MainThreadScheduler);

            ShowSmallBusinessScheme = ReactiveCommand.CreateFromTask(async () => await HandleShowSmallBusinessScheme(), null, RxApp.MainThreadScheduler);

            // The toggle commands only flip their flag; the change flows into canSubmit.
            ToggleOfficialCheckBox = ReactiveCommand.Create(() => { AgreedOfficialCheckBox = !AgreedOfficialCheckBox; }, null, RxApp.MainThreadScheduler);
            ToggleNoVatCheckBox = ReactiveCommand.Create(() => { AgreedNoVatCheckBox = !AgreedNoVatCheckBox; }, null, RxApp.MainThreadScheduler);
            ToggleThreeYearNoChangeCheckBox = ReactiveCommand.Create(() => { AgreedThreeYearNoChangeCheckBox = !AgreedThreeYearNoChangeCheckBox; }, null, RxApp.MainThreadScheduler);

            this.WhenActivated(d =>
            {
                // Fires with the current value on activation and on every later replacement,
                // including the one OnSubmit makes after a successful post.
                ContractorManager.Instance
                    .WhenAnyValue(vm => vm.CurrentContractor)
                    .Subscribe(HandleCurrentContractorUpdated)
                    .DisposeWith(d);

                LocalizationManager.Instance
                    .WhenAnyValue(vm => vm.ActiveCountry)
                    .Subscribe(HandleActiveCountry)
                    .DisposeWith(d);

                // Null dates are skipped, so clearing the date leaves SmallBusinessSchemeEndDate
                // and its text as they were.
                this.WhenAnyValue(vm => vm.SmallBusinessSchemeStartDate)
                    .Where(date => date.HasValue)
                    .Subscribe(date => HandleSmallBusinessSchemeDate(date.Value))
                    .DisposeWith(d);
            });
        }

        private void HandleCurrentContractorUpdated(Contractor contractor)
        {
            // All three boxes and the delete button follow whether the contractor already has a
            // scheme date. A contractor without one resets the form to unticked with no start
            // date.
            AgreedOfficialCheckBox = AgreedNoVatCheckBox = AgreedThreeYearNoChangeCheckBox = contractor.SmallBusinessScheme.HasValue;
            SmallBusinessSchemeStartDate = contractor.SmallBusinessScheme;
            ShowDeleteButton = contractor.SmallBusinessScheme.HasValue;
        }

        private void HandleActiveCountry(AppCountry country)
        {
            Title = country.SmallBusinessSchemeType.GetTitleLabel();
            IntroText = country.SmallBusinessSchemeType.GetIntroText();
            IntroTextLink = country.SmallBusinessSchemeType.GetIntroTextLink();
            OfficialText = country.SmallBusinessSchemeType.GetCheckBoxOfficialText();
            NoVatText = country.SmallBusinessSchemeType.GetCheckBoxNoVatText();
            ThreeYearNoChangeText = country.SmallBusinessSchemeType.GetCheckBoxThreeYearsNoChangeText();
            DatePickerTitleText = country.SmallBusinessSchemeType.GetDatePickerTitleLabel();
            DeleteButtonText = country.SmallBusinessSchemeType.GetDeleteButtonText();
        }

        private void HandleSmallBusinessSchemeDate(DateTime date)
        {
            // The same country rule that gates canSubmit. An invalid date clears the end date and
            // shows an alert but stays in SmallBusinessSchemeStartDate, so Submit stays disabled
            // until another date is picked.
            if (!LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.ValidSmallBusinessSchemeStartingDate(date))
            {
                SmallBusinessSchemeEndDate = default;
                SmallBusinessSchemeEndDateText = string.Empty;

                Dialogs.Instance.ShowAlert(AppResources.SmallBusinessScheme_IncorrectDateAlertTitle.FormatAppResource(),
                                           LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.GetIncorrectSBSDateAlertMessage(), "OK");

                return;
            }

            // DateTime.AddYears keeps month and day, except that a leap-day start moves to the
            // last day of February.
            SmallBusinessSchemeEndDate = date.AddYears(3);
            // The end date is formatted with the date picker format before going into the
            // country's end-date sentence.
            SmallBusinessSchemeEndDateText = LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.GetEndDateText(SmallBusinessSchemeEndDate.Value.ToString(CultureHelper.DatePickerDateFormat));
        }

        private void ShowDeleteConfirmationAlert()
        {
            var alert = Dialogs.Instance.CreateAlert(LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.GetTitleLabel(),
                                                     LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.GetDeleteConfirmationText());

            alert.SetNeutralButton(AppResources.Global_Cancel.FormatAppResource());
            // Cancel is neutral; choosing the delete button re-enters Submit with delete set to
            // true instead of calling the service directly.
            alert.SetNegativeButton(DeleteButtonText, _ =>
            {
                this.InvokeCommand(Submit, true);
            });
            alert.Show();
        }

        private IObservable<Contractor> DoSubmit(bool delete)
        {
            // Reads the contractor at execution time and copies all of its business fields, so the
            // post sends a full record in which only the scheme date changes.
            var contractor = ContractorManager.Instance.CurrentContractor;

            var businessInformation = new BusinessInformation(
                contractor.CompanyName,
                contractor.CocNumber,
                contractor.VatNumber,
                contractor.PayoutMethod,
                contractor.PayoutNumber,
                contractor.SortCode,
                contractor.AccountNumber,
                delete ? default : SmallBusinessSchemeStartDate,
                contractor.VatInvoiceNumber);

            // The returned contractor reaches OnSubmit; a failure goes to
            // OnSubmitThrownExceptions.
            return GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(businessInformation));
        }

        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("accept_small_business_scheme");
            // Replacing CurrentContractor makes HandleCurrentContractorUpdated reload the form
            // from the server's response while the view is active. After a delete, the boxes are
            // unticked and the delete button is hidden.
            ContractorManager.Instance.CurrentContractor = contractor;
        }

        private void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while submitting small business scheme");
            CrashesHelper.TrackError(exception);
            // Shows the error, with the scheme title as heading, after it has been logged and
            // tracked.
            exception.ShowAssertionOrGenericError(LocalizationManager.Instance.ActiveCountry.SmallBusinessSchemeType.GetTitleLabel());
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            }
            else
            {
                Dialogs.Instance.Dismiss();
            }
        }

        private async Task HandleShowSmallBusinessScheme()
        {
            AnalyticsHelper.TrackEvent("show_small_business_scheme");

            // The scheme information URL comes from the global settings rather than from the
            // country's scheme type.
            await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.SmallBusinessSchemeURL));
        }
    }
}
