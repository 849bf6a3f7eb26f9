/*
 * Holds schedule entries and media texts. Neither list is created here, so both stay null until
 * assigned.
 */
using System.Collections.Generic;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Advertising
{
    public class EditorialSchedulesViewModel
    {
        public IList<EditorialScheduleListViewModel> EditorialSchedules { get; set; }
        public IList<MediaTextViewModel> MediaTexts { get; set; }
    }
}
