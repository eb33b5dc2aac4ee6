/*
 * The title is set once in the constructor, while the radio mark and the click wiring exist only
 * between Activate and Deactivate, which the owner calls. Deactivate empties the subscriptions but
 * keeps the container usable, so the pair can be called again.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// One payout method to choose: a radio mark and the method's title. A tap activates the
    /// method; the mark follows the item's Active flag while the row is activated.
    /// </summary>
    public class PayoutMethodView : LinearLayout
    {
        private readonly PayoutMethodItemViewModel viewModel;
        private readonly CompositeDisposable subscriptions = new CompositeDisposable();

        private ImageView PayoutMethodRadioImageView { get; set; }

        private TextView PayoutMethodTitleTextView { get; set; }

        public PayoutMethodView(Context context, PayoutMethodItemViewModel viewModel) : base(context)
        {
            this.viewModel = viewModel;

            LayoutInflater.From(context).Inflate(Resource.Layout.view_payout_method, this, true);
            this.WireUpControls();

            PayoutMethodTitleTextView.Text = viewModel.Title;
        }

        public void Activate()
        {
            // WhenAnyValue emits the current Active first, so the mark is correct as soon as
            // Activate runs.
            viewModel.WhenAnyValue(vm => vm.Active)
                .Subscribe(active => PayoutMethodRadioImageView.SetImageResource(active ? Resource.Drawable.ic_selected_radio : Resource.Drawable.ic_unselected_radio))
                .DisposeWith(subscriptions);

            Observable.FromEventPattern(h => Click += h, h => Click -= h)
                .Select(_ => System.Reactive.Unit.Default)
                .InvokeCommand(viewModel.Activate)
                .DisposeWith(subscriptions);
        }

        public void Deactivate()
        {
            // Clear is used instead of Dispose so that a later Activate can add to the same
            // container again.
            subscriptions.Clear();
        }
    }
}
