using Belneno.Shared.LegacyModels.Models.Common;
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    /// <summary>
    /// One row of an AuditTable for a given media. Its cells line up by index with the table's
    /// columns.
    /// </summary>
    public class AuditRow
    {
        /// <summary>
        /// Cells start as an empty list, so a row with no data has zero cells, not null.
        /// </summary>
        public AuditRow()
        {
            this.AuditCells = new List<AuditCell>();
        }
        /// <summary>
        /// The id of the media to which the row belongs
        /// </summary>
        public int MediaId { get; set; }
        /// <summary>
        /// The media this rows belongs to (optional)
        /// </summary>
        public string MediaName { get; set; }
        /// <summary>
        /// The type of media connection - "Om allmän data finns tillgänglig för flera utgåvor, visas detta som print=1, commonweb=2". 
        /// </summary>
        public int MediaConnectionTypeId { get; set; }
        /// <summary>
        /// The media type of the media.
        /// </summary>
        public int MediaTypeId { get; set; }
        /// <summary>
        /// If table is click enabled, is there a url to use?
        /// </summary>
        public string ClickUrl { get; set; }
        /// <summary>
        /// Defines the cells in the row
        /// </summary>
        public IList<AuditCell> AuditCells { get; set; }
        /// <summary>
        /// The channel the row stands for, as the audit lookup names it.
        /// </summary>
        public string Label { get; set; }
        public IList<AuditRowValue> TopValues { get; set; } = new List<AuditRowValue>();
    }

    public class AuditRowValue
    {
        public string Name { get; set; }
        public decimal Value { get; set; }
    }
}
