/*
 * Station rows by year and week, per-station charts over a year range, details by id, and two
 * Export overloads taking the same parameters as List and GetChart.
 */
using Belneno.Shared.Models;
using Belneno.Shared.Models.Radio.Results;

namespace Belneno.Web.Services;

public interface IRadioService
{
	Task<PagedResult<StationTargetRowResult>?> List(int year, int week);
	Task<PagedResult<StationTargetRowResult>?> GetChart(Guid id, int fromYear, int toYear);
	Task<StationDetailedResult?> GetDetails(Guid id);
	Task<FileResult?> Export(int year, int week);
	Task<FileResult?> Export(Guid id, int fromYear, int toYear);
}
