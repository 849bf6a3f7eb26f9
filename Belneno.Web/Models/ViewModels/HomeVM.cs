/*
 * Pairs the home page's two list models, both created non-null on construction.
 */
namespace Belneno.Web.Models.ViewModels;

public class HomeVM
{
	public HomeTopModel TopListModel { get; set; } = new HomeTopModel();
	public HomeBrandModel TotalListsModel { get; set; } = new HomeBrandModel();
}
