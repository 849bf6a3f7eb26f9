using System.Collections.Generic;
using Belneno.Shared.LegacyModels.Enums;

namespace Belneno.Shared
{
    /// <summary>
    /// Identity, audit kind and current periods that every media result and view model carries.
    /// </summary>
    public class MediaBase
    {
        public int MediaId { get; set; }
        public string MediaName { get; set; }
        public MediaTypes MediaType { get; set; }
        public CustomerRoles CustomerRoles { get; set; }
        public string AuditTypeCode { get; set; }
        public bool IsOrvesto { get; set; }
        public List<CurrentPeriod> CurrentPeriods { get; set; }
        public List<Comment> Comments { get; set; }
    }

    /// <summary>
    /// The period a source (Code such as CIRCULATION, REACH or RM) currently reports.
    /// </summary>
    public class CurrentPeriod
    {
        public string Code { get; set; }
        public string Source { get; set; }
        public int Year { get; set; }
        public string MonthName { get; set; }
        public string PeriodTo { get; set; }
    }

    /// <summary>
    /// A published comment on a medium. ValidFrom and ValidTo come as text from the API.
    /// </summary>
    public class Comment
    {
        public string Code { get; set; }
        public string Text { get; set; }
        public string TypeName { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
    }
}
