/*
 * Wraps a quick filter with a display title and a Selected flag. The title is the filter's icon
 * plus its title, except for OnlySubstituteJobs. That filter's title text is re-translated from a
 * variant key whenever the jobs manager's SubstitutionTermVariant changes. Equality follows the
 * wrapped filter.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;

namespace GarteBex.Mobile
{
	public class QuickFilterViewModel : ReactiveObject
	{
		public QuickFilter QuickFilter { get; set; }

		string _title;
		public string Title
		{
			get => _title;
			set => this.RaiseAndSetIfChanged(ref _title, value);
		}

		bool _selected;
		public bool Selected
		{
			get => _selected;
			set => this.RaiseAndSetIfChanged(ref _selected, value);
		}

		public QuickFilterViewModel(QuickFilter quickFilter, bool selected = false)
		{
			QuickFilter = quickFilter;
			Selected = selected;
			Title = $"{QuickFilter.Identifier.GetIcon()} {QuickFilter.Identifier.GetTitle()}";

			// CombineLatest waits for both sources, and both emit their current value on
			// subscription. An OnlySubstituteJobs title is therefore replaced by the variant text
			// before the constructor returns.
			this.WhenAnyValue(vm => vm.QuickFilter)
				.CombineLatest(JobsManager.Instance.WhenAnyValue(m => m.SubstitutionTermVariant), (a, substitutionTermVariant) => (a, substitutionTermVariant))
				.Where(t => t.a.Identifier == QuickFilterIdentifier.OnlySubstituteJobs)
				.Subscribe(HandleQuickFilterSubstitutionTermVariant);
		}

		void HandleQuickFilterSubstitutionTermVariant((QuickFilter, string) t)
		{
			// A variant string v gives the key
			// "QuickFilterIdentifier_OnlySubstituteJobs_Title_Variant_" followed by v; the icon
			// still comes from the identifier.
			Title = $"{QuickFilter.Identifier.GetIcon()} {("QuickFilterIdentifier_OnlySubstituteJobs_Title_Variant_" + t.Item2).Translate()}";
		}

		public override string ToString()
		{
			// Always uses GetTitle, so for OnlySubstituteJobs it can differ from Title.
			return $"{QuickFilter.Identifier.GetIcon()} {QuickFilter.Identifier.GetTitle()}";
		}

		public override bool Equals(object obj)
		{
			return obj is QuickFilterViewModel viewModel && Object.Equals(viewModel.QuickFilter, QuickFilter);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
