using Belneno.Web.Builders;
using Xunit;

namespace Belneno.Tests;

public class UrlBuilderTests
{
    [Fact]
    public void SetPath_KeepsQueryForSamePathAndClearsItForAnother()
    {
        var same = new UrlBuilder().Begin("https://localhost/S?sort=name").SetPath("/s").ToUrl();
        var other = new UrlBuilder().Begin("https://localhost/s?sort=name").SetPath("/Start").ToUrl();

        Assert.Equal("https://localhost/S?sort=name", same);
        Assert.Equal("https://localhost/start", other);
    }

    [Fact]
    public void UpsertQuery_LowersWritesAndRemovesEmptyValues()
    {
        var url = new UrlBuilder().Begin("https://localhost/s?page=2&view=list")
            .UpsertQuery("Sort", "Reach")
            .UpsertQuery("page", "")
            .ToUrl();

        Assert.Equal("https://localhost/s?view=list&sort=reach", url);
    }
}
