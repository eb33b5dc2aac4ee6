/*
 * Hosts a ReactiveUI view model in a bottom sheet that opens fully expanded and cannot be dragged
 * or hidden. The constructors store the host activity, container and an optional refresh callback.
 * OnViewCreated wires the controls and locks the sheet. OnDismiss fires the refresh callback.
 * OnResume and OnPause feed the two subjects that ReactiveUI reads as activation and deactivation.
 */
using System;
using global::Android.Content;
using global::Android.OS;
using global::Android.Views;
using global::Android.Views.InputMethods;
using global::Android.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.BottomSheet;
using ReactiveUI;
using ReactiveUI.AndroidX;
using Splat;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class BaseBottomSheetDialogFragment<TViewModel> : BottomSheetDialogFragment, IViewFor<TViewModel>, ICanActivate, IReactiveObject, IEnableLogger where TViewModel : class
    {
        protected FragmentActivity FragmentActivity;
        protected ViewGroup ViewGroup;
        protected IRefreshJobsDelegate RefreshJobsDelegate;
        protected IFragmentCompletedListener FragmentCompletedListener;

        /// <summary>
        /// Used in OnViewCreated for both back-button cancel and outside-touch cancel; overriding
        /// with false makes the sheet ignore both.
        /// </summary>
        public virtual bool IsCancelable => true;

        public TViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Assigning a value of another type through the non-generic interface makes this cast
            // throw InvalidCastException.
            set => ViewModel = (TViewModel)value;
        }



        /// <summary>
        /// Emits once per OnResume; only this class can push values, and callers see a read-only
        /// observable.
        /// </summary>
        private readonly Subject<Unit> _activated = new Subject<Unit>();
        public IObservable<Unit> Activated => _activated.AsObservable();

        private readonly Subject<Unit> _deactivated = new Subject<Unit>();
        public IObservable<Unit> Deactivated => _deactivated.AsObservable();


        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        public BaseBottomSheetDialogFragment()
        {
            // Android re-creates fragments through this no-argument constructor, so the activity,
            // container and delegate are unset. It relaunches SplashActivity with ClearTask and
            // NewTask instead, which restarts the app's task from the splash screen.
            Intent intent = new Intent(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, typeof(SplashActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask | ActivityFlags.ClearTask);
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }

        public BaseBottomSheetDialogFragment(FragmentActivity activity, ViewGroup viewGroup)
        : this(activity, viewGroup, null)
        {

        }

        public BaseBottomSheetDialogFragment(FragmentActivity activity, ViewGroup viewGroup, IRefreshJobsDelegate refreshJobsDelegate = null)
        {
            this.FragmentActivity = activity;
            this.ViewGroup = viewGroup;
            this.RefreshJobsDelegate = refreshJobsDelegate;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetStyle((int)DialogFragmentStyle.Normal, Resource.Style.BottomSheetDialogFragmentTheme);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // ReactiveUI's WireUpControls fills control properties from the inflated view, so it
            // must run before subclasses touch those controls.
            this.WireUpControls(view);

            var dialog = this.Dialog as BottomSheetDialog;

            if (dialog != null)
            {
                dialog.SetCancelable(this.IsCancelable);
                dialog.SetCanceledOnTouchOutside(this.IsCancelable);

                var behavior = dialog.Behavior;
                // With SkipCollapsed set and Hideable and Draggable off, the user cannot swipe to
                // a peek height or away, so only dismissal or the cancel settings close it.
                behavior.State = BottomSheetBehavior.StateExpanded;
                behavior.SkipCollapsed = true;
                behavior.Hideable = false;
                behavior.Draggable = false;
            }
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            // Runs after each dismissal; with no delegate nothing is refreshed.
            this.RefreshJobsDelegate?.RefreshJobs();
        }

        // fragment completed listener
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            try
            {
                // A host that lacks the interface makes the cast throw; the exception is only
                // logged and the listener field keeps its previous value.
                this.FragmentCompletedListener = (IFragmentCompletedListener)context;
            }
            catch (System.InvalidCastException)
            {
                LogHost.Log(this).Debug(context + " must implement IFragmentCompletedListener to receive Fragment Completed Messages");
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            _activated.OnNext(Unit.Default);
        }

        public override void OnPause()
        {
            base.OnPause();
            _deactivated.OnNext(Unit.Default);
        }

        public void HideKeyboard()
        {
            // Relies on the activity passed to a parameterized constructor; with no focused view
            // there is no window token and nothing is hidden.
            if (this.FragmentActivity.CurrentFocus != null)
            {
                var im = (InputMethodManager)this.FragmentActivity.GetSystemService(
                    Context.InputMethodService);
                im.HideSoftInputFromWindow(
                    this.FragmentActivity.CurrentFocus.WindowToken,
                    HideSoftInputFlags.None);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Rx subjects reject OnNext after disposal, so no resume or pause callback may
                // follow this.
                _activated.Dispose();
                _deactivated.Dispose();
            }

            base.Dispose(disposing);
        }


        public void RaisePropertyChanging(PropertyChangingEventArgs args)
        {
            PropertyChanging?.Invoke(this, args);
        }

        public void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }
}
