/*
 * Carries the home page's top lists, each with titled items and reach figures, plus flags telling
 * a view whether there is anything to show.
 */
namespace Belneno.Web.Models
{
    public class HomeTopModel
    {
        public string Source { get; set; }

        public IList<TopListModel> Items { get; set; }

        public bool AnyTopLists => Items?.Any() == true;

        /// <summary>
        /// False when Items is null or when every list's TopListItems is null or empty.
        /// </summary>
        public bool AnyTopListItems => Items?.Any(x => x.TopListItems?.Any() == true) == true;
    }

    public class TopListModel
    {
        public string Title { get; set; }
        public string PlatformCode { get; set; }

        public IList<TopListItemModel> TopListItems { get; set; }
    }

    public class TopListItemModel
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string MediaUrl { get; set; }
        public string Href { get; set; }
        public long Reach { get; set; }

        public string FormattedReach => $"{Reach:n0}";
    }
}
