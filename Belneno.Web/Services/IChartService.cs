/*
 * Fetches chart data: overview charts take an OverviewBodyRequest, while podcast, supplier and
 * network charts take a FilterRadio, and each returns nullable data typed to its chart kind.
 * MapBasicsGenderChartData is the only synchronous member and accepts the datapoint sequence
 * GetBasicsGenderChartData returns, so the two run in that order.
 */
using Belneno.Shared.Models.Radio.Requests;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Models;

namespace Belneno.Web.Services;

public interface IChartService
{
	/// <summary>
	/// isFiltered defaults to false, as it does for GetBasicsAgeChart.
	/// </summary>
	Task<IEnumerable<BasicsDoughnutChartDatapoint>?> GetBasicsGenderChartData(OverviewBodyRequest request, bool isFiltered = false);
	GenderDoughnutChartData<long> MapBasicsGenderChartData(IEnumerable<BasicsDoughnutChartDatapoint>? datapoints, bool isMaleOption);

	Task<BarChartData<long>?> GetBasicsAgeChart(OverviewBodyRequest request, bool isFiltered = false);
	Task<BarChartData<long>?> GetAdvertiserChartResult(OverviewBodyRequest request);

	Task<LineChartData<ChartTimeLineData<long>>?> GetPrintReachLineChart(OverviewBodyRequest request);
	Task<LineChartData<ChartTimeLineData<long>>?> GetDigitalReachLineChart(OverviewBodyRequest request);

	Task<LineChartData<long>?> GetPodReachLineChart(FilterRadio filter);
	Task<LineChartData<long>?> GetPodStreamLineChart(FilterRadio filter);

	Task<LineChartData<long>?> GetSupplierReachLineChart(FilterRadio filter);
	Task<LineChartData<long>?> GetSupplierStreamLineChart(FilterRadio filter);

	/// <summary>
	/// auditTypeCode is optional and defaults to null.
	/// </summary>
	Task<StackedBarChartData<long>?> GetTsBarChart(OverviewBodyRequest request, string? auditTypeCode = null);

	Task<PieChartData<long>?> GetSubscriptionPieChart(OverviewBodyRequest request);
	Task<LineChartData<long>?> GetSubscriptionLineChart(OverviewBodyRequest request);

	Task<LineChartData<long>?> GetNetworkReachLineChart(FilterRadio filter);
	Task<LineChartData<long>?> GetNetworkStreamLineChart(FilterRadio filter);
}
