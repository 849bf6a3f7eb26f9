using System;
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    /// <summary>
    /// Table of audit figures. Columns and rows are matched by position, so a row's cell count
    /// should equal the column count.
    /// </summary>
    public class AuditTable
    {
        /// <summary>
        /// Both lists start empty, so an empty table has no columns and no rows rather than nulls.
        /// </summary>
        public AuditTable()
        {
            this.AuditColumns = new List<AuditColumn>();
            this.AuditRows = new List<AuditRow>();
        }
        /// <summary>
        /// <para>
        /// Instructions
        /// If the data is "ad hoc" style - the primary group on rows is media.
        /// If the data is "Audit" style - the primary group on rows is data type/source, and has seperate tables per media.
        /// </para>
        /// <para>
        /// Experemintal
        /// Audit type,
        /// Average type,
        /// </para>
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Collumns explains the content of the corresponding cell of a row with the same index. Each collumn explaines a coresponding property in the collection
        /// </summary>
        public IList<AuditColumn> AuditColumns { get; set; }
        /// <summary>
        /// Rows depends on the presentation
        /// </summary>
        public IList<AuditRow> AuditRows { get; set; }
    }
}
