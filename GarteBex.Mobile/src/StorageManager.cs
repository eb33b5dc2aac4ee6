using System;
using System.Reactive;
using System.Reactive.Linq;
using ReactiveUI;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Holds the substitution-notification-read flag and keeps it in step with device storage.
    /// </summary>
    public class StorageManager : ReactiveObject, IStorageManager
    {
        private const string substitutionNotificationReadKey = "substitution_notification_read";

        private bool _substitutionNotificationRead;
        public bool SubstitutionNotificationRead
        {
            get => _substitutionNotificationRead;
            set => this.RaiseAndSetIfChanged(ref _substitutionNotificationRead, value);
        }

        public StorageManager()
        {
            // Loads the stored value, or false if it is absent, into the property without waiting.
            Observable
                .FromAsync(() => StorageHelper.GetBooleanFromStorage(substitutionNotificationReadKey, false))
                .BindTo(this, m => m.SubstitutionNotificationRead);

            // WhenAnyValue fires at once with the initial false, which is skipped so it is not written
            // over the stored value. Switch drops a pending write when a newer value arrives.
            this.WhenAnyValue(m => m.SubstitutionNotificationRead)
                .Skip(1)
                .Select(p => Observable.FromAsync(() => StorageHelper.SetBooleanInStorage(substitutionNotificationReadKey, p)))
                .Switch()
                .Subscribe();
        }
    }
}
