/*
 * A custom LinearLayout that shows a job's details, with a show/hide switch on several of its
 * sections, and passes two taps on to its host as events. Every constructor runs Initialize, which
 * inflates the layout, wires the child views and binds them to ViewModel before any view model is
 * assigned. Setting ViewModel raises PropertyChanging and PropertyChanged through the
 * IReactiveObject members, and that is how the bindings pick up the new view model and refresh.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using Splat;
using GarteBex.Mobile;
using System.Reactive.Disposables;
using ReactiveUI.AndroidX;

namespace GarteBex.Droid
{
    public class JobInfoView : LinearLayout, IViewFor<IJobInfoViewModel>, IActivatableView, IReactiveObject
    {
        IJobInfoViewModel _viewModel;
        /// <summary>
        /// RaiseAndSetIfChanged does nothing when the same instance is assigned again, so bindings
        /// only refresh on a real change.
        /// </summary>
        public IJobInfoViewModel ViewModel { get => _viewModel; set => this.RaiseAndSetIfChanged(ref _viewModel, value); }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Null passes through, but any other object that is not an IJobInfoViewModel throws an
            // InvalidCastException.
            set => ViewModel = (IJobInfoViewModel)value;
        }
        
        public event EventHandler DressCodesClick;
        
        public event EventHandler AgreementButtonClick;
        
        TextView LocationTextView { get; set; }
        
        TextView BreakTextView { get; set; }
        
        TextView PositionTextView { get; set; }

        LinearLayout EmployeeCountWrapper { get; set; }
        
        TextView EmployeeCountTextView { get; set; }
        
        LinearLayout DressCodesWrapper { get; set; }

        LinearLayout CancellationWrapper { get; set; }
        
        TextView CancellationTextView { get; set; }
        
        LinearLayout AgreementLinearLayout { get; set; }
        
        TextView AgreementTextView { get; set; }
        
        public JobInfoView(Context context) : base(context)
        {
            Initialize(context);
        }

        public JobInfoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public JobInfoView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            Inflate(context, Resource.Layout.JobInfoView, this);
            // This must follow Inflate, because the properties are filled from the inflated
            // children. Without it they stay null, and the FromEventPattern subscriptions below
            // would fail when they attach their handlers.
            this.WireUpControls();

            // The address is formatted for the active country at the moment the value comes
            // through, so a later country change shows only when Address changes again.
            this.OneWayBind(ViewModel, vm => vm.Job.Address, v => v.LocationTextView.Text, a => a.FormatForAppCountry(LocalizationManager.Instance.ActiveCountry.Identifier, false));
            this.OneWayBind(ViewModel, vm => vm.Job.BreakString, v => v.BreakTextView.Text);
            this.OneWayBind(ViewModel, vm => vm.Job.JobTitle.Title, v => v.PositionTextView.Text);
            this.OneWayBind(ViewModel, vm => vm.ShowEmployeeCount, v => v.EmployeeCountWrapper.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone);
            this.OneWayBind(ViewModel, vm => vm.Job.NumberOfContractorsString, v => v.EmployeeCountTextView.Text);
            // The wrapper is shown only when DressCodes has at least one entry, and an empty list
            // hides it.
            this.OneWayBind(ViewModel, vm => vm.Job.DressCodes, v => v.DressCodesWrapper.Visibility, dressCodes => dressCodes.Any() ? ViewStates.Visible : ViewStates.Gone);
            this.OneWayBind(ViewModel, vm => vm.ShowCancellation, v => v.CancellationWrapper.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone);
            this.OneWayBind(ViewModel, vm => vm.Job.CancellationString, v => v.CancellationTextView.Text);
            
            this.OneWayBind(ViewModel, vm => vm.ShowAgreementButton, v => v.AgreementLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone);
            
            // Taps on the wrapper are sent on as DressCodesClick with the wrapper as sender.
            // Nothing is raised when no handler is attached.
            Observable.FromEventPattern(h => DressCodesWrapper.Click += h, h => DressCodesWrapper.Click -= h)
                .Subscribe(_ => DressCodesClick?.Invoke(DressCodesWrapper, new EventArgs()));
            
            // Only taps on AgreementTextView raise AgreementButtonClick, not taps on the rest of
            // AgreementLinearLayout.
            Observable.FromEventPattern(h => AgreementTextView.Click += h, h => AgreementTextView.Click -= h)
                .Subscribe(_ => AgreementButtonClick?.Invoke(AgreementTextView, new EventArgs()));

        }

        public void RaisePropertyChanging(System.ComponentModel.PropertyChangingEventArgs args)
        {
            PropertyChanging?.Invoke(this, args);
        }

        public void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }
}
