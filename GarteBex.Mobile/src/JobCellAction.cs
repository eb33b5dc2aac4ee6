/*
 * Actions a job list cell can offer, with None meaning no action.
 */
namespace GarteBex.Mobile
{
    public enum JobCellAction
    {
        None,
        HideJob,
        ClaimJob,
        SubmitHours,
        ViewCounterOffer,
        SelectSubstitute,
        ViewSubstituteWorkIntents,
    }
}
