/*
 * Contract for logging named events, either bare, with content details, a value and a currency
 * that defaults to "euro", or with a level.
 */
namespace GarteBex.Mobile
{
    public interface IFacebookService
    {
        void LogEvent(string eventName);
        void LogEvent(
            string eventName,
            string contentType = "",
            string contentId = "",
            string content = "",
            int value = 0,
            string currency = "euro"
        );
        void LogEvent(string eventName, int level);
    }
}
