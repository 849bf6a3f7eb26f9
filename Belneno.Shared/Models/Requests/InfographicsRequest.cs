/*
 * Carries the filter choices for an infographics query: a time string, a search term and several
 * string lists.
 */
using System.Collections.Generic;

namespace Belneno.Shared.Models.Requests
{
    public class InfographicsRequest
    {
        /// <summary>
        /// The constructor starts every list empty and both strings null, so callers can add items
        /// without null checks.
        /// </summary>
        public InfographicsRequest()
        {
            Time = null;
            SearchTerm = null;
            IGraphs = new();
            Platforms = new();
            Categories = new();
            Regions = new();
            Genders = new();
            Ages = new();
        }

        public string Time { get; set; }
        public string SearchTerm { get; set; }
        public List<string> IGraphs { get; set; }
        public List<string> Platforms { get; set; }
        public List<string> Categories { get; set; }
        public List<string> Regions { get; set; }
        public List<string> Genders { get; set; }
        public List<string> Ages { get; set; }
    }
}
