/*
 * Gives derived services helpers that build in-app links and path fragments. Every CreateHref
 * overload starts the URL builder from the NavigationManager's address, sets a path and carries
 * over the current query string, so links keep the page's query parameters. The two
 * GetBodyRequestAsUrlAppend overloads build the same area/platform fragment for their two request
 * types.
 */
using System.Text;
using Belneno.Shared.Models.Requests;
using Belneno.Web.Builders;
using Belneno.Web.Extensions;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Services
{
    public abstract class ServiceBase
    {
        private readonly IUrlBuilder urlBuilder;
        private readonly NavigationManager nav;

        public ServiceBase(IUrlBuilder urlBuilder, NavigationManager nav)
        {
            this.urlBuilder = urlBuilder;
            this.nav = nav;
        }

        /// <summary>
        /// Joins the five segments with slashes in a fixed order; an empty segment is still
        /// appended, which leaves a double slash. The builder starts from nav.Uri, the full current
        /// address, not the base URI.
        /// </summary>
        protected string CreateHref(string basePlatform, string baseName, string mediaPlatform, string mediaName, string areaName)
        {
            string path = new StringBuilder()
                .Append(basePlatform)
                .Append($"/{baseName}")
                .Append($"/{mediaPlatform}")
                .Append($"/{mediaName}")
                .Append($"/{areaName}")
                .ToString();

            return urlBuilder
                .Begin(nav.Uri)
                .SetPath(path)
                .SetQueryString(nav.Query())
                .ToUrl();
        }

        /// <summary>
        /// Optional segments are added only when they are non-empty, so name x, platform null and
        /// subPlatform y give the path x/y.
        /// </summary>
        protected string CreateHref(string name, string? platform = null, string? subPlatform = null)
        {
            string path = new StringBuilder()
                .Append(name)
                .AppendIf(!string.IsNullOrEmpty(platform), $"/{platform}")
                .AppendIf(!string.IsNullOrEmpty(subPlatform), $"/{subPlatform}")
                .ToString();

            return urlBuilder
                .Begin(nav.Uri)
                .SetPath(path)
                .SetQueryString(nav.Query())
                .ToUrl();
        }

        protected string CreateHref(string path)
        {
            // A null or empty path yields an empty string instead of a link; unlike the other
            // overloads, this one starts from nav.BaseUri.
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            return urlBuilder
                .Begin(nav.BaseUri)
                .SetPath(path)
                .SetQueryString(nav.Query())
                .ToUrl();
        }

        protected string GetBodyRequestAsUrlAppend(OverviewBodyRequest request)
        {
            // MediaFriendly is used when it is non-empty, otherwise FriendlyBaseName. Every -grid
            // is removed from the platform, so b and tv-grid give b/tv.
            string area = !string.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;
            string platform = request.MediaPlatform.Replace("-grid", "");

            return $"{area}/{platform}";
        }

        protected string GetBodyRequestAsUrlAppend(OverviewMenuRequest request)
        {
            string area = !string.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;
            string platform = request.MediaPlatform.Replace("-grid", "");

            return $"{area}/{platform}";
        }
    }
}
