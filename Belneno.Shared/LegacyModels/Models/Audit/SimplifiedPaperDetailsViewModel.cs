/*
 * Exposes two nullable copy counts for a paper audit view, each read from the one circulation item
 * whose category code matches either of a pair of codes.
 */
using System.Linq;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class SimplifiedPaperDetailsViewModel : DetailsBaseViewModel
    {
        public SimplifiedPaperDetailsViewModel()
        {
        }

        public SimplifiedPaperDetailsViewModel(Circulation circulation, Circulation? previousCirculation, Region region)
            : base(circulation, previousCirculation, region)
        { }

        public int? PostalCopies
        {
            get
            {
                // SingleOrDefault throws if more than one item matches, such as when both codes
                // are present, so at most one match is allowed.
                var circulationItems = circulation.CirculationItems
                    .SingleOrDefault(s => s.CirculationCategory.Code == "EUI10" || s.CirculationCategory.Code == "NT_EUI10");

                // A missing item yields null, not zero.
                if (circulationItems == null)
                {
                    return null;
                }

                return circulationItems.Value;
            }
        }

        public int? SingleCopies
        {
            get
            {
                // Same lookup as PostalCopies with a different pair of codes.
                var circulationItems = circulation.CirculationItems
                    .SingleOrDefault(s => s.CirculationCategory.Code == "EUI9" || s.CirculationCategory.Code == "NT_EUI7");

                if (circulationItems == null)
                {
                    return null;
                }

                return circulationItems.Value;
            }
        }
    }
}
