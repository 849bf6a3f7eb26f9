using Belneno.Shared.LegacyModels.Models.Basics;

namespace Belneno.Shared.Models.Results;

/// <summary>
/// Basics of a base medium (brand, owner, media house): contacts, KPIs, messages, the audit table
/// of its media, reach, and Sesame interests and spending.
/// </summary>
public class BaseBasicsResult : MediaBase
{
    public string Description { get; set; }
    public BaseContact[] Contacts { get; set; }
    public KPI[] KPIs { get; set; }
    public Message[] Messages { get; set; }
    public AuditTable AuditTable { get; set; }
    public ReachItem[] ReachItems { get; set; }
    public SesameItem[] SesameInterests { get; set; }
    public SesameItem[] FilteredSesameInterests { get; set; }
    public string SesameInterestsSource { get; set; }
    public SesameItem[] SesameSpending { get; set; }
    public SesameItem[] FilteredSesameSpending { get; set; }
    public string SesameSpendingSource { get; set; }
    public bool IsGoldStandard { get; set; }
}

public class BaseContact
{
    public string Address { get; set; }
    public string PostalCode { get; set; }
    public string City { get; set; }
    public string VisitingAddress { get; set; }
    public string VisitingCity { get; set; }
    public string Phone { get; set; }
    public string Email { get; set; }
}
