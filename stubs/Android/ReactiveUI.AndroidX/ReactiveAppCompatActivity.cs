// Stand-in for ReactiveUI.AndroidX: the reactive AppCompat activity. Its ViewModel notifies, and it is activated on
// resume and deactivated on pause, so WhenActivated blocks run while it is in front.
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.App;
using Android.Content;
using AndroidX.AppCompat.App;

namespace ReactiveUI.AndroidX
{
    public partial class ReactiveAppCompatActivity : AppCompatActivity, IReactiveObject, ICanActivate
    {
        private readonly Subject<Unit> activated = new Subject<Unit>();
        private readonly Subject<Unit> deactivated = new Subject<Unit>();
        private readonly Subject<(int RequestCode, Result Result, Intent Intent)> activityResult = new Subject<(int, Result, Intent)>();

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        public IObservable<Unit> Activated => activated.AsObservable();

        public IObservable<Unit> Deactivated => deactivated.AsObservable();

        public IObservable<(int RequestCode, Result Result, Intent Intent)> ActivityResult => activityResult.AsObservable();

        void IReactiveObject.RaisePropertyChanging(PropertyChangingEventArgs args) => PropertyChanging?.Invoke(this, args);

        void IReactiveObject.RaisePropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);

        protected override void OnResume()
        {
            base.OnResume();
            activated.OnNext(Unit.Default);
        }

        protected override void OnPause()
        {
            base.OnPause();
            deactivated.OnNext(Unit.Default);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            activityResult.OnNext((requestCode, resultCode, data));
        }
    }

    public partial class ReactiveAppCompatActivity<TViewModel> : ReactiveAppCompatActivity, IViewFor<TViewModel> where TViewModel : class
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
