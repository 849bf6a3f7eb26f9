/*
 * Serves only as a flat list of filter values. Its generic argument is the query type itself,
 * ToApiModel and ToKeyValueList throw, and ToValueList feeds the base class's ToValueString.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Web.Extensions;

namespace Belneno.Web.Models.Queries
{
    public class PlatformTargetQuery : QueryBase<PlatformTargetQuery>
    {
        public string Platform { get; set; }
        public string Region { get; set; }
        public string Gender { get; set; }
        public string Age { get; set; }
        public string Category { get; set; }
        public override PlatformTargetQuery ToApiModel()
        {
            throw new NotSupportedException();
        }

        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Values come in the order platforms, categories, regions, genders, ages. A null Platform
        /// starts from an empty array, and each other filter is added only when non-empty. For
        /// example, Platform "x,y" and Age "z" give x, y, z.
        /// </summary>
        public override IEnumerable<string> ToValueList()
        {
            return (Platform?.Split(',') ?? Array.Empty<string>()).ConcatIf(!string.IsNullOrEmpty(Category), Category?.Split(','))
                .ConcatIf(!string.IsNullOrEmpty(Region), Region?.Split(','))
                .ConcatIf(!string.IsNullOrEmpty(Gender), Gender?.Split(','))
                .ConcatIf(!string.IsNullOrEmpty(Age), Age?.Split(','));

        }
    }

}
