/*
 * Binds sidebar filter values from the query string and turns them into query-string pairs or into
 * a flat list of values. ToKeyValueList emits the search term once, then one pair for each
 * comma-separated value of each filter. ToValueList joins the split filter values without keys and
 * leaves out SearchTerm. ToApiModel throws NotSupportedException.
 */
using Belneno.Shared.Enums;
using Belneno.Web.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.Queries
{
    public class SidebarFilterQuery : QueryBase<SidebarFilterQuery>
    {
        public string SearchTerm { get; set; }
        public string Platform { get; set; }
        public string Category { get; set; }
        public string Region { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }

        /// <summary>
        /// Pairs come out in the order searchterm, platform, category, region, gender, age.
        /// SearchTerm is skipped when empty, but a filter is skipped only when null. An empty
        /// filter string still adds one pair with an empty value, because splitting "" yields one
        /// element.
        /// </summary>
        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            var queries = new List<KeyValuePair<string, string>>();

            if (!string.IsNullOrEmpty(SearchTerm))
            {
                // The key is the property name lowered, giving "searchterm".
                queries.Add(new KeyValuePair<string, string>(nameof(SearchTerm).ToLower(), SearchTerm));
            }

            // The ?. skips the chain when Platform is null. A Platform of "a,b" adds two pairs
            // that share the platform key. The same pattern repeats below for category, region,
            // gender and age.
            Platform?.Split(',')
               .Select(value =>
                    new KeyValuePair<string, string>(
                        BaseSideFilterSectionTypes.Platform.ToLoweredString(),
                        value))
               .ToList()
               .ForEach(x => queries.Add(x));

            Category?.Split(',')
            .Select(value =>
            new KeyValuePair<string, string>(
                    BaseSideFilterSectionTypes.Category.ToLoweredString(),
                    value))
            .ToList()
            .ForEach(x => queries.Add(x));

            Region?.Split(',')
                .Select(value =>
                new KeyValuePair<string, string>(
                    BaseSideFilterSectionTypes.Region.ToLoweredString(),
                    value))
                .ToList()
                .ForEach(x => queries.Add(x));

            Gender?.Split(',')
            .Select(value =>
                 new KeyValuePair<string, string>(
                        BaseSideFilterSectionTypes.Gender.ToLoweredString(),
                        value))
            .ToList()
            .ForEach(x => queries.Add(x));

            Age?.Split(',')
            .Select(value =>
                 new KeyValuePair<string, string>(
                        BaseSideFilterSectionTypes.Age.ToLoweredString(),
                        value))
            .ToList()
            .ForEach(x => queries.Add(x));

            return queries;
        }

        /// <summary>
        /// The sequence always starts from Platform's split values, or from an empty array when
        /// Platform is null, so an empty Platform contributes one empty string. Category, Region,
        /// Gender and Age are passed to ConcatIf with a non-empty check, in that order.
        /// </summary>
        public override IEnumerable<string> ToValueList()
        {
            return
                (Platform?.Split(',')
                ?? Array.Empty<string>())
                .ConcatIf(!string.IsNullOrEmpty(Category), Category?.Split(','))
                .ConcatIf(!string.IsNullOrEmpty(Region), Region?.Split(','))
                .ConcatIf(!string.IsNullOrEmpty(Gender), Gender?.Split(','))
                .ConcatIf(!string.IsNullOrEmpty(Age), Age?.Split(','));
        }

        /// <summary>
        /// Always throws NotSupportedException, so callers must use ToKeyValueList or ToValueList
        /// instead.
        /// </summary>
        public override SidebarFilterQuery ToApiModel()
        {
            throw new NotSupportedException();
        }
    }
}
