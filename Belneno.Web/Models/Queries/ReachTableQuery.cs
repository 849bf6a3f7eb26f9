/*
 * Binds reach-table query values and converts them two ways: into a ReachTableRequest for the API,
 * and into repeated key/value pairs for the side filters. ToApiModel copies the scalar fields,
 * parses Direction and Type without regard to case and falls back to defaults, and passes each
 * comma-separated filter string to SplitIf. ToKeyValueList calls ToApiModel first and flattens the
 * resulting lists, so both outputs share the same splitting. ToValueList is not supported.
 */
using Belneno.Shared.Enums;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Belneno.Web.Models.Queries
{
    public class ReachTableQuery : QueryBase<ReachTableRequest>
    {
        public string View { get; set; }
        public string Time { get; set; }
        public string Size { get; set; }
        public string Sort { get; set; }
        public string Direction { get; set; }
        public string SearchTerm { get; set; }

        public string Platform { get; set; }
        public string Age { get; set; }
        public string Category { get; set; }
        public string Gender { get; set; }
        public string Region { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Enum.TryParse returns false on null or unknown text, so a missing or bad Direction
        /// becomes SortDirections.Desc and a missing or bad Type becomes AuditTypes.Reach. Each
        /// filter is split only when its string is non-empty, and the null-conditional ToList
        /// leaves a list null whenever SplitIf returns null.
        /// </summary>
        public override ReachTableRequest ToApiModel()
        {
            var request = new ReachTableRequest
            {
                View = View,
                Time = Time,
                Size = Size,
                SortBy = Sort,
                SortDirection = Enum.TryParse(Direction, true, out SortDirections d) ? d : SortDirections.Desc,
                SearchTerm = SearchTerm,

                Platforms = Platform.SplitIf(!string.IsNullOrEmpty(Platform), ',')?.ToList(),
                Ages = Age.SplitIf(!string.IsNullOrEmpty(Age), ',')?.ToList(),
                Categories = Category.SplitIf(!string.IsNullOrEmpty(Category), ',')?.ToList(),
                Genders = Gender.SplitIf(!string.IsNullOrEmpty(Gender), ',')?.ToList(),
                Regions = Region.SplitIf(!string.IsNullOrEmpty(Region), ',')?.ToList(),
                AuditType = Enum.TryParse(Type, true, out AuditTypes a) ? a : AuditTypes.Reach,
            };

            return request;
        }

        /// <summary>
        /// Only the five filter lists are emitted, in the order platform, age, category, gender,
        /// region. View, Time, Size, Sort, Direction, SearchTerm and Type produce no pairs. Each
        /// value gets its own pair under the lowered enum name, so a Platform of "a,b" gives two
        /// pairs that share one key.
        /// </summary>
        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            var model = ToApiModel();

            var queries = new List<KeyValuePair<string, string>>();

            // When a list is null, the ?. skips the whole chain, so an absent filter adds no pairs
            // rather than throwing.
            model.Platforms
                ?.Select(queryValue => new KeyValuePair<string, string>(
                BaseSideFilterSectionTypes.Platform.ToLoweredString(),
                queryValue))
            .ToList()
            .ForEach(x => queries.Add(x));

            model.Ages
                ?.Select(queryValue => new KeyValuePair<string, string>(
                BaseSideFilterSectionTypes.Age.ToLoweredString(),
                queryValue))
            .ToList()
            .ForEach(x => queries.Add(x));

            model.Categories
                ?.Select(queryValue => new KeyValuePair<string, string>(
                BaseSideFilterSectionTypes.Category.ToLoweredString(),
                queryValue))
            .ToList()
            .ForEach(x => queries.Add(x));

            model.Genders
                ?.Select(queryValue => new KeyValuePair<string, string>(
                BaseSideFilterSectionTypes.Gender.ToLoweredString(),
                queryValue))
            .ToList()
            .ForEach(x => queries.Add(x));

            model.Regions
                ?.Select(queryValue => new KeyValuePair<string, string>(
                BaseSideFilterSectionTypes.Region.ToLoweredString(),
                queryValue))
            .ToList()
            .ForEach(x => queries.Add(x));

            return queries;
        }

        /// <summary>
        /// Always throws NotSupportedException, so callers must use ToApiModel or ToKeyValueList
        /// instead.
        /// </summary>
        public override IEnumerable<string> ToValueList()
        {
            throw new NotSupportedException();
        }
    }
}
