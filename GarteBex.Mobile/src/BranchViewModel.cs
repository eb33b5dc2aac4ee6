/*
 * Wraps a Branch for a selectable list and raises change notifications when Selected flips.
 */
using System;
using ReactiveUI;

namespace GarteBex.Mobile
{
	/// <summary>
	/// Selectable branch. Equality follows the branch; ToString shows icon then title.
	/// </summary>
	public class BranchViewModel : ReactiveObject
	{
		bool _selected;
		public Branch Branch { get; set; }

		public bool Selected
		{
			get => _selected;
			// Notifies only when the value differs, so setting the same value again raises
			// nothing.
			set => this.RaiseAndSetIfChanged(ref _selected, value);
		}

		public BranchViewModel(Branch branch) => Branch = branch;

		/// <summary>
		/// A null Branch throws here.
		/// </summary>
		public override string ToString() => $"{Branch.Icon} {Branch.Title}";

		public override bool Equals(object obj) => obj is BranchViewModel branchViewModel && Object.Equals(branchViewModel.Branch, Branch);

		/// <summary>
		/// A null Branch hashes to 0, which is consistent with Equals, where two null branches
		/// compare equal.
		/// </summary>
		public override int GetHashCode() => Branch?.GetHashCode() ?? 0;
	}
}
