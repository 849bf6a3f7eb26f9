/*
 * Starts the WebAssembly client. It mounts App at the #app element and HeadOutlet after the head,
 * binds configuration to AppSettings, creates one HttpClient aimed at the API base URL, registers
 * the services and runs the host. AddServices takes the settings and client as arguments, so the
 * registrations can be repeated with another configuration or client. Scoped services in Blazor
 * WebAssembly live for the whole app session, so each scoped service below is in effect one
 * instance per browser tab.
 */
using Blazored.LocalStorage;
using CurrieTechnologies.Razor.SweetAlert2;
using Belneno.Web.Builders;
using Belneno.Web.Providers;
using Belneno.Web.Services;
using Belneno.Web.Utilities;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace Belneno.Web;

public class Program
{
    public static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);
        builder.RootComponents.Add<App>("#app");
        builder.RootComponents.Add<HeadOutlet>("head::after");

        // Missing configuration falls back to a default AppSettings. The Uri constructor on the
        // next line throws if BaseUrl is null or not an absolute address, and startup then stops
        // before anything renders.
        var settings = builder.Configuration.Get<AppSettings>() ?? new AppSettings();
        AddServices(builder.Services, settings, new HttpClient { BaseAddress = new Uri(settings.ClientConfigurations.Api.BaseUrl) });

        await builder.Build().RunAsync();
    }

    /// <summary>
    /// Registers everything the components inject. One HttpClient, pointed at the API, is shared
    /// by the API handler, the sign-in service and the authentication state provider.
    /// </summary>
    public static void AddServices(IServiceCollection services, AppSettings settings, HttpClient http)
    {
        services.AddSingleton(settings);
        // Every consumer receives this same instance, so the bearer header that AuthService sets
        // after sign-in goes with all later API calls.
        services.AddSingleton(http);
        services.AddBlazoredLocalStorage();
        services.AddAuthorizationCore();
        services.AddCascadingAuthenticationState();
        services.AddLocalization();
        // The concrete provider is registered once, and the framework's
        // AuthenticationStateProvider resolves to that same instance. AuthService's
        // MarkUserAsAuthenticated therefore changes the state that authorization components read.
        services.AddScoped<CustomAuthStateProvider>();
        services.AddScoped<AuthenticationStateProvider>(sp => sp.GetRequiredService<CustomAuthStateProvider>());
        services.AddScoped<IUrlBuilder, UrlBuilder>();
        services.AddScoped<ICookieService, CookieService>();
        services.AddScoped<IStorageHandler, StorageHandler>();
        services.AddScoped<IClassProvider, ClassProvider>();
        services.AddScoped<IChartOptionsProvider, ChartOptionsProvider>();
        services.AddScoped<FakeDataStore>();
        services.AddScoped<IApiHandler, ApiHandler>();
        services.AddScoped<IAuthService, AuthService>();
        services.AddScoped<IAppService, AppService>();
        services.AddScoped<IHomeService, HomeService>();
        services.AddScoped<ILayoutService, LayoutService>();
        services.AddScoped<ISearchService, SearchService>();
        services.AddScoped<IMediaService, MediaService>();
        services.AddScoped<IChartService, ChartService>();
        services.AddScoped<ICommonService, CommonService>();
        services.AddScoped<ITechnicalService, TechnicalService>();
        services.AddScoped<IAdvertisingService, AdvertisingService>();
        services.AddScoped<IInfographicsService, InfographicsService>();
        services.AddScoped<IPodService, PodService>();
        services.AddScoped<IRadioService, RadioService>();
        services.AddScoped<SweetAlertService>();
    }
}
