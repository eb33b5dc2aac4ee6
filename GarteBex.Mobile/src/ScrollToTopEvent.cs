namespace GarteBex.Mobile
{
    /// <summary>
    /// A message that requests scrolling to the top.
    /// </summary>
    public class ScrollToTopEvent
    {
        /// <summary>
        /// The event carries no data; its type alone is the request.
        /// </summary>
        public ScrollToTopEvent()
        {
        }
    }
}
