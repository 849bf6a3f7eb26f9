/*
 * Gathers what an editorial page shows: a chosen schedule id, selectable options as int-to-text
 * pairs, row lists for the order, booking and release tables, and the schedule result. Each Any
 * flag is false for both a null and an empty collection, so a view can hide a section with one
 * test.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Web.Models.ViewModels;

public class EditorialVM
{
	public int EditorialScheduleId { get; set; }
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

public class OrderTableRow
{
	public int Id { get; set; }
	public string? Type { get; set; }
	public string? Text { get; set; }
}

/// <summary>
/// The days count how many days before publishing the material, booking or cancellation is due.
/// </summary>
public class BookingTableRow
{
	public string? Position { get; set; }
	public string? Days { get; set; }
	public int? MaterialDay { get; set; }
	public int? BookingDay { get; set; }
	public int? CancellationDay { get; set; }
}

public class ReleaseTableRow
{
	public string? Number { get; set; }
	public string? DateName { get; set; }
	/// <summary>
	/// Unlike the integer day counts in BookingTableRow, the release row holds its material,
	/// booking and cancellation days as strings, so any formatting happens before they are set.
	/// </summary>
	public string? MaterialDay { get; set; }
	public string? BookingDay { get; set; }
	public string? CancellationDay { get; set; }
	public string? Name { get; set; }
}
