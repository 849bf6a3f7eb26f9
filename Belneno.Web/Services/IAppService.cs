/*
 * Searches by optional term: bases return Uri-keyed results, while regions and areas return
 * string-keyed ones and also take region values.
 */
namespace Belneno.Web.Services;

public interface IAppService
{
	Task<Dictionary<Uri, string>> SearchBases(string? searchTerm);
	Task<Dictionary<string, string>> SearchRegions(string? searchTerm, string? regionValues);
	Task<Dictionary<string, string>> SearchAreas(string? searchTerm, string? regionValues);
}
