/*
 * Actions a universal link can trigger; ShowOnboarding is the only one.
 */
namespace GarteBex.Mobile
{
    public enum UniversalLinkAction
    {
        ShowOnboarding,
    }
}
