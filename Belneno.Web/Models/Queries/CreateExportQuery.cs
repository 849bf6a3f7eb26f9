/*
 * Holds export filters as comma-separated strings and turns them into a CreateExport with one list
 * per filter. ToKeyValueList builds that request first and flattens its lists into pairs.
 * ToValueList throws, so the base class's ToValueList(separator) and ToValueString throw for this
 * query too.
 */
namespace Belneno.Web.Models.Queries
{
    using Belneno.Shared.Enums;
    using Belneno.Shared.Models;
    using Belneno.Web.Extensions;

    public class CreateExportQuery : QueryBase<CreateExport>
    {
        public string SearchTerm { get; set; }
       public string Platform { get; set; }
       public string Category { get; set; }
       public string Region { get; set; }
       public string Gender { get; set; }
       public string Age { get; set; }
        /// <summary>
        /// Each filter is split only when it has content. If SplitIf returns null, the ?. keeps
        /// that list null instead of calling ToList. SearchTerm is copied unchanged.
        /// </summary>
        public override CreateExport ToApiModel()
        {
            return new CreateExport
            {
                SearchTerm = SearchTerm,
                Platforms = Platform.SplitIf(!string.IsNullOrEmpty(Platform), ',')?.ToList(),
                Ages = Age.SplitIf(!string.IsNullOrEmpty(Age), ',')?.ToList(),
                Categories = Category.SplitIf(!string.IsNullOrEmpty(Category), ',')?.ToList(),
                Genders = Gender.SplitIf(!string.IsNullOrEmpty(Gender), ',')?.ToList(),
                Regions = Region.SplitIf(!string.IsNullOrEmpty(Region), ',')?.ToList(),
            };
        }
        /// <summary>
        /// Emits one pair per value in the order platforms, ages, categories, genders, regions,
        /// keyed by the filter type's lowered name; SearchTerm is not included. For example, two
        /// Platform values and one Age value give three pairs, and the first two share the platform
        /// key.
        /// </summary>
        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            var model = ToApiModel();
            var queries = new List<KeyValuePair<string, string>>();
            // A null list short-circuits the whole chain, so that filter adds no pairs.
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
