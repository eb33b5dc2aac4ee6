/*
 * Edits a duration with a single minute wheel. The hours passed in become whole minutes for the
 * picker, and the picked minutes become hours again on Submit. No view model is set here; the
 * sheet only wires its two buttons while activated. Submit closes the sheet, then calls onPicked,
 * and Cancel closes it without a call.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Bottom sheet to pick a duration in minutes, opening on the given duration in hours. On confirm the picked
    /// duration goes back in hours, e.g. 30 minutes gives 0.5.
    /// </summary>
    public class DurationPickerFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        private readonly double duration;
        private readonly Action<double> onPicked;

        private TextView TitleTextView { get; set; }
        private NumberPicker MinutesNumberPicker { get; set; }
        private Button SubmitButton { get; set; }
        private Button CancelButton { get; set; }

        public DurationPickerFragment(double duration, Action<double> onPicked, FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
            this.duration = duration;
            this.onPicked = onPicked;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_duration_picker, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TitleTextView.Text = "DurationPicker_TitleLabel".Translate();
            MinutesNumberPicker.MinValue = 0;
            // 0 to 1439 minutes, so the longest duration that can be picked is 23 hours 59
            // minutes.
            MinutesNumberPicker.MaxValue = 24 * 60 - 1;
            // Hours to minutes, rounded to the nearest minute: 1.25 hours gives 75. A duration of
            // 24 hours or more, or a negative one, falls outside the picker's range.
            MinutesNumberPicker.Value = (int)Math.Round(duration * 60);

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
            // Dividing by 60.0 keeps the fraction: 75 minutes returns 1.25, where integer division
            // would return 1.
            onPicked(MinutesNumberPicker.Value / 60.0);
        }
    }
}
