/*
 * Pairs a job section with the number of results found for it. Being a struct, every copy is
 * independent.
 */
namespace GarteBex.Mobile
{
    public struct GetJobsResult
    {

        public JobSection Section { get; set; }
        public int Count { get; set; }

        public GetJobsResult(JobSection section, int resultCount)
        {
            Section = section;
            Count = resultCount;
        }

    }

}
