/*
 * Shows a bottom sheet about a job's payment terms. The view model is built from the job passed at
 * construction, and its text, visibility flags and help-desk command are bound to the layout while
 * the fragment is active. The submit button only closes the sheet.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
	public class PaymentTermInfoFragment : BaseBottomSheetDialogFragment<PaymentTermInfoViewModel>
	{
		Button SubmitButton { get; set; }

		TextView PaymentTermDisabledIntroTextView { get; set; }
		TextView GuaranteedPaymentTitleTextView { get; set; }
		TextView GuaranteedPaymentBodyTextView { get; set; }
		TextView HelpDeskTextView { get; set; }

		LinearLayout GuaranteedPaymentWrapper { get; set; }
		LinearLayout PaymentTermEnabledIntroWrapper { get; set; }
		LinearLayout PaymentTermDisabledIntroWrapper { get; set; }

		/// <summary>
		/// Only the three-argument constructor sets this. A sheet created through the parameterless
		/// constructor has a null job and dismisses itself in OnViewCreated.
		/// </summary>
		private Job Job { get; set; }

		public PaymentTermInfoFragment()
		{
		}

		public PaymentTermInfoFragment(FragmentActivity activity, ViewGroup viewGroup, Job job) : base(activity, viewGroup)
		{
			Job = job;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.PaymentTermInfo, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			if (Job == null)
			{
				Dismiss();
				return;
			}

			ViewModel = new PaymentTermInfoViewModel(Job);

			// Each binding and subscription added to d is released when the fragment deactivates,
			// so nothing is left bound to a hidden view.
			this.WhenActivated(d =>
			{
				this.OneWayBind(ViewModel, vm => vm.GuaranteedPaymentTitle, v => v.GuaranteedPaymentTitleTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.GuaranteedPaymentBody, v => v.GuaranteedPaymentBodyTextView.Text)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.GuaranteedPaymentDisabledIntro, v => v.PaymentTermDisabledIntroTextView.Text)
					.DisposeWith(d);

				// One flag drives three wrappers. When it is true, the guarantee and enabled intro
				// are visible. When it is false, both collapse to Gone and take no space, and the
				// disabled intro shows instead.
				this.OneWayBind(ViewModel, vm => vm.GuaranteedPaymentEnabled, v => v.GuaranteedPaymentWrapper.Visibility,
						vmProperty => vmProperty ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.GuaranteedPaymentEnabled, v => v.PaymentTermEnabledIntroWrapper.Visibility,
						vmProperty => vmProperty ? ViewStates.Visible : ViewStates.Gone)
					.DisposeWith(d);

				this.OneWayBind(ViewModel, vm => vm.GuaranteedPaymentEnabled, v => v.PaymentTermDisabledIntroWrapper.Visibility,
						vmProperty => vmProperty ? ViewStates.Gone : ViewStates.Visible)
					.DisposeWith(d);

				this.BindCommand(ViewModel, vm => vm.ShowHelpDesk, v => v.HelpDeskTextView)
					.DisposeWith(d);

				// The click handler is attached on activation and detached when d is disposed.
				Observable.FromEventPattern(
					h => SubmitButton.Click += h,
					h => SubmitButton.Click -= h)
					.Subscribe(_ => Dismiss())
					.DisposeWith(d);
			});
		}
	}
}
