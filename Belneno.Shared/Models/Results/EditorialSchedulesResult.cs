using Belneno.Shared.LegacyModels.Models.Advertising;

namespace Belneno.Shared.Models.Results;

/// <summary>
/// The editorial schedules a print medium publishes, with its texts on ordering.
/// </summary>
public class EditorialSchedulesResult
{
    public EditorialScheduleListViewModel[] EditorialSchedules { get; set; }
    public MediaTextItem[] MediaTexts { get; set; }
}
