// Stand-in for the Android platform: the Android.Widget widgets of lists and forms: image buttons, radio buttons and
// their group, switches, progress and rating bars, scroll views and array adapters. They keep what is set on them;
// a radio button that gets checked unchecks the others of its group.
using System;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : this(context, null)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            CheckedChange += (sender, e) =>
            {
                if (e.IsChecked)
                    (Parent as RadioGroup)?.OnChildChecked(this);
            };
        }

        /// <summary>A tap checks a radio button; only another one of its group unchecks it.</summary>
        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }

    public partial class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>The id of the checked radio button of the group, or -1 for none.</summary>
        public int CheckedRadioButtonId => Buttons().FirstOrDefault(b => b.Checked)?.Id ?? NoId;

        public void Check(int id)
        {
            var button = Buttons().FirstOrDefault(b => b.Id == id);
            if (button != null)
                button.Checked = true;
            else
                ClearCheck();
        }

        public void ClearCheck()
        {
            foreach (var button in Buttons())
                button.Checked = false;
        }

        internal void OnChildChecked(RadioButton checkedButton)
        {
            foreach (var button in Buttons().Where(b => b != checkedButton))
                button.Checked = false;
        }

        private System.Collections.Generic.IEnumerable<RadioButton> Buttons() =>
            Enumerable.Range(0, ChildCount).Select(GetChildAt).OfType<RadioButton>().ToList();
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>Stars that show a rating; the user can set it unless it is only an indicator.</summary>
    public partial class RatingBar : ProgressBar
    {
        private float rating;

        public RatingBar(Context context) : base(context)
        {
        }

        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int NumStars { get; set; } = 5;

        public bool IsIndicator { get; set; }

        /// <summary>Kept between 0 and NumStars; a change tells RatingBarChange.</summary>
        public float Rating
        {
            get => rating;
            set => SetRating(value, false);
        }

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        /// <summary>Stand-in hook: what the user's touch on the stars does (nothing on an indicator or a disabled bar).</summary>
        public bool PerformRate(float rating)
        {
            if (IsIndicator || !Enabled)
                return false;
            SetRating(rating, true);
            return true;
        }

        private void SetRating(float value, bool fromUser)
        {
            value = Math.Max(0, Math.Min(value, NumStars));
            if (value == rating)
                return;
            rating = value;
            RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, value, fromUser));
        }

        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser)
            {
                RatingBar = ratingBar;
                Rating = rating;
                FromUser = fromUser;
            }

            public RatingBar RatingBar { get; }
            public float Rating { get; }
            public bool FromUser { get; }
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
    }

    public partial interface IListAdapter : IJavaObject
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);
    }

    /// <summary>Shows the items as text, one row each (resource is the row layout).</summary>
    public partial class ArrayAdapter<T> : Java.Lang.Object, IListAdapter
    {
        private readonly T[] objects;

        public ArrayAdapter(Context context, int resource, T[] objects)
        {
            Resource = resource;
            this.objects = objects;
        }

        public int Resource { get; }

        public int Count => objects.Length;

        public T GetItem(int position) => objects[position];

        Java.Lang.Object IListAdapter.GetItem(int position) => objects[position]?.ToString();
    }
}
