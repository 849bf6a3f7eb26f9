/*
 * Defines the parts of audited circulation views: table columns, header groups, rows with linked
 * cells and top figures over time, dated information comments, and the circulation view model that
 * bundles charts and several families of table rows. Each list on CirculationVM has a paired Any
 * flag that is false when the list is null or empty, so a view can skip sections without null
 * checks. The information partial starts as a new instance.
 */
using Belneno.Web.Models.Partials;
using System.Collections.Generic;

namespace Belneno.Web.Models.ViewModels
{
    public class AuditTableColumn
    {
        /// <summary>
        /// Etikett / titel för kolumn.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// The source label.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Grupperingstext/rubrik för den översta raden av th-element.
        /// </summary>
        public string Group { get; set; }
    }

    /// <summary>
    /// One media's row in an audit table: its id, name and link, the displayed cells, its channel,
    /// and its top figures with their history.
    /// </summary>
    public class AuditTableRow
    {
        public int MediaId { get; set; }
        public string MediaName { get; set; }
        public string Href { get; set; }
        public IList<AuditTableCell> AuditCells { get; set; }
        public string Channel { get; set; }
        public IList<AuditTableRowValue> TopValues { get; set; }
    }

    /// <summary>
    /// A chain's top figure with its audited values over time.
    /// </summary>
    public class AuditTableRowValue
    {
        public string Name { get; set; }
        public decimal Value { get; set; }
        /// <summary>
        /// Entries are nullable, so a period with no audited value can sit in the series as null
        /// alongside periods that have one.
        /// </summary>
        public decimal?[] Values { get; set; }
    }

    public class AuditTableCell
    {
        public string Text { get; set; }
        public string Href { get; set; }
    }

    public class AuditTableGroup
    {
        public string Title { get; set; }
        /// <summary>
        /// Number of columns this header group spans in the table's top header row.
        /// </summary>
        public int Colspan { get; set; }
    }

    public class InfoComment
    {
        public string Code { get; set; }
        public string TypeName { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Joins the two dates with " till "; a null ValidFrom gives text that starts with " till
        /// ".
        /// </summary>
        public string Period => ValidFrom + " till " + ValidTo;
    }

    public class CirculationVM
    {
        public string AuditTypeCode { get; set; }
        public string CirculationChartHeaderName { get; set; }
        public StackedBarChartData<long> TsBarChart { get; set; }
        public bool AnyTsBarChartDatapoints => TsBarChart?.Datapoints?.Any() == true;
        public PieChartData<long> SubscriptionPieChart { get; set; }
        public bool AnySubscriptionPieChartDatapoints => SubscriptionPieChart?.Datapoints?.Any() == true;
        public IList<DailiesTableRow> DailiesTableRows { get; set; }
        public bool AnyDailiesTableRows => DailiesTableRows?.Any() == true;
        public IList<DailiesTableRow> DailiesSimplifiedTableRows { get; set; }
        public bool AnyDailiesSimplifiedTableRows => DailiesSimplifiedTableRows?.Any() == true;
        public IList<DailiesTableRow> DailiesRegulation2013TableRows { get; set; }
        public bool AnyDailiesRegulation2013TableRows => DailiesRegulation2013TableRows?.Any() == true;
        public IList<SimplifiedPaperTableRow> SimplifiedPaperTableRows { get; set; }
        public bool AnySimplifiedPaperTableRows => SimplifiedPaperTableRows?.Any() == true;
        public IList<FreePapersTableRow> FreePapersTableRows { get; set; }
        public bool AnyFreePapersTableRow => FreePapersTableRows?.Any() == true;
        /// <summary>
        /// Magazine rows reuse the DailiesTableRow shape and come in the same plain, simplified and
        /// Regulation2013 variants as the dailies.
        /// </summary>
        public IList<DailiesTableRow> MagazinesTableRows { get; set; }
        public bool AnyMagazinesTableRows => MagazinesTableRows?.Any() == true;
        public IList<DailiesTableRow> MagazinesSimplifiedTableRows { get; set; }
        public bool AnyMagazinesSimplifiedTableRows => MagazinesSimplifiedTableRows?.Any() == true;
        public IList<DailiesTableRow> MagazinesRegulation2013TableRows { get; set; }
        public bool AnyMagazinesRegulation2013TableRows => MagazinesRegulation2013TableRows?.Any() == true;
        public bool IsHiddenByDefault { get; set; }
        public string InfographicsName { get; set; }

        public InfoCommentPartialModel InformationPartial { get; set; } = new InfoCommentPartialModel();
    }
}
