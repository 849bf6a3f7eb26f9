using Belneno.Web;
using Bunit;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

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

    protected ClientTest(StandIn api)
    {
        Http = new HttpClient(api.Server.CreateHandler()) { BaseAddress = new Uri(ApiUrl) };
        var settings = new AppSettings();
        settings.ClientConfigurations.Api.BaseUrl = ApiUrl;
        Belneno.Web.Program.AddServices(Services, settings, Http);
        JSInterop.Mode = JSRuntimeMode.Loose;
    }
}
