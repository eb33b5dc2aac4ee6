/*
 * Holds one selectable payout method in a list. Activate sets Active to true and is disabled while
 * the item is already active, so it can only switch an item on, never off. LastItem marks the
 * final entry, and Title comes from the identifier's name.
 */
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;

namespace GarteBex.Mobile
{
	public class PayoutMethodItemViewModel : ReactiveObject
	{
		bool _active;
		public bool Active
		{
			get { return _active; }
			set { this.RaiseAndSetIfChanged(ref _active, value); }
		}

		bool _lastItem;
		public bool LastItem
		{
			get { return _lastItem; }
			set { this.RaiseAndSetIfChanged(ref _lastItem, value); }
		}

		public ReactiveCommand<Unit, bool> Activate { get; private set; }

		public PayoutMethodIdentifier PayoutMethodIdentifier { get; set; }
		public string Title => PayoutMethodIdentifier.ToName();

		public PayoutMethodItemViewModel(PayoutMethodIdentifier payoutMethodIdentifier, bool lastItem = false)
		{
			PayoutMethodIdentifier = payoutMethodIdentifier;

			LastItem = lastItem;

			Activate = ReactiveCommand.Create(() => Active = true, this.WhenAnyValue(vm => vm.Active).Select(active => !active));
		}
	}
}
