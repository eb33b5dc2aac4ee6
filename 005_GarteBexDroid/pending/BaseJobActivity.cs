// Placeholder for the job screens' base (src/BaseJobActivity.cs, brought in by the job detail issue): the declaration
// screens derive from it. It is the real base without its actions menu, which needs that ReportClientFragment.
// That issue deletes this file (README, "Files left out of the build").
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class BaseJobActivity<TViewModel> : BaseActivity<TViewModel>
        where TViewModel : BaseJobViewModel
    {
    }
}
