/*
 * One row of a media mix: a named value with its unit and percentage share.
 */
namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class MediaMixItem
    {
        public string Name { get; set; }
        public decimal SharePct { get; set; }
        public decimal Value { get; set; }
        public string Unit { get; set; }
    }
}
