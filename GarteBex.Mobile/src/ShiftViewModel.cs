/*
 * Exposes one Shift as a bindable property that raises change notifications when replaced.
 */
using ReactiveUI;

namespace GarteBex.Mobile
{
	public class ShiftViewModel : ReactiveObject
	{
		Shift _shift;
		public Shift Shift
		{
			get => _shift;
			set => this.RaiseAndSetIfChanged(ref _shift, value);
		}

		public ShiftViewModel(Shift shift)
		{
			Shift = shift;
		}
	}
}
