/*
 * Shows the signed-in contractor's account screen, binding a MyProfileViewModel to its photo,
 * rating, reliability metrics, status banners and settings rows. OnCreate inflates the layout,
 * wires the controls and creates the view model before any binding, then registers every binding,
 * button handler and event stream inside WhenActivated so they are torn down on deactivation. Most
 * rows open a dialog fragment that is given this activity and the root view, while others invoke
 * view model commands. Logout, onboarding completion, a dark theme change and a language change
 * all end the screen through SupportFinishAfterTransition, and all but onboarding first set an Ok
 * result with a boolean extra.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using Pririrex.Dialogs;
using Google.Android.Material.Dialog;
using ReactiveUI;
using ReactiveUI.AndroidX;
using Xamarin.Essentials;
using ObvaTra.NotificationBanner;
using ObvaTra.NotificationBanner.Droid;
using GarteBex.Mobile;
using Platform = Xamarin.Essentials.Platform;

namespace GarteBex.Droid
{
	/// <summary>
	/// AdjustResize lets the window shrink when the soft keyboard opens, so content in the layout
	/// stays reachable.
	/// </summary>
	[Activity(Label = "Account", Theme = "@style/Theme.GarteBex", WindowSoftInputMode = SoftInput.AdjustResize)]
	public class MyProfileActivity : BaseActivity<MyProfileViewModel>
	{
		/// <summary>
		/// Sent with the onboarding launch and checked again in OnActivityResult to recognise its
		/// result.
		/// </summary>
		protected const int OnboardingRequestCode = 1;

		/// <summary>
		/// The control properties are filled by WireUpControls, so each name must match a view id
		/// in activity_my_profile or lookup fails.
		/// </summary>
		ImageView ContractorImageView { get; set; }
		TextView FullNameTextView { get; set; }
		StarView StarView { get; set; }
		DefaultButton OpenReviewsButton { get; set; }

		LinearLayout ReliabilityMetricsLinearLayout { get; set; }
		TextView MetricCompletedPercentageTextView { get; set; }
		TextView MetricCompletedTotalTextView { get; set; }
		TextView MetricSubstitutedPercentageTextView { get; set; }
		TextView MetricSubstitutedTotalTextView { get; set; }

		DefaultButton OnlineHelpdeskButton { get; set; }
		RelativeLayout NotificationPreferencesRelativeLayout { get; set; }
		DefaultButton NotificationPreferencesButton { get; set; }

		LinearLayout ClientsGroupLinearLayout { get; set; }
		RelativeLayout FavoriteClientsRelativeLayout { get; set; }
		DefaultButton FavoriteClientsButton { get; set; }
		FrameLayout ClientsGroupSpacer { get; set; }

		RelativeLayout BlockedClientsRelativeLayout { get; set; }
		DefaultButton BlockedClientsButton { get; set; }

		DefaultButton PersonalInformationButton { get; set; }
		DefaultButton AddressInformationButton { get; set; }
		DefaultButton WorkExperienceButton { get; set; }
		DefaultButton BusinessInformationButton { get; set; }

		LinearLayout CollectiveBenefitsButtonWrapperLinearLayout { get; set; }
		DefaultButton CollectiveBenefitsButton { get; set; }

		LinearLayout InvoicesButtonWrapperLinearLayout { get; set; }
		DefaultButton InvoicesButton { get; set; }

		LinearLayout FactoringAuthorizationButtonWrapperLinearLayout { get; set; }
		DefaultButton FactoringAuthorizationButton { get; set; }

		DefaultButton ChangeEmailAddressButton { get; set; }
		DefaultButton ChangePasswordButton { get; set; }
		DefaultButton DeleteAccountButton { get; set; }

		LinearLayout OnboardingNotCompletedLinearLayout { get; set; }

		LinearLayout NotVerifiedLinearLayout { get; set; }
		TextView NotVerifiedTextView { get; set; }

		LinearLayout MinorLinearLayout { get; set; }

		LinearLayout ExtraInformationLinearLayout { get; set; }
		TextView ExtraInformationTitleTextView { get; set; }
		TextView ExtraInformationTextTextView { get; set; }
		Button ExtraInformationButton { get; set; }

		LinearLayout QueuedLinearLayout { get; set; }

		LinearLayout PersonalInformationLinearLayout { get; set; }

		/// <summary>
		/// Both dialogs are kept in fields so their item-click handlers can dismiss the exact
		/// dialog that raised the click.
		/// </summary>
		AndroidX.AppCompat.App.AlertDialog darkThemeDialog;
		AndroidX.AppCompat.App.AlertDialog languageDialog;

		/// <summary>
		/// Held from OnCreate to OnDestroy rather than per activation, so a language change is
		/// handled even while the screen is deactivated.
		/// </summary>
		IDisposable activeLanguageUpdatedHandler;

		/// <summary>
		/// Created once from the first non-null row list; its existence also blocks any later
		/// adapter from being built.
		/// </summary>
		MyProfileAdapter Adapter { get; set; }
		RecyclerView ExternalLinksRecyclerView { get; set; }

		LinearLayout LanguageDarkModeLinearLayout { get; set; }

		FrameLayout LanguageDarkModeSpacer { get; set; }

		RelativeLayout DarkThemeRelativeLayout { get; set; }
		DefaultButton DarkThemeButton { get; set; }
		TextView DarkThemeTextView { get; set; }

		RelativeLayout LanguageRelativeLayout { get; set; }
		DefaultButton LanguageButton { get; set; }
		TextView LanguageTextView { get; set; }

		LinearLayout ProfileInfoLinearLayout { get; set; }

		DefaultButton LogOutButton { get; set; }

		Button ShowOnboardingButton { get; set; }
		Button PlanWelcomeCallButton { get; set; } 

		LinearLayout MyProfileRootView { get; set; }

		ImageButton BackButton { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			// SetContentView must run before WireUpControls, which resolves the control properties
			// against the inflated layout.
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.activity_my_profile);

			this.WireUpControls();
			// The view model is assigned before WhenActivated so every binding below observes a
			// non-null instance from the start.
			ViewModel = new MyProfileViewModel();

			// Registering the handler answers the localization manager's interaction, and
			// HandleActiveLanguageUpdated closes this screen in reply.
			activeLanguageUpdatedHandler = LocalizationManager.Instance.OnActiveLanguageUpdated.RegisterHandler(context =>
			{
				HandleActiveLanguageUpdated(context);
			});

			// A vertical, non-reversed list with divider6 drawn between rows.
			ExternalLinksRecyclerView.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
			var dividerItemDecoration = new DividerItemDecoration(ExternalLinksRecyclerView.Context, DividerItemDecoration.Vertical)
			{
				Drawable = ContextCompat.GetDrawable(this, Resource.Drawable.divider6)
			};
			ExternalLinksRecyclerView.AddItemDecoration(dividerItemDecoration);

			// Everything registered here is added to d and disposed together when the activity
			// deactivates, so handlers are not stacked on re-activation.
			this.WhenActivated(d =>
			{
				// Shows the bundled placeholder, scaled to 60 by 60 dip and cropped to a circle,
				// only once a contractor is loaded and has no image URL.
				this.WhenAnyValue(v => v.ViewModel.Contractor)
					.Where(contractor => contractor != null)
					.Select(contractor => contractor.Image)
					.Where(imageUrl => imageUrl == null)
					.Subscribe(imageUrl =>
					{
						ImageService.Instance
							.LoadCompiledResource("placeholder_contractor")
							.DownSampleInDip(60, 60)
							.Transform(new CircleTransformation())
							.Into(ContractorImageView);
					})
					.DisposeWith(d);

				// Loads the contractor photo with the same size and circle crop, retrying up to 3
				// times with 200 ms between attempts.
				this.WhenAnyValue(v => v.ViewModel.Contractor.Image)
					.Subscribe(imageUrl => {
						ImageService.Instance
							.LoadUrl(imageUrl)
							.DownSampleInDip(60, 60)
							.Transform(new CircleTransformation())
							.Retry(3, 200)
							.Into(ContractorImageView);
					})
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Contractor.FullName, v => v.FullNameTextView.Text)
					.DisposeWith(d);

				// The whole metrics block is hidden when the contractor has no reliability
				// metrics, so the bindings after it only matter when metrics exist.
				this.OneWayBind(ViewModel, vm => vm.Contractor.ReliabilityMetrics, v => v.ReliabilityMetricsLinearLayout.Visibility, rm => rm == null ? ViewStates.Gone : ViewStates.Visible)
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.Contractor.ReliabilityMetrics.CompletedString, v => v.MetricCompletedPercentageTextView.Text)
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.Contractor.ReliabilityMetrics.SubstitutedString, v => v.MetricSubstitutedPercentageTextView.Text)
					.DisposeWith(d);

				// Both totals show the same job-count string, once under completed and once under
				// substituted.
				this.OneWayBind(ViewModel, vm => vm.Contractor.ReliabilityMetrics.BasedOnNumberOfJobsString, v => v.MetricCompletedTotalTextView.Text)
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.Contractor.ReliabilityMetrics.BasedOnNumberOfJobsString, v => v.MetricSubstitutedTotalTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.Contractor.ReviewAverage, v => v.StarView.Value)
					.DisposeWith(d);

				// For example a count of 1 gives "1" followed by the singular review word, and any
				// other count uses the plural word, both translated.
				this.OneWayBind(ViewModel, vm => vm.Contractor.ReviewCount, v => v.OpenReviewsButton.Text, reviewCount => $"{reviewCount} {reviewCount.Pluralize(Strings.MyProfile_ReviewSingular.Translate(), Strings.MyProfile_ReviewPlural.Translate())}")
					.DisposeWith(d);
				// The reviews button is disabled at zero reviews, so the reviews fragment cannot
				// open empty.
				this.OneWayBind(ViewModel, vm => vm.Contractor.ReviewCount, v => v.OpenReviewsButton.Enabled, reviewCount => reviewCount > 0)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowNotVerifiedView, v => v.NotVerifiedLinearLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.NotVerifiedText, v => v.NotVerifiedTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.PlanWelcomeCallButtonText, v => v.PlanWelcomeCallButton.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowMinorView, v => v.MinorLinearLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowOnboardingNotCompletedView, v => v.OnboardingNotCompletedLinearLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				// While onboarding is incomplete the profile info and personal information blocks
				// are hidden and the onboarding notice shown, and the reverse once it is complete.
				this.OneWayBind(ViewModel, vm => vm.ShowOnboardingNotCompletedView, v => v.ProfileInfoLinearLayout.Visibility, s => s ? ViewStates.Gone : ViewStates.Visible)
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.ShowOnboardingNotCompletedView, v => v.PersonalInformationLinearLayout.Visibility, s => s ? ViewStates.Gone : ViewStates.Visible)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowExtraInformationView, v => v.ExtraInformationLinearLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.ExtraInformationTitle, v => v.ExtraInformationTitleTextView.Text)
					.DisposeWith(d);
				// The body text view collapses when the text is null, empty or whitespace, leaving
				// only the title and button.
				this.OneWayBind(ViewModel, vm => vm.ExtraInformationText, v => v.ExtraInformationTextTextView.Visibility, s => string.IsNullOrWhiteSpace(s) ? ViewStates.Gone : ViewStates.Visible)
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.ExtraInformationText, v => v.ExtraInformationTextTextView.Text)
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.ExtraInformationButtonText, v => v.ExtraInformationButton.Text)
					.DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.OpenExtraInformation, v => v.ExtraInformationButton)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowQueuedView, v => v.QueuedLinearLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.NotificationPreferencesEnabled, v => v.NotificationPreferencesRelativeLayout.Visibility, e => e ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				// The clients group spacer follows its own flag, separate from whether the
				// favorite or blocked rows are visible.
				this.OneWayBind(ViewModel, vm => vm.ShowClientsGroupSpacer, v => v.ClientsGroupSpacer.Visibility, e => e ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);
				Observable.FromEventPattern(h => FavoriteClientsButton.Click += h, h => FavoriteClientsButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfileFavoriteClientsFragment(this, MyProfileRootView));
				}).DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.BlockedClientsEnabled, v => v.BlockedClientsRelativeLayout.Visibility, e => e ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.CollectiveBenefitsButtonEnabled, v => v.CollectiveBenefitsButtonWrapperLinearLayout.Visibility, e => e ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.OpenCollectiveBenefits, v => v.CollectiveBenefitsButton)
					.DisposeWith(d);

				// Re-runs whenever either flag changes, so the row backgrounds always match the
				// current combination of invoices and collective benefits.
				this.WhenAnyValue(view => view.ViewModel.InvoicesEnabled, view => view.ViewModel.CollectiveBenefitsButtonEnabled, (invoicesEnabled, collectiveBenefitsButtonEnabled) => (invoicesEnabled, collectiveBenefitsButtonEnabled))
					.Subscribe(t => UpdateAccountSectionLayout(t.invoicesEnabled, t.collectiveBenefitsButtonEnabled))
					.DisposeWith(d);
				this.OneWayBind(ViewModel, vm => vm.InvoicesEnabled, v => v.InvoicesButtonWrapperLinearLayout.Visibility, e => e ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.GetInvoicesLink, v => v.InvoicesButton)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.FactoringAuthorizationEnabled, v => v.FactoringAuthorizationButtonWrapperLinearLayout.Visibility, e => e ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.GetFactoringAuthorizationLink, v => v.FactoringAuthorizationButton)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.ShowExternalLinksSection, v => v.ExternalLinksRecyclerView.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				// The Where drops every emission once Adapter is set, so later ExternalLinksRows
				// values never replace the first list; ObserveOn keeps adapter creation on the UI
				// thread.
				this.WhenAnyValue(v => v.ViewModel.ExternalLinksRows)
					.ObserveOn(RxApp.MainThreadScheduler)
					.Where(rows => rows != null && Adapter == null)
					.Select(rows => Adapter = new MyProfileAdapter(rows, HandleRowSelected))
					.Subscribe(adapter => ExternalLinksRecyclerView.SetAdapter(adapter))
					.DisposeWith(d);

				// Rebuilds the language and dark theme section each time the language-select flag
				// changes.
				this.WhenAnyValue(v => v.ViewModel.ShowLanguageSelect)
					.Subscribe(UpdateDarkThemeLanguageSection)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.LanguageText, v => v.LanguageTextView.Text)
					.DisposeWith(d);
				this.BindCommand(ViewModel, vm => vm.OpenSupport, v => v.OnlineHelpdeskButton)
					.DisposeWith(d);

				Observable.FromEventPattern(h => OpenReviewsButton.Click += h, h => OpenReviewsButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfileReviewsFragment(this, MyProfileRootView));
				})
				.DisposeWith(d);

				// Tapping the photo opens the upload action sheet for the current view model.
				Observable.FromEventPattern(h => ContractorImageView.Click += h, h => ContractorImageView.Click -= h).Subscribe(_ =>
				{
					this.ShowPhotoUploadActionSheet(ViewModel);
				})
				.DisposeWith(d);

				// Goes through a helper instead of opening the fragment directly, because it first
				// checks whether the app may post notifications.
				Observable.FromEventPattern(h => NotificationPreferencesButton.Click += h, h => NotificationPreferencesButton.Click -= h).Subscribe(_ =>
				{
					NotificationPreferencesButtonClicked();
				})
				.DisposeWith(d);

				Observable.FromEventPattern(h => PersonalInformationButton.Click += h, h => PersonalInformationButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfilePersonalInformationFragment(this, MyProfileRootView));
				})
				.DisposeWith(d);

				Observable.FromEventPattern(h => AddressInformationButton.Click += h, h => AddressInformationButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfileAddressInformationFragment(this, MyProfileRootView));
				})
				.DisposeWith(d);

				Observable.FromEventPattern(h => WorkExperienceButton.Click += h, h => WorkExperienceButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfileWorkExperienceFragment(this, MyProfileRootView));
				})
				.DisposeWith(d);

				Observable.FromEventPattern(h => BusinessInformationButton.Click += h, h => BusinessInformationButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfileBusinessInformationFragment(this, MyProfileRootView));
				})
				.DisposeWith(d);

				Observable.FromEventPattern(h => ChangeEmailAddressButton.Click += h, h => ChangeEmailAddressButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfileChangeEmailAddressFragment(this, MyProfileRootView));
				})
				.DisposeWith(d);

				Observable.FromEventPattern(h => ChangePasswordButton.Click += h, h => ChangePasswordButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfileChangePasswordFragment(this, MyProfileRootView));
				})
				.DisposeWith(d);

				Observable.FromEventPattern(h => DeleteAccountButton.Click += h, h => DeleteAccountButton.Click -= h).Subscribe(a =>
				{
					ShowFragment(new MyProfileDeleteAccountFragment(this, MyProfileRootView));
				})
				.DisposeWith(d);

				Observable.FromEventPattern(h => DarkThemeButton.Click += h, h => DarkThemeButton.Click -= h)
					.Subscribe(_ =>
					{
						ToggleDarkTheme();
					})
					.DisposeWith(d);

				Observable.FromEventPattern(h => LanguageButton.Click += h, h => LanguageButton.Click -= h)
					.Subscribe(_ =>
					{
						SelectLanguage();
					})
					.DisposeWith(d);

				Observable.FromEventPattern(h => ShowOnboardingButton.Click += h, h => ShowOnboardingButton.Click -= h)
					.Subscribe(_ =>
					{
						// Onboarding is started for a result so OnActivityResult can close this
						// screen once it reports Ok.
						StartActivityForResult(typeof(OnboardingActivity), OnboardingRequestCode);
					})
					.DisposeWith(d);

				Observable.FromEventPattern(h => BackButton.Click += h, h => BackButton.Click -= h)
					.Subscribe(_ =>
					{
						SupportFinishAfterTransition();
					})
					.DisposeWith(d);

				this.BindCommand(ViewModel, vm => vm.LogoutConfirmation, v => v.LogOutButton)
					.DisposeWith(d);

				this.BindCommand(ViewModel, vm => vm.PlanWelcomeCall, v => v.PlanWelcomeCallButton)
					.DisposeWith(d);

				// The logout stream is moved to the main thread because OnLogOut sets the result
				// and finishes the activity.
				ContractorManager.Instance.Logout
					.ObserveOn(RxApp.MainThreadScheduler)
					.Subscribe(_ =>
					{
						OnLogOut();
					})
					.DisposeWith(d);

				// Banner events published on the message bus are shown only while this screen is
				// activated.
				MessageBus.Current
					.Listen<NotificationBannerEvent>()
					.Subscribe(HandleNotificationBannerEvent)
					.DisposeWith(d);
			});
		}

		protected override void OnResume()
		{
			base.OnResume();

			AnalyticsHelper.TrackScreen(Screen.MyProfile, ToString());
		}

		protected override void OnDestroy()
		{
			// Disposing ends the language registration from OnCreate, and clearing the field stops
			// a second dispose.
			activeLanguageUpdatedHandler?.Dispose();
			activeLanguageUpdatedHandler = null;

			base.OnDestroy();
		}

		/// <summary>
		/// Returns Ok with Logout set to true before closing, so the activity that opened this one
		/// can act on the logout.
		/// </summary>
		void OnLogOut()
		{
			var intent = new Intent();
			intent.PutExtra("Logout", true);
			SetResult(Result.Ok, intent);
			SupportFinishAfterTransition();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The toolbar Home item closes the screen with the same transition as the back button;
			// other items go to the base class.
			if (item.ItemId == Android.Resource.Id.Home)
			{
				SupportFinishAfterTransition();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			// Only an Ok result for the onboarding request closes this screen; any other request
			// or result leaves it open.
			if (requestCode == OnboardingRequestCode && resultCode == Result.Ok)
				this.SupportFinishAfterTransition();
		}

		/// <summary>
		/// Checks the app-level notification switch first: when it is on the preferences fragment
		/// opens, otherwise an alert offers Cancel or a jump to system settings.
		/// </summary>
		void NotificationPreferencesButtonClicked() {
			var isEnabled = NotificationManagerCompat.From(this).AreNotificationsEnabled();
			if (isEnabled)
			{
				ShowFragment(new MyProfileNotificationPreferencesFragment(this, MyProfileRootView));
				return;
			}

			var alert = Dialogs.Instance.CreateAlert(
				Strings.NotificationsDeniedAlertTitle.Translate(),
				Strings.NotificationsDeniedAlertMessage.Translate(),
				null,
				null,
				true
			);
			alert.SetNeutralButton(Strings.Global_Cancel.Translate().FormatAppResource(), null);
			alert.SetPositiveButton(Strings.NotificationsDeniedAlertButton.Translate().FormatAppResource(), buttonIndex =>
			{
				ShowNotificationSettings();
			});
			alert.Show();
		}

		/// <summary>
		/// Builds the settings intent per platform level: 26 and up use the notification settings
		/// action with the package extra, 21 to 25 the same action with app_package and app_uid
		/// extras, and older versions the app details screen with a package URI.
		/// </summary>
		void ShowNotificationSettings() {
			var intent = new Intent();

			if ((int) Build.VERSION.SdkInt >= 26)
			{
				intent.SetAction("android.settings.APP_NOTIFICATION_SETTINGS");
				intent.PutExtra("android.provider.extra.APP_PACKAGE", this.PackageName);
			}
			else if ((int) Build.VERSION.SdkInt >= 21)
			{
				intent.SetAction("android.settings.APP_NOTIFICATION_SETTINGS");
				intent.PutExtra("app_package", this.PackageName);
				intent.PutExtra("app_uid", ApplicationInfo.Uid);
			}
			else
			{
				intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
				intent.AddCategory("android.intent.category.DEFAULT");
				intent.SetData(Android.Net.Uri.Parse("package:" + this.PackageName));
			}
			StartActivity(intent);
		}

		/// <summary>
		/// Dark theme only appears from API 29. For example, with language select on and API 28 the
		/// container and language row show, the spacer and dark row are hidden, and the lone
		/// language row gets row_selector. With both on, the spacer separates the two rows and
		/// neither background is replaced.
		/// </summary>
		void UpdateDarkThemeLanguageSection(bool showLanguageSelect)
		{
			var showDarkModeSection = (int) Build.VERSION.SdkInt >= 29;
			LanguageDarkModeSpacer.Visibility = showLanguageSelect && showDarkModeSection ? ViewStates.Visible : ViewStates.Gone;
			LanguageDarkModeLinearLayout.Visibility = showLanguageSelect || showDarkModeSection ? ViewStates.Visible : ViewStates.Gone;
			LanguageButton.Visibility = showLanguageSelect ? ViewStates.Visible : ViewStates.Gone;
			DarkThemeButton.Visibility = showDarkModeSection ? ViewStates.Visible : ViewStates.Gone;
			if (showDarkModeSection)
				UpdateDarkThemeButtonText();

			if (showLanguageSelect && !showDarkModeSection)
				LanguageButton.SetBackgroundResource(Resource.Drawable.row_selector);
			else if (!showLanguageSelect && showDarkModeSection)
				DarkThemeButton.SetBackgroundResource(Resource.Drawable.row_selector);
		}

		void UpdateDarkThemeButtonText()
		{
			// The stored value is an AppCompatDelegate night mode and defaults to follow-system;
			// anything other than no or yes is labelled Automatic.
			var preference = Preferences.Get("UserInterfaceStyle", AppCompatDelegate.ModeNightFollowSystem);
			switch (preference)
			{
				case AppCompatDelegate.ModeNightNo:
					DarkThemeTextView.Text = Strings.Global_Off.Translate();
					break;

				case AppCompatDelegate.ModeNightYes:
					DarkThemeTextView.Text = Strings.Global_On.Translate();
					break;

				default:
					DarkThemeTextView.Text = Strings.Global_Automatic.Translate();
					break;
			}
		}

		/// <summary>
		/// The option order matters: index 0 is Automatic, and indexes 1 and 2 match
		/// AppCompatDelegate.ModeNightNo (1) and ModeNightYes (2), so a stored mode can be used as
		/// the checked index directly.
		/// </summary>
		void ToggleDarkTheme()
		{
			var themes = new[] { Strings.Global_Automatic.Translate(), Strings.Global_Off.Translate(), Strings.Global_On.Translate() };
			var existingSelection = Preferences.Get("UserInterfaceStyle", AppCompatDelegate.ModeNightFollowSystem);
			// Follow-system is stored as -1, which is not a list index, so it is mapped to the
			// Automatic entry at 0.
			if (existingSelection == -1)
				existingSelection = 0;

			var builder = new MaterialAlertDialogBuilder(this)
				.SetTitle(Strings.MyProfile_DarkMode.Translate());
			builder.SetSingleChoiceItems(themes, existingSelection, (sender, dialogClickEventArgs) =>
			{
				HandleThemeOptionSelected(dialogClickEventArgs.Which);
			});

			// Kept in a field so HandleThemeOptionSelected can dismiss it once an option is
			// tapped.
			darkThemeDialog = builder.Show();
		}

		/// <summary>
		/// Turns the tapped index back into a night mode: 0 becomes ModeNightFollowSystem (-1),
		/// while 1 and 2 are already ModeNightNo and ModeNightYes. Only when the mode differs from
		/// the stored one is it saved, applied as the default night mode, and reported back through
		/// DarkThemeSettingUpdated before the screen closes; choosing the current mode just closes
		/// the dialog.
		/// </summary>
		void HandleThemeOptionSelected(int userInterfaceStyle)
		{
			darkThemeDialog.Dismiss();

			switch (userInterfaceStyle) {
				// 0 has been selected as the "automatic" option, translate this into the "follow system" mode used on Android
				case 0:
					userInterfaceStyle = AppCompatDelegate.ModeNightFollowSystem;
					break;
			}

			if (userInterfaceStyle != Preferences.Get("UserInterfaceStyle", AppCompatDelegate.ModeNightFollowSystem))
			{
				Preferences.Set("UserInterfaceStyle", userInterfaceStyle);
				AndroidX.AppCompat.App.AppCompatDelegate.DefaultNightMode = userInterfaceStyle;

				var intent = new Intent();
				intent.PutExtra("DarkThemeSettingUpdated", true);
				SetResult(Result.Ok, intent);
				SupportFinishAfterTransition();
			}
		}

		/// <summary>
		/// Every profile fragment is shown as a dialog through the support fragment manager using
		/// the fragment's own tag.
		/// </summary>
		void ShowFragment(AppCompatDialogFragment fragment) {
			fragment.Show(SupportFragmentManager, fragment.Tag);
		}

		void SelectLanguage()
		{
			// Index 0 is always Automatic, so each configured language sits one position after its
			// list index.
			var options = new List<string> { Strings.Global_Automatic.Translate() };
			foreach (var language in App.Config.Languages)
			{
				options.Add(language.NativeTitle);
			}

			// A stored identifier of 0 or less keeps Automatic checked. A positive one is looked
			// up in the language list and shifted by one: if the stored identifier belongs to the
			// second language, FindIndex returns 1 and the dialog checks entry 2; an identifier
			// not in the list gives -1 + 1, which falls back to Automatic.
			var selectedIndex = Preferences.Get("active_language_identifier", 0);
			if (selectedIndex > 0)
			{
				selectedIndex = App.Config.Languages.FindIndex(l => (int) l.Identifier == selectedIndex) + 1;
			}

			var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
			builder.SetTitle(Strings.MyProfile_SelectLanguage.Translate());
			builder.SetSingleChoiceItems(options.ToArray(), selectedIndex, (sender, dialogClickEventArgs) =>
			{
				SetLanguage(dialogClickEventArgs.Which);
			});
			languageDialog = builder.Create();

			languageDialog.Show();
		}

		/// <summary>
		/// Index 0 is passed as the value 0 cast to LanguageIdentifier. Any other index picks the
		/// language at index minus one; if that is out of range, the index itself is cast and used
		/// as the identifier. The view model label is refreshed right after the change.
		/// </summary>
		void SetLanguage(int selectedIndex)
		{
			languageDialog.Dismiss();

			var identifier = (LanguageIdentifier) selectedIndex;
			if (selectedIndex > 0)
			{
				// because of the "Device Settings" item at index 0.
				var actualAppLanguage = App.Config.Languages.ElementAtOrDefault(selectedIndex - 1);
				if (actualAppLanguage != null)
				{
					identifier = actualAppLanguage.Identifier;
				}
			}
			LocalizationManager.Instance.SetLanguage(identifier);
			ViewModel.SetLanguageText();
		}

		/// <summary>
		/// The output is set first so the localization manager's interaction completes, then the
		/// screen closes with LanguageSettingUpdated set to true.
		/// </summary>
		void HandleActiveLanguageUpdated(ReactiveUI.IInteractionContext<Unit, Unit> context)
		{
			context.SetOutput(Unit.Default);

			var intent = new Intent();
			intent.PutExtra("LanguageSettingUpdated", true);
			SetResult(Result.Ok, intent);
			SupportFinishAfterTransition();
		}

		void HandleNotificationBannerEvent(NotificationBannerEvent notificationBannerEvent)
		{
			// The banner is attached to the root view at the bottom, with the event's style and
			// message, the bundled Ubuntu regular font and the icon for that style.
			new FloatingNotificationBanner(
				MyProfileRootView,
				this,
				BannerPosition.Bottom,
				notificationBannerEvent.BannerStyle,
				10,
				notificationBannerEvent.Message,
				ResourcesCompat.GetFont(this, Resource.Font.ubuntu_regular),
				icon: notificationBannerEvent.BannerStyle.GetIcon(),
				colors: new CustomBannerColors()
			).Show();
		}

		/// <summary>
		/// Resolves the theme's selectable-item background each call. The business information
		/// button gets it when invoices or collective benefits is enabled and
		/// row_selector_no_top_corners when both are off; the collective benefits button depends on
		/// invoices alone.
		/// </summary>
		void UpdateAccountSectionLayout(bool invoicesEnabled, bool collectiveBenefitsButtonEnabled)
		{
			var a = new TypedValue();
			Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackground, a, true);
			BusinessInformationButton.SetBackgroundResource(invoicesEnabled || collectiveBenefitsButtonEnabled ? a.ResourceId : Resource.Drawable.row_selector_no_top_corners);
			CollectiveBenefitsButton.SetBackgroundResource(invoicesEnabled ? a.ResourceId : Resource.Drawable.row_selector_no_top_corners);
		}

		/// <summary>
		/// The KlusCV row opens a fragment, the training, EduMe and community rows each run a view
		/// model command, and any other identifier is ignored.
		/// </summary>
		void HandleRowSelected(MyProfileRowViewModel viewModel)
		{
			switch (viewModel.Identifier)
			{
				case MyProfileRowIdentifier.KlusCV:
				{
					ShowFragment(new MyProfileKlusCVFragment(this, MyProfileRootView));
					break;
				}
				case MyProfileRowIdentifier.SVHTraining:
				{
					ViewModel.InvokeCommand(ViewModel.GetSVHLink);
					break;
				}
				case MyProfileRowIdentifier.EduMe:
				{
					ViewModel.InvokeCommand(ViewModel.OpenEduMeDashboard);
					break;
				}
				case MyProfileRowIdentifier.Community:
				{
					ViewModel.InvokeCommand(ViewModel.OpenCommunity);
					break;
				}
			}
		}
	}
}
