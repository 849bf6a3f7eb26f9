/*
 * Id and name pair used to list related media items.
 */
namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class MediaViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
