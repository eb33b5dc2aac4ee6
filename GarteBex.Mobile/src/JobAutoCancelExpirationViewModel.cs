/*
 * Holds the auto-cancel expiration chosen for a job, in hours, and offers only those hour offsets
 * whose point before the job's start is still in the future.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class JobAutoCancelExpirationViewModel : ReactiveObject, IActivatableViewModel
    {
        public List<int> Options;

        protected int _expiration;
        public int Expiration
        {
            get => _expiration;
            set => this.RaiseAndSetIfChanged(ref _expiration, value);
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public JobAutoCancelExpirationViewModel(Job job, int expiration)
        {
            Expiration = expiration;

            // Filtering uses the current time at construction. For a job starting in 5 hours, only
            // 0, 1, 2 and 3 remain.
            Options = new List<int> { 0, 1, 2, 3, 6, 12, 24, 48, 72 }
                .Where(h => job.StartsAt.AddHours(-h) > DateTime.Now)
                .ToList();
        }
    }
}
