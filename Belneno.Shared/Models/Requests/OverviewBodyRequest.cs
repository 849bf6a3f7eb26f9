/*
 * Adds sidebar filter lists and a time string to the inherited location details. Two computed
 * properties report whether any filter is set.
 */
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Shared.Models.Requests
{
    public class OverviewBodyRequest: LocationDetails
    {
        public List<string> Platforms { get; set; }
        public List<string> Regions { get; set; }
        public List<string> Genders { get; set; }
        public List<string> Ages { get; set; }
        public List<string> Categories { get; set; }
        public string Time { get; set; }

        /// <summary>
        /// True when any of the five lists holds an item. Time is not checked, so a request that
        /// sets only a time counts as unfiltered.
        /// </summary>
        public bool IsSidebarFiltered { get
            {
                if (Platforms != null && Platforms.Any())
                    return true;
                else if (Regions != null && Regions.Any())
                    return true;
                else if (Genders != null && Genders.Any())
                    return true;
                else if (Ages != null && Ages.Any())
                    return true;
                else if (Categories != null && Categories.Any())
                    return true;
                return false;
            } }

        /// <summary>
        /// Checks only Regions, Genders and Ages. For example, if Platforms holds one entry and the
        /// other lists are null, IsSidebarFiltered is true but this property is false.
        /// </summary>
        public bool IsSidebarTargetAudienceFiltered { get
            {
                if (Regions != null && Regions.Any())
                    return true;
                else if (Genders != null && Genders.Any())
                    return true;
                else if (Ages != null && Ages.Any())
                    return true;
                return false;
            }
        }
    }
}
