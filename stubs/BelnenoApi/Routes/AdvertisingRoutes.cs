// Stand-in for the Belneno backend REST API, which can't be had here.
// Advertising (data/prices.json): a medium's price lists, and on the price-list and catalog hosts the rows
// of one list (print and digital prices, discounts, additions, supplements) and a medium's advertising
// texts. The catalog host's editorial schedules are served by OverviewRoutes.

namespace BelnenoApi.Routes;

public record PriceData(PriceList[] PriceLists, TypedText[] MediaTexts, Reference[] References);

/// <summary>Tabs: names of the client's AdvertisingTabs, comma-separated.</summary>
public record PriceList(int Id, int Medium, DateTime ValidFrom, DateTime ValidTo, string Tabs, Price[]? Prices, Term[]? Discounts,
    TypedText[]? DiscountTexts, Term[]? Additions, TypedText[]? AdditionTexts, SupplementPrice[]? Supplements);

/// <summary>Print prices name a position and variant; digital prices a section, an alternative amount and a unit.</summary>
public record Price(string Format, string? FormatName, decimal Amount, string? Position, string? Variant, string? Weekdays,
    string? Section, decimal? AltAmount, string? Unit);

/// <summary>A discount or an addition.</summary>
public record Term(string Type, string Brief, string? Position, string? Text);

/// <summary>A text of a type; Medium (by id) where a list holds several media's texts.</summary>
public record TypedText(string Type, string Text, int Medium = 0);

public record SupplementPrice(string Type, string Paper, int? MaxWeight, string? Text);

public record Reference(int Medium, string Message);

public static class AdvertisingRoutes
{
    public static void MapAdvertisingRoutes(this IEndpointRouteBuilder app)
    {
        // The medium's price lists, newest first. ValidFrom/ValidTo come as the API's "/Date(ms)/" text,
        // the milliseconds of midnight Swedish (winter) time.
        app.MapGet("prices/{friendly}/{platform}", (string friendly, string platform, DataStore data) =>
        {
            if (PrintRoutes.Find(data, friendly, platform) is not { } medium) return Results.NotFound();
            PriceData prices = Prices(data);
            return Results.Ok(new
            {
                mediaTypeId = medium.MediaTypeId,
                messages = Array.Empty<string>(),
                references = prices.References.Where(r => r.Medium == medium.Id).Select(r => new { message = r.Message }),
                priceLists = prices.PriceLists.Where(l => l.Medium == medium.Id).OrderByDescending(l => l.ValidFrom).Select(l => new
                {
                    id = l.Id, validFrom = Ms(l.ValidFrom), validTo = Ms(l.ValidTo), mediaId = l.Medium, advertisingTabsRaw = l.Tabs
                })
            });
        });

        // Price-list host. An unknown list id (the client asks for "0" when a medium has none) has no rows.
        // Print prices: grouped by position, each group's tables by variant.
        app.MapGet("Advertising/Print/Prices/{id}", (string id, DataStore data) =>
        {
            Price[] prices = List(data, id)?.Prices ?? [];
            string?[] positions = Names(prices.Select(p => p.Position)), variants = Names(prices.Select(p => p.Variant));
            (string, string?)[] formats = prices.Select(p => (p.Format, p.FormatName)).Distinct().ToArray();
            return new
            {
                prices = prices.Select((p, i) => new
                {
                    id = i + 1, weekdays = p.Weekdays, amount = p.Amount, mediaPositionId = Id(positions, p.Position),
                    priceVariantId = Id(variants, p.Variant), mediaFormatId = Array.IndexOf(formats, (p.Format, p.FormatName)) + 1
                }),
                mediaPositions = positions.Select((name, i) => new { id = i + 1, name }),
                priceVariants = variants.Select((name, i) => new { id = i + 1, name }),
                mediaFormats = formats.Select((f, i) => new { id = i + 1, shortName = f.Item1, name = f.Item2 }),
                mediaSections = Array.Empty<object>()
            };
        });

        // Digital prices: grouped by section; a price with an alternative amount comes twice, the
        // alternative with the higher id.
        app.MapGet("Advertising/Digital/Prices/{id}", (string id, DataStore data) =>
        {
            Price[] prices = List(data, id)?.Prices ?? [];
            string?[] sections = Names(prices.Select(p => p.Section));
            (string, string?)[] formats = prices.Select(p => (p.Format, p.FormatName)).Distinct().ToArray();
            return new
            {
                prices = prices.SelectMany((p, i) => new[] { p.Amount, p.AltAmount }.OfType<decimal>().Select((amount, alt) => new
                {
                    id = 2 * i + alt + 1, amount, amountUnitName = p.Unit, mediaSectionId = Id(sections, p.Section),
                    priceVariantId = 1, mediaFormatId = Array.IndexOf(formats, (p.Format, p.FormatName)) + 1
                })),
                mediaSections = sections.Select((name, i) => new { id = i + 1, name }),
                mediaFormats = formats.Select((f, i) => new { id = i + 1, shortName = f.Item1, name = f.Item2 }),
                mediaPositions = Array.Empty<object>()
            };
        });

        app.MapGet("Advertising/Print/Discounts/{id}", (string id, DataStore data) => new
        {
            discounts = (List(data, id)?.Discounts ?? []).Select(d => new
            {
                discountTypeName = d.Type, brief = d.Brief, mediaPosition = new { name = d.Position }, text = d.Text
            }),
            mediaTexts = Texts(List(data, id)?.DiscountTexts)
        });

        app.MapGet("Advertising/Print/Additions/{id}", (string id, DataStore data) => new
        {
            additionGroups = (List(data, id)?.Additions ?? []).Select(a => new
            {
                additionType = new { name = a.Type }, additions = new[] { new { brief = a.Brief } }, mediaPosition = new { name = a.Position }, text = a.Text
            }),
            mediaTexts = Texts(List(data, id)?.AdditionTexts)
        });

        app.MapGet("Advertising/Print/Supplements/{id}", (string id, DataStore data) => new
        {
            supplements = (List(data, id)?.Supplements ?? []).Select(s => new
            {
                supplementTypeName = s.Type, paperTypeName = s.Paper, maxWeight = s.MaxWeight, text = s.Text
            })
        });

        // A medium's advertising information, by media id.
        app.MapGet("Advertising/Print/MediaTexts/{mediaId:int}", (int mediaId, DataStore data) => new
        {
            mediaTexts = Texts(Prices(data).MediaTexts.Where(t => t.Medium == mediaId))
        });
    }

    private static PriceData Prices(DataStore data) => data.Load<PriceData>("prices.json");

    private static PriceList? List(DataStore data, string id) => Prices(data).PriceLists.FirstOrDefault(l => l.Id.ToString() == id);

    private static string?[] Names(IEnumerable<string?> names) => names.Where(n => n != null).Distinct().ToArray();

    private static int? Id(string?[] names, string? name) => name == null ? null : Array.IndexOf(names, name) + 1;

    private static object[] Texts(IEnumerable<TypedText>? texts) =>
        (texts ?? []).Select((t, i) => (object)new { id = i + 1, textTypeName = t.Type, text = t.Text }).ToArray();

    private static string Ms(DateTime date) =>
        $"/Date({new DateTimeOffset(date, TimeSpan.FromHours(1)).ToUnixTimeMilliseconds()})/";
}
