namespace GarteBex.Mobile
{
    /// <summary>
    /// A message that notifies that the active country and/or language got updated.
    /// </summary>
    public class ActiveCountryAndLanguageUpdatedEvent
    {
        /// <summary>
        /// The event carries no data; receivers re-read the active country and language themselves.
        /// </summary>
        public ActiveCountryAndLanguageUpdatedEvent()
        {
        }
    }
}
