using Belneno.Web;
using Belneno.Web.Models;
using Belneno.Web.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

// The pages wait on timers and on the stand-in; one test at a time keeps their timing steady.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belneno.Tests;

/// <summary>
/// The API stand-in, hosted in-process for one test class.
/// </summary>
public sealed class StandIn : WebApplicationFactory<Program>
{
}

/// <summary>
/// A bunit context with the client's services registered by the client's own Program, over an
/// HttpClient whose every request, whatever its host, goes to the in-process stand-in.
/// </summary>
public abstract class ClientTest : BunitContext, IClassFixture<StandIn>
{
    protected const string ApiUrl = "https://127.0.0.1:5081/";

    protected readonly HttpClient Http;

    static ClientTest()
    {
        // The stand-in starts with the first test of a class; the first answers take a while.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
    }

    protected ClientTest(StandIn api)
    {
        Http = new HttpClient(api.Server.CreateHandler()) { BaseAddress = new Uri(ApiUrl) };
        var settings = new AppSettings();
        settings.ClientConfigurations.Api.BaseUrl = ApiUrl;
        // bunit's placeholders for authorization give way to the client's own.
        Services.RemoveAll<IAuthorizationService>();
        Services.RemoveAll<IAuthorizationPolicyProvider>();
        Belneno.Web.Program.AddServices(Services, settings, Http);
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    /// <summary>
    /// Path and query of the last navigation. Links built by UrlBuilder name the port (localhost:80),
    /// which bunit counts as leaving the app, so it keeps them in its history only.
    /// </summary>
    protected string LastNavigation
    {
        get
        {
            var uri = Services.GetRequiredService<BunitNavigationManager>().History.First().Uri;
            return new Uri(new Uri(Navigation.BaseUri), uri.ToString()).PathAndQuery;
        }
    }

    /// <summary>
    /// Waits until the page's markup stays the same for a moment: pages that load twice (once
    /// for their address and again after redirecting) are then done with both loads.
    /// </summary>
    protected static void Settle<TComponent>(IRenderedComponent<TComponent> page) where TComponent : IComponent
    {
        string last;
        do
        {
            last = page.Markup;
            Thread.Sleep(300);
        }
        while (last != page.Markup);
    }

    /// <summary>
    /// Signs in as the stand-in's user through the client's own sign-in service.
    /// </summary>
    protected Task SignIn() => Services.GetRequiredService<IAuthService>().Login(new LoginModel { Username = "demo", Password = "belneno" });
}
