/*
 * An id and name pair for one editorial schedule entry.
 */
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Advertising
{
    public class EditorialScheduleListViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
