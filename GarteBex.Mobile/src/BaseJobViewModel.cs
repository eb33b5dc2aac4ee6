/*
 * Builds the actions menu for a job view once remote configuration is available. On activation, a
 * finished remote config fetch copies two feature flags and sets RemoteConfigFetched. A non-null
 * Job together with that flag then runs HandleJob, which rebuilds ActionsMenuOptions and sets
 * ShowActionsMenu. Both subscriptions end when the view model deactivates.
 */
using System;
using System.Reactive.Disposables;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class BaseJobViewModel : ReactiveObject, ReactiveUI.IActivatableViewModel
    {
        private readonly IRemoteConfigService remoteConfigService;
        protected Job _job;
        protected bool _remoteConfigFetched;
        protected bool? _substitutionFlowEnabled;
        protected bool _clientReportingEnabled;
        protected bool _showActionsMenu;
        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }
        public bool RemoteConfigFetched
        {
            get => _remoteConfigFetched;
            set => this.RaiseAndSetIfChanged(ref _remoteConfigFetched, value);
        }
        public bool? SubstitutionFlowEnabled
        {
            get => _substitutionFlowEnabled;
            set => this.RaiseAndSetIfChanged(ref _substitutionFlowEnabled, value);
        }
        public bool ClientReportingEnabled
        {
            get => _clientReportingEnabled;
            set => this.RaiseAndSetIfChanged(ref _clientReportingEnabled, value);
        }

        public bool ShowActionsMenu
        {
            get => _showActionsMenu;
            set => this.RaiseAndSetIfChanged(ref _showActionsMenu, value);
        }

        public List<ActionsMenuItemType> ActionsMenuOptions = new List<ActionsMenuItemType>();
        public BaseJobViewModel(Job job)
        {
            this.Job = job;
            // Resolved from Splat's locator; the activation block subscribes to it directly, so it
            // must be registered before activation.
            remoteConfigService = Locator.Current.GetService<IRemoteConfigService>();
            this.WhenActivated(
                d =>
                {
                    // Fires when Job or RemoteConfigFetched changes, but passes only once a job is
                    // set and config has been read, so the menu is never built from unread flags.
                    this.WhenAnyValue(vm => vm.Job, vm => vm.RemoteConfigFetched,
                        (a, remoteConfigFetched) => (job: a, remoteConfigFetched: remoteConfigFetched))
                        .Where(t => t.job != null && t.remoteConfigFetched == true)
                        .Subscribe(t =>
                        {
                            HandleJob(t.job);
                        })
                        .DisposeWith(d);
                    remoteConfigService.IsFetching.Where(fetching => !fetching)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(HandleRemoteConfigFetchingUpdated)
                        .DisposeWith(d);
                });
            // Results are delivered on the main thread scheduler, and with no canExecute
            // observable the command is always enabled.
            ShareJob = ReactiveCommand.CreateFromTask((async) => JobsManager.Instance.ShareJob(this.Job), null, RxApp.MainThreadScheduler);
        }
        private void HandleRemoteConfigFetchingUpdated(bool a)
        {
            SubstitutionFlowEnabled = remoteConfigService.GetBoolSetting(RemoteConfigKey.Substitution_Flow_Enabled);
            ClientReportingEnabled = remoteConfigService.GetBoolSetting(RemoteConfigKey.Client_Reporting_Enabled);
            // Set last, so HandleJob already sees the new flags when this change fires it. Once
            // true, later fetches set it to true again without a change notification, so the menu
            // is rebuilt only when Job changes.
            RemoteConfigFetched = true;
        }
        private void HandleJob(Job job)
        {
            // Cleared first so repeated calls don't duplicate entries; the list raises no
            // notifications itself, so views rely on ShowActionsMenu set afterward.
            ActionsMenuOptions.Clear();
            if (ClientReportingEnabled)
            {
                // A missing ClientData counts as not accepted.
                var accepted = this.Job.ClientData?.AcceptedAt != null;
                if (accepted)
                {
                    ActionsMenuOptions.Add(ActionsMenuItemType.ClientReporting);
                }
            }
            if (this.Job.Section == JobSection.Open) ActionsMenuOptions.Add(ActionsMenuItemType.ShareJob);
            // The menu is hidden when no option applies, for example reporting disabled and a
            // section other than Open.
            ShowActionsMenu = ActionsMenuOptions.Any();
        }
        public readonly ReactiveCommand<Unit, Unit> ShareJob;
        public ViewModelActivator Activator { get; } = new ViewModelActivator();
    }
}
