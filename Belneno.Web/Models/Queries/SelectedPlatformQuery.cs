/*
 * Binds platform, region, gender and age query values, but only the comma-separated Platform
 * string is used. ToValueList splits Platform, and the other two conversions throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace Belneno.Web.Models.Queries
{
    public class SelectedPlatformQuery : QueryBase<SelectedPlatformQuery>
    {
        public string Platform { get; set; }
        public string Region { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }

        /// <summary>
        /// A null Platform gives an empty array. An empty Platform still gives one empty string,
        /// because splitting "" yields a single element.
        /// </summary>
        public override IEnumerable<string> ToValueList()
        {
            return Platform?.Split(',') ?? Array.Empty<string>();
        }

        public override SelectedPlatformQuery ToApiModel()
        {
            throw new NotSupportedException();
        }

        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            throw new NotSupportedException();
        }
    }
}
