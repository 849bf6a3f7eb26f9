/*
 * Holds two optional row tables for a media's attachment view, section rows and text rows, each
 * with a flag that is false when its list is null or empty.
 */
namespace Belneno.Web.Models.ViewModels
{
    public class AttachmentVM
    {
        public IList<MediaSectionTableRow> MediaSectionTableRows { get; set; }
        public bool AnyMediaSectionTableRows => MediaSectionTableRows?.Any() == true;

        public IList<MediaTextTableRow> MediaTextTableRows { get; set; }
        public bool AnyMediaTextTableRows => MediaTextTableRows?.Any() == true;
    }

    public class MediaSectionTableRow
    {
        public string MediaSectionType { get; set; }
        public string Name { get; set; }
        public string SectionName { get; set; }
        public string Frequency { get; set; }
        public string FrequencyUnit { get; set; }
        public string FrequencyPeriodUnit { get; set; }
        /// <summary>
        /// Empty when Frequency is null or empty; otherwise "2", "issues" and "month" give "2
        /// issues / month".
        /// </summary>
        public string FormattedFrequency => string.IsNullOrEmpty(Frequency) ? string.Empty : $"{Frequency} {FrequencyUnit} / {FrequencyPeriodUnit}";
        public string Weekdays { get; set; }
        public string Text { get; set; }
    }
}
