/*
 * Represents one day cell in a calendar. It holds the date, whether the day falls inside the month
 * being shown, and two flags that raise ReactiveUI change notifications when their value actually
 * changes.
 */
using System;

using ReactiveUI;

namespace GarteBex.Mobile
{

    public class CalendarDay : ReactiveObject
    {

        protected bool _isEnabled;
        protected bool _selected;

        public DateTime Date { get; set; }

        public bool IsEnabled {
            get => _isEnabled;
            set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
        }

        public bool Selected {
            get => _selected;
            set => this.RaiseAndSetIfChanged(ref _selected, value);
        }

        public bool IsWithinDisplayedMonth { get; set; }

        /// <summary>
        /// Two days are equal only if the date and all three flags match. The same date with a
        /// different selection or enabled state therefore counts as a different day.
        /// </summary>
        public override bool Equals(object obj)
        {
            var day = obj as CalendarDay;
            return day != null
                && day.Date == Date
                && day.IsEnabled == IsEnabled
                && day.Selected == Selected
                && day.IsWithinDisplayedMonth == IsWithinDisplayedMonth;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }

}
