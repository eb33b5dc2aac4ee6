/*
 * Displays a fixed title and text in a bottom sheet. Both strings come through the constructor and
 * are written to their views once the view exists, as given, with no translation step. The close
 * button is wired only while the sheet is activated, and it just dismisses the sheet.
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
    /// Bottom sheet that shows a title and a text, with a button to close it.
    /// </summary>
    public class InfoModalFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        private readonly string title;
        private readonly string text;

        private TextView TitleTextView { get; set; }
        private TextView TextTextView { get; set; }
        private Button CloseButton { get; set; }

        public InfoModalFragment(FragmentActivity activity, ViewGroup viewGroup, string title, string text) : base(activity, viewGroup)
        {
            this.title = title;
            this.text = text;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_info_modal, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A null title or text leaves that view empty.
            TitleTextView.Text = title;
            TextTextView.Text = text;

            this.WhenActivated(d =>
            {
                Observable.FromEventPattern(h => CloseButton.Click += h, h => CloseButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }
    }
}
