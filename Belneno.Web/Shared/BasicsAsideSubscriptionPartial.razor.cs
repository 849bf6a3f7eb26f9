using Belneno.Web.Enums;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

/// <summary>
/// Partial class for the asside part of basic subscription feature
/// </summary>
[Authorize]
public class BasicsAsideSubscriptionPartial : ComponentBase
{
    #region Fields
    /// <summary>
    /// Reach line chart component
    /// </summary>
    private LineChart<long> lineChart = default!;

    /// <summary>
    /// Flag set once the loaded data has been pushed into the line chart
    /// </summary>
    private bool isLineChartFilled;
    #endregion

    #region Parameters
    /// <summary>
    /// Platform basics flag for showing the loading component
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Platform basics view model
    /// </summary>
    [Parameter]
    public PlatformBasicsVM Model { get; set; } = new ();
    #endregion

    #region Rendering
    /// <summary>
    /// Builds the subscription chart card
    /// </summary>
    /// <param name="builder">Render tree builder</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The card is always rendered and only hidden, so the line chart reference is captured on
        // the first render even when there is no data.
        builder.OpenComponent<Card>(0);
        builder.AddAttribute(1, "Background", Background.Light);
        builder.AddAttribute(2, "Size", Size.Large);
        builder.AddAttribute(3, "Class", "mt-5 mb-5");
        builder.AddAttribute(4, "Hidden", IsSubscriptionChartCardHidden);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<CardHeader>(6);
            cardBuilder.AddAttribute(7, "Class", "mb-3 d-flex justify-content-between");
            cardBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenElement(9, "div");
                headerBuilder.AddAttribute(10, "class", "header--left d-flex");
                headerBuilder.AddMarkupContent(11, "\r\n            Abonnemang\r\n            ");
                headerBuilder.OpenComponent<Loading>(12);
                headerBuilder.AddAttribute(13, "IsLoading", IsLoading);
                headerBuilder.AddAttribute(14, "Class", "ml-3");
                headerBuilder.CloseComponent();
                headerBuilder.CloseElement();
                headerBuilder.AddMarkupContent(15, "\r\n        ");
                headerBuilder.OpenElement(16, "div");
                headerBuilder.AddAttribute(17, "class", "header--right");
                headerBuilder.OpenComponent<Info>(18);
                headerBuilder.CloseComponent();
                headerBuilder.CloseElement();
            }));
            cardBuilder.CloseComponent();
            cardBuilder.AddMarkupContent(19, "\r\n    ");
            cardBuilder.OpenComponent<CardBody>(20);
            cardBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(bodyBuilder =>
            {
                bodyBuilder.OpenElement(22, "div");
                bodyBuilder.AddAttribute(23, "class", "chart--container width-100");
                // The chart is typed on long, so dataset values from SubscriptionLineChart must be
                // long.
                bodyBuilder.OpenComponent<LineChart<long>>(24);
                bodyBuilder.AddAttribute(25, "YTickFormat", TickFormat.Units);
                // The int? cast makes the attribute value match a nullable int parameter type on
                // the chart.
                bodyBuilder.AddAttribute(26, "YMaxTicksLimit", (int?)8);
                bodyBuilder.AddAttribute(27, "XGridLine", false);
                bodyBuilder.AddAttribute(28, "AspectRatio", 1d);
                bodyBuilder.AddAttribute(29, "Hover", Hover.Single);
                bodyBuilder.AddAttribute(30, "ShowTooltips", true);
                bodyBuilder.AddAttribute(31, "Legend", Legend.Bottom);
                // The reference is assigned only after the component is rendered, so lineChart can
                // be used only from OnAfterRenderAsync, not during BuildRenderTree.
                bodyBuilder.AddComponentReferenceCapture(32, component => lineChart = (LineChart<long>)component);
                bodyBuilder.CloseComponent();
                bodyBuilder.CloseElement();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
    #endregion

    #region External methods
    /// <summary>
    /// Lifecycle method that's triggered after the component has rendered
    /// </summary>
    /// <param name="firstRender">Boolean flag of first render</param>
    protected override async Task OnAfterRenderAsync(
        bool firstRender)
    {
        // Data is pushed into the chart once, on the first render after loading has finished, and
        // only if the card is visible at that moment; later changes do not reload the chart here.
        if (!isLineChartFilled
            && !IsLoading
            && !IsSubscriptionChartCardHidden)
        {
            isLineChartFilled = true;
            // Relies on lineChart having been captured during the first render; the chart
            // receives the labels and datasets from the model at this time.
            await lineChart.AddLabelsDatasetsAndUpdate(
                Model.SubscriptionLineChart.Labels,
                Model.SubscriptionLineChart.Datasets);
        }
    }
    #endregion

    #region Helper methods
    /// <summary>
    /// Helper property for hiding card
    /// </summary>
    private bool IsSubscriptionChartCardHidden => !IsLoading && Model?.AnySubscriptionLineChartDatapoints == false;
    #endregion
}
