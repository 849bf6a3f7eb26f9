/*
 * Renders the page header with logos and a navigation list shaped by two flags set during
 * initialization. OnInitialized checks the current address to choose podd-index mode, which swaps
 * the second logo and drops the whole menu. OnInitializedAsync asks the cookie service whether the
 * legacy auth cookie exists; only then can the print-services button appear. Clicking the button
 * runs OpenLegacyPrint, which checks the cookie again before opening the legacy page in a new tab.
 */
using Belneno.Web.Extensions;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace Belneno.Web.Shared;

[Authorize]
public class NavMenu : CommonComponentBase
{
    [Inject] private ICookieService CookieService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Set only in OnInitialized and never reset, so it holds for the component's lifetime.
    /// </summary>
    private bool isPoddIndex = false;

    /// <summary>
    /// Starts false, so a render before the cookie check completes shows no print button.
    /// </summary>
    private bool legacyAuthCookieExists = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "header");
        builder.AddAttribute(1, "class", "page-header d-flex justify-content-between " + ClassNames);
        builder.AddAttribute(2, "style", StyleNames);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "header--logo");
        builder.AddMarkupContent(5, "<div class=\"header--logo-first\"><a href=\"/start\"><img src=\"img/logotype/kantarmedia-logo-black.png\" alt=\"Jaltedex logotyp\" style=\"max-width:210px;\"></a></div>");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "header--logo-second");
        // The branches use distinct sequence numbers, 8 and 9, so the diff treats the two logos as
        // different content.
        if (isPoddIndex)
            builder.AddMarkupContent(8, "<a href=\"/poddindex\"><img src=\"img/poddindex-logotype.svg\" alt=\"Poddindex logotyp\"></a>");
        else
            builder.AddMarkupContent(9, "<a href=\"/start\"><img src=\"img/belneno-logotype.svg\" alt=\"Belneno logotyp\"></a>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "nav");
        builder.AddAttribute(11, "class", "header--menu");
        builder.OpenElement(12, "ul");
        builder.AddAttribute(13, "class", "d-flex");
        if (!isPoddIndex)
        {
            if (legacyAuthCookieExists)
            {
                builder.OpenElement(14, "li");
                builder.OpenElement(15, "a");
                builder.AddAttribute(16, "href", "#");
                builder.AddAttribute(17, "class", "btn btn-black");
                builder.AddAttribute(18, "style", "margin-left:4px;");
                builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenLegacyPrint));
                // Stops the browser from following the "#" href, so the click only runs
                // OpenLegacyPrint.
                builder.AddEventPreventDefaultAttribute(20, "onclick", true);
                builder.AddMarkupContent(21, "Printtjänster");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.AddMarkupContent(22, "<li><a href=\"mailto:feedback@belneno.example\">Feedback</a></li>");

            builder.OpenElement(23, "li");
            builder.OpenComponent<NavLink>(24);
            builder.AddAttribute(25, "href", "/logout");
            builder.AddAttribute(26, nameof(NavLink.Match), NavLinkMatch.All);
            builder.AddAttribute(27, nameof(NavLink.ChildContent), (RenderFragment)(content => content.AddContent(0, "Logga ut")));
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    override protected void OnInitialized()
    {
        var poddindexUrl = "https://poddindex.belneno.example/";
        // Either test is enough. The constant ends in the trailing slash that BaseUri carries, so
        // the exact Equals comparison can match.
        if (NavigationManager.PathAtContains(0, "poddindex") || NavigationManager.BaseUri.Equals(poddindexUrl))
        {
            isPoddIndex = true;
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // When this await completes, Blazor renders again, so the button can appear once the check
        // returns true.
        legacyAuthCookieExists = await CookieService.CookieExists(".TSAUTH");
    }

    public async Task OpenLegacyPrint()
    {
        // Checks again on every click. If the cookie is gone, the flag turns false, nothing opens,
        // and the render after the handler removes the button.
        legacyAuthCookieExists = await CookieService.CookieExists(".TSAUTH");
        if (legacyAuthCookieExists)
            await CookieService.OpenUrlInNewTab(@"https://print.legacy.example/Coverage/Index");
    }
}
