/*
 * Wraps a job title row with a Selected flag for a selection list. Two wrappers are equal when
 * their rows are equal by Object.Equals, whatever their Selected state.
 */
using System;
using ReactiveUI;

namespace GarteBex.Mobile
{
	public class JobTitleRowViewModel : ReactiveObject
	{
		public JobTitleRow JobTitleRow { get; set; }

		bool _selected;
		public bool Selected
		{
			get => _selected;
			set => this.RaiseAndSetIfChanged(ref _selected, value);
		}

		public JobTitleRowViewModel(JobTitleRow row, bool selected = false)
		{
			JobTitleRow = row;
			Selected = selected;
		}

		public override bool Equals(object obj)
		{
			return obj is JobTitleRowViewModel row && Object.Equals(row.JobTitleRow, JobTitleRow);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
