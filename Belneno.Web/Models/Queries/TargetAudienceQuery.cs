/*
 * Binds category, region, gender and age values. ToValueList uses the split Category as the
 * starting sequence, or an empty array when Category is null, and passes each other split filter
 * to ConcatIf behind a non-empty check. The API-model and key/value conversions both throw
 * NotSupportedException.
 */
using Belneno.Web.Extensions;
using System;
using System.Collections.Generic;

namespace Belneno.Web.Models.Queries
{
    public class TargetAudienceQuery : QueryBase<TargetAudienceQuery>
    {
        public string Category { get; set; }
        public string Region { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }

        public override IEnumerable<string> ToValueList()
        {
            return (Category?.Split(',')
                ?? Array.Empty<string>())
                .ConcatIf(!string.IsNullOrEmpty(Region), Region?.Split(','))
                .ConcatIf(!string.IsNullOrEmpty(Gender), Gender?.Split(','))
                .ConcatIf(!string.IsNullOrEmpty(Age), Age?.Split(','));
        }

        public override TargetAudienceQuery ToApiModel()
        {
            throw new NotSupportedException();
        }

        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            throw new NotSupportedException();
        }
    }
}
