namespace Belneno.Shared.Models.Results;

/// <summary>
/// The audit figures of one channel: one series of values over time for each chain.
/// </summary>
public class AuditRowResult
{
    public AuditChainResult[] AuditResult { get; set; }
}

public class AuditChainResult
{
    public string Chain { get; set; }
    public decimal[] Times { get; set; }
}
