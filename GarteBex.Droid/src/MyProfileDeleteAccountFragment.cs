/*
 * Shows a bottom-sheet dialog where the user enters a reason and confirms account deletion.
 * OnViewCreated creates the view model and caps the reason's length, then the bindings set up on
 * activation link the text field, its validation message and the submit button to the view model.
 * All of these subscriptions are disposed together on deactivation. A logout signal from
 * ContractorManager restarts the app at the start screen, while Cancel only dismisses the sheet.
 */
#nullable enable
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
	public class MyProfileDeleteAccountFragment : BaseBottomSheetDialogFragment<MyProfileDeleteAccountViewModel>
	{
		private DefaultEditText ReasonEditText { get; set; } = null!;
		private DefaultButton SubmitButton { get; set; } = null!;
		private DefaultButton CancelButton { get; set; } = null!;

		public MyProfileDeleteAccountFragment()
		{
		}

		public MyProfileDeleteAccountFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
		{
		}

		public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container,
			Bundle? savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.fragment_my_profile_delete_account, container, false);
		}

		public override void OnViewCreated(View view, Bundle? savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// The view model must exist before the next line reads ReasonMaxLength and before the
			// activation bindings run.
			ViewModel = new MyProfileDeleteAccountViewModel();
		
			// The length filter truncates typed or pasted text, so Reason cannot grow past the
			// maximum from the field.
			ReasonEditText.SetFilters(new IInputFilter[]
				{new InputFilterLengthFilter(ViewModel.ReasonMaxLength)});

			this.WhenActivated(WhenActivated);
		}

		// Method to call Log out
		private void OnLogOut()
		{
			Intent intent = GarteBex.Droid.StartActivity.CreateIntent(FragmentActivity, false);
			// ClearTask together with NewTask removes the existing activities, so Back cannot
			// return to logged-in screens.
			intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.ClearTask | ActivityFlags.NewTask);
			StartActivity(intent);
			FragmentActivity.SupportFinishAfterTransition();
		}

		public override void OnResume()
		{
			base.OnResume();
			// ToString is nullable-annotated, so an empty string is passed instead of null.
			AnalyticsHelper.TrackScreen(Screen.MyProfileDeleteAccount, ToString() ?? string.Empty);
		}

		#region binding

		private void WhenActivated(CompositeDisposable d)
		{
			this.Bind(ViewModel, vm => vm.Reason, v => v.ReasonEditText.Text)
				.DisposeWith(d);

			this.BindValidation(ViewModel, vm => vm.Reason, v => v.ReasonEditText.ValidationText)
				.DisposeWith(d);

			this.BindCommand(ViewModel, vm => vm.DeleteAccountConfirmation, v => v.SubmitButton)
				.DisposeWith(d);
			
			// Where(e => e) keeps only the switch to executing, so the keyboard hides when
			// deletion starts rather than when it ends.
			this.WhenAnyObservable(v => v.ViewModel!.DeleteAccountConfirmation.IsExecuting)
				.Where(e=>e)
				.Subscribe(e => HideKeyboard())
				.DisposeWith(d);
			
			// ObserveOn moves the handling to the UI thread, which starting an activity requires.
			ContractorManager
				.Instance
				.Logout
				.ObserveOn(RxApp.MainThreadScheduler)
				.Subscribe(_ => OnLogOut())
				.DisposeWith(d);
			
			// Wrapping Click with explicit add and remove handlers means disposing the
			// subscription also detaches the handler.
			Observable.FromEventPattern(h => CancelButton.Click += h,
				h => CancelButton.Click -= h)
				.Subscribe(_ => Dismiss())
				.DisposeWith(d);
		}

		#endregion
	}
}
