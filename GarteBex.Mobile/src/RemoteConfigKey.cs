/*
 * Keys passed to the IRemoteConfigService getters to read one remote setting.
 */
namespace GarteBex.Mobile
{
    public enum RemoteConfigKey
    {
        Client_Blocking_Enabled,
        Substitution_Flow_Enabled,
        Client_Reporting_Enabled,
        AB_Substitution_Term_Variant,
    }
}
