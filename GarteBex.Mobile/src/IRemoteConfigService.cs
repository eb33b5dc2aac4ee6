/*
 * Reads remote settings by key as int, bool or string, and reports whether a fetch is running.
 */
using System;

namespace GarteBex.Mobile
{
    public interface IRemoteConfigService
    {
        IObservable<bool> IsFetching { get; }

        int GetIntSetting(RemoteConfigKey key);
        bool GetBoolSetting(RemoteConfigKey key);
        string GetStringSetting(RemoteConfigKey key);
    }
}
