/*
 * Extends PlatformBasics with print details: contacts, three nullable membership flags, texts,
 * frequency and publishing-day strings, two categories, source strings for the inherited spending
 * and interest items, and an out-of-range period.
 */
using System.Collections.Generic;
using Belneno.Shared.Models.Items;

namespace Belneno.Shared.Models.Results;

public class PrintBasicsResult : PlatformBasics
{
    public List<PlatformContact> Contacts { get; set; }
    public bool? MemberTU { get; set; }
    public bool? MemberST { get; set; }
    public bool? MemberGF { get; set; }
    public MediaText OrganMediaText { get; set; }
    public string Frequency { get; set; }
    public string PublishingDays { get; set; }
    public Category DailyCategory { get; set; }
    public Category PeriodicalCategory { get; set; }
    public MediaText SubjectMediaText { get; set; }
    public string SesameInterestsSource { get; set; }
    public string SesameSpendingSource { get; set; }
    public OutOfRangePeriod OutOfRangePeriod { get; set; }
}
