/*
 * A JSON-array list of REST errors with lookups by identifier and by exact message text.
 * GarteBexRestRequestException uses it to answer queries about a failed request.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonArray]
    public class GarteBexRestErrorList : List<GarteBexRestError>
    {
        public GarteBexRestErrorList()
        { }

        public GarteBexRestErrorList(IEnumerable<GarteBexRestError> collection) : base(collection)
        { }

        public GarteBexRestErrorList(int capacity) : base(capacity)
        { }


        public bool HasErrorOfType(ExceptionIdentifier type)
            => Exists((error) => error.Identifier == type);

        public bool HasErrorMessage(string message)
            => Exists((error) => error.Message == message);

        /// <summary>
        /// Returns the message of the first error with that identifier, or null when none matches.
        /// </summary>
        public string GetErrorMessageForType(ExceptionIdentifier type)
            => this.FirstOrDefault((error) => error.Identifier == type)?.Message;

        /// <summary>
        /// Produces one error per line, each as "Identifier : Message".
        /// </summary>
        public override string ToString()
            => string.Join("\n", this);
    }
}
