/*
 * Renders a dark card of ownership and contact details for a media, showing a labelled row only
 * for each field that has a value. BuildRenderTree builds the card, a loading indicator and a
 * CardBody, and hands the body content to BuildRows as a method group. The card is hidden only
 * when loading has finished and MediaName is empty, so it stays visible during loading even
 * without a model. BuildRows returns early when Model is null, which can leave the card body
 * empty.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

/// <summary>
/// Partial showing basic information about a media.
/// </summary>
[Authorize]
public class BaseBasicsAsideInfoPartial : ComponentBase
{
    /// <summary>
    /// Viewmodel for base basics.
    /// </summary>
    [Parameter]
    public BaseBasicsVM Model { get; set; }

    /// <summary>
    /// If partial is loading data.
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Information is hidden if empty.
    /// </summary>
    private bool IsAsideHidden
        => !IsLoading && string.IsNullOrEmpty(Model?.MediaName);

    /// <summary>
    /// Renders a card with one row for each piece of information that exists.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Size", Size.Large);
        builder.AddAttribute(2, "Background", Background.Dark);
        builder.AddAttribute(3, "Class", "mt-5 mr-3 mb-5 ml-3");
        // IsAsideHidden is false whenever IsLoading is true, so the card and its loading indicator
        // show before any data arrives.
        builder.AddAttribute(4, "Hidden", IsAsideHidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<Loading>(6);
            card.AddAttribute(7, "IsLoading", IsLoading);
            card.CloseComponent();
            card.AddMarkupContent(8, "\r\n    ");
            card.OpenComponent<CardBody>(9);
            card.AddAttribute(10, "Class", "layout-row-margin");
            // The method group is cast to RenderFragment, and BuildRows runs with CardBody's
            // builder when CardBody renders its child content.
            card.AddAttribute(11, "ChildContent", (RenderFragment)BuildRows);
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the information rows inside the card body.
    /// </summary>
    private void BuildRows(RenderTreeBuilder body)
    {
        // Model has no default value and the card can be visible while loading, so BuildRows may
        // run before a model is set.
        if (Model == null)
        {
            return;
        }

        // Every row branch has its own sequence numbers, running from 12 to 56 across the whole
        // method. This keeps them unique, so the diff can tell which optional rows were added or
        // removed.
        if (!string.IsNullOrEmpty(Model.Owner))
        {
            body.OpenElement(12, "div");
            body.AddAttribute(13, "class", "card--large-row border-bottom");
            body.AddMarkupContent(14, "<span class=\"label\">Ägs av</span>");
            // The owner becomes a link only when ValidOwnerHref is true. Otherwise it is plain
            // text. The link branch uses sequence numbers 15–17 and the span branch uses 18–19, so
            // the two never reuse a number.
            if (Model.ValidOwnerHref)
            {
                body.OpenElement(15, "a");
                body.AddAttribute(16, "href", Model.OwnerHref);
                body.AddContent(17, Model.Owner);
                body.CloseElement();
            }
            else
            {
                body.OpenElement(18, "span");
                body.AddContent(19, Model.Owner);
                body.CloseElement();
            }
            body.CloseElement();
        }

        if (!string.IsNullOrEmpty(Model.MediaHouse))
        {
            body.OpenElement(20, "div");
            body.AddAttribute(21, "class", "card--large-row border-bottom");
            body.AddMarkupContent(22, "<span class=\"label\">Är en del av</span>");
            // This follows the same link-or-text choice as the owner row, using
            // ValidMediaHouseHref and MediaHouseHref.
            if (Model.ValidMediaHouseHref)
            {
                body.OpenElement(23, "a");
                body.AddAttribute(24, "href", Model.MediaHouseHref);
                body.AddContent(25, Model.MediaHouse);
                body.CloseElement();
            }
            else
            {
                body.OpenElement(26, "span");
                body.AddContent(27, Model.MediaHouse);
                body.CloseElement();
            }
            body.CloseElement();
        }

        // The website row has no validity check and always renders a link to WebsiteHref, which
        // opens in a new tab.
        if (!string.IsNullOrEmpty(Model.Website))
        {
            body.OpenElement(28, "div");
            body.AddAttribute(29, "class", "card--large-row border-bottom");
            body.AddMarkupContent(30, "<span class=\"label\">Hemsida</span>\r\n                ");
            body.OpenElement(31, "a");
            body.AddAttribute(32, "href", Model.WebsiteHref);
            body.AddAttribute(33, "target", "_blank");
            body.AddContent(34, Model.Website);
            body.CloseElement();
            body.CloseElement();
        }

        // Whether the row appears depends on Address, but the row displays FullAddress.
        if (!string.IsNullOrEmpty(Model.Address))
        {
            body.OpenElement(35, "div");
            body.AddAttribute(36, "class", "card--large-row border-bottom");
            body.AddMarkupContent(37, "<span class=\"label\">Postadress</span>\r\n                ");
            body.OpenElement(38, "span");
            body.AddContent(39, Model.FullAddress);
            body.CloseElement();
            body.CloseElement();
        }

        // As with the postal address, VisitingAddress decides whether the row appears and
        // FullVisitingAddress is what it shows.
        if (!string.IsNullOrEmpty(Model.VisitingAddress))
        {
            body.OpenElement(40, "div");
            body.AddAttribute(41, "class", "card--large-row border-bottom");
            body.AddMarkupContent(42, "<span class=\"label\">Besöksadress</span>\r\n                ");
            body.OpenElement(43, "span");
            body.AddContent(44, Model.FullVisitingAddress);
            body.CloseElement();
            body.CloseElement();
        }

        if (!string.IsNullOrEmpty(Model.Phone))
        {
            body.OpenElement(45, "div");
            body.AddAttribute(46, "class", "card--large-row border-bottom");
            body.AddMarkupContent(47, "<span class=\"label\">Telefon växel</span>\r\n                ");
            body.OpenElement(48, "span");
            body.AddContent(49, Model.Phone);
            body.CloseElement();
            body.CloseElement();
        }

        if (!string.IsNullOrEmpty(Model.Email))
        {
            body.OpenElement(50, "div");
            body.AddAttribute(51, "class", "card--large-row border-bottom");
            body.AddMarkupContent(52, "<span class=\"label\">E-post</span>\r\n                ");
            // The email shows its text as given, while the link target comes from EmailHref.
            body.OpenElement(53, "a");
            body.AddAttribute(54, "href", Model.EmailHref);
            body.AddContent(55, Model.Email);
            body.CloseElement();
            body.CloseElement();
        }

        // The gold standard row is static markup with a fixed image path, added as a single block
        // under one sequence number.
        if (Model.IsGoldStandard)
        {
            body.AddMarkupContent(56, "<div class=\"card--large-row border-bottom\"><span class=\"label\">Standard</span>\r\n                <span class=\"icons-standard\"><img src=\"img/gold-standard-gold.png\"></span></div>");
        }
    }
}
