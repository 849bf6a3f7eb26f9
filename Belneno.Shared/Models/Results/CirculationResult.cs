using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.Models.Results;

/// <summary>
/// Audited circulation of a print medium, one list for each kind of certificate. A kind the medium
/// has no figures for stays null.
/// </summary>
public class CirculationResult : MediaBase
{
    public CirculationRow[] DailiesSimplified { get; set; }
    public CirculationRow[] DailiesRegulation2013 { get; set; }
    public CirculationRow[] Dailies { get; set; }
    public CirculationRow[] SimplifiedPapers { get; set; }
    public CirculationRow[] PeriodicalsSimplified { get; set; }
    public CirculationRow[] PeriodicalsRegulation2013 { get; set; }
    public CirculationRow[] Periodicals { get; set; }
    public CirculationRow[] FreePapers { get; set; }
}

/// <summary>
/// One certified period; each kind of certificate fills only the copy figures it reports.
/// </summary>
public class CirculationRow
{
    public int MediaId { get; set; }
    public int Year { get; set; }
    public string PeriodName { get; set; }
    public string Day { get; set; }
    public int Serial { get; set; }
    public string VariantName { get; set; }
    public Region Region { get; set; }
    public int? Issues { get; set; }
    public int? Circulation { get; set; }
    public int? PreviousCirculation { get; set; }
    public float? DegreeOfPayment { get; set; }
    public string Note { get; set; }
    public string OddPeriodNote { get; set; }
    public int? FullyPaid { get; set; }
    public int? Discount { get; set; }
    public int? Discount1To25 { get; set; }
    public int? Discount25To50 { get; set; }
    public int? Discount50To99 { get; set; }
    public int? Block { get; set; }
    public int? SingleCopies { get; set; }
    public int? SingleCopies1To50 { get; set; }
    public int? SingleCopies50To99 { get; set; }
    public int? FreeCopies { get; set; }
    public int? FreeCopiesDocumented { get; set; }
    public int? FreeCopiesOther { get; set; }
    public int? FreeCopiesTemporary { get; set; }
    public int? MemberCopies { get; set; }
    public int? PostalCopies { get; set; }
    public int? AddressedCopies { get; set; }
    public int? UnaddressedCopies { get; set; }
    public int? BulkCopies { get; set; }
}
