/*
 * Builds a breadcrumb trail from the current URL: an optional home crumb, an optional PageTitle
 * crumb for the first path segment, then one crumb for each remaining segment. Each crumb maps the
 * cumulative URL for its level, with the current sidebar filter query attached, to a localized
 * label. The trail is rebuilt on every navigation, and Dispose removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;
using Belneno.Web.Builders;
using Belneno.Web.Extensions;
using Belneno.Web.Models.Queries;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class DynamicBreadcrumbs : ComponentBase, IDisposable
    {
        [Inject]
        public IStringLocalizer<App> Localize { get; set; }

        [Inject]
        public IUrlBuilder QueryBuilder { get; set; }

        [Inject]
        public NavigationManager NavigationManager { get; set; }

        [Parameter]
        public int MinimumItems { get; set; }

        [Parameter]
        public bool HideRoot { get; set; }
            
        [Parameter]
        public string PageTitle { get; set; }
            
        /// <summary>
        /// Keyed by crumb URL; each key extends the previous one by one segment.
        /// </summary>
        private Dictionary<string, string> breadcrumbs;

        protected override void OnInitialized()
        {
            NavigationManager.LocationChanged += LocationChanged;
            LoadBreadcrumbs();
        }

        /// <summary>
        /// Navigation events arrive outside the render cycle, so StateHasChanged is needed to
        /// redraw.
        /// </summary>
        private void LocationChanged(object sender, LocationChangedEventArgs e)
        {
            LoadBreadcrumbs();
            StateHasChanged();
        }

        private void LoadBreadcrumbs()
        {
            var currentPath = NavigationManager.BaseUri.TrimEnd('/');
            var paths = NavigationManager.Paths(false).ToList();

            breadcrumbs = new Dictionary<string, string>();

            // No home crumb is added when HideRoot is set or when the current page is already
            // "/s".
            if (!HideRoot && !NavigationManager.PathEquals("/s"))
                breadcrumbs.Add(UrlTo(currentPath, "s"), LocalizedPath("home"));

            // PageTitle replaces the generated label of the first segment, and that segment is
            // then removed so the loop skips it.
            if (!string.IsNullOrEmpty(PageTitle))
            {
                currentPath += $"/{paths[0]}";
                breadcrumbs.Add(UrlTo(currentPath), PageTitle);
                paths.RemoveAt(0);
            }

            foreach (var urlPath in paths) 
            {
                currentPath += $"/{urlPath}";
                // For example, "top-shows" becomes "Top Shows" before localization.
                var breadcrumbName = urlPath.UrlDecode().Replace('-', ' ').CapitalizeWords();
                breadcrumbs.Add(UrlTo(currentPath), LocalizedPath(breadcrumbName));
            }
        }

        private string UrlTo(string baseUrl, string path = null)
        {
            // The current query is parsed and put back on every crumb, so filters survive when the
            // user navigates up the trail.
            var queryObject = NavigationManager.QueryAsObject<SidebarFilterQuery>();
            var queryString = queryObject.AsQuery();

            return QueryBuilder.Begin(baseUrl)
                .SetPath(path)
                .SetQueryString(queryString)
                .ToUrl();
        }

        /// <summary>
        /// Looks the label up in the App resources and capitalizes its first character.
        /// </summary>
        private string LocalizedPath(string path) => Localize[path].ToString().FirstCharToUpper();

        public void Dispose()
        {
            NavigationManager.LocationChanged -= LocationChanged;
        }
    }
}
