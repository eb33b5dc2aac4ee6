/*
 * A callback that a holder invokes to have the jobs list reloaded.
 */
namespace GarteBex.Mobile
{
    public interface IRefreshJobsDelegate
    {
        void RefreshJobs();
    }
}
