/*
 * Lists the two kinds of entry an actions menu can show.
 */
namespace GarteBex.Mobile
{
    public enum ActionsMenuItemType
    {
        ClientReporting,
        ShareJob
    }
}
