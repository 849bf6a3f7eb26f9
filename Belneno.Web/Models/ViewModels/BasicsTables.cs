namespace Belneno.Web.Models.ViewModels;

/// <summary>
/// Top interests of a medium's audience; the filtered rows are those of the chosen target group.
/// </summary>
public class InterestTable
{
	public int MediaId { get; set; }
	public string? MediaName { get; set; }
	public string? Source { get; set; }
	public IList<InterestTableRow>? InterestTableRows { get; set; }
	public bool AnyInterestTableRows => InterestTableRows?.Any() ?? false;
	public IList<InterestTableRow>? FilteredInterestTableRows { get; set; }
	public bool AnyFilteredInterestTableRows => FilteredInterestTableRows?.Any() ?? false;
}

public class InterestTableRow
{
	public string? Label { get; set; }
	public float Index { get; set; }
	public string FormattedIndex => $"{Index:n0}";
	public float Reach { get; set; }
	public string FormattedReach => $"{Reach:n0}";
}

/// <summary>
/// Top spending of a medium's audience, laid out like InterestTable.
/// </summary>
public class SpendingTable
{
	public int MediaId { get; set; }
	public string? MediaName { get; set; }
	public string? Source { get; set; }
	public IList<SpendingTableRow>? Rows { get; set; }
	public bool AnyRows => Rows?.Any() ?? false;
	public IList<SpendingTableRow>? FilteredRows { get; set; }
	public bool AnyFilteredRows => FilteredRows?.Any() ?? false;
}

public class SpendingTableRow
{
	public string? Label { get; set; }
	public float Index { get; set; }
	public string FormattedIndex => $"{Index:n0}";
	public float Amount { get; set; }
	public string FormattedAmount => $"{Amount:n0}";
}
