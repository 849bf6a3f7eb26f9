using System.Text;
using System.Text.Json;
using Belneno.Shared.Models.Results;
using Belneno.Web;
using Belneno.Web.Pages;
using Belneno.Web.Providers;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Belneno.Tests;

public class StartTests : ClientTest
{
    public StartTests(StandIn api) : base(api)
    {
    }

    /// <summary>
    /// Wraps every step in WaitForAssertion so that re-renders during loading cannot make a step
    /// fail on a missing element.
    /// </summary>
    private static void Login(IRenderedComponent<Home> home, string user, string password)
    {
        // The inputs and button exist only after the skeleton placeholders are gone.
        home.WaitForAssertion(() => Assert.Empty(home.FindAll(".skeleton-container")));
        // An event that lands while the page renders again is lost with its handler: try again.
        home.WaitForAssertion(() => home.FindAll("input.theme")[0].Change(user));
        home.WaitForAssertion(() => home.FindAll("input.theme")[1].Change(password));
        // First throws while the button is missing, and WaitForAssertion treats that as a
        // retryable failure.
        home.WaitForAssertion(() => home.FindAll("a.btn").First(a => a.TextContent == "Logga in").Click());
    }

    [Fact]
    public void SignIn_LandsOnReturnUrl_WhileRefusalsShowTheErrorAndStaySignedOut()
    {
        // The returnUrl is percent-encoded "/s?view=detailed", and after a successful login the
        // test expects it decoded as the landing path.
        Navigation.NavigateTo("/?returnUrl=%2Fs%3Fview%3Ddetailed");
        var home = Render<Home>();

        Login(home, "demo", "wrong");
        home.WaitForAssertion(() => Assert.Contains("fel användarnamn eller lösenord", home.Find(".alert-danger").TextContent));
        // An empty password must get the same refusal message as a wrong one.
        Login(home, "demo", "");
        home.WaitForAssertion(() => Assert.Contains("fel användarnamn eller lösenord", home.Find(".alert-danger").TextContent));
        // Together with the next line, this proves the refusals set no bearer header and left the
        // page, with its returnUrl, where it was.
        Assert.Null(Http.DefaultRequestHeaders.Authorization);
        Assert.EndsWith("/?returnUrl=%2Fs%3Fview%3Ddetailed", Navigation.Uri);

        Login(home, "demo", "belneno");
        home.WaitForAssertion(() => Assert.EndsWith("/s?view=detailed", Navigation.Uri));
        Assert.Equal("Bearer", Http.DefaultRequestHeaders.Authorization?.Scheme);
        home.WaitForAssertion(() => Assert.Contains("Användarnamn: demo", home.Markup));
    }

    [Fact]
    public void SignIn_WithoutReturnUrl_LandsOnStart()
    {
        var home = Render<Home>();
        Login(home, "demo", "belneno");
        // With no returnUrl in the address, a successful login falls back to /start.
        home.WaitForAssertion(() => Assert.EndsWith("/start", Navigation.Uri));
    }

    [Fact]
    public async Task Logout_ForgetsTheUserAndReturnsToTheLoginPage()
    {
        await SignIn();
        Navigation.NavigateTo("/logout");
        Render<Logout>();

        // The logout page redirects to the root.
        Assert.Equal("http://localhost/", Navigation.Uri);
        Assert.Null(Http.DefaultRequestHeaders.Authorization);
        // Logout must clear both the stored user and the ".TSAUTH" cookie through JS interop.
        JSInterop.VerifyInvoke("localStorage.removeItem");
        Assert.Contains(JSInterop.Invocations, i => i.Identifier == "deleteCookie" && (string?)i.Arguments[0] == ".TSAUTH");
    }

    [Fact]
    public async Task Home_ShowsFourTopFiveLists_LinkingToEachMediumsPage()
    {
        await SignIn();
        var home = Render<Home>();

        home.WaitForAssertion(() => Assert.Equal(4, home.FindAll("a").Count(a => a.TextContent.Contains("Topp 5"))));
        // Strips the label so that only the medium names remain, in page order.
        var titles = home.FindAll("a").Where(a => a.TextContent.Contains("Topp 5")).Select(a => a.TextContent.Replace("Topp 5", "").Trim());
        Assert.Equal(new[] { "Totaldigital", "Dagspress", "Tidskrifter", "Paket" }, titles);
        var links = home.FindAll(".small-list--left a").Select(a => new Uri(a.GetAttribute("href")!).AbsolutePath).ToList();
        Assert.Equal(18, links.Count);
        Assert.Contains("/basep/basefr/daily/morgonposten/basics", links);
        // Every entry link must match /basep/basefr/{medium}/{brand}/basics, with segments made of
        // lowercase letters and hyphens.
        Assert.All(links, path => Assert.Matches("^/basep/basefr/[a-z-]+/[a-z-]+/basics$", path));
    }

