/*
 * Collects chart settings into one lazily created options object of type TOptions, which
 * GetOptions finally hands back. The public Set methods all write onto that shared object. Scalar
 * setters keep the current value when given null. Axis setters reach the first x or y axis through
 * protected getters that create any missing axis, tick, time or display-format object on first
 * use. SetOptions, SetXAxes and SetYAxes replace whole objects, so they should run before the
 * finer setters, whose earlier changes they would otherwise discard.
 */
using Belneno.Web.Models.Charts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Utilities
{
    public class ChartOptionsBuilder<TOptions> : IChartOptionsBuilder<TOptions> where TOptions : ChartOptions
    {
        /// <summary>
        /// Backing field for Options; it stays null until the first read, when the getter creates a
        /// default instance.
        /// </summary>
        private TOptions? options;
        public void SetOptions(TOptions opts)
        {
            // A null argument keeps the current object, and reading Options on the right side
            // creates a default one if none exists yet; a non-null argument replaces everything
            // set earlier.
            Options = opts ?? Options;
        }
        public void SetHover(HoverOpt hoverOpt)
        {
            Options.Hover = hoverOpt ?? Options.Hover;
        }
        public void SetTooltips(bool? enabled)
        {
            Options.Tooltips.Enabled = enabled ?? Options.Tooltips.Enabled;
        }
        public void SetAspectRatio(double? ratio)
        {
            Options.AspectRatio = ratio ?? Options.AspectRatio;
        }
        public void SetLegend(LegendOpt legendOpt)
        {
            Options.Legend = legendOpt ?? Options.Legend;
        }
        public void SetXAxes(AxesOpt? axesOpt)
        {
            // Replaces the whole x-axis list with a one-item list, so tick, time or grid settings
            // made earlier on the previous first axis are lost; null leaves the list as it is.
            if(axesOpt is not null)
                Options.Scales.XAxes = new List<AxesOpt> { axesOpt };
        }
        public void SetYAxes(AxesOpt? axesOpt)
        {
            if (axesOpt is not null)
                Options.Scales.YAxes = new List<AxesOpt> { axesOpt };
        }
        /// <summary>
        /// Empty and null units are skipped per axis, so SetAxesTime("month", null) turns only the
        /// x axis into a time axis with unit "month" and leaves the y axis untouched.
        /// </summary>
        public void SetAxesTime(string? xTime, string? yTime)
        {
            if(!string.IsNullOrEmpty(xTime))
            {
                XAxes.Type = "time";
                XTime.Unit = xTime;
            }
            if (!string.IsNullOrEmpty(yTime))
            {
                YAxes.Type = "time";
                YTime.Unit = yTime;
            }
        }
        public void SetAxesTimeStep(float? xTimeStep, float? yTimeStep)
        {
            if (xTimeStep is not null)
                XTime.StepSize = xTimeStep.Value;
            if (yTimeStep is not null)
                YTime.StepSize = yTimeStep.Value;
        }
        /// <summary>
        /// Both formats are written only to the x axis time settings, creating its time and
        /// display-format objects when they are missing.
        /// </summary>
        public void SetTimeDisplayFormats(string? year = null, string? week = null)
        {
            if(!string.IsNullOrEmpty(year))
                XDisplayFormat.Year = year;
            if (!string.IsNullOrEmpty(week))
                XDisplayFormat.Week = week;
        }
        public void SetAxesMaxTicksLimit(int? xMaxTicksLimit, int? yMaxTicksLimit)
        {
            if (xMaxTicksLimit is not null)
                XTick.MaxTicksLimit = xMaxTicksLimit;
            if (yMaxTicksLimit is not null)
                YTick.MaxTicksLimit = yMaxTicksLimit;
        }
        public void SetAxesBeginAtZero(bool? xBeginAtZero, bool? yBeginAtZero)
        {
            if (xBeginAtZero is not null)
                XTick.BeginAtZero = xBeginAtZero;
            if (yBeginAtZero is not null)
                YTick.BeginAtZero = yBeginAtZero;
        }
        /// <summary>
        /// Each bound is applied on its own, so SetAxesMinMax(0, null, 5, 10) sets the x minimum to
        /// 0, keeps any existing x maximum, and sets the y range to 5 through 10.
        /// </summary>
        public void SetAxesMinMax(int? xMin, int? xMax, int? yMin, int? yMax)
        {
            if (xMin is not null)
                XTick.Min = xMin;
            if (xMax is not null)
                XTick.Max = xMax;
            if (yMin is not null)
                YTick.Min = yMin;
            if (yMax is not null)
                YTick.Max = yMax;
        }
        public void SetAxesTickFormat(string? xTickFormat, string? yTickFormat)
        {
            if(!string.IsNullOrEmpty(xTickFormat))
                XTick.Format = xTickFormat;
            if (!string.IsNullOrEmpty(yTickFormat))
                YTick.Format = yTickFormat;
        }
        public void SetYAxesStepSize(float? stepSize)
        {
            if (stepSize is not null)
                YTick.StepSize = stepSize;
        }
        /// <summary>
        /// Unlike the other axis setters, this takes a plain bool and always writes to both axes,
        /// creating them if needed.
        /// </summary>
        public void SetAxesStacked(bool stacked)
        {
            XAxes.Stacked = stacked;
            YAxes.Stacked = stacked;
        }
        public void SetXAxesGridLine(bool isDisplayed)
        {
            XAxes.GridLine.Display = isDisplayed;
        }
        public void SetYAxesGridLine(bool isDisplayed)
        {
            YAxes.GridLine.Display = isDisplayed;
        }
        public void SetCutoutPercentage(int? percentage)
        {
            Options.CutoutPercentage = percentage ?? Options.CutoutPercentage;
        }
        public TOptions GetOptions()
        {
            return Options;
        }
        public TOptions Options
        {
            get
            {
                // Activator needs TOptions to have a public parameterless constructor; the created
                // instance is cached, so every later setter works on the same object.
                if (options is null)
                    options = (TOptions)Activator.CreateInstance(typeof(TOptions))!;
                
                return options;
            }
            private set
            {
                options = value;
            }
        }
        protected AxesOpt XAxes
        {
            get
            {
                var xAxes = Options
                    ?.Scales
                    ?.XAxes
                    ?.FirstOrDefault();
                // With no first x axis, a new one is created and stored as the only item in a
                // fresh list, so later reads return that same instance.
                if (xAxes is null)
                {
                    xAxes = new AxesOpt();
                    Options.Scales.XAxes = new List<AxesOpt> { xAxes };
                }

                return xAxes;
            }
        }
        protected AxesOpt YAxes
        {
            get
            {
                var yAxes = Options
                    ?.Scales
                    ?.YAxes
                    ?.FirstOrDefault();
                if (yAxes is null)
                {
                    yAxes = new AxesOpt();
                    Options.Scales.YAxes = new List<AxesOpt> { yAxes };
                }

                return yAxes;
            }
        }
        /// <summary>
        /// Goes through XAxes, so asking for the tick settings also creates the x axis when it is
        /// missing; XTime and the display-format getters below chain the same way.
        /// </summary>
        protected TickOpt XTick
        {
            get
            {
                if (XAxes.Tick == null)
                    XAxes.Tick = new TickOpt();
                return XAxes.Tick;
            }
        }
        protected TickOpt YTick
        {
            get
            {
                if (YAxes.Tick == null)
                    YAxes.Tick = new TickOpt();
                return YAxes.Tick;
            }
        }
        protected TimeOpt XTime
        {
            get
            {
                if (XAxes.Time == null)
                    XAxes.Time = new TimeOpt();
                return XAxes.Time;
            }
        }
        protected TimeOpt YTime
        {
            get
            {
                if (YAxes.Time == null)
                    YAxes.Time = new TimeOpt();
                return YAxes.Time;
            }
        }
        protected DisplayFormatOpt XDisplayFormat
        {
            get
            {
                if (XTime.DisplayFormats == null)
                    XTime.DisplayFormats = new DisplayFormatOpt();
                return XTime.DisplayFormats;
            }
        }
        protected DisplayFormatOpt YDisplayFormat
        {
            get
            {
                if (YTime.DisplayFormats == null)
                    YTime.DisplayFormats = new DisplayFormatOpt();
                return YTime.DisplayFormats;
            }
        }
    }
}
