/*
 * Tracks whether the device has internet access and exposes it as a bindable ReactiveUI property
 * on one shared instance. The flag starts from the platform's current network state. After that,
 * it follows the platform connectivity-changed event, and each change is routed through ThrottleIf
 * before it reaches ConnectionAvailable.
 */
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class ConnectivityManager : ReactiveObject
    {
        #region Singleton
        private static ConnectivityManager _instance;
        /// <summary>
        /// Created lazily on first access; later reads return that same instance.
        /// </summary>
        public static ConnectivityManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConnectivityManager();
                }

                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Read once, when the single instance is built, so the flag is correct before any change
        /// event arrives.
        /// </summary>
        private bool _connectionAvailable = Connectivity.NetworkAccess == NetworkAccess.Internet;
        public bool ConnectionAvailable
        {
            get => _connectionAvailable;
            set => this.RaiseAndSetIfChanged(ref _connectionAvailable, value);
        }

        private ConnectivityManager()
        {
            // Each event becomes true only for internet access. ThrottleIf gets a five-second
            // window and the predicate !c, which selects the lost-connection values.
            Observable.FromEventPattern<ConnectivityChangedEventArgs>(h => Connectivity.ConnectivityChanged += h, h => Connectivity.ConnectivityChanged -= h)
                .Select(pattern => pattern.EventArgs.NetworkAccess == NetworkAccess.Internet)
                .ThrottleIf(TimeSpan.FromSeconds(5), c => !c)
                .BindTo(this, vm => vm.ConnectionAvailable);
        }
    }
}
