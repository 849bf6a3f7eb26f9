/*
 * Renders an information panel as a dark, large card whose rows come from a PlatformBasicsVM,
 * building the render tree by hand instead of through Razor markup. BuildRenderTree nests
 * RenderCardBody, which nests RenderRows. RenderRows shows a Loading indicator, then one row per
 * populated model field, skipping empty ones. Each row helper wraps its output in a region, so its
 * inner sequence numbers restart at 0 and it can be reused at any outer sequence. Value text goes
 * through LoadingSpan, so the shared IsLoading parameter affects every value.
 */
using Belneno.Web.Enums;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Linq;


namespace Belneno.Web.Shared
{
    [Authorize]
    public class PlatformBasicsAsideInfoPartial : ComponentBase
    {
        /// <summary>
        /// Shared by every regular row so they all get the same layout and bottom border; the gold
        /// standard row builds its own class string with extra flex classes.
        /// </summary>
        private const string RowClass = "card--large-row border-bottom";

        /// <summary>
        /// Raw HTML passed to AddMarkupContent, so it is inserted without encoding; the embedded
        /// line breaks and indentation become whitespace in the output.
        /// </summary>
        private const string GoldStandardHeaderMarkup =
            "<div class=\"section--header-left\"><span class=\"label\">Standard</span>\r\n" +
            "                    <span class=\"icons-standard\"><img src=\"img/gold-standard-gold.png\"></span></div>\r\n" +
            "                ";

        /// <summary>
        /// Raw HTML for the Info component's text template; like the header markup, it is inserted
        /// as markup rather than as encoded text.
        /// </summary>
        private const string GoldStandardInfoMarkup =
            "<div style=\"color: var(--font-darkest); font-weight: bold;\"><h2>Goldstandard</h2>\r\n\r\n" +
            "                                <p>IAB Sverige står bakom certifieringen Gold Standard med syfte att minska annonsbedrägeri/Ad Fraud, " +
            "förbättra den digitala reklamupplevelsen/UX och öka varumärkessäkerheten/Brand Safety. " +
            "Genom att följa ett antal kriterier visar medieföretag att man tar ansvar för långsiktighet och hållbarhet i sin affär. " +
            "I granskningen följer Kantar Media Audit uppsatt regelverk och certifierat medie erhåller av IAB sigillet för Gold Standard</p></div>";

        [Parameter] public bool IsLoading { get; set; } = false;
        [Parameter] public bool IsPrint { get; set; } = false;
        /// <summary>
        /// Defaults to an empty model, so a parent that never sets Model still renders; only the
        /// Loading indicator and the key/value loops are drawn, unless the empty model's defaults
        /// fill other fields.
        /// </summary>
        [Parameter] public PlatformBasicsVM Model { get; set; } = new();
        /// <summary>
        /// Raised by the publishing days row's button; that row only exists when IsPrint is true
        /// and IsLoading is false.
        /// </summary>
        [Parameter] public EventCallback OnLoadReleaseSchedule { get; set; } 

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(0);
            builder.AddAttribute(1, "Background", Background.Dark);
            builder.AddAttribute(2, "Size", Size.Large);
            builder.AddAttribute(3, "Class", "mt-5 mb-5");
            // The card body is passed as a method group cast to RenderFragment, so it is built
            // lazily when Card renders its child content.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderCardBody);
            builder.CloseComponent();
        }

