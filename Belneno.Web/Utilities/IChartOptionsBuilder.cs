/*
 * Declares a builder over an options object whose type must derive from ChartOptions. SetOptions
 * supplies that object and GetOptions returns it. The setters between them cover time formats,
 * legend, both axes, grid lines, tooltips, aspect ratio, stacking, hover and cutout percentage.
 */
using Belneno.Web.Models.Charts;

namespace Belneno.Web.Utilities;

public interface IChartOptionsBuilder<TOptions> where TOptions : ChartOptions
{
    void SetOptions(TOptions options);

    TOptions GetOptions();

    /// <summary>
    /// Both formats are optional and default to null.
    /// </summary>
    void SetTimeDisplayFormats(string? year = null, string? week = null);

    void SetLegend(LegendOpt legendOpt);

    void SetXAxes(AxesOpt axisOpt);

    void SetYAxes(AxesOpt axisOpt);

    /// <summary>
    /// Takes one time string per axis, of the same nullable string type that
    /// IChartOptionsProvider.GetAxesTime returns.
    /// </summary>
    void SetAxesTime(string? xTime, string? yTime);

    void SetAxesTimeStep(float? xTimeStep, float? yTimeStep);

    void SetAxesMaxTicksLimit(int? xMaxTicksLimit, int? yMaxTicksLimit);

    void SetAxesBeginAtZero(bool? xBeginAtZero, bool? yBeginAtZero);

    void SetAxesMinMax(int? xMin, int? xMax, int? yMin, int? yMax);

    void SetAxesTickFormat(string? xTickFormat, string? yTickFormat);

    void SetYAxesStepSize(float? stepSize);

    void SetXAxesGridLine(bool isDisplayed);

    void SetYAxesGridLine(bool isDisplayed);

    void SetTooltips(bool? enabled);

    void SetAspectRatio(double? ratio);

    void SetAxesStacked(bool stacked);

    void SetHover(HoverOpt hoverOpt);

    void SetCutoutPercentage(int? percentage);
}
