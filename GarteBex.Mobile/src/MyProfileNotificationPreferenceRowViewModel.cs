/*
 * Wraps one notification preference row with a selection flag that raises change notifications, so
 * the list view model can build, compare and read rows back.
 */
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class MyProfileNotificationPreferenceRowViewModel : ReactiveObject
    {
        public NotificationPreferenceRow PreferenceRow { get; set; }

        protected bool _selected;
        
        public bool Selected
        {
            get => _selected;
            set => this.RaiseAndSetIfChanged(ref _selected, value);
        }

        public MyProfileNotificationPreferenceRowViewModel(NotificationPreferenceRow row, bool selected = false)
        {
            PreferenceRow = row;
            Selected = selected;
        }

        /// <summary>
        /// Two rows are equal when their preference rows are equal by object.Equals and their
        /// selection matches; the list view model relies on this to skip replacing an identical
        /// list.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MyProfileNotificationPreferenceRowViewModel row &&
                   object.Equals(row.PreferenceRow, PreferenceRow) &&
                   Selected == row.Selected;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
