using System.Collections.Generic;
using System.Linq;

namespace GarteBex.Mobile
{
    /// <summary>
    /// The section a job is listed under for the contractor. The server sends it with each job
    /// ("section"), and a jobs page belongs to the section it was asked for.
    /// </summary>
    public static class JobSectionExtensions
    {
        /// <summary>
        /// Gives each job of a page the section the page was fetched for and wraps it in a cell.
        /// </summary>
        public static List<JobTableCellViewModel> PopulateJobs(this IEnumerable<Job> jobs, JobSection section)
        {
            return jobs.Select(job =>
            {
                job.Section = section;
                return new JobTableCellViewModel(job);
            }).ToList();
        }

        public static JobSection GetContractorSection(this Job job)
        {
            return job.Section;
        }

        public static Job WithContractorSection(this Job job)
        {
            job.Section = job.GetContractorSection();
            return job;
        }
    }
}
