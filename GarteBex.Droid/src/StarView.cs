using Android.Content;
using Android.Util;
using Android.Widget;
using ReactiveUI;

namespace GarteBex.Droid
{
    /// <summary>
    /// Five stars showing a score. Value is the score (null for none) and notifies, so it can be
    /// bound both ways; the user sets it by touching the stars only while ButtonsEnabled is on.
    /// </summary>
    public class StarView : RatingBar, IReactiveObject
    {
        double? value;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public StarView(Context context) : base(context)
        {
            Initialize();
        }

        public StarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        void Initialize()
        {
            // Stars are shown, not pressed, until ButtonsEnabled turns them on.
            IsIndicator = true;

            RatingBarChange += (sender, e) =>
            {
                if (e.FromUser)
                {
                    Value = e.Rating;
                }
            };
        }

        public double? Value
        {
            get => value;
            set
            {
                this.RaiseAndSetIfChanged(ref this.value, value);
                Rating = (float)value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// The same score as Value, for views that only show a rating.
        /// </summary>
        public double? StarRating
        {
            get => Value;
            set => Value = value;
        }

        public bool ButtonsEnabled
        {
            get => !IsIndicator;
            set => IsIndicator = !value;
        }

        public void RaisePropertyChanging(System.ComponentModel.PropertyChangingEventArgs args)
        {
            PropertyChanging?.Invoke(this, args);
        }

        public void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }
}
