/*
 * Shows a date picker in a bottom sheet and returns the chosen day through a callback. The
 * constructor is private, so NewInstance is the way to build it, and it passes null for the base's
 * activity and view group. The view gets the optional lower bound, then the starting date; Submit
 * and Cancel are wired while activated. Submit closes the sheet before handing back the date, and
 * Cancel closes it without calling onDismiss.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Bottom sheet to pick a day, opening on the given date. On confirm the picked day, at the given date's time of
    /// day, goes to onDismiss; a minDate makes earlier days unpickable.
    /// </summary>
    public class DatePickerFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        public const string TAG = nameof(DatePickerFragment);

        private readonly DateTime date;
        private readonly Action<DateTime> onDismiss;
        private readonly DateTime? minDate;

        private DatePicker DatePicker { get; set; }
        private Button SubmitButton { get; set; }
        private Button CancelButton { get; set; }

        private DatePickerFragment(DateTime date, Action<DateTime> onDismiss, DateTime? minDate) : base(null, null)
        {
            this.date = date;
            this.onDismiss = onDismiss;
            this.minDate = minDate;
        }

        public static DatePickerFragment NewInstance(DateTime date, Action<DateTime> onDismiss, DateTime? minDate)
        {
            return new DatePickerFragment(date, onDismiss, minDate);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_date_picker, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            if (minDate.HasValue)
            {
                // DatePicker.MinDate takes milliseconds since the Unix epoch. DateTimeOffset reads
                // a Utc DateTime with offset zero, and a local or unspecified one with the
                // device's local offset.
                DatePicker.MinDate = new DateTimeOffset(minDate.Value).ToUnixTimeMilliseconds();
            }
            // Android's months run 0 to 11 while DateTime's run 1 to 12, so March (3) is passed as
            // 2.
            DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);

            this.WhenActivated(d =>
            {
                Observable.FromEventPattern(h => SubmitButton.Click += h, h => SubmitButton.Click -= h)
                    .Subscribe(_ => Submit())
                    .DisposeWith(d);
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }

        private void Submit()
        {
            Dismiss();
            // The month is shifted back up by one, then the opening date's time of day is added.
            // Picking 5 March with an opening date of 1 March 14:30 gives 5 March 14:30.
            onDismiss(new DateTime(DatePicker.Year, DatePicker.Month + 1, DatePicker.DayOfMonth).Add(date.TimeOfDay));
        }
    }
}
