/*
 * Minimal media record: a numeric id, a media type id and a name.
 */
namespace Belneno.Shared.Models.Results;

public class MediaResult
{
    public int Id { get; set; }
    public int MediaTypeId { get; set; }
    public string Name { get; set; }
}
