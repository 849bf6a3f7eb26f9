/*
 * Reach details as a list of rows. The constructor keeps the caller's list itself, and the
 * parameterless constructor leaves the list null.
 */
using System.Collections.Generic;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Audit.ReachVM
{
    public class DetailsViewModel : MediaBase
    {
        public DetailsViewModel() { }
        public DetailsViewModel(List<ReachItemDetailsViewModel> viewModels)
        {
            ReachItems = viewModels;
        }
        public List<ReachItemDetailsViewModel> ReachItems { get; set; }
    }
}
