/*
 * Wraps a shift with a Selected flag. Equality and the hash code both use Shift.Id, so rows for
 * the same shift match in sets and lookups regardless of selection.
 */
using System;
using ReactiveUI;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
	public class ShiftRowViewModel : ReactiveObject
	{
		public Shift Shift { get; set; }

		protected bool _selected;
		public bool Selected
		{
			get => _selected;
			set => this.RaiseAndSetIfChanged(ref _selected, value);
		}

		public ShiftRowViewModel(Shift shift, bool selected = false)
		{
			Shift = shift;
			Selected = selected;
		}

		public override bool Equals(object obj)
		{
			return obj is ShiftRowViewModel row && Object.Equals(row.Shift.Id, Shift.Id);
		}

		public override int GetHashCode()
		{
			return Shift.Id.GetHashCode();
		}
	}
}
