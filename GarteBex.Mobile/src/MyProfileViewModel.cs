/*
 * Drives the contractor's profile screen. It turns the current contractor, global settings, the
 * active language and country, and remote config into bindable texts, visibility flags and a list
 * of external link rows. It also exposes commands that open web pages, upload a profile image or
 * log out. The constructor sets fixed texts and builds every command with its loading, error and
 * result handlers. Everything that depends on the shared managers is wired only inside
 * WhenActivated and is disposed again on deactivation. Some link commands first fetch a URL from
 * the REST service and then open it, while others read the URL straight from the contractor or the
 * global settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class MyProfileViewModel : ReactiveObject, IActivatableViewModel, IPhotoUploadViewModel
    {
        #region Private Fields

        /// <summary>
        /// Resolved once from the Splat locator in the constructor. Its IsFetching stream and bool
        /// settings decide whether client blocking is shown.
        /// </summary>
        private readonly IRemoteConfigService remoteConfigService;

        #endregion

        #region Protected Fields

        protected string _title;

        protected string _notVerifiedTitleText;
        protected string _notVerifiedText;
        protected string _planWelcomeCallButtonText;
        protected string _languageText;

        /// <summary>
        /// The ObservableAsPropertyHelper fields below are assigned only by ToProperty inside
        /// WhenActivated. Their properties dereference them, so they may only be read after the
        /// first activation.
        /// </summary>
        protected ObservableAsPropertyHelper<GlobalData> _globalData;
        protected ObservableAsPropertyHelper<Contractor> _contractor;

        protected ObservableAsPropertyHelper<bool> _showOnboardingNotCompletedView;
        protected ObservableAsPropertyHelper<bool> _showNotVerifiedView;
        protected ObservableAsPropertyHelper<bool> _showMinorView;
        protected ObservableAsPropertyHelper<bool> _showExtraInformationView;
        protected ObservableAsPropertyHelper<bool> _showQueuedView;

        protected ObservableAsPropertyHelper<bool> _notificationPreferencesEnabled;

        protected ObservableAsPropertyHelper<AppCountry> _activeCountry;

        protected ObservableAsPropertyHelper<bool> _collectiveBenefitsButtonEnabled;

        protected ObservableAsPropertyHelper<bool> _invoicesEnabled;

        protected ObservableAsPropertyHelper<bool> _factoringAuthorizationEnabled;

        protected string _extraInformationTitle;
        protected string _extraInformationText;
        protected string _extraInformationButtonText;

        protected bool _showExternalLinksSection;

        /// <summary>
        /// The writable side of the external links list. BuildExternalLinksSection edits it, and
        /// the Bind pipeline in the constructor mirrors each change into _externalLinksRows on the
        /// main thread.
        /// </summary>
        protected SourceList<MyProfileRowViewModel> _externalLinksRowsSource;
        protected ReadOnlyObservableCollection<MyProfileRowViewModel> _externalLinksRows;

        /// <summary>
        /// Always set together with BlockedClientsEnabled, to the same value, after each remote
        /// config fetch.
        /// </summary>
        protected bool _showClientsGroupSpacer;

        protected bool _blockedClientsEnabled;

        protected bool _showLanguageSelect;

        #endregion

        #region Public Fields

        public readonly ReactiveCommand<Unit, Unit> PlanWelcomeCall;
        public readonly ReactiveCommand<Unit, Unit> OpenExtraInformation;
        public readonly ReactiveCommand<Unit, Unit> LogoutConfirmation;
        public readonly ReactiveCommand<Unit, Unit> OpenSupport;
        public readonly ReactiveCommand<Unit, Unit> OpenEduMeDashboard;
        public readonly ReactiveCommand<Unit, Unit> OpenCollectiveBenefits;
        public readonly ReactiveCommand<Unit, Unit> OpenCommunity;
        public readonly ReactiveCommand<Unit, ContractorInvoicesLink> GetInvoicesLink;
        public readonly ReactiveCommand<Unit, ContractorSVHLink> GetSVHLink;
        public readonly ReactiveCommand<Unit, ContractorFactoringAuthorizationLink> GetFactoringAuthorizationLink;

        #endregion

        #region Public Properties

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string NotVerifiedTitleText
        {
            get => _notVerifiedTitleText;
            set => this.RaiseAndSetIfChanged(ref _notVerifiedTitleText, value);
        }

        public string NotVerifiedText
        {
            get => _notVerifiedText;
            set => this.RaiseAndSetIfChanged(ref _notVerifiedText, value);
        }

        public string PlanWelcomeCallButtonText
        {
            get => _planWelcomeCallButtonText;
            set => this.RaiseAndSetIfChanged(ref _planWelcomeCallButtonText, value);
        }

        public string LanguageText
        {
            get => _languageText;
            set => this.RaiseAndSetIfChanged(ref _languageText, value);
        }
        public GlobalData GlobalData => _globalData.Value;
        public Contractor Contractor => _contractor.Value;

        public bool ShowOnboardingNotCompletedView => _showOnboardingNotCompletedView.Value;
        public bool ShowNotVerifiedView => _showNotVerifiedView.Value;
        public bool ShowMinorView => _showMinorView.Value;
        public bool ShowExtraInformationView => _showExtraInformationView.Value;
        public bool ShowQueuedView => _showQueuedView.Value;

        public bool NotificationPreferencesEnabled => _notificationPreferencesEnabled.Value;

        public AppCountry ActiveCountry => _activeCountry.Value;

        public bool CollectiveBenefitsButtonEnabled => _collectiveBenefitsButtonEnabled.Value;

        public bool InvoicesEnabled => _invoicesEnabled.Value;
        public bool FactoringAuthorizationEnabled => _factoringAuthorizationEnabled.Value;

        public string ExtraInformationTitle
        {
            get => _extraInformationTitle;
            set => this.RaiseAndSetIfChanged(ref _extraInformationTitle, value);
        }

        public string ExtraInformationText
        {
            get => _extraInformationText;
            set => this.RaiseAndSetIfChanged(ref _extraInformationText, value);
        }

        public string ExtraInformationButtonText
        {
            get => _extraInformationButtonText;
            set => this.RaiseAndSetIfChanged(ref _extraInformationButtonText, value);
        }

        public bool ShowExternalLinksSection
        {
            get => _showExternalLinksSection;
            set => this.RaiseAndSetIfChanged(ref _showExternalLinksSection, value);
        }

        public SourceList<MyProfileRowViewModel> ExternalLinksRowsSource
        {
            get => _externalLinksRowsSource;
            set => this.RaiseAndSetIfChanged(ref _externalLinksRowsSource, value);
        }

        public ReadOnlyObservableCollection<MyProfileRowViewModel> ExternalLinksRows
        {
            get => _externalLinksRows;
            set => this.RaiseAndSetIfChanged(ref _externalLinksRows, value);
        }

        public bool ShowClientsGroupSpacer
        {
            get => _showClientsGroupSpacer;
            set => this.RaiseAndSetIfChanged(ref _showClientsGroupSpacer, value);
        }

        public bool BlockedClientsEnabled
        {
            get => _blockedClientsEnabled;
            set => this.RaiseAndSetIfChanged(ref _blockedClientsEnabled, value);
        }

        public bool ShowLanguageSelect
        {
            get => _showLanguageSelect;
            set => this.RaiseAndSetIfChanged(ref _showLanguageSelect, value);
        }

        #endregion

        /// <summary>
        /// Takes an image stream, posts it through the REST service and emits the contractor
        /// returned by the server. OnPostImage then makes that contractor current.
        /// </summary>
        public ReactiveCommand<Stream, Contractor> UpdateProfileImage { get; set; }
        /// <summary>
        /// Drives WhenActivated in the constructor. Each activation sets up the reactive wiring,
        /// and each deactivation disposes it.
        /// </summary>
        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public MyProfileViewModel()
        {
            remoteConfigService = Locator.Current.GetService<IRemoteConfigService>();

            Title = AppResources.MyProfile.FormatAppResource();
            NotVerifiedTitleText = AppResources.MyProfile_NotVerifiedTitleLabel.FormatAppResource();
            NotVerifiedText = AppResources.MyProfile_NotVerifiedTextLabel.FormatAppResource();
            PlanWelcomeCallButtonText = AppResources.MyProfile_NotVerifiedButton.FormatAppResource();
            // The language picker is offered only when the configured language list has two or
            // more entries.
            ShowLanguageSelect = App.Config.Languages.Count > 1;

            // The output scheduler delivers results, executing state and exceptions on the main
            // thread, so the handlers below can touch dialogs and bound properties directly.
            UpdateProfileImage = ReactiveCommand.CreateFromObservable<Stream, Contractor>(GarteBexRestService.Instance.PostUpdateImage, outputScheduler: RxApp.MainThreadScheduler);
            UpdateProfileImage.IsExecuting.Subscribe(OnPostImageIsExecuting);
            // Subscribing to ThrownExceptions routes a failed upload to the handler instead of the
            // default exception handler. The handler logs, reports and alerts, and the command
            // stays usable afterwards.
            UpdateProfileImage.ThrownExceptions.Subscribe(OnPostImageThrownExceptions);
            UpdateProfileImage.Subscribe(OnPostImage);

            PlanWelcomeCall = ReactiveCommand.CreateFromTask(OpenPlanWelcomeCall);
            OpenExtraInformation = ReactiveCommand.CreateFromTask(DoOpenExtraInformation);
            LogoutConfirmation = ReactiveCommand.Create(ShowLogoutConfirmationAlert, outputScheduler: RxApp.MainThreadScheduler);
            OpenSupport = ReactiveCommand.Create(DoOpenSupport, outputScheduler: RxApp.MainThreadScheduler);
            OpenEduMeDashboard = ReactiveCommand.Create(DoOpenEduMeDashboard, outputScheduler: RxApp.MainThreadScheduler);
            OpenCollectiveBenefits = ReactiveCommand.Create(DoOpenCollectiveBenefits, outputScheduler: RxApp.MainThreadScheduler);
            OpenCommunity = ReactiveCommand.Create(DoOpenCommunity, outputScheduler: RxApp.MainThreadScheduler);

            // This follows the same three-handler pattern as the image upload. IsExecuting shows
            // or dismisses a loading dialog, ThrownExceptions logs and alerts, and the emitted
            // link is opened in the browser. The SVH and factoring authorization commands below
            // are wired the same way.
            GetInvoicesLink = ReactiveCommand.CreateFromObservable<ContractorInvoicesLink> (GarteBexRestService.Instance.GetInvoicesLink, outputScheduler: RxApp.MainThreadScheduler);
            GetInvoicesLink.IsExecuting.Subscribe(OnGetInvoicesLinkIsExecuting);
            GetInvoicesLink.ThrownExceptions.Subscribe(OnGetInvoicesLinkThrownExceptions);
            GetInvoicesLink.Subscribe(OnGetInvoicesLink);

            GetSVHLink = ReactiveCommand.CreateFromObservable<ContractorSVHLink>(GarteBexRestService.Instance.GetSVHLink, outputScheduler: RxApp.MainThreadScheduler);
            GetSVHLink.IsExecuting.Subscribe(OnGetSVHLinkIsExecuting);
            GetSVHLink.ThrownExceptions.Subscribe(OnGetSVHLinkThrownExceptions);
            GetSVHLink.Subscribe(OnGetSVHLink);

            GetFactoringAuthorizationLink = ReactiveCommand.CreateFromObservable<ContractorFactoringAuthorizationLink>(GarteBexRestService.Instance.GetFactoringAuthorizationLink, outputScheduler: RxApp.MainThreadScheduler);
            GetFactoringAuthorizationLink.IsExecuting.Subscribe(OnGetFactoringAuthorizationLinkIsExcecuting);
            GetFactoringAuthorizationLink.ThrownExceptions.Subscribe(OnGetFactoringAuthorizationLinkThrownExceptions);
            GetFactoringAuthorizationLink.Subscribe(OnGetFactoringAuthorizationLink);

            ExternalLinksRowsSource = new SourceList<MyProfileRowViewModel>();
            // Bind assigns _externalLinksRows directly, once, here in the constructor, before any
            // view reads ExternalLinksRows. ObserveOn ensures that edits made from any thread
            // reach the bound collection on the main thread.
            ExternalLinksRowsSource.Connect()
                                   .ObserveOn(RxApp.MainThreadScheduler)
                                   .Bind(out _externalLinksRows)
                                   .Subscribe();

            // Every subscription in this block is tied to d. Deactivation disposes it, and a later
            // activation builds fresh helpers and subscriptions.
            this.WhenActivated(d =>
            {
                GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                                 .ToProperty(this, vm => vm.GlobalData, out _globalData)
                                 .DisposeWith(d);

                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                                 .ToProperty(this, vm => vm.Contractor, out _contractor)
                                 .DisposeWith(d);

                // Worked case: Verified false, OnboardingCompleted true, IsMinor false, Queued
                // false and a non-blank OnboardingURL give true. Flip IsMinor to true and this
                // turns false while ShowMinorView turns true, so the two views never show
                // together. Because of the null filter, a contractor becoming null leaves the last
                // flag values in place.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                                 .Where(c => c != null)
                                 .Select(c => !c.Verified && c.OnboardingCompleted && !c.IsMinor && !c.Queued && !string.IsNullOrWhiteSpace(c.OnboardingURL))                    
                                 .ToProperty(this, vm => vm.ShowNotVerifiedView, out _showNotVerifiedView)
                                 .DisposeWith(d);

                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                                 .Where(c => c != null)
                                 .Select(c => !c.Verified && c.OnboardingCompleted && c.IsMinor && !c.Queued)
                                 .ToProperty(this, vm => vm.ShowMinorView, out _showMinorView)
                                 .DisposeWith(d);

                // Every other view flag here requires OnboardingCompleted. So while this one is
                // true, none of the others are.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                                 .Where(c => c != null)
                                 .Select(c => !c.OnboardingCompleted)
                                 .ToProperty(this, vm => vm.ShowOnboardingNotCompletedView, out _showOnboardingNotCompletedView)
                                 .DisposeWith(d);

                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                                 .Where(c => c != null)
                                 .Select(c => c.OnboardingCompleted && !c.IsMinor && !c.Queued && !string.IsNullOrWhiteSpace(c.ExtraInformationUrl))
                                 .ToProperty(this, vm => vm.ShowExtraInformationView, out _showExtraInformationView)
                                 .DisposeWith(d);

                // The not-verified, minor and extra information views all require Queued to be
                // false. A queued contractor therefore sees only this one of them.
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                                 .Where(c => c != null)
                                 .Select(c => c.OnboardingCompleted && c.Queued)
                                 .ToProperty(this, vm => vm.ShowQueuedView, out _showQueuedView)
                                 .DisposeWith(d);

                // Fires on each non-null active language change. SetLanguageText reads the stored
                // preference, not the emitted value.
                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveLanguage).Where(l => l != null).Subscribe(_ => SetLanguageText()).DisposeWith(d);

                LocalizationManager.Instance.WhenAnyValue(lm => lm.ActiveCountry)
                                   .ToProperty(this, vm => vm.ActiveCountry, out _activeCountry)
                                   .DisposeWith(d);

                // These combined WhenAnyValue calls read the GlobalData, Contractor and
                // ActiveCountry properties, so they must stay below the ToProperty calls that
                // create those helpers. Example: if both objects are loaded and the global
                // NotificationPreferences is set but the contractor's is null, the result is
                // false.
                this.WhenAnyValue(vm => vm.GlobalData, vm => vm.Contractor,
                                 (globalData, contractor) => (globalData, contractor))
                    .Where(t => t.globalData != null && t.contractor != null)
                    .Select(t => t.globalData.NotificationPreferences != null && t.contractor.NotificationPreferences != null)
                    .ToProperty(this, vm => vm.NotificationPreferencesEnabled, out _notificationPreferencesEnabled)
                    .DisposeWith(d);

                // Recomputes the extra information texts each time a non-null contractor arrives,
                // including the contractor returned by an image upload.
                this.WhenAnyValue(vm => vm.Contractor)
                    .Where(contractor => contractor != null)
                    .Subscribe(HandleContractorUpdated)
                    .DisposeWith(d);

                // A blank or whitespace CollectiveBenefitsURL setting disables the button.
                // DoOpenCollectiveBenefits reads the same setting when it runs.
                GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                                 .Where(globalData => globalData != null)
                                 .Select(globalData => !string.IsNullOrWhiteSpace(globalData.Settings.GetStringValue(SettingsIdentifiers.CollectiveBenefitsURL)))
                                 .ToProperty(this, vm => vm.CollectiveBenefitsButtonEnabled, out _collectiveBenefitsButtonEnabled)
                                 .DisposeWith(d);

                GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                                 .Where(globalData => globalData != null)
                                 .Select(globalData => globalData.Settings.GetBoolValue(SettingsIdentifiers.InvoicesEnabled))
                                 .ToProperty(this, vm => vm.InvoicesEnabled, out _invoicesEnabled)
                                 .DisposeWith(d);

                // True only when the global FactoringAuthorizationEnabled setting is on and the
                // contractor's FactoringAuthorizationSignature is true.
                this.WhenAnyValue(vm => vm.GlobalData, vm => vm.Contractor, 
                                 (globalData, contractor) => (globalData, contractor))
                    .Where(t => t.globalData != null && t.contractor != null)
                    .Select(t => t.globalData.Settings.GetBoolValue(SettingsIdentifiers.FactoringAuthorizationEnabled) && t.contractor.FactoringAuthorizationSignature)
                    .ToProperty(this, vm => vm.FactoringAuthorizationEnabled, out _factoringAuthorizationEnabled)
                    .DisposeWith(d);

                // Rebuilds the link rows whenever any of the three inputs changes, but only once
                // all three are non-null.
                this.WhenAnyValue(vm => vm.GlobalData,
                                  vm => vm.ActiveCountry,
                                  vm => vm.Contractor,
                                  (globalData, country, contractor) => (globalData, country, contractor))
                    .Where(t => t.globalData != null && t.country != null && t.contractor != null)
                    .Subscribe(BuildExternalLinksSection)
                    .DisposeWith(d);

                // Only the transitions to not fetching pass. Handling moves to the main thread
                // because it sets bound properties.
                remoteConfigService.IsFetching.Where(fetching => !fetching).ObserveOn(RxApp.MainThreadScheduler).Subscribe(HandleRemoteConfigFetchingUpdated).DisposeWith(d);
            });
        }

        /// <summary>
        /// Picks the verified or unverified variant of each extra information text from the same
        /// flag, so the title, text and button always match.
        /// </summary>
        private void HandleContractorUpdated(Contractor contractor)
        {
            ExtraInformationTitle = contractor.Verified ? AppResources.ExtraInformationBlock_Verified_Title.FormatAppResource() : AppResources.ExtraInformationBlock_Title.FormatAppResource();
            ExtraInformationText = contractor.Verified ? AppResources.ExtraInformationBlock_Verified_Text.FormatAppResource() : AppResources.ExtraInformationBlock_Text.FormatAppResource();
            ExtraInformationButtonText = contractor.Verified ? AppResources.ExtraInformationBlock_Verified_Button.FormatAppResource() : AppResources.ExtraInformationBlock_Button.FormatAppResource();
        }

        /// <summary>
        /// IsExecuting emits true when an upload starts and false when it ends, whether it
        /// succeeded or failed. The loading dialog is dismissed in both cases.
        /// </summary>
        private void OnPostImageIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Sending.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        /// <summary>
        /// Logs the error, reports it to crash tracking and shows a generic alert titled with the
        /// screen title.
        /// </summary>
        private void OnPostImageThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while uploading contractor profile image");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.HandleGenericErrorAlert(exception, Title);
        }

        /// <summary>
        /// Setting CurrentContractor makes the ContractorManager subscriptions above recompute
        /// every contractor-based flag, and the Contractor property then refreshes the extra
        /// information texts.
        /// </summary>
        private void OnPostImage(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_update_image");
            ContractorManager.Instance.CurrentContractor = contractor;
        }

        /// <summary>
        /// Cancel has no action and just closes the alert. The log out button runs TryLogout
        /// through InvokeCommand, which executes it only when that command can execute.
        /// </summary>
        private void ShowLogoutConfirmationAlert()
        {
            var alert = Dialogs.Instance.CreateAlert(AppResources.MyProfile_LogOut.FormatAppResource(), AppResources.MyProfile_LogOutQuestion.FormatAppResource());
            alert.SetNeutralButton(AppResources.Global_Cancel.FormatAppResource(), null);
            alert.SetNegativeButton(AppResources.MyProfile_LogOut.FormatAppResource(), buttonIndex => this.InvokeCommand(ContractorManager.Instance.TryLogout, Unit.Default));
            alert.Show();
        }

        /// <summary>
        /// Records the event with three analytics helpers before opening the onboarding URL. The
        /// not-verified view that offers this button requires that URL to be non-blank.
        /// </summary>
        private async Task OpenPlanWelcomeCall()
        {
            AnalyticsHelper.TrackEvent("welcome_call", "", "", 0, false);
            FacebookHelper.LogEvent("welcome_call", false);
            BranchHelper.LogEvent("welcome_call", false);
            await BrowserHelper.OpenUrl(ContractorManager.Instance.CurrentContractor.OnboardingURL);
        }

        /// <summary>
        /// Opens the same ExtraInformationUrl that ShowExtraInformationView checks for blanks.
        /// </summary>
        private async Task DoOpenExtraInformation()
        {
            await BrowserHelper.OpenUrl(ContractorManager.Instance.CurrentContractor.ExtraInformationUrl);
        }

        /// <summary>
        /// A stored identifier of 0, or no stored value since 0 is the default, means automatic
        /// selection and shows the Automatic label. Any other value shows the active language's
        /// native title.
        /// </summary>
        public void SetLanguageText()
        {
            LanguageText = Preferences.Get("active_language_identifier", 0) == 0 ? AppResources.Global_Automatic.FormatAppResource() : LocalizationManager.Instance.ActiveLanguage.NativeTitle;
        }

        /// <summary>
        /// Built with ReactiveCommand.Create, so the command completes when the first await yields
        /// and does not wait for the browser to open.
        /// </summary>
        private async void DoOpenSupport()
        {
            AnalyticsHelper.TrackEvent("open_online_helpdesk");
            await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.OnlineHelpdeskURL));
        }

        /// <summary>
        /// Reads EdumeDashboardUrl from the Contractor property. The EduMe row is only added when
        /// that URL is non-blank.
        /// </summary>
        private async void DoOpenEduMeDashboard()
        {
            AnalyticsHelper.TrackEvent("open_edume_dashboard");
            await BrowserHelper.OpenUrl(Contractor.EdumeDashboardUrl);
        }

        /// <summary>
        /// Shows the generic executing text, where the upload shows the sending text.
        /// </summary>
        private void OnGetInvoicesLinkIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Executing.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void OnGetInvoicesLinkThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while fetching contractor invoices link");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.HandleGenericErrorAlert(exception, Title);
        }

        /// <summary>
        /// Runs on the main thread via the command's output scheduler and opens the invoices link
        /// returned by the service.
        /// </summary>
        private async void OnGetInvoicesLink(ContractorInvoicesLink contractorInvoicesLink)
        {
            await BrowserHelper.OpenUrl(contractorInvoicesLink.InvoicesLink);
        }

        private void OnGetSVHLinkIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Executing.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void OnGetSVHLinkThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while fetching contractor SVH link");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.HandleGenericErrorAlert(exception, Title);
        }

        /// <summary>
        /// Tracks the event only after the link has been fetched successfully, then opens the
        /// training page.
        /// </summary>
        private async void OnGetSVHLink(ContractorSVHLink contractorSVHLink)
        {
            AnalyticsHelper.TrackEvent("open_svh_training");
            await BrowserHelper.OpenUrl(contractorSVHLink.SVHTrainingLink);
        }

        private void OnGetFactoringAuthorizationLinkIsExcecuting(bool isExecuting)
        {
            if (isExecuting)
                Dialogs.Instance.ShowLoading(AppResources.Global_Executing.FormatAppResource());
            else
                Dialogs.Instance.Dismiss();
        }

        private void OnGetFactoringAuthorizationLinkThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while fetching contractor factoring authorization link");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.HandleGenericErrorAlert(exception, Title);
        }

        /// <summary>
        /// Like the SVH handler, it tracks the event and opens the page only after the link has
        /// been fetched successfully.
        /// </summary>
        private async void OnGetFactoringAuthorizationLink(ContractorFactoringAuthorizationLink contractorFactoringAuthorizationLink)
        {
            AnalyticsHelper.TrackEvent("open_factoring_authorization");
            await BrowserHelper.OpenUrl(contractorFactoringAuthorizationLink.FactoringAuthorizationLink);
        }

        /// <summary>
        /// Runs after every completed fetch, including repeated ones, so the flag follows the
        /// latest fetched remote value and the spacer follows the flag.
        /// </summary>
        private void HandleRemoteConfigFetchingUpdated(bool fetching)
        {
            BlockedClientsEnabled = remoteConfigService.GetBoolSetting(RemoteConfigKey.Client_Blocking_Enabled);
            ShowClientsGroupSpacer = BlockedClientsEnabled;
        }

        /// <summary>
        /// Uses the same settings key that CollectiveBenefitsButtonEnabled checks for blanks.
        /// </summary>
        private async void DoOpenCollectiveBenefits()
        {
            AnalyticsHelper.TrackEvent("open_collective_benefits");
            await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.CollectiveBenefitsURL));
        }

        /// <summary>
        /// Reads the CommunityUrl setting, whose presence also decides whether
        /// BuildExternalLinksSection adds the Community row.
        /// </summary>
        private async void DoOpenCommunity()
        {
            AnalyticsHelper.TrackEvent("open_community");
            await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.CommunityUrl));
        }

        /// <summary>
        /// Example: a country that shows KlusCV, SVH training disabled, a blank EduMe URL and a set
        /// CommunityUrl yield the rows KlusCV then Community, and the section is shown. Row order
        /// follows the order of the checks below.
        /// </summary>
        private void BuildExternalLinksSection((GlobalData globalData, AppCountry country, Contractor contractor) t)
        {
            var cells = new List<MyProfileRowViewModel>();

            if (t.country.ShowKlusCV)
                cells.Add(new MyProfileRowViewModel(MyProfileRowIdentifier.KlusCV, AppResources.MyProfile_KlusCVButton.FormatAppResource()));
            
            // SVH training needs both the global setting and completed onboarding.
            if (t.globalData.Settings.GetBoolValue(SettingsIdentifiers.SVHTrainingEnabled) && t.contractor.OnboardingCompleted)
                cells.Add(new MyProfileRowViewModel(MyProfileRowIdentifier.SVHTraining, AppResources.MyProfile_SVHTrainingButton.FormatAppResource()));

            if (!string.IsNullOrWhiteSpace(t.contractor.EdumeDashboardUrl))
                cells.Add(new MyProfileRowViewModel(MyProfileRowIdentifier.EduMe, AppResources.MyProfile_eduMeButton.FormatAppResource()));

            if (!string.IsNullOrWhiteSpace(t.globalData.Settings.GetStringValue(SettingsIdentifiers.CommunityUrl)))
                cells.Add(new MyProfileRowViewModel(MyProfileRowIdentifier.Community, AppResources.MyProfile_CommunityButton.FormatAppResource()));

            // With no rows the section is hidden, and the list is still cleared below if it held
            // rows before.
            ShowExternalLinksSection = cells.Any();

            // SequenceEqual compares using the row type's equality. When it reports a match, the
            // source is left untouched and the bound collection raises no change. Otherwise Edit
            // clears and refills the list in one batch, producing a single change set.
            if (!ExternalLinksRowsSource.Items.SequenceEqual(cells))
                ExternalLinksRowsSource.Edit(list =>
                {
                    list.Clear();
                    list.AddRange(cells);
                });
        }
    }
}
