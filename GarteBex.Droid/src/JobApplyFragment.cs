/*
 * Bottom sheet dialog where the user applies for one job: it builds a JobApplyViewModel from the
 * job given to the constructor, styles the agreement texts with clickable links, and binds its
 * views to the view model each time it is activated. Input reaches the view model through two-way
 * bindings and commands. A job emitted by the ApplyForJob command is serialized and reported to
 * FragmentCompletedListener with Result.Ok, while the view model's OnError interaction reports
 * Result.Canceled with an "error" flag, and both paths then dismiss the dialog. The auto-cancel
 * switch, its linked text and the expiration picker all read and write ViewModel.AutoCancelActive
 * and ViewModel.AutoCancelExpirationTime.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Pririrex.Xamarin.Text.Droid;
using Newtonsoft.Json;
using ReactiveUI;
using Xamarin.Essentials;
using GarteBex.Mobile;
using StringComparison = System.StringComparison;

namespace GarteBex.Droid
{
    /// <summary>
    /// The generic base ties this dialog to JobApplyViewModel, so ViewModel and the ReactiveUI
    /// binding helpers below are typed to it.
    /// </summary>
    public class JobApplyFragment : BaseBottomSheetDialogFragment<JobApplyViewModel>
    {
        /// <summary>
        /// Raises a change notification on assignment; it is replaced with a new adapter every time
        /// the view model's Shifts emits a non-null value.
        /// </summary>
        public ShiftsAdapter ShiftAdapter { get => _shiftAdapter; set => this.RaiseAndSetIfChanged(ref _shiftAdapter, value); }
        protected ShiftsAdapter _shiftAdapter;
        /// <summary>
        /// Set only by the three-argument constructor; when it is null, OnViewCreated closes the
        /// dialog before anything is bound.
        /// </summary>
        protected Job Job;

        private TextView TitleTextView { get; set; }
        private TextView AttentionTextView { get; set; }
        private ImageView HourlyRateInfoImageView { get; set; }
        private LinearLayout HourlyRateLinearLayout { get; set; }
        private TextView HourlyRateCurrencySymbolTextView { get; set; }
        private EditText HourlyRateIntegralPartEditText { get; set; }
        private TextView HourlyRateNumberDecimalSeparatorTextView { get; set; }
        private EditText HourlyRateFractionalPartEditText { get; set; }
        private TextView HourlyRateRemarkErrorTextView { get; set; }
        private TextView CommentTitleTextView { get; set; }
        private EditText CommentEditText { get; set; }
        private FrameLayout CustomAgreementFrameLayout { get; set; }
        private TextView CustomAgreementAlertTextView { get; set; }
        private CheckBox AgreementCheckBox { get; set; }
        private TextView AgreementTextView { get; set; }
        private LinearLayout AgreementDressCodesLinearLayout { get; set; }
        private CheckBox AgreementDressCodesCheckBox { get; set; }
        private TextView AgreementDressCodesTextView { get; set; }
        private Button SubmitButton { get; set; }
        private LinearLayout ShiftsLinearLayout { get; set; }
        private RecyclerView ShiftsRecyclerView { get; set; }
        private DefaultButton LoadMoreShiftsButton { get; set; }
        private LinearLayout AutoCancelLinearLayout { get; set; }
        private ImageView AutoCancelImageView { get; set; }
        private TextView AutoCancelTextView { get; set; }
        private DefaultSwitch AutoCancelSwitch { get; set; }
        private DefaultButton CancelButton { get; set; }

        /// <summary>
        /// Android recreates fragments through a parameterless constructor, which leaves Job null,
        /// so a recreated instance dismisses itself in OnViewCreated.
        /// </summary>
        public JobApplyFragment() { }

        public JobApplyFragment(FragmentActivity activity, ViewGroup viewGroup, Job job) : base(activity, viewGroup)
        {
            Job = job;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment machinery adds the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.fragment_job_apply, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // No view model can be built without a job, and returning here keeps the setup below
            // from running against a null ViewModel.
            if (Job == null)
            {
                Dismiss();
                return;
            }

            // Must be assigned before the OnError handler and WhenActivated, since both read
            // ViewModel.
            ViewModel = new JobApplyViewModel(Job);

            // Culture-specific symbol and separator sit between the integral and fractional
            // inputs, so the two separate fields display as a single amount.
            HourlyRateCurrencySymbolTextView.Text = CultureHelper.CurrencySymbol;
            HourlyRateNumberDecimalSeparatorTextView.Text = CultureHelper.NumberDecimalSeparator;
            // Only the part of the agreement text that matches the translated link text, compared
            // with current-culture rules, is made green and clickable; tapping it runs
            // ShowAgreement.
            var agreementStyler = TextStyler.StyleText(AgreementTextView.Text)
               .WithLineSpacing(0.75f)
               .WithClickAction((_) => { ViewModel.InvokeCommand(ViewModel.ShowAgreement); }, false, "ApplyForJob_AgreementLink".Translate(), StringComparison.CurrentCulture)
               .WithColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.colorGreen)), "ApplyForJob_AgreementLink".Translate(), StringComparison.CurrentCulture);
            AgreementTextView.SetStyledText(agreementStyler);

            // Same styling as the agreement text, but tapping the dress code link only dismisses
            // the dialog.
            var agreementDressCodesStyler = TextStyler.StyleText(AgreementDressCodesTextView.Text)
               .WithLineSpacing(0.75f)
               .WithClickAction((_) => { Dismiss(); }, false, "ApplyForJob_AgreeDressCodesLink".Translate(), StringComparison.CurrentCulture)
               .WithColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.colorGreen)), "ApplyForJob_AgreeDressCodesLink".Translate(), StringComparison.CurrentCulture);
            AgreementDressCodesTextView.SetStyledText(agreementDressCodesStyler);

            // Failures signalled by the view model arrive through this interaction; HandleError
            // answers it and closes the dialog.
            ViewModel.OnError.RegisterHandler((context) =>
            {
                HandleError(context);
            });

            ShiftsRecyclerView.SetLayoutManager(new NonPredictiveLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            // Disabled so the list does not claim nested scroll gestures from the parent layout.
            ShiftsRecyclerView.NestedScrollingEnabled = false;

            // Dividers between the vertical shift rows are drawn in the app's divider colour.
            var decoration = new DividerItemDecoration(ShiftsRecyclerView.Context, DividerItemDecoration.Vertical)
            {
                Drawable = new ColorDrawable(new Color(ContextCompat.GetColor(Activity, Resource.Color.colorDivider)))
            };
            ShiftsRecyclerView.AddItemDecoration(decoration);

            // BindViewModel runs on each activation with a fresh CompositeDisposable, and every
            // subscription added to it is released on deactivation.
            this.WhenActivated(BindViewModel);
        }

        public override void OnResume() {
            base.OnResume();
            AnalyticsHelper.TrackJobScreen(Screen.JobApply, ToString(), Job);
        }

        private void HandleApplyForJob(Job job)
        {
            var jobIntent = new Intent();
            jobIntent.PutExtra("job", JsonConvert.SerializeObject(job, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore })); // Ignore circular references that we don't need on apply

            // The caller gets the serialized job under the "job" extra, with
            // ApplyForJobRequestCode identifying which request finished.
            FragmentCompletedListener?.OnFragmentCompleted(JobDetailActivity.ApplyForJobRequestCode, Result.Ok, jobIntent);

            Dismiss();
        }

        private void HandleError(IInteractionContext<Unit, Unit> context)
        {
            // Supplying the output marks the interaction as handled, so the view model's wait on
            // it completes.
            context.SetOutput(Unit.Default);

            var jobIntent = new Intent();
            jobIntent.PutExtra("error", true);

            // Result.Canceled together with the "error" extra marks the outcome as a failure.
            FragmentCompletedListener?.OnFragmentCompleted(JobDetailActivity.ApplyForJobRequestCode, Result.Canceled, jobIntent);

            Dismiss();
        }

        private void HandleMaxShiftsSelected()
        {
            // Passed to each ShiftsAdapter as its callback, so a row reporting the selection limit
            // runs the view model's command.
            ViewModel.InvokeCommand(ViewModel.HandleMaxShiftsSelected);
        }

        private void HandleAutoCancelImageViewClicked()
        {
            var modal = new InfoModalFragment(Activity, null,
                "AutoCancelInfoModal_TitleLabel".Translate(), "AutoCancelInfoModal_TextLabel".Translate());
            modal.Show(Activity.SupportFragmentManager, modal.Tag);
        }

        private void HandleAutoCancelText(string autoCancelText)
        {
            // The expiration time's string form is the link text; with AutoCancelExpirationTime
            // 24, the text matching "24" becomes green and opens the expiration picker.
            var autoCancelStyler = TextStyler.StyleText(autoCancelText)
               .WithLineSpacing(0.75f)
               .WithClickAction((_) => { OpenAutoCancelExpirationModal(); }, false, ViewModel.AutoCancelExpirationTime.ToString(), StringComparison.CurrentCulture)
               .WithColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.colorGreen)), ViewModel.AutoCancelExpirationTime.ToString(), StringComparison.CurrentCulture);
            AutoCancelTextView.SetStyledText(autoCancelStyler);
        }

        private void HandleAutoCancelSwitchCheckedChange(EventPattern<Android.Widget.CompoundButton.CheckedChangeEventArgs> obj)
        {
            var compoundButton = obj.Sender as Android.Widget.CompoundButton;
            // The switch state is copied to the view model for every change, including changes
            // made from code.
            ViewModel.AutoCancelActive = obj.EventArgs.IsChecked;

            // Pressed is true only while the user is touching the switch, so changes made by the
            // binding or by HandleOnExpirationPicked do not reopen the picker.
            if (ViewModel.AutoCancelActive && compoundButton.Pressed)
            {
                OpenAutoCancelExpirationModal();
            }
        }

        private void OpenAutoCancelExpirationModal()
        {
            // The picker starts at the current expiration time and reports the chosen value
            // through HandleOnExpirationPicked.
            var dialog = new JobAutoCancelExpirationFragment(ViewModel.Job, ViewModel.AutoCancelExpirationTime, HandleOnExpirationPicked, Activity, null);
            dialog.Show(Activity.SupportFragmentManager, dialog.Tag);
        }

        private void HandleOnExpirationPicked(int expiration)
        {
            // An expiration of 0 turns the switch off and any positive value turns it on; the
            // CheckedChange this raises updates AutoCancelActive without reopening the picker.
            AutoCancelSwitch.Checked = expiration > 0;
            ViewModel.AutoCancelExpirationTime = expiration;
        }

        private void BindViewModel(CompositeDisposable d)
        {
            this.OneWayBind(ViewModel, vm => vm.Title, v => v.TitleTextView.Text).DisposeWith(d);
            this.Bind(ViewModel, vm => vm.HourlyRateIntegralPart, v => v.HourlyRateIntegralPartEditText.Text).DisposeWith(d);
            this.Bind(ViewModel, vm => vm.HourlyRateFractionalPart, v => v.HourlyRateFractionalPartEditText.Text).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.HourlyRateRemarkError, v => v.HourlyRateRemarkErrorTextView.Text).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.ShowHourlyRateRemarkError, v => v.HourlyRateRemarkErrorTextView.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.Attention, v => v.AttentionTextView.Text).DisposeWith(d);
            // Each non-null Shifts value produces a new adapter that replaces the previous one,
            // and null values are skipped, so the list keeps showing its last rows.
            this.WhenAnyValue(v => v.ViewModel.Shifts).Where(rows => rows != null)
                       .Select(rows => ShiftAdapter = new ShiftsAdapter(rows, HandleMaxShiftsSelected))
                       .Subscribe(adapter => { ShiftsRecyclerView.SetAdapter(adapter); }).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.ShowShifts, v => v.ShiftsLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.ShowLoadMoreShiftsButton, v => v.LoadMoreShiftsButton.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
            // BindCommand also ties the button's enabled state to the command's CanExecute.
            this.BindCommand(ViewModel, vm => vm.LoadMoreShifts, v => v.LoadMoreShiftsButton).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.CommentTitle, v => v.CommentTitleTextView.Text).DisposeWith(d);
            this.Bind(ViewModel, vm => vm.Comment, v => v.CommentEditText.Text).DisposeWith(d);
            // The dress code agreement row is shown only when the job has at least one dress code.
            this.OneWayBind(ViewModel, vm => vm.Job.DressCodes, v => v.AgreementDressCodesLinearLayout.Visibility, dressCodes => dressCodes.Any() ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.SubmitButtonText, v => v.SubmitButton.Text).DisposeWith(d);
            // Tapping Submit executes ApplyForJob; the job it emits is handled by the subscription
            // at the end of this method.
            this.BindCommand(ViewModel, vm => vm.ApplyForJob, v => v.SubmitButton).DisposeWith(d);
            // Clicks are reduced to Unit and passed into the command, so the view model handles
            // the hourly rate info.
            Observable.FromEventPattern(h => HourlyRateInfoImageView.Click += h, h => HourlyRateInfoImageView.Click -= h)
                .SelectUnit()
                .InvokeCommand(ViewModel.ShowHourlyRateInfo)
                .DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.CustomAgreementAlertText, v => v.CustomAgreementAlertTextView.Text).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.ShowCustomAgreementAlert, v => v.CustomAgreementFrameLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
            // The checkbox only mirrors Agreed; user taps do not write the value back but invoke
            // ToggleAgreed.
            this.OneWayBind(ViewModel, vm => vm.Agreed, v => v.AgreementCheckBox.Checked).DisposeWith(d);
            Observable.FromEventPattern<Android.Widget.CompoundButton.CheckedChangeEventArgs>(h => AgreementCheckBox.CheckedChange += h, h => AgreementCheckBox.CheckedChange -= h)
                .SelectUnit()
                .InvokeCommand(ViewModel.ToggleAgreed)
                .DisposeWith(d);
            // Same pattern as the main agreement: the checkbox mirrors AgreedDressCodes and its
            // changes run ToggleAgreedDressCodes.
            this.OneWayBind(ViewModel, vm => vm.AgreedDressCodes, v => v.AgreementDressCodesCheckBox.Checked).DisposeWith(d);
            Observable.FromEventPattern<Android.Widget.CompoundButton.CheckedChangeEventArgs>(h => AgreementDressCodesCheckBox.CheckedChange += h, h => AgreementDressCodesCheckBox.CheckedChange -= h)
                .SelectUnit()
                .InvokeCommand(ViewModel.ToggleAgreedDressCodes)
                .DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.ShowAutoCancelOption, v => v.AutoCancelLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);
            Observable.FromEventPattern(h => AutoCancelImageView.Click += h, h => AutoCancelImageView.Click -= h)
                .Subscribe(_ => HandleAutoCancelImageViewClicked())
                .DisposeWith(d);
            // Each new AutoCancelText re-applies the styling, so the link follows the current
            // expiration time.
            this.WhenAnyValue(f => f.ViewModel!.AutoCancelText)
                .Subscribe(HandleAutoCancelText).DisposeWith(d);
            this.OneWayBind(ViewModel, vm => vm.AutoCancelActive, v => v.AutoCancelSwitch.Checked).DisposeWith(d);
            // The full event pattern is kept, because the handler needs both the sender's pressed
            // state and IsChecked.
            Observable.FromEventPattern<Android.Widget.CompoundButton.CheckedChangeEventArgs>(h => AutoCancelSwitch.CheckedChange += h, h => AutoCancelSwitch.CheckedChange -= h)
                .Subscribe(HandleAutoCancelSwitchCheckedChange)
                .DisposeWith(d);
            // Cancel closes the dialog without notifying FragmentCompletedListener.
            Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                .Subscribe(_ => Dismiss())
                .DisposeWith(d);

            // Subscribing to the command yields each job returned by a successful execution.
            ViewModel.ApplyForJob
                .Subscribe(HandleApplyForJob)
                .DisposeWith(d);
        }
    }
}
