/*
 * Builds page view models for basics, circulation, reach, traffic, attachment, coverage,
 * infographics, grid and editorial data from an OverviewBodyRequest. Generic methods let the
 * caller pick a view model type derived from the constrained base, and the new() constraint lets
 * the implementation construct it. UpdateDigitalBasicsGraphs and LoadEditorialTables take an
 * existing model and return no value.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services;

public interface ICommonService
{
	// Basics
	Task<TViewModel> GetBaseBasicsBody<TViewModel>(OverviewBodyRequest request) where TViewModel : BaseBasicsVM, new();

	Task<TViewModel> GetPrintBasicsBody<TViewModel>(OverviewBodyRequest request) where TViewModel : PlatformBasicsVM, new();

	Task<TViewModel> GetDigitalBasicsBody<TViewModel>(OverviewBodyRequest request) where TViewModel : PlatformBasicsVM, new();

	Task UpdateDigitalBasicsGraphs(OverviewBodyRequest request, PlatformBasicsVM model, UpdateTimeCard graphsToUpdate);

	// Circulation
	Task<TViewModel> GetCirculationBody<TViewModel>(OverviewBodyRequest request) where TViewModel : CirculationVM, new();

	// Reach
	Task<TViewModel> GetPrintReachBody<TViewModel>(OverviewBodyRequest request) where TViewModel : ReachVM, new();

	// Traffic
	Task<TViewModel> GetTrafficBody<TViewModel>(OverviewBodyRequest request, string? tableYear = null) where TViewModel : TrafficVM, new();

	/// <summary>
	/// Shares the ReachVM base with GetPrintReachBody, so one derived model type can serve both.
	/// </summary>
	Task<TViewModel> GetDigitalReachBody<TViewModel>(OverviewBodyRequest request) where TViewModel : ReachVM, new();

	// Attachment
	Task<AttachmentVM?> GetAttachmentBody(OverviewBodyRequest request);

	// Coverage
	Task<HouseholdVM?> GetHouseholdBody(OverviewBodyRequest request);

	// Infographics
	Task<InfographicsVM?> GetInfographicsBody(OverviewBodyRequest bodyRequest, InfographicsRequest infoRequest);

	// Grid
	Task<IList<MediaResult>?> GetMedias(OverviewBodyRequest bodyRequest);

	/// <summary>
	/// Takes a media id beside the request; its EditorialVM result matches the type
	/// LoadEditorialTables accepts.
	/// </summary>
	Task<EditorialVM?> GetEditorialSchedules(int mediaId, OverviewBodyRequest request);

	Task<GridVM?> GetGridVM(OverviewBodyRequest request);

	Task LoadEditorialTables(EditorialVM vm, OverviewBodyRequest request);
}
