// Replacement for the package CurrieTechnologies.Razor.SweetAlert2, which no registry here serves.
// Holds only what Belneno.Web calls; written from those callers.
using System.Text.Json.Serialization;
using Microsoft.JSInterop;

namespace CurrieTechnologies.Razor.SweetAlert2;

[JsonConverter(typeof(JsonStringEnumConverter))]
public enum SweetAlertIcon
{
    Info
}

/// <summary>The options the callers set; the script reads them by their camelCase names.</summary>
public class SweetAlertOptions
{
    public bool Toast { get; set; }
    public string? Title { get; set; }
    public string? Html { get; set; }
    public string? Background { get; set; }
    public string? Color { get; set; }
    public SweetAlertIcon? Icon { get; set; }
    public bool ShowCancelButton { get; set; }
    public bool ShowConfirmButton { get; set; } = true;
    public string? Position { get; set; }
    /// <summary>Milliseconds until the message closes by itself; none keeps it until closed.</summary>
    public int? Timer { get; set; }
}

/// <summary>
/// Shows a message or toast in the page through the library's own script module, loaded on first use.
/// Register it as a scoped service.
/// </summary>
public class SweetAlertService
{
    private readonly IJSRuntime js;
    private IJSObjectReference? module;

    public SweetAlertService(IJSRuntime js) => this.js = js;

    public async Task FireAsync(SweetAlertOptions options)
    {
        module ??= await js.InvokeAsync<IJSObjectReference>("import", "./_content/CurrieTechnologies.Razor.SweetAlert2/sweetalert2.js");
        await module.InvokeVoidAsync("fire", options);
    }
}