        private void RenderCardBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardBody>(0);
            builder.AddAttribute(1, "Class", "layout-row-margin");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderRows);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each optional row checks its own field and uses a fixed sequence number. Rows that are
        /// absent on one render and present on the next keep stable identities, so diffing can
        /// match them.
        /// </summary>
        private void RenderRows(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Loading>(0);
            builder.AddAttribute(1, "IsLoading", IsLoading);
            builder.CloseComponent();

            // These three collections are always passed to Loop with no null or empty check,
            // unlike the later collections.
            AddKeyValueRows(builder, 2, Model.CirculationInformation);
            AddKeyValueRows(builder, 3, Model.CoverageInformation);
            AddKeyValueRows(builder, 4, Model.ReachInformation);

            if (Model.IsGoldStandard)
                AddGoldStandardRow(builder, 5);

            if (!string.IsNullOrEmpty(Model.MunicipalityName))
                AddTextRow(builder, 6, "Utgivningskommun", Model.MunicipalityName);

            if (Model.PackageInformation != null && Model.PackageInformation.Any())
                AddLinkRow(builder, 7, "Ingår i paket", Model.PackageInformation);

            if (Model.MediaHouseInformation != null && Model.MediaHouseInformation.Any())
                AddLinkRow(builder, 8, "Mediehus", Model.MediaHouseInformation);

            if (!string.IsNullOrEmpty(Model.Politics))
                AddTextRow(builder, 9, "Politisk tendens", Model.Politics);

            // Membership rows appear only when ValueOrDefault(false) returns true, and then show
            // the formatted text instead of the flag itself.
            if (Model.MemberTU.ValueOrDefault(false))
                AddTextRow(builder, 10, "Medlem av Tidningsutgivarna", Model.FormattedMemberTU);

            if (Model.MemberST.ValueOrDefault(false))
                AddTextRow(builder, 11, "Medlem Sveriges Tidskrifter", Model.FormattedMemberST);

            if (Model.MemberGF.ValueOrDefault(false))
                AddTextRow(builder, 12, "Medlem av Gratistidningarnas Förening", Model.FormattedMemberGF);

            if (!string.IsNullOrEmpty(Model.TargetAudience))
                AddTextRow(builder, 13, "Målgrupp", Model.TargetAudience);

            if (!string.IsNullOrEmpty(Model.Subject))
                AddTextRow(builder, 14, "Ämnesområde", Model.Subject);

            if (!string.IsNullOrEmpty(Model.OrganMediaText))
                AddTextRow(builder, 15, "Organ för", Model.OrganMediaText);

            if (!string.IsNullOrEmpty(Model.Frequency))
                AddTextRow(builder, 16, "Utgivningsfrekvens", Model.Frequency);

            // Only the print variant gets this row, and it is hidden while loading. It therefore
            // disappears, button included, whenever IsLoading is set.
            if (IsPrint && !IsLoading)
                AddPublishingDaysRow(builder, 17);

            if (Model.PeriodicalCategory != null && Model.PeriodicalCategory.Any())
                AddCategoryRow(builder, 18, "Kategori", Model.PeriodicalCategory);

            if (Model.DailyCategory != null && Model.DailyCategory.Any())
                AddCategoryRow(builder, 19, "Dagspress", Model.DailyCategory);

            if (!string.IsNullOrEmpty(Model.FormattedPublishers))
                AddTextRow(builder, 20, "Ansvarig utgivare", Model.FormattedPublishers);

            if (!string.IsNullOrEmpty(Model.Founded))
                AddTextRow(builder, 21, "Grundad år", Model.Founded);

            // Only Website is checked here; the row's link target comes from WebsiteHref, which
            // this condition never checks.
            if (!string.IsNullOrEmpty(Model.Website))
                AddWebsiteRow(builder, 22);
        }

        /// <summary>
        /// Static because it reads no component state. Every row uses it for its left-hand caption,
        /// which is shown immediately and is not wrapped in LoadingSpan.
        /// </summary>
        private static void AddLabel(RenderTreeBuilder builder, int sequence, string label)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "label");
            builder.AddContent(2, label);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Instance method because it forwards this component's IsLoading. The text is captured by
        /// the lambda, and a null text is passed to AddContent unchanged.
        /// </summary>
        private void AddLoadingSpan(RenderTreeBuilder builder, int sequence, string? text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<LoadingSpan>(0);
            builder.AddAttribute(1, "IsLoading", IsLoading);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void AddTextRow(RenderTreeBuilder builder, int sequence, string label, string? value)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", RowClass);
            AddLabel(builder, 2, label);
            // A literal space keeps the label span and the value from running together when
            // rendered inline.
            builder.AddContent(3, " ");
            AddLoadingSpan(builder, 4, value);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Each pair becomes one full row with the key as label and the value in a LoadingSpan. The
        /// row body is built inside the template's own builder, so its sequence numbers start fresh
        /// at 0.
        /// </summary>
        private void AddKeyValueRows(RenderTreeBuilder builder, int sequence, IEnumerable<KeyValuePair<string, string>> items)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<Loop<KeyValuePair<string, string>>>(0);
            builder.AddAttribute(1, "Items", items);
            // A RenderFragment<T> is a function from item to RenderFragment, hence the curried
            // item => row => form; Loop invokes it per item.
            builder.AddAttribute(2, "ChildContent", (RenderFragment<KeyValuePair<string, string>>)(item => row =>
            {
                row.OpenElement(0, "div");
                row.AddAttribute(1, "class", RowClass);
                AddLabel(row, 2, item.Key);
                row.AddContent(3, " ");
                AddLoadingSpan(row, 4, item.Value);
                row.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Static because it uses only constants. It renders the header markup on the left and an
        /// Info component on the right, which shows the certification text.
        /// </summary>
        private static void AddGoldStandardRow(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card--large-row border-bottom d-flex justify-content-between");
            builder.AddMarkupContent(2, GoldStandardHeaderMarkup);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "section--header-right d-flex align-items-top");
            builder.OpenComponent<Info>(5);
            builder.AddAttribute(6, "TextTemplate", (RenderFragment)(info => info.AddMarkupContent(0, GoldStandardInfoMarkup)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Links with a null or empty Href render as plain text in a div, and the rest as an anchor
        /// with the link-btn class. For example, Text "A" with Href "" gives a div containing "A",
        /// while Href "/x" gives an anchor to /x.
        /// </summary>
        private static void AddLinkRow(RenderTreeBuilder builder, int sequence, string label, IEnumerable<LinkInformation> links)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", RowClass);
            AddLabel(builder, 2, label);
            builder.AddContent(3, " ");
            builder.OpenComponent<Loop<LinkInformation>>(4);
            builder.AddAttribute(5, "Items", links);
            builder.AddAttribute(6, "ChildContent", (RenderFragment<LinkInformation>)(item => link =>
            {
                link.OpenElement(0, "div");
                // Both branches live under the same open div. Sequences 1 and 2–5 differ, so
                // diffing treats text and anchor as different frames when an item switches between
                // them.
                if (string.IsNullOrEmpty(item.Href))
                {
                    link.AddContent(1, item.Text);
                }
                else
                {
                    link.OpenElement(2, "a");
                    link.AddAttribute(3, "class", "link-btn");
                    link.AddAttribute(4, "href", item.Href);
                    link.AddContent(5, item.Text);
                    link.CloseElement();
                }
                link.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void AddCategoryRow(RenderTreeBuilder builder, int sequence, string label, IEnumerable<string> categories)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", RowClass);
            AddLabel(builder, 2, label);
            builder.AddContent(3, " ");
            builder.OpenComponent<Loop<string>>(4);
            builder.AddAttribute(5, "Items", categories);
            // Each category becomes its own LoadingSpan at sequence 0 of the per-item builder,
            // placed one after another inside the row with no separator added here.
            builder.AddAttribute(6, "ChildContent", (RenderFragment<string>)(item => category => AddLoadingSpan(category, 0, item)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void AddPublishingDaysRow(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", RowClass);
            AddLabel(builder, 2, "Utgivningsdagar");
            // The days text is optional, but the label and the button below are always rendered in
            // this row.
            if (!string.IsNullOrEmpty(Model.PublishingDays))
                AddLoadingSpan(builder, 3, Model.PublishingDays);
            builder.OpenElement(4, "button");
            builder.AddAttribute(5, "class", "text-btn mt-3 mb-3");
            builder.AddAttribute(6, "aria-pressed", "false");
            // Wraps the parameterless OnLoadReleaseSchedule as a MouseEventArgs handler with this
            // component as receiver, so the click goes to the parent's callback.
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLoadReleaseSchedule));
            builder.AddContent(8, "Visa utgivningsplan");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void AddWebsiteRow(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", RowClass);
            AddLabel(builder, 2, "Hemsida");
            builder.AddContent(3, " ");
            builder.OpenElement(4, "a");
            // The link opens in a new browsing context, with its displayed text and its href taken
            // from two separate model properties.
            builder.AddAttribute(5, "target", "_blank");
            builder.AddAttribute(6, "href", Model.WebsiteHref);
            builder.AddContent(7, Model.Website);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
