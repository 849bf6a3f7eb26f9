/*
 * Supplies the injected services and the cascading layout that derived pages use, and lets a page
 * hand a file to the browser through a JavaScript function.
 */
using Belneno.Shared.Models;
using Belneno.Web.Builders;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Convert = System.Convert;

namespace Belneno.Web.Pages;

public abstract partial class PageComponent: ComponentBase
{
    [Inject]
    public NavigationManager NavigationManager { get; set; }
    
    [Inject]
    public IUrlBuilder QueryBuilder { get; set; }
    
    [Inject]
    public IJSRuntime JSRuntime { get; set; }
    
    [Inject]
    public AppSettings AppSettings { get; set; }
    
    

    [CascadingParameter]
    public Shared.OverviewLayout Layout { get; set; }

    public bool IsDebugging => AppSettings.ClientConfigurations.IsDebugging;

    protected async Task DownloadFile(FileResult file)
    {
        // The file bytes are Base64-encoded so they can travel as text inside the object passed to
        // the "download" function.
        await JSRuntime.InvokeVoidAsync("download",new
        {
            ContentStream = Convert.ToBase64String(file.FileContents),
            Filename = file.FileDownloadName,
            ContentType = file.ContentType
        });
    }
}
