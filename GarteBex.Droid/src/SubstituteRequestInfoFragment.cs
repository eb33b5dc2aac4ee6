/*
 * Shows a translated title and an explanation, closed by its cancel button. The texts are set once
 * when the view is created. The only subscription, the click on cancel, lives inside WhenActivated
 * and is disposed with it.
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
    /// Bottom sheet explaining what happens to a job taken over through a substitute request.
    /// </summary>
    public class SubstituteRequestInfoFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        TextView TitleTextView { get; set; }
        TextView TextTextView { get; set; }
        DefaultButton CancelButton { get; set; }

        public SubstituteRequestInfoFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_substitute_request_info, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // DummyViewModel fills the view model slot the generic base type requires; nothing is
            // bound to it.
            ViewModel = new DummyViewModel();

            TitleTextView.Text = "SubstituteRequestInfo_TitleLabel".Translate();
            TextTextView.Text = "SubstituteRequestInfo_AlertLabel".Translate();

            this.WhenActivated(d =>
            {
                // Turns the button's Click event into an observable, so the handler is detached
                // when the activation ends.
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => Dismiss())
                    .DisposeWith(d);
            });
        }
    }
}
