/*
 * Holds what a medium's basics page shows: flags that pick which sections apply, the cover,
 * contacts, audit and membership facts, categories and chart data. Derived properties turn these
 * into display text and emptiness checks, so a view can skip a section with nothing in it.
 * Contacts are grouped by label each time they are read. The three membership flags become "Ja" or
 * "Nej", and null counts as "Nej". The heatmap starts with its own list holding the shared
 * constant nodes, so adding or removing nodes on one page leaves the constant list unchanged.
 */
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Web.Constants;

namespace Belneno.Web.Models.ViewModels;

/// <summary>
/// Basics page of a print or digital medium: the base basics charts and tables plus the medium's
/// cover, contacts, audit facts, memberships, categories, advertisers, subscriptions and heatmap.
/// </summary>
public class PlatformBasicsVM : BaseBasicsVM
{
	public CustomerRoles CustomerRoles { get; set; }
	public string? AuditTypeCode { get; set; }
	/// <summary>
	/// This flag is set on its own and nothing ties it to CustomerRoles; IsOnlyOrvesto reads the
	/// role, not this flag.
	/// </summary>
	public bool IsOrvesto { get; set; }
	/// <summary>
	/// A medium known only from the Orvesto survey has no audited facts to show beside the charts.
	/// </summary>
	public bool IsOnlyOrvesto => CustomerRoles == CustomerRoles.Orvesto;
	/// <summary>
	/// The comparison is exact and case-sensitive, and a null AuditTypeCode gives false.
	/// </summary>
	public bool IsTsDistribution => AuditTypeCode == "MGRP:TS DIST";
	public bool HasDailyCirculation { get; set; }

	public int CoverPictureId { get; set; }
	public string? CoverPictureText { get; set; }

	/// <summary>
	/// Contacts whose Label is null are grouped together under a null label.
	/// </summary>
	public IList<ContactDetails>? ContactDetails { get; set; }
	/// <summary>
	/// Contacts under the same label share one row, in the order the labels first appear.
	/// </summary>
	public IList<GroupedContactDetails> GroupedContactDetails => (ContactDetails ?? new List<ContactDetails>())
		.GroupBy(x => x.Label)
		.Select(x => new GroupedContactDetails { Label = x.Key, ContactDetails = x.ToList() })
		.ToList();
	/// <summary>
	/// This rebuilds the whole grouping on every read, so checking it and then looping
	/// GroupedContactDetails groups twice; a null or empty ContactDetails gives false.
	/// </summary>
	public bool AnyGroupedContactDetails => GroupedContactDetails.Any();

	public IList<KeyValuePair<string, string>>? CirculationInformation { get; set; }
	public IList<KeyValuePair<string, string>>? CoverageInformation { get; set; }
	public IList<KeyValuePair<string, string>>? ReachInformation { get; set; }
	public string? MunicipalityName { get; set; }
	public IList<LinkInformation>? PackageInformation { get; set; }
	public IList<LinkInformation>? MediaHouseInformation { get; set; }

	public string? TargetAudience { get; set; }
	public string? Subject { get; set; }
	public string? OrganMediaText { get; set; }
	public string? Politics { get; set; }
	public string? Frequency { get; set; }
	public string? PublishingDays { get; set; }
	public string? Founded { get; set; }
	public string? FormattedPublishers { get; set; }
	public IList<string>? PeriodicalCategory { get; set; }
	public IList<string>? DailyCategory { get; set; }

	public bool? MemberTU { get; set; }
	/// <summary>
	/// Only true gives "Ja"; false and null both give "Nej". The same rule holds for ST and GF
	/// below.
	/// </summary>
	public string FormattedMemberTU => MemberTU == true ? "Ja" : "Nej";
	public bool? MemberST { get; set; }
	public string FormattedMemberST => MemberST == true ? "Ja" : "Nej";
	public bool? MemberGF { get; set; }
	public string FormattedMemberGF => MemberGF == true ? "Ja" : "Nej";

	public string? CurrentPeriod { get; set; }
	public int CurrentPeriodYear { get; set; }
	public int OutOfRange { get; set; }
	public int OutOfRangeStart { get; set; }
	public int OutOfRangeEnd { get; set; }

	public string? ConsumerTableSource { get; set; }

	public BarChartData<long>? AdvertiserHBarChart { get; set; }
	/// <summary>
	/// A null chart, null Datapoints or an empty list each give false, because comparing a bool?
	/// with true treats null as false.
	/// </summary>
	public bool AnyAdvertiserChartData => AdvertiserHBarChart?.Datapoints?.Any() == true;
	public string? AdvertiserHBarChartSource { get; set; }

	public LineChartData<long>? SubscriptionLineChart { get; set; }
	public bool AnySubscriptionLineChartDatapoints => SubscriptionLineChart?.Datapoints?.Any() == true;

	/// <summary>
	/// A copy of the constant node list, as in HouseholdVM.
	/// </summary>
	public List<HeatmapNodeModel> MapNodes { get; set; } = new(MapConstants.HeatmapNodes);
	/// <summary>
	/// A node counts as active only when its Value is neither null nor empty; a MapNodes set to
	/// null gives false.
	/// </summary>
	public bool AnyActiveMapNodes => MapNodes?.Any(x => !string.IsNullOrEmpty(x.Value)) == true;

	public EditorialVM EditorialVM { get; set; } = new();
}

public class LinkInformation
{
	public string? Text { get; set; }
	public string? NameFriendly { get; set; }
	public string? Href { get; set; }
}

public class ContactDetails
{
	public string? Label { get; set; }
	public string? Text { get; set; }
	public string? Email { get; set; }
	/// <summary>
	/// Concatenation turns a null Email into an empty string, so the result is just "mailto:".
	/// </summary>
	public string EmailHref => "mailto:" + Email;
	public string? Phone { get; set; }
	public string? PostalCode { get; set; }
	public string? City { get; set; }
	/// <summary>
	/// A missing part leaves a stray space: PostalCode "11122" with City null gives "11122 ".
	/// </summary>
	public string FullAddress => $"{PostalCode} {City}";
	public string? Ftp { get; set; }
	public string FtpHref => "ftp://" + Ftp;
}

public class GroupedContactDetails
{
	public string? Label { get; set; }
	public IList<ContactDetails> ContactDetails { get; set; } = new List<ContactDetails>();
}