    [Fact]
    public async Task Start_ShowsBrandCards_DetailedViewAndDailyOrderComeFromTheStandIn()
    {
        await SignIn();
        Navigation.NavigateTo("/start");
        var start = Render<Belneno.Web.Pages.Index>();
        start.WaitForAssertion(() => Assert.NotEmpty(start.FindAll(".small-brand--content")));
        // The default view shows cards and no detailed table.
        Assert.Empty(start.FindAll(".small-brand-detailed"));
        Assert.Contains("Topp 5", start.Markup);
        // Weekly reach values in the left column must arrive in descending order.
        var weekly = Reaches(start, ".small-brand--left .small-brand--data");
        Assert.Equal(weekly.OrderByDescending(x => x), weekly);

        // Navigating the already rendered component makes it re-render with the detailed table in
        // place of the cards.
        Navigation.NavigateTo("/b?view=detailed&time=daily");
        start.WaitForAssertion(() => Assert.NotEmpty(start.FindAll(".small-brand-detailed td")));
        Assert.Empty(start.FindAll(".small-brand--content"));

        Navigation.NavigateTo("/b?time=daily");
        start.WaitForAssertion(() =>
        {
            var daily = Reaches(start, ".small-brand--right .small-brand--data");
            Assert.Equal(daily.OrderByDescending(x => x), daily);
            // The left column must no longer be in the weekly order, which shows the daily request
            // returned differently ranked data.
            Assert.NotEqual(weekly.OrderByDescending(x => x), Reaches(start, ".small-brand--left .small-brand--data"));
        });

        // The logo's link back to /start reloads the week ranking.
        Navigation.NavigateTo("/start");
        start.WaitForAssertion(() => Assert.Equal(weekly, Reaches(start, ".small-brand--left .small-brand--data")));
    }

    /// <summary>
    /// Keeps only the digits before parsing, so "1 234 500" becomes 1234500. Text with no digits
    /// makes int.Parse throw, which WaitForAssertion retries.
    /// </summary>
    private static List<int> Reaches(IRenderedComponent<Belneno.Web.Pages.Index> page, string selector) =>
        page.FindAll(selector).Select(e => int.Parse(new string(e.TextContent.Where(char.IsDigit).ToArray()))).ToList();

    [Fact]
    public void AuthorizedPage_SignedOut_SendsTheUserToLoginWithReturnUrl()
    {
        Navigation.NavigateTo("/start");
        // App routes the signed-out user to the login page with the full requested URL
        // percent-encoded in returnUrl.
        Render<App>();

        Assert.Matches(@"^https?://localhost/\?returnUrl=https?%3A%2F%2Flocalhost%2Fstart$", Navigation.Uri);
    }

    [Fact]
    public async Task StoredToken_CountsUntilItExpires_AndIsSentAgainAfterAReload()
    {
        var provider = Services.GetRequiredService<CustomAuthStateProvider>();
        // A token that expired a minute ago must leave the user unauthenticated and set no header.
        // The later Setup replaces this result.
        JSInterop.Setup<string>("localStorage.getItem", "user").SetResult(Stored(DateTimeOffset.UtcNow.AddMinutes(-1)));
        Assert.False((await provider.GetAuthenticationStateAsync()).User.Identity!.IsAuthenticated);
        Assert.Null(Http.DefaultRequestHeaders.Authorization);

        JSInterop.Setup<string>("localStorage.getItem", "user").SetResult(Stored(DateTimeOffset.UtcNow.AddMinutes(5)));
        var state = await provider.GetAuthenticationStateAsync();
        Assert.Equal("demo", state.User.Identity!.Name);
        Assert.Equal("Bearer", Http.DefaultRequestHeaders.Authorization?.Scheme);
    }

    private static string Stored(DateTimeOffset expires)
    {
        // Base64url without padding: '+' becomes '-', '/' becomes '_', and trailing '=' is
        // removed.
        static string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        // Three dot-separated segments, with the payload carrying the name and exp in Unix
        // seconds.
        var token = $"{Part("{\"alg\":\"HS256\"}")}.{Part($"{{\"name\":\"demo\",\"exp\":{expires.ToUnixTimeSeconds()}}}")}.sig";
        var json = JsonSerializer.Serialize(new LoginResult { AToken = token, Username = "demo" });
        // The whole LoginResult JSON is stored as standard Base64, padding included.
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
    }
}
