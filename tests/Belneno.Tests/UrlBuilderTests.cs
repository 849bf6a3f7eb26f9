/*
 * Checks how UrlBuilder's Begin, the editing calls and ToUrl treat path and query casing, empty
 * values and comma-separated lists.
 */
using Belneno.Web.Builders;
using Xunit;

namespace Belneno.Tests;

public class UrlBuilderTests
{
    [Fact]
    public void SetPath_KeepsQueryForSamePathAndClearsItForAnother()
    {
        // "/S" and "/s" count as the same path, so the URL is kept as it was. A different path
        // comes out lowercased with its query dropped.
        var same = new UrlBuilder().Begin("https://127.0.0.1:5001/S?sort=name").SetPath("/s").ToUrl();
        var other = new UrlBuilder().Begin("https://127.0.0.1:5001/s?sort=name").SetPath("/Start").ToUrl();

        Assert.Equal("https://127.0.0.1:5001/S?sort=name", same);
        Assert.Equal("https://127.0.0.1:5001/start", other);
    }

    [Fact]
    public void UpsertQuery_LowersWritesAndRemovesEmptyValues()
    {
        // Key and value are lowercased, the empty value removes page, and the new key is appended
        // last.
        var url = new UrlBuilder().Begin("https://127.0.0.1:5001/s?page=2&view=list")
            .UpsertQuery("Sort", "Reach")
            .UpsertQuery("page", "")
            .ToUrl();

        Assert.Equal("https://127.0.0.1:5001/s?view=list&sort=reach", url);
    }

    [Fact]
    public void UpsertConcatQuery_TogglesOffAValueGivenInUpperCase()
    {
        // The list value matches case-insensitively, so R01 removes r01.
        var url = new UrlBuilder().Begin("https://127.0.0.1:5001/s?region=r01,r02").UpsertConcatQuery("region", "R01").ToUrl();

        Assert.Equal("https://127.0.0.1:5001/s?region=r02", url);
    }
}
