/*
 * Holds one tab per JobSection value and keeps the selection in step with the tabs' Active flags.
 * The SourceList feeds both a bound read-only collection for the UI and a stream of Active
 * changes. Whenever a tab turns active, the other tabs are switched off and SelectedTab follows.
 * While activated, it records app-update statuses from the HTTP handler, and after each jobs fetch
 * it raises HandleUserAgentStatus for Permit or Upgrade.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;

namespace GarteBex.Mobile
{
	public class JobTabsViewModel : ReactiveObject, IActivatableViewModel
	{
		public ViewModelActivator Activator { get; } = new ViewModelActivator();
		/// <summary>
		/// Owns the tab list; Tabs and the Active-change stream are both derived from it.
		/// </summary>
		public readonly SourceList<TabItemViewModel> tabsSource;

		protected ReadOnlyObservableCollection<TabItemViewModel> _tabs;
		public ReadOnlyObservableCollection<TabItemViewModel> Tabs
		{
			get => _tabs;
			set => this.RaiseAndSetIfChanged(ref _tabs, value);
		}

		protected TabItemViewModel _selectedTab;
		public TabItemViewModel SelectedTab
		{
			get => _selectedTab;
			set => this.RaiseAndSetIfChanged(ref _selectedTab, value);
		}

		protected UserAgentStatus _userAgentStatus;
		public UserAgentStatus UserAgentStatus
		{
			get => _userAgentStatus;
			set => this.RaiseAndSetIfChanged(ref _userAgentStatus, value);
		}

		public readonly Interaction<UserAgentStatus, Unit> HandleUserAgentStatus = new Interaction<UserAgentStatus, Unit>();

		public JobTabsViewModel()
		{
			tabsSource = new SourceList<TabItemViewModel>();

			CreateTabs();

			// Changes are bound on the main thread. 25 is DynamicData's reset threshold, so a
			// change set larger than that is applied to Tabs as a reset.
			tabsSource.Connect()
					  .ObserveOn(RxApp.MainThreadScheduler)
					  .Bind(out _tabs, 25)
					  .Subscribe();

			// CreateTabs has already marked the first tab active, and notifyOnInitialValue reports
			// current values on subscription. As a result, the first tab becomes SelectedTab
			// during construction.
			tabsSource.Connect()
					  .WhenPropertyChanged(item => item.Active, notifyOnInitialValue: true)
					  .Where(active => active.Value)
					  .Subscribe(TabItemChanged);

			// Both subscriptions live only while the view is active and are disposed with d on
			// deactivation, which also removes the static AppUpdateAvailable handler.
			this.WhenActivated((CompositeDisposable d) =>
			{
				Observable.FromEventPattern<UserAgentStatus>(
						h => GarteBexHttpClientHandler.AppUpdateAvailable += h,
						h => GarteBexHttpClientHandler.AppUpdateAvailable -= h)
					.Select(pattern => pattern.EventArgs)
					.BindTo(this, vm => vm.UserAgentStatus)
					.DisposeWith(d);

				JobsManager.Instance.GetJobs
					.Subscribe(_ => UpdateView())
					.DisposeWith(d);
			});
		}

		void CreateTabs()
		{
			List<TabItemViewModel> cells = new List<TabItemViewModel>();

			EnumHelper.GetValues<JobSection>().ForEach(section =>
			{
				cells.Add(new TabItemViewModel(section));
			});

			// the source is 2-way bound to a UI component at this point
			// we should not assume changes by somewhere else and always enforce a first ot the list being selected
			var first = cells.FirstOrDefault();
			if (first != null)
			{
				first.Active = true;
			}

			// only update if new tabs aren't equal to existing tabs
			if (!tabsSource.Items.SequenceEqual(cells))
			{
				// SequenceEqual compares tabs with their own Equals. Edit applies Clear and
				// AddRange as one change set, so subscribers never see the empty list in between.
				tabsSource.Edit(list =>
				{
					list.Clear();
					list.AddRange(cells);
				});
			}
		}

		/// <summary>
		/// Runs only for tabs that became active. The sender stays active and every other section
		/// is switched off, which fires the pipeline again with false values that the Where filter
		/// drops.
		/// </summary>
		void TabItemChanged(PropertyValue<TabItemViewModel, bool> tabItemViewModel)
		{
			tabsSource.Items
					  .Where(x => x.Section != tabItemViewModel.Sender.Section)
					  .ForEach(item =>
			{
				item.Active = false;
			});

			SelectedTab = tabsSource.Items.FirstOrDefault(f => f.Active);
		}

		public void SelectTab(JobSection section)
		{
			// FirstOrDefault gives null for a section with no tab. CreateTabs creates a tab for
			// every JobSection value, so any defined value is found.
			TabItemViewModel tabItemViewModel = tabsSource.Items.FirstOrDefault(f => f.Section == section);

			tabItemViewModel.Active = true;
		}

		void UpdateView()
		{
			// Any other status, including the initial default, raises nothing. Handle needs a
			// handler registered on HandleUserAgentStatus, and it is subscribed here so the
			// interaction actually runs.
			if (UserAgentStatus == UserAgentStatus.Permit || UserAgentStatus == UserAgentStatus.Upgrade)
			{
				HandleUserAgentStatus.Handle(UserAgentStatus).Subscribe();
			}
		}
	}
}
