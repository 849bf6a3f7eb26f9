// Stand-in for the Belneno backend REST API, which can't be had here.
// The data of the overview pages: the tabs of each platform (menus.json), print facts per medium
// (print.json) and the population's interests and spending by gender and age (consumer.json).

namespace BelnenoApi;

/// <summary>Print facts of one medium (Id as in media.json). Dates are yyyy-MM-dd.</summary>
public record PrintFacts(
    int Id,
    string? Founded,
    string? HomePage,
    string? Frequency,
    string? PublishingDays,
    string? Municipality,
    bool? MemberTU,
    bool? MemberST,
    bool? MemberGF,
    string? TargetText,
    string? SubjectText,
    string? OrganText,
    string[]? Categories,
    int[]? Packages,
    PrintComment[]? Comments,
    PrintContact[]? Contacts,
    PrintAdvertiser[]? Advertisers,
    CirculationSeries[]? Circulation,
    OrderText[]? OrderTexts,
    EditorialSchedule[]? EditorialSchedules);

public record PrintComment(string Code, string TypeName, string Text, DateTime ValidFrom, DateTime? ValidTo);

public record PrintContact(string Label, string? Text, string? Email, string? Phone, string? PostalCode, string? City, string? Ftp);

public record PrintAdvertiser(string Advertiser, long Value);

/// <summary>Copies of one circulation type, one figure a year from FromYear on.</summary>
public record CirculationSeries(string Type, string Order, int FromYear, long[] Values);

public record OrderText(int Id, string TextTypeName, string Text);

public record EditorialSchedule(int Id, string Name, string Section, string Region, string Year, BookingRule[] BookingRules, Edition[] Editions);

public record BookingRule(string Position, string Days, TimeTypeItem BookingDay, TimeTypeItem CancellationDay, TimeTypeItem MaterialDay);

public record TimeTypeItem(int? Value, string Unit, string Time);

public record Edition(string Number, string Name, string DateName, DateType BookingDay, DateType CancellationDay, DateType MaterialDay);

public record DateType(string DateName, bool Manual);

/// <summary>An interest (percent of each gender's age groups) or a spending (kr a year per person), by gender code.</summary>
public record ConsumerItem(string Name, Dictionary<string, double[]> ByGender);

public record ConsumerData(string InterestsSource, string SpendingSource, ConsumerItem[] Interests, ConsumerItem[] Spending);

public partial class DataStore
{
    public Dictionary<string, string[]> Tabs() => Load<Dictionary<string, string[]>>("menus.json");

    public PrintFacts[] Print() => Load<PrintFacts[]>("print.json");

    public ConsumerData Consumer() => Load<ConsumerData>("consumer.json");
}
