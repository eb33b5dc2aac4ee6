/*
 * Loads the app's global data, including its settings list, through a refresh command. The latest
 * result is exposed as the GlobalData property on the main thread. Any change of the active
 * language forces a refresh. Each non-null settings list raises the static MaintenanceModeEnabled
 * event with the maintenance flag, which defaults to false.
 */
using ReactiveUI;
using Splat;
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace GarteBex.Mobile
{
    public class GlobalDataManager : ReactiveObject
    {
        #region Singleton
        private static GlobalDataManager _instance;
        public static GlobalDataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GlobalDataManager();
                }

                return _instance;
            }
        }
        #endregion

        public ReactiveCommand<bool, GlobalData> RefreshGlobalData;

        protected ObservableAsPropertyHelper<GlobalData> _globalData;
        public GlobalData GlobalData => _globalData.Value;

        public static event EventHandler<bool> MaintenanceModeEnabled;

        private GlobalDataManager()
        {
            RefreshGlobalData = ReactiveCommand.CreateFromObservable<bool, GlobalData>(DoRefresh);

            // GlobalData stays at its previous value whenever a refresh produces nothing.
            RefreshGlobalData.ToProperty(this, m => m.GlobalData, out _globalData, scheduler: RxApp.MainThreadScheduler);

            this.WhenAnyValue(m => m.GlobalData.Settings)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Where(settings => settings != null)
                .Subscribe(HandleGlobalData);

            // Any non-null active language triggers a forced refresh. This includes the value
            // already present when this manager is constructed.
            LocalizationManager.Instance.WhenAnyValue(m => m.ActiveLanguage)
                .Where(al => al != null)
                .Select(_ => true)
                .InvokeCommand(RefreshGlobalData);
        }

        private IObservable<GlobalData> DoRefresh(bool forceRefresh)
        {
            // A service error is turned into a single null and then filtered out, so a failed
            // refresh ends without a value instead of failing the command. TakeLast(1) keeps only
            // the final item. If the service emits a cached result and then a fresh one, only the
            // fresh one is used.
            return GarteBexRestService.Instance.GetGlobalData(forceRefresh)
                .Catch(CatchGetGlobalData())
                .Where(d => d != null)
                .TakeLast(1)
                .Select(gd =>
                {
                    // A missing settings list is replaced with an empty one, so downstream
                    // settings lookups see a list rather than null.
                    gd.Settings = gd.Settings ?? new SettingList(new Setting[0]);

                    return gd;
                });
        }

        #region GlobalData handlers

        IObservable<GlobalData> CatchGetGlobalData()
        {
            return Observable.Return((GlobalData)null);
        }
        /// <summary>
        /// Calling this through Instance forces the manager to be constructed, which starts the
        /// language-driven refresh.
        /// </summary>
        public void Init()
        {
            this.Log().Debug("Initialized GlobalDataManager");
        }

        #endregion

        #region Settings handlers

        void HandleGlobalData(SettingList settings)
        {

            MaintenanceModeEnabled.Invoke(this, settings.GetBoolValue(SettingsIdentifiers.MaintenanceModeEnabled, false));
        }


        #endregion

        /// <summary>
        /// Reports maintenance mode as enabled, regardless of the loaded settings.
        /// </summary>
        public void ThrowMaintenanceModeEnabled()
        {
            MaintenanceModeEnabled.Invoke(this, true);
        }

    }
}
