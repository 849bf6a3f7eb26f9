namespace Belneno.Shared.LegacyModels.Models.Basics
{
    /// <summary>
    /// One entry of an AuditRow, matched to the AuditColumn at the same index.
    /// </summary>
    public class AuditCell
    {
        /// <summary>
        /// The text of the data entry
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// The url of the possible redirect on click
        /// </summary>
        public string ClickUrl { get; set; }
    }
}
