/*
 * Basics of a digital medium: the platform basics plus other contacts, a category and the sources
 * of its Sesame data.
 */
using System.Collections.Generic;

namespace Belneno.Shared.Models.Results;

public class DigitalBasicsResult : PlatformBasics
{
    public List<PlatformContact> OtherContacts { get; set; }
    public Category Category { get; set; }
    public string SesameInterestsSource { get; set; }
    public string SesameSpendingSource { get; set; }
}
