/*
 * A bottom-sheet dialog for editing the profile's work-experience text. It inflates its layout and
 * creates its view model once the view exists. On activation, it binds the text field to the view
 * model in both directions and wires the submit command to the submit button. The sheet closes
 * each time the submit command produces a result, and also when cancel is clicked. All
 * subscriptions are disposed on deactivation.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Views;
using AndroidX.Fragment.App;
using Android.Widget;
using Android.OS;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class MyProfileWorkExperienceFragment : BaseBottomSheetDialogFragment<MyProfileWorkExperienceViewModel>
    {
        EditText WorkExperienceEditText
        {
            get;
            set;
        }

        DefaultButton CancelButton
        {
            get;
            set;
        }

        DefaultButton SubmitButton
        {
            get;
            set;
        }

        public MyProfileWorkExperienceFragment()
        {
        }

        public MyProfileWorkExperienceFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_bottom_sheet_my_profile_workexperience, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // A new view model is created each time the view is created, and it is set before
            // WhenActivated so the bindings below have one to attach to.
            ViewModel = new MyProfileWorkExperienceViewModel();
            this.WhenActivated(d =>
            {
                this.Bind(ViewModel, vm => vm.WorkExperience, v => v.WorkExperienceEditText.Text).DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Submit, v => v.SubmitButton).DisposeWith(d);
                // IsExecuting emits true when Submit starts, which hides the keyboard.
                this.WhenAnyObservable(v => v.ViewModel.Submit.IsExecuting)
                    .Subscribe(OnSubmitIsExecuting)
                    .DisposeWith(d);
                // The command observable emits results only, so the sheet closes after Submit
                // completes; a failed execution emits nothing here.
                this.WhenAnyObservable(v => v.ViewModel.Submit)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
                // The Click handler is added on subscription and removed when d disposes it.
                Observable.FromEventPattern(
                        h => CancelButton.Click += h,
                        h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            AnalyticsHelper.TrackScreen(Screen.MyProfileWorkExperience, this.ToString());
        }

        void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                HideKeyboard();
            }
        }
    }
}
