/*
 * A JSON-array list of reviews whose text form is one review per line.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonArray]
    public class ReviewList : List<Review>
    {
        public ReviewList()
        { }

        public ReviewList(IEnumerable<Review> collection) : base(collection)
        { }

        public override string ToString()
            => Count > 0 ? string.Join("\n", this) : AppResources.Global_NotApplicableAbbreviation.FormatAppResource();
    }
}
