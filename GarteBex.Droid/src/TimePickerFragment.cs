/*
 * Lets the user choose a time of day for a fixed date. The picker starts at the hour and minute of
 * the given date. Submit closes the sheet and passes that same calendar day at the chosen time to
 * the callback; cancel closes it without calling anything. Instances are made only through
 * NewInstance, because the constructor is private.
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
    /// Bottom sheet to pick a time of day, opening on the given date's time. On confirm the given day at the picked
    /// time goes to onDismiss.
    /// </summary>
    public class TimePickerFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        public const string TAG = nameof(TimePickerFragment);

        private readonly DateTime date;
        private readonly Action<DateTime> onDismiss;

        private TimePicker TimePicker { get; set; }
        private Button SubmitButton { get; set; }
        private Button CancelButton { get; set; }

        /// <summary>
        /// Passes null for both the activity and the view group to the base constructor, unlike the
        /// other sheets that take them from the caller.
        /// </summary>
        private TimePickerFragment(DateTime date, Action<DateTime> onDismiss) : base(null, null)
        {
            this.date = date;
            this.onDismiss = onDismiss;
        }

        public static TimePickerFragment NewInstance(DateTime date, Action<DateTime> onDismiss)
        {
            return new TimePickerFragment(date, onDismiss);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_time_picker, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Only hour and minute are set, so the picker starts at the given date's time; seconds
            // are not shown.
            TimePicker.Hour = date.Hour;
            TimePicker.Minute = date.Minute;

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
            // Dismisses first and then builds the result from midnight of the given day plus the
            // picked hour and minute, with seconds set to zero. For example, a day given at
            // 09:15:42 and a pick of 14:30 yield that same day at 14:30:00.
            onDismiss(date.Date.Add(new TimeSpan(TimePicker.Hour, TimePicker.Minute, 0)));
        }
    }
}
