/*
 * Renders the aside card for a platform's basics: an optional cover image, and for each group of
 * contact details a labelled row of email, phone, address, text and FTP entries. BuildRenderTree
 * wraps RenderBody in a card whose visibility comes from IsCardHidden. RenderBody draws a Loading
 * indicator and then the content. IsLoading is passed to every loading-aware child, and the two
 * helpers wrap each entry in a render region so repeated calls can reuse the same inner sequence
 * numbers.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;

namespace Belneno.Web.Shared
{
    [Authorize]
    public partial class PlatformBasicsAsideCoverPartial : ComponentBase
    {
        [Parameter] public PlatformBasicsVM Model { get; set; } = new PlatformBasicsVM();
        [Parameter] public bool IsLoading { get; set; }

        /// <summary>
        /// Hidden only when not loading, the model exists and reports no grouped contact details,
        /// and the cover source is null or empty. Example: IsLoading=false,
        /// AnyGroupedContactDetails=false and CoverSrc="x.jpg" gives false, because there is a
        /// cover. A null Model also gives false, since null == false is false.
        /// </summary>
        private bool IsCardHidden => !IsLoading && Model?.AnyGroupedContactDetails == false && string.IsNullOrEmpty(Model?.CoverSrc);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "Background", Background.Light);
            builder.AddAttribute(2, "Size", Size.Large);
            builder.AddAttribute(3, "Class", "mt-5 mb-5");
            builder.AddAttribute(4, "Hidden", IsCardHidden);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardBody>(6);
                card.AddAttribute(7, "Class", "layout-row-margin");
                card.AddAttribute(8, "ChildContent", (RenderFragment)RenderBody);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderBody(RenderTreeBuilder body)
        {
            // The Loading indicator is emitted before the null check, so it renders even when
            // Model is null and nothing else is drawn.
            body.OpenComponent<Loading>(0);
            body.AddAttribute(1, "IsLoading", IsLoading);
            body.CloseComponent();

            if (Model == null) return;

            // Frames 2 to 7 exist only when a cover source is present. Leaving them out is fine,
            // because the frames that follow keep higher sequence numbers.
            if (!string.IsNullOrEmpty(Model.CoverSrc))
            {
                body.OpenElement(2, "div");
                body.AddAttribute(3, "class", "card--large-image");
                body.OpenComponent<LoadingImg>(4);
                body.AddAttribute(5, "IsLoading", IsLoading);
                body.AddAttribute(6, "Src", Model.CoverSrc);
                body.AddAttribute(7, "Alt", "cover");
                body.CloseComponent();
                body.CloseElement();
            }

            body.OpenComponent<Loop<GroupedContactDetails>>(8);
            body.AddAttribute(9, "Items", (IEnumerable<GroupedContactDetails>)Model.GroupedContactDetails);
            body.AddAttribute(10, "ChildContent", (RenderFragment<GroupedContactDetails>)(group => row =>
            {
                row.OpenElement(0, "div");
                row.AddAttribute(1, "class", "card--large-row");
                row.OpenElement(2, "span");
                row.AddAttribute(3, "class", "label");
                row.AddContent(4, group.Label);
                row.CloseElement();
                row.AddContent(5, " ");
                row.OpenComponent<Loop<ContactDetails>>(6);
                row.AddAttribute(7, "Items", group.ContactDetails);
                // This is a nested Loop: each ContactDetails yields five pieces separated by
                // spaces, with links for email and FTP and spans for the rest.
                row.AddAttribute(8, "ChildContent", (RenderFragment<ContactDetails>)(details => contact =>
                {
                    AddLoadingLink(contact, 0, details.EmailHref, details.Email);
                    contact.AddContent(1, " ");
                    AddLoadingSpan(contact, 2, details.Phone);
                    contact.AddContent(3, " ");
                    AddLoadingSpan(contact, 4, details.FullAddress);
                    contact.AddContent(5, " ");
                    AddLoadingSpan(contact, 6, details.Text);
                    contact.AddContent(7, " ");
                    AddLoadingLink(contact, 8, details.FtpHref, details.Ftp);
                }));
                row.CloseComponent();
                row.CloseElement();
            }));
            body.CloseComponent();
        }

        /// <summary>
        /// This is an instance method rather than a static one because it reads IsLoading. The
        /// region keeps its sequence numbers 0 to 3 apart from the caller's, which uses even
        /// numbers 0 to 8 for entries and odd ones for the spaces.
        /// </summary>
        private void AddLoadingLink(RenderTreeBuilder builder, int sequence, string href, object text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<LoadingLink>(0);
            builder.AddAttribute(1, "IsLoading", IsLoading);
            builder.AddAttribute(2, "Href", href);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(link => link.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same pattern as AddLoadingLink without an href. The text is taken as object and written
        /// as the LoadingSpan's child content.
        /// </summary>
        private void AddLoadingSpan(RenderTreeBuilder builder, int sequence, object text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<LoadingSpan>(0);
            builder.AddAttribute(1, "IsLoading", IsLoading);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(span => span.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
