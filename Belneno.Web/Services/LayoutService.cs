/*
 * Builds the overview layout view model from menu data fetched through the API handler.
 * GetOverviewLayout calls GetMenuModel, which builds a relative path from the request, fetches the
 * menu and then adjusts the items. Every top-level and sub-menu item's Url is passed through
 * CreateHref, and "-network" is removed from top-level item names. A null API result becomes an
 * empty menu result, so the view model's Menu is never null.
 */
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Builders;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Components;
using System.Text;

namespace Belneno.Web.Services
{
    public class LayoutService : ServiceBase, ILayoutService
    {
        private readonly IApiHandler api;
        private readonly AppSettings settings;
        private readonly bool isDebugging;

        public LayoutService(AppSettings settings, IApiHandler api, IUrlBuilder url, NavigationManager nav) : base(url, nav)
        {
            this.api = api;
            this.settings = settings;
            isDebugging = this.settings.ClientConfigurations.IsDebugging;
        }

        public async Task<OverviewLayoutVM> GetOverviewLayout(OverviewMenuRequest request)
        {
            var vm = new OverviewLayoutVM();

            var data = new OverviewMenuDetailedResult();

            data = await GetMenuModel(request);

            vm.Menu = data ?? new OverviewMenuDetailedResult();

            return vm;
        }

        private async Task<OverviewMenuDetailedResult> GetMenuModel(OverviewMenuRequest request)
        {
            // Uses FriendlyBaseName as the last path segment when MediaFriendly is null or empty.
            var mediaFriendly = !string.IsNullOrEmpty(request.MediaFriendly) ? request.MediaFriendly : request.FriendlyBaseName;
            // Example: BasePlatform "x", FriendlyBaseName "basefr", MediaPlatform "m" and
            // mediaFriendly "f" give "menus/x/m/f". A segment is left out when its value equals
            // the literal it is compared with.
            var localUrl = new StringBuilder()
            .Append("menus")
            .AppendIf(request.BasePlatform != "basep", $"/{request.BasePlatform}")
            .AppendIf(request.FriendlyBaseName != "basefr", $"/{request.FriendlyBaseName}")
            .Append($"/{request.MediaPlatform}")
            .Append($"/{mediaFriendly}")
            .ToString();

            var data = await api.GetData<OverviewMenuDetailedResult>(localUrl, true);

            // A null response skips both loops and reaches the caller as null.
            if (data?.MenuItems != null)
            {
                foreach (var item in data.MenuItems)
                {
                    item.Name = item.Name.Replace("-network", "");
                    item.Url = CreateHref(item.Url);
                }
            }

            if (data?.SubMenuItems != null)
            {
                foreach (var item in data.SubMenuItems)
                {
                    item.Url = CreateHref(item.Url);
                }
            }


            return data;
        }
    }
}
