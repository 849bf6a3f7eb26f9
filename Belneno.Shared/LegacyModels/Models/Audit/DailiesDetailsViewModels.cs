/*
 * Three view models built on DetailsBaseViewModel read figures from the inherited circulation's
 * item rows. Each property looks up one row by its category Code. A missing row or a null value
 * gives null, and two rows sharing a code make SingleOrDefault throw InvalidOperationException.
 * The first class uses the "EUI" codes. The 2013 class and the simplified class share the "ND_EUI"
 * codes, but the simplified class folds ND_EUI2 through ND_EUI5 into one Discount figure.
 */
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Audit;
using Belneno.Shared.LegacyModels.Models.Common;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    // Odlade block
    public class DailiesDetailsViewModel : DetailsBaseViewModel
    {
        public DailiesDetailsViewModel() { }

        /// <summary>
        /// Hands all four arguments to the base class, which supplies the circulation field the
        /// getters read.
        /// </summary>
        public DailiesDetailsViewModel(Circulation circulation, Circulation previousCirculation, Region region, IList<MediaDayTypeModel> mediaDayTypes) : base(circulation, previousCirculation, region, mediaDayTypes) { }

        /// <summary>
        /// Each getter here evaluates s.CirculationCategory.Code for every item, so an item without
        /// a category throws NullReferenceException during the search.
        /// </summary>
        public int? FullyPaid { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "EUI1"); return item == null ? (int?)null : item.Value; } }
        public int? Discount1To25 { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "EUI2"); return item == null ? (int?)null : item.Value; } }
        public int? Discount25To50 { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "EUI3"); return item == null ? (int?)null : item.Value; } }
        public int? Block { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "EUI4"); return item == null ? (int?)null : item.Value; } }
        /// <summary>
        /// The codes do not follow property order: SingleCopies is EUI9 and FreeCopiesTemporary is
        /// EUI5.
        /// </summary>
        public int? SingleCopies { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "EUI9"); return item == null ? (int?)null : item.Value; } }
        public int? FreeCopiesDocumented { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "EUI6"); return item == null ? (int?)null : item.Value; } }
        public int? FreeCopiesOther { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "EUI7"); return item == null ? (int?)null : item.Value; } }
        public int? FreeCopiesTemporary { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "EUI5"); return item == null ? (int?)null : item.Value; } }
    }
}

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    // Odlade block regel 2013
    public class DailiesRegulation2013DetailsViewModel : DetailsBaseViewModel
    {
        public DailiesRegulation2013DetailsViewModel() { }

        public DailiesRegulation2013DetailsViewModel(Circulation circulation, Circulation previousCirculation, Region region, IList<MediaDayTypeModel> mediaDayTypes) : base(circulation, previousCirculation, region, mediaDayTypes) { }

        /// <summary>
        /// ND_EUI4 is the 50 to 99 discount band here, and Block moves to ND_EUI5.
        /// </summary>
        public int? FullyPaid { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI1"); return item == null ? (int?)null : item.Value; } }
        public int? Discount1To25 { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI2"); return item == null ? (int?)null : item.Value; } }
        public int? Discount25To50 { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI3"); return item == null ? (int?)null : item.Value; } }
        public int? Discount50To99 { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI4"); return item == null ? (int?)null : item.Value; } }
        public int? Block { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI5"); return item == null ? (int?)null : item.Value; } }
        public int? FreeCopies { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI6"); return item == null ? (int?)null : item.Value; } }
        public int? SingleCopies { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI7"); return item == null ? (int?)null : item.Value; } }
    }
}

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    // Odlade block enkel
    public class DailiesSimplifiedDetailsViewModel : DetailsBaseViewModel
    {
        public DailiesSimplifiedDetailsViewModel() { }

        public DailiesSimplifiedDetailsViewModel(Circulation circulation, Circulation previousCirculation, Region region, IList<MediaDayTypeModel> mediaDayTypes) : base(circulation, previousCirculation, region, mediaDayTypes) { }

        /// <summary>
        /// Uses the same ND_EUI codes as DailiesRegulation2013DetailsViewModel but merges the
        /// discount bands.
        /// </summary>
        public int? FullyPaid { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI1"); return item == null ? (int?)null : item.Value; } }
        public int? Discount { get
            {
                var without = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI2");
                var half = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI3");
                var quarter = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI4");
                var major = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI5");

                // Missing rows count as 0. The sum is a lifted int? addition, so one found row
                // with a null Value makes the whole discount null. For example, rows of 120, none,
                // 30 and 0 give 150.
                var discount = (without != null ? without.Value : 0) + (half != null ? half.Value : 0) + (quarter != null ? quarter.Value : 0) + (major != null ? major.Value : 0);

                // A zero total is reported as null, so all-missing rows and rows that sum to zero
                // look the same.
                return discount == 0 ? (int?)null : discount;
            }
        }
        public int? FreeCopies { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI6"); return item == null ? (int?)null : item.Value; } }
        public int? SingleCopies { get { var item = circulation.CirculationItems.SingleOrDefault(s => s.CirculationCategory.Code == "ND_EUI7"); return item == null ? (int?)null : item.Value; } }
    }
}
