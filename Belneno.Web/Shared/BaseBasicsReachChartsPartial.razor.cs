/*
 * Renders the reach section as a hand-built render tree: one outer div holding either two
 * half-width cards, one for the medium's whole audience and one for the chosen target group, or a
 * single wide card for the whole audience only. The layout is picked each time the tree is built,
 * from IsFilteredChartCardHidden, which combines IsLoading with the Model's
 * AnyFilteredDoughnutDatapoints flag. So the layout changes only when this component renders again
 * with new values. Each card has a header with a preformatted total, a source and a Loading
 * indicator. Its body is a CombinedReachCharts fed with the female, male and age charts from the
 * Model.
 */
using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

/// <summary>
/// Partial class for charting part of basic reach feature
/// </summary>
[Authorize]
public class BaseBasicsReachChartsPartial : ComponentBase
{
    #region Parameters
    /// <summary>
    /// Flag for showing the loading component
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Generic basics view model
    /// </summary>
    [Parameter]
    public BaseBasicsVM Model { get; set; } = new ();
    #endregion

    #region Rendering
    /// <summary>
    /// Builds the reach chart cards
    /// </summary>
    /// <param name="builder">Render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that rise through the whole method and do not repeat
        // across the two branches (2 to 77 versus 78 to 116). This lets the renderer's diff treat
        // the two layouts as different content instead of matching frames from one against the
        // other. New numbers must stay unique and increasing.
        builder.OpenElement(0, "div");
        // Attributes must follow the open call directly, before any child content, or the builder
        // throws. This class string sets up the flex row the cards sit in.
        builder.AddAttribute(1, "class", "layout-section cols-2 d-flex flex-wrap mt-5 mr-3 ml-3");
        // The two-card layout is used unless the filtered card would be hidden. Example: with
        // IsLoading true, both helper flags are false, so both cards render with their loaders.
        // With IsLoading false and AnyFilteredDoughnutDatapoints false, the flag is true, so the
        // single wide card below is used.
        if (!IsFilteredChartCardHidden)
        {
            // Card with the whole audience of the medium
            builder.OpenComponent<Card>(2);
            // Component parameters are passed by name as strings, so these names must match the
            // Card's parameter properties exactly; a mismatch only shows up at runtime.
            builder.AddAttribute(3, "Background", Background.Light);
            builder.AddAttribute(4, "Size", Size.Large);
            builder.AddAttribute(5, "Class", "max-width-50 mr-3");
            // The media card hides only after loading is over and the Model reports no media
            // doughnut datapoints; while loading it stays visible so its loader can show.
            builder.AddAttribute(6, "Hidden", IsMediaChartCardHidden);
            // Child content is a RenderFragment built by this lambda. It runs when the Card
            // renders its content, so it reads Model and IsLoading at that moment and writes
            // through its own builder.
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(8);
                cardBuilder.AddAttribute(9, "Class", "d-flex justify-content-between");
                cardBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenElement(11, "div");
                    headerBuilder.AddAttribute(12, "class", "header--left");
                    // AddMarkupContent inserts the string as raw markup, so the heading and its
                    // line breaks and spaces go out exactly as written. Model values are added
                    // with AddContent instead, which renders them as encoded text.
                    headerBuilder.AddMarkupContent(13, "\r\n                    Mediets hela målgrupp i %\r\n                    ");
                    headerBuilder.OpenElement(14, "span");
                    headerBuilder.AddAttribute(15, "class", "info-data");
                    headerBuilder.AddMarkupContent(16, "Total räckvidd: ");
                    // The total is shown as the Model's preformatted string; this component does
                    // no number formatting itself.
                    headerBuilder.AddContent(17, Model.FormattedMediaChartTotalReach);
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(18, "\r\n                    ");
                    headerBuilder.OpenElement(19, "span");
                    headerBuilder.AddAttribute(20, "class", "source");
                    headerBuilder.AddContent(21, Model.MediaSource);
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(22, "\r\n                    ");
                    // Every header has its own Loading component bound to the same IsLoading
                    // parameter, so the loaders of all visible cards appear and disappear
                    // together.
                    headerBuilder.OpenComponent<Loading>(23);
                    headerBuilder.AddAttribute(24, "IsLoading", IsLoading);
                    headerBuilder.AddAttribute(25, "Class", "ml-3");
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(26, "\r\n                ");
                    // The right side of the header holds an Info component with no parameters. The
                    // header's justify-content-between class pushes it away from the left block.
                    headerBuilder.OpenElement(27, "div");
                    headerBuilder.AddAttribute(28, "class", "header--right");
                    headerBuilder.OpenComponent<Info>(29);
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
                cardBuilder.AddMarkupContent(30, "\r\n            ");
                // The body comes after the header; the footer that follows gets only a class and
                // no content.
                cardBuilder.OpenComponent<CardBody>(31);
                cardBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(bodyBuilder =>
                {
                    // The media charts go to CombinedReachCharts without IsWide, so the half-width
                    // card leaves that parameter at its default.
                    bodyBuilder.OpenComponent<CombinedReachCharts>(33);
                    bodyBuilder.AddAttribute(34, "FemaleDoughnutChart", Model.MediaFemaleDoughnutChart);
                    bodyBuilder.AddAttribute(35, "MaleDoughnutChart", Model.MediaMaleDoughnutChart);
                    bodyBuilder.AddAttribute(36, "AgeBarChart", Model.MediaAgeBarChart);
                    bodyBuilder.CloseComponent();
                }));
                cardBuilder.CloseComponent();
                cardBuilder.AddMarkupContent(37, "\r\n            ");
                cardBuilder.OpenComponent<CardFooter>(38);
                cardBuilder.AddAttribute(39, "Class", "text-right");
                cardBuilder.CloseComponent();
            }));
            // Each Open call must be closed before the next sibling starts, or the following card
            // would end up nested inside this one.
            builder.CloseComponent();

            // Card with the chosen target group
            builder.OpenComponent<Card>(40);
            // The filtered card repeats the media card's structure with its own sequence numbers
            // and the Filtered members of the Model. It uses ml-3 where the media card uses mr-3,
            // spacing the two apart.
            builder.AddAttribute(41, "Background", Background.Light);
            builder.AddAttribute(42, "Size", Size.Large);
            builder.AddAttribute(43, "Class", "max-width-50 ml-3");
            builder.AddAttribute(44, "Hidden", IsFilteredChartCardHidden);
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(46);
                cardBuilder.AddAttribute(47, "Class", "d-flex justify-content-between");
                cardBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenElement(49, "div");
                    headerBuilder.AddAttribute(50, "class", "header--left");
                    // This is the target group heading; the figure after it is the formatted total
                    // for the chosen target group population.
                    headerBuilder.AddMarkupContent(51, "\r\n                    Räckvidd utifrån vald målgruppspopulation\r\n                    ");
                    headerBuilder.OpenElement(52, "span");
                    headerBuilder.AddAttribute(53, "class", "info-data");
                    headerBuilder.AddMarkupContent(54, "Vald målgruppspopulation: ");
                    headerBuilder.AddContent(55, Model.FormattedFilteredChartTotalReach);
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(56, "\r\n                    ");
                    headerBuilder.OpenElement(57, "span");
                    headerBuilder.AddAttribute(58, "class", "source");
                    headerBuilder.AddContent(59, Model.FilteredSource);
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(60, "\r\n                    ");
                    // This loader uses the same IsLoading flag as the media card's loader.
                    headerBuilder.OpenComponent<Loading>(61);
                    headerBuilder.AddAttribute(62, "IsLoading", IsLoading);
                    headerBuilder.AddAttribute(63, "Class", "ml-3");
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(64, "\r\n                ");
                    headerBuilder.OpenElement(65, "div");
                    headerBuilder.AddAttribute(66, "class", "header--right");
                    headerBuilder.OpenComponent<Info>(67);
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
                cardBuilder.AddMarkupContent(68, "\r\n            ");
                cardBuilder.OpenComponent<CardBody>(69);
                cardBuilder.AddAttribute(70, "ChildContent", (RenderFragment)(bodyBuilder =>
                {
                    // The filtered female, male and age charts feed the second chart group.
                    bodyBuilder.OpenComponent<CombinedReachCharts>(71);
                    bodyBuilder.AddAttribute(72, "FemaleDoughnutChart", Model.FilteredFemaleDoughnutChart);
                    bodyBuilder.AddAttribute(73, "MaleDoughnutChart", Model.FilteredMaleDoughnutChart);
                    bodyBuilder.AddAttribute(74, "AgeBarChart", Model.FilteredAgeBarChart);
                    bodyBuilder.CloseComponent();
                }));
                cardBuilder.CloseComponent();
                cardBuilder.AddMarkupContent(75, "\r\n            ");
                cardBuilder.OpenComponent<CardFooter>(76);
                cardBuilder.AddAttribute(77, "Class", "text-right");
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else
        {
            // Single wide card with the whole audience of the medium
            builder.OpenComponent<Card>(78);
            // The single card fills the row: it drops the max-width-50 and margin classes used by
            // the two-card layout.
            builder.AddAttribute(79, "Background", Background.Light);
            builder.AddAttribute(80, "Size", Size.Large);
            // Hidden still uses the media check. Example: after loading, with both the media and
            // filtered datapoint flags false, this branch is taken and this card is hidden too,
            // leaving only the empty outer div.
            builder.AddAttribute(81, "Hidden", IsMediaChartCardHidden);
            builder.AddAttribute(82, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardHeader>(83);
                cardBuilder.AddAttribute(84, "Class", "d-flex justify-content-between");
                cardBuilder.AddAttribute(85, "ChildContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenElement(86, "div");
                    headerBuilder.AddAttribute(87, "class", "header--left");
                    headerBuilder.AddMarkupContent(88, "\r\n                    Mediets hela målgrupp i %\r\n                    ");
                    headerBuilder.OpenElement(89, "span");
                    headerBuilder.AddAttribute(90, "class", "info-data");
                    headerBuilder.AddMarkupContent(91, "Total räckvidd: ");
                    headerBuilder.AddContent(92, Model.FormattedMediaChartTotalReach);
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(93, "\r\n                    ");
                    headerBuilder.OpenElement(94, "span");
                    headerBuilder.AddAttribute(95, "class", "source");
                    headerBuilder.AddContent(96, Model.MediaSource);
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(97, "\r\n                    ");
                    headerBuilder.OpenComponent<Loading>(98);
                    headerBuilder.AddAttribute(99, "IsLoading", IsLoading);
                    headerBuilder.AddAttribute(100, "Class", "ml-3");
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                    headerBuilder.AddMarkupContent(101, "\r\n                ");
                    headerBuilder.OpenElement(102, "div");
                    headerBuilder.AddAttribute(103, "class", "header--right");
                    headerBuilder.OpenComponent<Info>(104);
                    headerBuilder.CloseComponent();
                    headerBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
                cardBuilder.AddMarkupContent(105, "\r\n            ");
                cardBuilder.OpenComponent<CardBody>(106);
                // The body gets the cols-2 flex classes, as the outer div does, to lay out the
                // charts inside the wide card.
                cardBuilder.AddAttribute(107, "Class", "cols-2 d-flex flex-wrap");
                cardBuilder.AddAttribute(108, "ChildContent", (RenderFragment)(bodyBuilder =>
                {
                    bodyBuilder.OpenComponent<CombinedReachCharts>(109);
                    bodyBuilder.AddAttribute(110, "FemaleDoughnutChart", Model.MediaFemaleDoughnutChart);
                    bodyBuilder.AddAttribute(111, "MaleDoughnutChart", Model.MediaMaleDoughnutChart);
                    bodyBuilder.AddAttribute(112, "AgeBarChart", Model.MediaAgeBarChart);
                    // IsWide true is set only here, where one chart group fills the full-width
                    // card; the half-width cards leave it unset.
                    bodyBuilder.AddAttribute(113, "IsWide", true);
                    bodyBuilder.CloseComponent();
                }));
                cardBuilder.CloseComponent();
                cardBuilder.AddMarkupContent(114, "\r\n            ");
                cardBuilder.OpenComponent<CardFooter>(115);
                cardBuilder.AddAttribute(116, "Class", "text-right");
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
        // Closes the outer div opened first; both branches sit inside it, so either layout shares
        // the same flex row.
        builder.CloseElement();
    }
    #endregion

    #region Helper methods
    /// <summary>
    /// Helper property for hiding the media card
    /// </summary>
    private bool IsMediaChartCardHidden => !IsLoading && Model?.AnyMediaDoughnutDatapoints == false;

    /// <summary>
    /// Helper property for hiding the filtered card
    /// </summary>
    private bool IsFilteredChartCardHidden => !IsLoading && Model?.AnyFilteredDoughnutDatapoints == false;
    #endregion
}
