namespace Belneno.Shared.LegacyModels.Models.Basics
{
    /// <summary>
    /// Header for the cells at the same index in every row of an AuditTable.
    /// </summary>
    public class AuditColumn
    {
        /// <summary>
        /// A unique identifier
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// The label on which the data points represent
        /// </summary>
        public string Group { get; set; }
        /// <summary>
        /// The label of the column
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Source of the column
        /// </summary>
        public string Source { get; set; }


    }
}
