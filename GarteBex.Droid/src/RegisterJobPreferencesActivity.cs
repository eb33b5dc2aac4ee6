/*
 * Registration step where the user picks branches. Branch items are laid out in wrapping rows, and
 * the list adapter is rebuilt whenever the view model publishes a new Rows collection. On a submit
 * result, the screen moves on to the completion screen, forwards the result and finishes itself.
 * Bindings are created during activation and disposed with it.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using AndroidX.RecyclerView.Widget;
using Android.App;
using ReactiveUI;
using GarteBex.Mobile;
using Google.Android.Material.FloatingActionButton;
using ReactiveUI.AndroidX;
using Android.Content;
using Android.Views;
using Google.Android.Flexbox;
using Object = Java.Lang.Object;

namespace GarteBex.Droid
{
    [Activity(Label = "RegisterJobPreferencesActivity", Theme = "@style/Theme.GarteBex.Primary")]
    public class RegisterJobPreferencesActivity : BaseActivity<RegisterJobPreferencesViewModel>
    {
        RecyclerView BranchesRecyclerView { get; set; }
        
        FloatingActionButton SubmitButton  { get; set; }
        
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            SetContentView(Resource.Layout.activity_register_jobpreferences);
            // Must run after SetContentView, because it fills the control properties from views in
            // the inflated layout.
            this.WireUpControls();
            ViewModel = new RegisterJobPreferencesViewModel();

            BranchesRecyclerView.NestedScrollingEnabled = true;
            
            // Items run horizontally and wrap to the next line when a row is full, so branch items
            // flow like tags.
            var layoutManagerFlexBox = new FlexboxLayoutManager(this, FlexDirection.Row, FlexWrap.Wrap);

            BranchesRecyclerView.SetLayoutManager(layoutManagerFlexBox);
            
            this.WhenActivated(d =>
            {
                // Each non-null Rows value gets a fresh adapter. The adapter is stored through
                // Adapter so a change notification fires, then attached to the list. A null value
                // is skipped, so the list keeps its previous adapter.
                this.WhenAnyValue(f => f.ViewModel.Rows)
                    .Where(rows => rows != null)
                    .Select(rows => Adapter = new BranchesAdapter(rows))
                    .Subscribe(adapter => BranchesRecyclerView.SetAdapter(adapter))
                    .DisposeWith(d);

                this.BindCommand(ViewModel, vm => vm.Submit, v => 
                    v.SubmitButton)
                    .DisposeWith(d);
            
                // Runs after each successful Submit execution, alongside the button binding that
                // triggers it.
                ViewModel.Submit.Subscribe(_ => HandleSubmit())
                    .DisposeWith(d);
            });
        }

        BranchesAdapter adapter;
        public BranchesAdapter Adapter
        {
            get => adapter;
            set => this.RaiseAndSetIfChanged(ref adapter, value);
        }

        protected override void OnResume()
        {
            base.OnResume();

            AnalyticsHelper.TrackScreen(Screen.RegisterJobPreferences, ToString());
        }

        void HandleSubmit()
        {
            StartActivityAndForwardResult(typeof(RegisterCompleteActivity));
            SupportFinishAfterTransition();
        }
    }
}
