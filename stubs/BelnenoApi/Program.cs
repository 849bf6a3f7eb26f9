// Stand-in for the Belneno backend REST API, which can't be had here.
// Minimal API over the JSON files in data/. Routes carry no host constraint, so the absolute hosts
// the client calls (catalog, pricelist, heatmap and logo hosts) are served here too.
using System.Text.Encodings.Web;
using System.Text.Unicode;
using BelnenoApi;
using BelnenoApi.Routes;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);

builder.Services.AddSingleton<DataStore>();
builder.Services.AddSingleton<Tokens>();
// Camel-case names (the ASP.NET default); letters such as å, ä, ö are written as they are.
builder.Services.ConfigureHttpJsonOptions(options =>
    options.SerializerOptions.Encoder = JavaScriptEncoder.Create(UnicodeRanges.All));
builder.Services.AddCors(options => options.AddDefaultPolicy(policy =>
    policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()));

WebApplication app = builder.Build();

app.UseCors();

app.MapLoginRoutes();
app.MapImageRoutes();
app.MapRadioImageRoutes();
app.MapPodcastImageRoutes();
// The Poddindex and radio pages are open to signed-out visitors, and so are the routes they read.
app.MapPodcastRoutes();
app.MapRadioRoutes();

// Data routes answer 401 without a token that this instance issued.
RouteGroupBuilder data = app.MapGroup("").AddEndpointFilter(app.Services.GetRequiredService<Tokens>().Require);
data.MapHomeRoutes();
data.MapSearchRoutes();
data.MapDigitalRoutes();
data.MapReachRoutes();
data.MapOverviewRoutes();
data.MapBaseRoutes();
data.MapPrintRoutes();
data.MapAdvertisingRoutes();

app.Run();

/// <summary>Public so tests can host the stand-in with WebApplicationFactory&lt;Program&gt;.</summary>
public partial class Program
{
}
