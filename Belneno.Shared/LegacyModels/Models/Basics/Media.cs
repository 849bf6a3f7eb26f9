/*
 * Minimal media reference that holds an id, name, type code and URL.
 */
namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class Media
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string TypeCode { get; set; }
        public string Url { get; set; }
    }
}
