/*
 * Renders a reach card with one doughnut chart per gender and an age bar chart, picking wide or
 * stacked CSS classes from IsWide. At render time the chart components get only display options;
 * their data is pushed later through UpdateCharts, which OnAfterRenderAsync calls once after the
 * first render, when the captured component references exist. The Is*Hidden properties decide both
 * whether a doughnut is rendered and whether its update is attempted, which keeps references and
 * updates in step.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Belneno.Web.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Belneno.Web.Shared;

/// <summary>
/// This component encapsulates doughnut charts and a bar chart
/// </summary>
[Authorize]
public class CombinedReachCharts : ComponentBase
{
    [Parameter] public GenderDoughnutChartData<long> MaleDoughnutChart { get; set; }
    [Parameter] public GenderDoughnutChartData<long> FemaleDoughnutChart { get; set; }
    [Parameter] public BarChartData<long> AgeBarChart { get; set; }
    [Parameter] public bool IsWide { get; set; }
    /// <summary>
    /// Both doughnut references are set by reference capture during rendering and stay null until
    /// then; a gender's reference also stays null while that gender is hidden.
    /// </summary>
    private DoughnutChart<long> doughnutWomen;
    private DoughnutChart<long> doughnutMen;
    /// <summary>
    /// The bar chart is rendered whatever IsAgesHidden says, so this reference is set after the
    /// first render.
    /// </summary>
    private BarChart<long> barChart;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", IsWide ? "card--large-column pr-3 mt-4 cols-2" : "card--large-row mt-4 cols-2");
        builder.AddMarkupContent(2, "<span class=\"info-data\">Räckvidd</span>");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", IsWide ? "d-flex mt-5" : "d-flex justify-content-center");
        // The distinct sequence numbers 5 and 6 tell the two regions apart when the render tree is
        // diffed.
        BuildGenderColumn(
            builder,
            5,
            IsWide
                ? "card--large-column d-flex flex-grow-1 justify-content-center mr-3"
                : "card--large-column d-flex flex-grow-1 justify-content-center mr-4 max-width-360",
            IsFemaleHidden,
            FemaleDoughnutChart,
            chart => doughnutWomen = chart,
            "female",
            "Kvinnor");
        BuildGenderColumn(
            builder,
            6,
            IsWide
                ? "card--large-column d-flex flex-grow-1 justify-content-center ml-3"
                : "card--large-column d-flex flex-grow-1 justify-content-center ml-4 max-width-360",
            IsMaleHidden,
            MaleDoughnutChart,
            chart => doughnutMen = chart,
            "male",
            "Män");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", IsWide ? "card--large-column border-left pl-4 mt-55" : "card--large-row mt-55");
        builder.AddMarkupContent(9, "<span class=\"info-data mb-3\">Åldersfördelning i målgrupp</span>");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "chart--container width-100");
        // The chart gets no data here, only options such as the fixed Y maximum of 100; its
        // datasets arrive through UpdateCharts.
        builder.OpenComponent<BarChart<long>>(12);
        builder.AddAttribute(13, "XGridLine", false);
        builder.AddAttribute(14, "YMax", (int?)100);
        builder.AddAttribute(15, "YBeginAtZero", (bool?)true);
        builder.AddAttribute(16, "AspectRatio", 2.2);
        builder.AddComponentReferenceCapture(17, component => barChart = (BarChart<long>)component);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders the doughnut, the figures and the label of one gender.
    /// In the wide layout the figures are only shown together with the doughnut.
    /// </summary>
    private void BuildGenderColumn(
        RenderTreeBuilder builder,
        int sequence,
        string columnClass,
        bool isHidden,
        GenderDoughnutChartData<long> chartData,
        Action<DoughnutChart<long>> captureChart,
        string gender,
        string genderLabel
    )
    {
        // The region gives this helper its own sequence numbering, so both gender columns can
        // reuse the numbers 0 to 16 without clashing.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", columnClass);
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "chart--container width-75");

        if (!isHidden)
        {
            // The doughnut is created only when this gender has data points, so the capture
            // callback runs only in that case.
            builder.OpenComponent<DoughnutChart<long>>(4);
            builder.AddAttribute(5, "CutoutPercentage", (int?)70);
            builder.AddAttribute(6, "AspectRatio", 1d);
            builder.AddComponentReferenceCapture(7, component => captureChart((DoughnutChart<long>)component));
            builder.CloseComponent();
        }

        if (!isHidden || !IsWide)
        {
            // In the narrow layout these spans render even for a hidden gender, and they are empty
            // when chartData is null.
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", $"chart--gender-donut {gender}");
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "percent");
            builder.AddContent(12, chartData?.FormattedPercentage);
            builder.CloseElement();
            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "class", "quantity");
            builder.AddContent(15, chartData?.FormattedReach);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();

        if (!isHidden)
        {
            // The gender label is left out whenever the doughnut is hidden, in both layouts.
            builder.AddMarkupContent(16, $"<div class=\"chart--gender-label {gender} align-self-end\"><img src=\"img/{gender}.svg\">\r\n                        <span>{genderLabel}</span></div>");
        }

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// One function to update all the charts.
    /// Reduces clutter in the parent component
    /// </summary>
    public async Task UpdateCharts(
        GenderDoughnutChartData<long> maleDoughnutChart,
        GenderDoughnutChartData<long> femaleDoughnutChart,
        BarChartData<long> ageBarChart
    )
    {

        // These checks read the current parameters, not the arguments, because the parameters
        // decided at render time whether each chart was rendered and its reference captured.
        if (!IsMaleHidden)
        {
            await doughnutMen.RebuildLabelsDatasets(maleDoughnutChart.Labels, maleDoughnutChart.Datasets);
        }

        if (!IsFemaleHidden)
        {
            await doughnutWomen.RebuildLabelsDatasets(femaleDoughnutChart.Labels, femaleDoughnutChart.Datasets);
        }

        if (!IsAgesHidden)
        {
            await barChart.RebuildLabelsDatasets(ageBarChart.Labels, ageBarChart.Datasets);
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Only the first render pushes data. Later data reaches the charts only when a caller
        // invokes UpdateCharts itself.
        if (firstRender)
        {
            await UpdateCharts(MaleDoughnutChart, FemaleDoughnutChart, AgeBarChart);
        }
    }

    /// <summary>
    /// Determine if chart data is empty or not to hide/show the chart
    /// </summary>
    public bool IsMaleHidden => !MaleDoughnutChart?.Datapoints?.Any() ?? true;
    /// <summary>
    /// Same rule as the line above. A null chart or null Datapoints makes Any() yield null, ! keeps
    /// it null and ?? turns it into true. An empty sequence gives !false, which is true. One or
    /// more points give false.
    /// </summary>
    public bool IsFemaleHidden => !FemaleDoughnutChart?.Datapoints?.Any() ?? true;
    public bool IsAgesHidden => !AgeBarChart?.Datapoints?.Any() ?? true;
}
