using Belneno.Shared.Models.Results;

namespace Belneno.Web.Models.ViewModels;

/// <summary>
/// Any* flags are false both for null and for empty lists, so the view needs one check per table.
/// </summary>
public class EditorialVM
{
	public int EditorialScheduleId { get; set; }
	/// <summary>
	/// Keyed by schedule id, paired with EditorialScheduleId for the selected option.
	/// </summary>
	public Dictionary<int, string>? EditorialSelectOptions { get; set; }
	public bool AnyEditorialSelectOptions => EditorialSelectOptions?.Any() ?? false;

	public IList<OrderTableRow>? OrderTableRows { get; set; }
	public bool AnyOrderTableRows => OrderTableRows?.Any() ?? false;

	public IList<BookingTableRow>? BookingTableRows { get; set; }
	public bool AnyBookingTableRows => BookingTableRows?.Any() ?? false;

	public IList<ReleaseTableRow>? ReleaseTableRows { get; set; }
	public bool AnyReleaseTableRows => ReleaseTableRows?.Any() ?? false;

	public EditorialSchedulesResult? EditorialSchedules { get; set; }
}
