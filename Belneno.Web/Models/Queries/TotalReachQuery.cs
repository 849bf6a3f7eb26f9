/*
 * Carries view and time values and maps them into a TotalReachRequest, where Time becomes SortBy.
 * It also produces two query pairs, sort first and then view, and emits both even when their
 * values are null. ToValueList is not supported.
 */
using Belneno.Shared.Models.Requests;
using System.Collections.Generic;

namespace Belneno.Web.Models.Queries
{
    public class TotalReachQuery : QueryBase<TotalReachRequest>
    {
        public string View { get; set; }
        public string Time { get; set; }

        public override TotalReachRequest ToApiModel()
        {
            return new TotalReachRequest
            {
                View = View,
                SortBy = Time
            };
        }

        /// <summary>
        /// Time goes out under the key "sort", which matches the SortBy mapping in ToApiModel.
        /// </summary>
        public override List<KeyValuePair<string, string>> ToKeyValueList()
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("sort", Time),
                new KeyValuePair<string, string>("view", View),
            };
        }

        public override IEnumerable<string> ToValueList()
        {
            throw new NotSupportedException();
        }
    }
}
