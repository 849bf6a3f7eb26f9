/*
 * Named float value paired with a float index.
 */
namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class SesameItem
    {
        public string Name { get; set; }
        public float Value { get; set; }
        public float Index { get; set; }
    }
}
