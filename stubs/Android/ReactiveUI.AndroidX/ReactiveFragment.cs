// Stand-in for ReactiveUI.AndroidX: the reactive fragment. Its ViewModel notifies, and it is activated on resume and
// deactivated on pause, so WhenActivated blocks run while it is resumed.
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using AndroidX.Fragment.App;

namespace ReactiveUI.AndroidX
{
    public partial class ReactiveFragment : Fragment, IReactiveObject, ICanActivate
    {
        private readonly Subject<Unit> activated = new Subject<Unit>();
        private readonly Subject<Unit> deactivated = new Subject<Unit>();

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        public IObservable<Unit> Activated => activated.AsObservable();

        public IObservable<Unit> Deactivated => deactivated.AsObservable();

        void IReactiveObject.RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);

        void IReactiveObject.RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);

        public override void OnResume()
        {
            base.OnResume();
            activated.OnNext(Unit.Default);
        }

        public override void OnPause()
        {
            base.OnPause();
            deactivated.OnNext(Unit.Default);
        }
    }

    public partial class ReactiveFragment<TViewModel> : ReactiveFragment, IViewFor<TViewModel> where TViewModel : class
    {
        private TViewModel viewModel;

        public TViewModel ViewModel
        {
            get => viewModel;
            set => this.RaiseAndSetIfChanged(ref viewModel, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }
    }
}
