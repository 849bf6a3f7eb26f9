/*
 * Adds a link, a formatted date and a short summary to pod news.
 */
using Belneno.Shared.Models.Results;

namespace Belneno.Web.Models
{
    public class PodNewsModel : PodNewsResult
    {
        public string Href => $"{"poddindex/news"}/{Id}";

        public string FormattedPublishedOn => PublishedOn.ToString("dd MMMM yyyy");

        /// <summary>
        /// A null HtmlText yields just "..", and a 300-character text yields its first 250
        /// characters plus "..".
        /// </summary>
        public string FormattedSummary => HtmlText?.Substring(0, Math.Min(HtmlText.Length, 250)) + "..";
    }
}
