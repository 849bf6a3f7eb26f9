/*
 * Converts comma-separated infographic filters into an InfographicsRequest and, through that
 * request, into key/value pairs. ToValueList throws, so the base class's separator and string
 * forms of the value list throw too.
 */
using Belneno.Shared.Enums;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;

namespace Belneno.Web.Models.Queries
{
    public class InfographicsQuery : QueryBase<InfographicsRequest>
    {
        public string Time { get; set; }
        public string Igraph { get; set; }
        public string SearchTerm { get; set; }
        public string Platform { get; set; }
        public string Age { get; set; }
        public string Category { get; set; }
        public string Gender { get; set; }
        public string Region { get; set; }
        /// <summary>
        /// Time and SearchTerm are copied unchanged. Igraph and the five filter strings are split
        /// only when non-empty, and a null result from SplitIf stays null through ?.
        /// </summary>
        public override InfographicsRequest ToApiModel()
        {
            return new InfographicsRequest
            {
                Time = Time,
                IGraphs = Igraph.SplitIf(!string.IsNullOrEmpty(Igraph), ',')?.ToList(),
                SearchTerm = SearchTerm,
                Platforms = Platform.SplitIf(!string.IsNullOrEmpty(Platform), ',')?.ToList(),
                Ages = Age.SplitIf(!string.IsNullOrEmpty(Age), ',')?.ToList(),
                Categories = Category.SplitIf(!string.IsNullOrEmpty(Category), ',')?.ToList(),
                Genders = Gender.SplitIf(!string.IsNullOrEmpty(Gender), ',')?.ToList(),
                Regions = Region.SplitIf(!string.IsNullOrEmpty(Region), ',')?.ToList(),
            };
        }
        /// <summary>
        /// Builds the request first, then adds one pair per value in the order platforms, ages,
        /// categories, genders, regions. Each pair is keyed by the filter type's lowered name.
        /// Time, SearchTerm and IGraphs do not appear in the returned list.
        /// </summary>
        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            var model = ToApiModel();
            var queries = new List<KeyValuePair<string, string>>();
            // When a list is null, ?. skips Select, ToList and ForEach together, and that filter
            // contributes no pairs.
            model.Platforms
                ?.Select(queryValue => new KeyValuePair<string, string>(BaseSideFilterSectionTypes.Platform.ToLoweredString(), queryValue)).ToList()
                .ForEach(x => queries.Add(x));
            model.Ages
                ?.Select(queryValue => new KeyValuePair<string, string>(BaseSideFilterSectionTypes.Age.ToLoweredString(), queryValue)).ToList()
                .ForEach(x => queries.Add(x));
            model.Categories
                ?.Select(queryValue => new KeyValuePair<string, string>(BaseSideFilterSectionTypes.Category.ToLoweredString(), queryValue)).ToList()
                .ForEach(x => queries.Add(x));
            model.Genders
                ?.Select(queryValue => new KeyValuePair<string, string>(BaseSideFilterSectionTypes.Gender.ToLoweredString(), queryValue)).ToList()
                .ForEach(x => queries.Add(x));
            model.Regions
                ?.Select(queryValue => new KeyValuePair<string, string>(BaseSideFilterSectionTypes.Region.ToLoweredString(), queryValue)).ToList()
                .ForEach(x => queries.Add(x));
            return queries;
        }
        public override IEnumerable<string> ToValueList()
        {
            throw new NotSupportedException();
        }
    }

}
