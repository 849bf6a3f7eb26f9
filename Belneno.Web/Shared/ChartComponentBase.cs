/*
 * Base for chart components. It collects labels and datasets into a ChartData, fills in the
 * options and passes the whole config to the JavaScript function loadChart, keyed by ElementId.
 * The first Build runs after the first render. Until then the Add methods only accumulate data;
 * afterwards every Add or Rebuild call runs loadChart again with the current config. Options come
 * from the Options parameter when it is set, and otherwise from the options builder through
 * BuildOptions. ChartConfig copies Options and Data onto one lazily created config object each
 * time it is read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components;
using Belneno.Web.Models.Charts;

namespace Belneno.Web.Shared;

public abstract class ChartComponentBase<TConfig, TDataSet, TItem, TOptions> : CommonComponentBase
where TConfig : ChartConfig<TItem>
where TDataSet : ChartDataset<TItem>
where TOptions : ChartOptions
{
    private readonly IChartOptionsBuilder<TOptions> optionsBuilder;
    
    /// <summary>
    /// Set only after the first Build; it decides whether the Add methods redraw at once or just
    /// store the new data.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// Created on the first read of ChartConfig and reused after that; its Options and Data are
    /// overwritten on every read.
    /// </summary>
    private TConfig config;

    [Inject]
    public IChartOptionsProvider ChartOptionsProvider { get; set; }
    
    [Parameter]
    public ChartData<TItem> Data { get; set; }
    
    [Parameter]
    public TOptions Options { get; set; }
    
    [Parameter]
    public int? Width { get; set; }

    [Parameter]
    public int? Height { get; set; }

    public ChartComponentBase()
    {
        optionsBuilder = new ChartOptionsBuilder<TOptions>();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs once, because loadChart needs the element carrying ElementId, which exists only
        // after the first render.
        if (firstRender)
        {
            await Build();
            initialized = true;
        }
    }

    public async Task AddDatasetsAndUpdate(params TDataSet[] datasets)
    {
        Datasets.AddRange(datasets);
        if (initialized)
            await Build();
    }

    public async Task AddLabelsAndUpdate(params string[] labels)
    {
        Labels.AddRange(labels);
        if (initialized)
            await Build();
    }
    
    public async Task AddLabelsDatasetsAndUpdate(IReadOnlyCollection<string> labels, params TDataSet[] datasets)
    {
        if (labels is not null)
            Labels.AddRange(labels);
        
        if (datasets is not null)
            Datasets.AddRange(datasets);
        
        if (initialized)
            await Build();
    }
    
    /// <summary>
    /// A null argument leaves that collection unchanged, and only non-null ones are cleared before
    /// the new items are added; for example, RebuildLabelsDatasets(null, ds) keeps the labels and
    /// replaces the datasets.
    /// </summary>
    public async Task RebuildLabelsDatasets(IReadOnlyCollection<string> labels, params TDataSet[] datasets)
    {
        if (labels is not null)
            Labels.Clear();
        
        if (datasets is not null)
            Datasets.Clear();

        await AddLabelsDatasetsAndUpdate(labels, datasets);
    }
    
    /// <summary>
    /// Skips BuildOptions, so passing null makes ChartConfig fall back to a default-constructed
    /// TOptions rather than the builder's options; it calls loadChart whether or not initialized is
    /// set.
    /// </summary>
    public async Task RebuildOptions(TOptions options)
    {
        Options = options;
        await JSInvokeVoidAsync("loadChart", ElementId, ChartConfig);
    }

    /// <summary>
    /// Overrides can configure the builder first; the base uses the builder's result only when no
    /// Options parameter was supplied.
    /// </summary>
    protected virtual void BuildOptions(IChartOptionsBuilder<TOptions> optionsBuilder)
    {
        if (Options is null)
            Options = optionsBuilder.GetOptions();
    }

    /// <summary>
    /// Creates Data and its Labels list on demand, so labels can be added even when no Data
    /// parameter was passed.
    /// </summary>
    protected List<string> Labels
    {
        get
        {
            if (Data is null)
                Data = new();

            if (Data.Labels is null)
                Data.Labels = new();

            return Data.Labels;
        }
    }

    protected List<ChartDataset<TItem>> Datasets
    {
        get
        {
            if (Data is null)
                Data = new();

            if (Data.Datasets is null)
                Data.Datasets = new();

            return Data.Datasets;
        }
    }

    /// <summary>
    /// TConfig and TOptions need public parameterless constructors for Activator.CreateInstance.
    /// </summary>
    protected TConfig ChartConfig
    {
        get
        {
            if (config is null)
                config = (TConfig)Activator.CreateInstance(typeof(TConfig));
            
            if (Options is null)
                Options = (TOptions)Activator.CreateInstance(typeof(TOptions));

            config.Options = Options;
            config.Data = Data;

            return config;
        }
    }

    private async Task Build()
    {
        // Must run before ChartConfig is read, so the builder's options win over the
        // default-constructed fallback there.
        BuildOptions(optionsBuilder);
        await JSInvokeVoidAsync("loadChart", ElementId, ChartConfig);
    }
}
