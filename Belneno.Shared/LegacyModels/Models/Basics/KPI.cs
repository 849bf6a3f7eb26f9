/*
 * Key figure row: a coded, labelled decimal value with its source and click URL, tied to a media
 * and a media group.
 */
namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class KPI
    {
        public int MediaId { get; set; }
        public string Code { get; set; }
        public string Label { get; set; }
        public decimal Value { get; set; }
        public string Source { get; set; }
        public string ClickUrl { get; set; }
        public int MediaGroupId { get; set; }
    }
}
