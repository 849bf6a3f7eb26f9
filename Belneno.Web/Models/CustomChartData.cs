/*
 * Turns a ChartDataResult's datapoints into dataset arrays for doughnut, pie, bar, stacked bar and
 * line charts. The single-series types put every value into one dataset with a flattened color
 * list, while the stacked bar and line types group datapoints by Label into one dataset per
 * series. Datasets are rebuilt on every get, so Datapoints must be assigned before they are read.
 */
using Belneno.Web.Models.Charts;

namespace Belneno.Web.Models;

public class DoughnutChartData<TDataType> : ChartDataResult<TDataType>
{
    public DoughnutChartDataset<TDataType>[] Datasets
    {
        get
        {
            return new DoughnutChartDataset<TDataType>[]
            {
                new DoughnutChartDataset<TDataType>()
                {
                    // Values keep Datapoints order and each datapoint's colors are concatenated in
                    // the same order, so one color per datapoint lines up with one slice; a null
                    // Datapoints leaves both lists null.
                    Data = Datapoints?.Select(x => x.Value)?.ToList(),
                    BackgroundColors = Datapoints?.SelectMany(x => x.BackgroundColors)?.ToList(),
                },
            };
        }
    }
}

public class PieChartData<TDataType> : ChartDataResult<TDataType>
{
    public PieChartDataset<TDataType>[] Datasets
    {
        get
        {
            return new PieChartDataset<TDataType>[]
            {
                new PieChartDataset<TDataType>()
                {
                    Data = Datapoints?.Select(x => x.Value)?.ToList(),
                    BackgroundColors = Datapoints?.SelectMany(x => x.BackgroundColors)?.ToList(),
                },
            };
        }
    }
}

public class BarChartData<TDataType> : ChartDataResult<TDataType>
{
    private readonly float? barPercentage;
    private readonly int? maxBarThickness;

    public long? TotalReach;
    public List<(string Label, double Reach, double ReachPct)> DatapointsReach = new();

    /// <summary>
    /// barPercentage defaults to 0.9 and maxBarThickness to unset; both are copied onto the single
    /// dataset.
    /// </summary>
    public BarChartData(float? barPercentage = 0.9f, int? maxBarThickness = null, long? totalReach = null)
    {
        this.barPercentage = barPercentage;
        this.maxBarThickness = maxBarThickness;

        this.TotalReach = totalReach;
    }

    public BarChartDataset<TDataType>[] Datasets
    {
        get
        {
            return new BarChartDataset<TDataType>[]
            {
                new BarChartDataset<TDataType>()
                {
                    Data = Datapoints?.Select(x => x.Value)?.ToList(),
                    BackgroundColors = Datapoints?.SelectMany(x => x.BackgroundColors)?.ToList(),
                    BarPercentage = barPercentage,
                    MaxBarThickness = maxBarThickness,
                },
            };
        }
    }
}

public class StackedBarChartData<TDataType> : ChartDataResult<TDataType>
{
    private readonly float? barPercentage;
    private readonly int? maxBarThickness;

    public StackedBarChartData(float? barPercentage = 0.9f, int? maxBarThickness = null)
    {
        this.barPercentage = barPercentage;
        this.maxBarThickness = maxBarThickness;
    }

    public StackedBarChartDataset<TDataType>[] Datasets
    {
        get
        {
            // The grouping key is the Label string: datapoints labeled A, B, A with values 1, 2, 3
            // give datasets A [1, 3] and B [2]. Colors come from each group's first datapoint, and
            // a null Datapoints yields an empty array.
            return Datapoints?.GroupBy(x => new { x.Label }, x => x, (key, obj) =>
                new StackedBarChartDataset<TDataType>
                {
                    Label = key.Label,
                    BackgroundColors = obj.FirstOrDefault()?.BackgroundColors,
                    Data = obj.Select(x => x.Value).ToList(),
                    BarPercentage = barPercentage,
                    MaxBarThickness = maxBarThickness,
                }).ToArray() ?? Array.Empty<StackedBarChartDataset<TDataType>>();
        }
    }
}

public class LineChartData<TDataType> : ChartDataResult<TDataType>
{
    private readonly bool? fill;

    public LineChartData(bool? fill = false)
    {
        this.fill = fill;
    }

    public LineChartDataset<TDataType>[] Datasets
    {
        get
        {
            // Same grouping as the stacked bars, but the first datapoint's colors become the
            // line's border colors.
            return Datapoints?.GroupBy(x => new { x.Label }, x => x, (key, obj) =>
                new LineChartDataset<TDataType>
                {
                    Label = key.Label,
                    BorderColors = obj.FirstOrDefault()?.BackgroundColors,
                    Data = obj.Select(x => x.Value).ToList(),
                    Fill = fill,
                }).ToArray() ?? Array.Empty<LineChartDataset<TDataType>>();
        }
    }
}

public class GenderDoughnutChartData<TDataType> : DoughnutChartData<TDataType>
{
    private decimal? _percentage;

    public string SurveyName { get; set; }
    public long? Reach { get; set; }
    public double ReachPct { get; set; }
    public long? TotalReach { get; set; }
    public decimal? Percentage
    {
        get
        {
            // An explicitly set value wins. Otherwise the share is Reach / TotalReach as a
            // fraction, e.g. 250 of 1000 gives 0.25, which P1 shows with one decimal (25.0%) in
            // the current culture's format. A missing value or a zero total gives null instead of
            // a division by zero.
            if (_percentage != null)
                return _percentage;

            if (Reach is null || TotalReach is null || TotalReach == 0)
                return null;

            return (decimal?)Reach / (decimal?)TotalReach;
        }
        set => _percentage = value;
    }

    public string FormattedPercentage => $"{Percentage:P1}";
    /// <summary>
    /// A null Reach or Percentage formats as an empty string.
    /// </summary>
    public string FormattedReach => $"{Reach:n0}";
}
