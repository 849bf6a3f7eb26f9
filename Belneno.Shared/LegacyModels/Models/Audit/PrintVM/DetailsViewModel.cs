/*
 * Print audit details for one media. The constructor keeps only the
 * SimplifiedPaperDetailsViewModel entries of the given list and drops every other subtype. It
 * leaves Dailies, DailiesRegulation2013 and DailiesSimplified null, and a null list makes OfType
 * throw.
 */
using System.Collections.Generic;
using System.Linq;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Audit.PrintVM
{
    public class DetailsViewModel : MediaBase
    {
        public DetailsViewModel() { }
        public DetailsViewModel(int mediaId, List<DetailsBaseViewModel> viewModels, List<ReferenceModel> references)
        {
            MediaId = mediaId;
            SimplifiedPapers = viewModels.OfType<SimplifiedPaperDetailsViewModel>().ToList();
            References = references;
        }
        public List<SimplifiedPaperDetailsViewModel> SimplifiedPapers { get; set; }
        public List<DailiesDetailsViewModel> Dailies { get; set; }
        public List<DailiesRegulation2013DetailsViewModel> DailiesRegulation2013 { get; set; }
        public List<DailiesSimplifiedDetailsViewModel> DailiesSimplified { get; set; }
        public int MediaId { get; set; }
        public List<ReferenceModel> References { get; set; }
    }
}
