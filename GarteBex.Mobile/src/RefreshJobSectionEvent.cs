namespace GarteBex.Mobile
{
    /// <summary>
    /// A message that carries the job section that should be refreshed.
    /// </summary>
    public class RefreshJobSectionEvent
    {
        /// <summary>
        /// Gets or sets refreshed jobSection.
        /// </summary>
        public JobSection JobSection { get; set; }

        /// <summary>
        /// The job section is stored as given; null is not rejected.
        /// </summary>
        public RefreshJobSectionEvent(JobSection jobSection)
        {
            JobSection = jobSection;
        }
    }
}
