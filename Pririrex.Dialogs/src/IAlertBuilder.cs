/*
 * Factory that Dialogs calls for a new IAlert for each alert.
 */
namespace Pririrex.Dialogs
{
    public interface IAlertBuilder
    {
        IAlert Create();
    }
}
