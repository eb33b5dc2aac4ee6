/*
 * Holds one report option and whether its row is selected, raising change notifications on
 * Selected.
 */
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class ReportOptionRowViewModel : ReactiveObject
    {
        public ReportOption ReportOption { get; set; }

        protected bool _selected;
        public bool Selected
        {
            get => _selected;
            set => this.RaiseAndSetIfChanged(ref _selected, value);
        }

        public ReportOptionRowViewModel(ReportOption reportOption, bool selected)
        {
            ReportOption = reportOption;
            Selected = selected;
        }

        /// <summary>
        /// Rows are equal when their options are equal by object.Equals and their Selected flags
        /// match; this drives the SequenceEqual check that decides whether the option list is
        /// rebuilt.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ReportOptionRowViewModel other
                && (Equals(other.ReportOption, ReportOption) && other.Selected == Selected);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
