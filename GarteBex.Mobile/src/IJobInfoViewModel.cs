/*
 * What a job info view reads: the job, plus flags for which parts to show.
 */
namespace GarteBex.Mobile
{
    public interface IJobInfoViewModel
    {
        Job Job { get; }
        bool ShowShiftsIndicator { get; }
        bool ShowEmployeeCount { get; }
        bool ShowCancellation { get; }
        bool ShowAgreementButton { get; }
    }
}
