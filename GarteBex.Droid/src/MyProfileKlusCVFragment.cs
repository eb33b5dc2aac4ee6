/*
 * Shows a bottom sheet for requesting the KlusCV. Once its view exists, it creates its own view
 * model and binds the submit button to the request command. It dismisses itself after that command
 * produces a result or when cancel is clicked. All bindings are made inside the activation block,
 * so they are disposed when the fragment deactivates.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class MyProfileKlusCVFragment :  BaseBottomSheetDialogFragment<MyProfileKlusCVViewModel>
    {
        DefaultButton SubmitButton { get; set; }
        DefaultButton CancelButton { get; set; }
        
        /// <summary>
        /// Android recreates fragments through a parameterless constructor, so this one has to
        /// stay.
        /// </summary>
        public MyProfileKlusCVFragment()
        {
            
        }
        
        public MyProfileKlusCVFragment(FragmentActivity activity, Android.Views.ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_my_profile_kluscv, container, false);
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            
            ViewModel = new MyProfileKlusCVViewModel();

            this.WhenActivated(d =>
            {
                this.BindCommand(ViewModel, vm => vm.RequestKlusCV, view => view.SubmitButton)
                    .DisposeWith(d);
                
                // Emits on each result of the command rather than on the click, so the sheet
                // closes only after a request has completed.
                this.WhenAnyObservable(view => view.ViewModel.RequestKlusCV)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
                
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        public override void OnResume()
        {
            base.OnResume();
            
            AnalyticsHelper.TrackScreen(Screen.MyProfileKlusCV, ToString());
        }
    }
}
